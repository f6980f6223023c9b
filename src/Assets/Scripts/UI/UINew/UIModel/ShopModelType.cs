//商店/人物界面中渲染的模型类型
public enum ShopModelType
{
	/// <summary>
	/// Null is the first member, so it is the default of an unset field.
	/// </summary>
	Null,
	Player,
	Horse,
	NPCman,
	Weapon,
	Supply,
	Box,
}
