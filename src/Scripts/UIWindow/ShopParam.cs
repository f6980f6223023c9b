//商店的页签
public enum ShopWindow
{
	/// <summary>
	/// Null is the default for UI_Shop_EquipmentItem.shopType, and its Show switch fills nothing
	/// for it.
	/// </summary>
	Null,
	Clothes,
	Weapon,
	Horse,
	Supplies,
	Box,
}

//打开商店的参数: 页签, 呼叫来源, 返回时交还给来源的参数
public class ShopParam
{
	public ShopWindow window;
	public UIWindows whichCall;
	public object extraParam;
	
	public ShopParam(ShopWindow _window, UIWindows _whichCall, object _extraParam = null)
	{
		window = _window;
		whichCall = _whichCall;
		// _extraParam defaults to null for callers that need nothing back.
		extraParam = _extraParam;
	}
}
