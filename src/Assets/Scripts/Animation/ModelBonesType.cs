//模型的骨骼类型：决定骨骼挂点、动画和碰撞区域
public enum ModelBonesType
{
	/// <summary>
	/// Null is the first member, so it is the default value.
	/// </summary>
	Null,
	Cowboy,
	Horse,
	NPC,
	Lady,
	Zombies,
	Ogre,
	OgreBoss,
	Cheetah,
	Bear,
	Wolf,
	Deer,
	Fox,
	Eagle,
}
