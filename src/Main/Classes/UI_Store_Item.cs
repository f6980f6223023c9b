/*
 * One store slot. It keeps its parent store and slot index from Init and reports Buy clicks back
 * with that index. UpdateSprite fills the icon, price text and amount from the MyString gem or
 * gold tables at the given position.
 */
using UnityEngine;

public class UI_Store_Item : MonoBehaviour
{
	public UIButton		buttonBuy;

	public UISprite		spriteMoney;
	public UILabel		labelMoney;

	public UILabel		labelCoin;
	public UISprite		spriteAdFree;

	private UI_Store	uiStore;
	private int			index;

	/// <summary>
	/// Must run before any click, because ButtonOnClicked calls uiStore; UI_Store.Show calls it for
	/// every slot.
	/// </summary>
	public void Init(UI_Store uiParent, int _index)
	{
		uiStore = uiParent;
		index	= _index;
	}
	
	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get(buttonBuy.gameObject).onClick	= ButtonOnClicked;
	}

	public void EnableButtons()
	{
		buttonBuy.enabled = true;
	}
	
	public void DisableButtons()
	{
		buttonBuy.enabled = false;
	}

	void ButtonOnClicked(GameObject button)
	{
		if ( button == buttonBuy.gameObject )
		{
			uiStore.BuyClicked(index);
		}
	}

	/// <summary>
	/// The index parameter hides the field; it must be a valid position in the MyString tables for
	/// the chosen type.
	/// </summary>
	public void UpdateSprite(PriceType window, int index)
	{
		switch (window)
		{
		case PriceType.Gem:
			spriteMoney.spriteName	= MyString.StoreGemListName[index];
			labelMoney.text			= MyString.StoreGemCost[index];
			// Resizes the sprite to its native pixel size after the name changes.
			spriteMoney.MakePixelPerfect();
			
			labelCoin.text			= MyString.StoreGemGet[index].ToString();
			break;
		case PriceType.Gold:
			spriteMoney.spriteName	= MyString.StoreGoldListName[index];
			labelMoney.text			= MyString.StoreGoldCost[index];
			spriteMoney.MakePixelPerfect();
			
			labelCoin.text			= MyString.StoreGoldGet[index].ToString();
			break;
		}
	}
}
