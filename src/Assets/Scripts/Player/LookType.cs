//人物的注视：头转向目标、枪口对准目标
public enum LookType
{
	/// <summary>
	/// This is the only member, so every LookType has this value.
	/// </summary>
	head_and_gun_look,
}
