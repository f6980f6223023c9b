/*
 * Backpack panel inside the map window. A tab picks blood or bullet supplies; the rows show those
 * supplies first, followed by the same ten skins, gun parts and whisky. Rows are
 * UI_Map_BackPackItem copies of a hidden prefab that are created on demand and reused, never
 * destroyed. The sell and expand sub-panels get a reference to this controller in Show; after they
 * act, the rows are refreshed through UpdateState.
 */
using UnityEngine;
using System.Collections.Generic;

//背包上部的页签: 血瓶 / 子弹
public enum PackWindow
{
	Blood,
	Bullet,
}

/// <summary>
/// 大地图界面中的背包: 当前页签的供给品(血瓶或子弹), 下面是兽皮, 枪械零件和威士忌; 每行一个 UI_Map_BackPackItem
/// </summary>
public class UI_Map_BackPackCtrl : MonoBehaviour
{
	[HideInInspector]
	public UI_Map uiMap;
	
	public UI_Map_PackSell uiPackSell;
	public UI_Map_PackExpand uiPackExpand;
	
	public UIButton buttonBlood;
	public UIButton buttonBullet;
	
	public UIScrollView uiScrollView;
	public UIGrid uiGrid;
	public UI_Map_BackPackItem ItemPrefab;
	
	/// <summary>
	/// Row pool. It grows to the largest list needed so far, and rows past the current list are
	/// hidden.
	/// </summary>
	private List<UI_Map_BackPackItem> items = new List<UI_Map_BackPackItem>();
	private PackWindow curWindow = PackWindow.Blood;
	private List<DropGoodsType> curGoods = new List<DropGoodsType>();
	
	static readonly DropGoodsType[] BloodGoods = new DropGoodsType[]{ DropGoodsType.BloodVial, DropGoodsType.BigBloodVial };
	static readonly DropGoodsType[] BulletGoods = new DropGoodsType[]{ DropGoodsType.PistolAmmo, DropGoodsType.ShotgunAmmo, DropGoodsType.RifleAmmo };
	static readonly DropGoodsType[] OtherGoods = new DropGoodsType[]{
		DropGoodsType.DeerSkin, DropGoodsType.CheetahSkin, DropGoodsType.BearSkin, DropGoodsType.WolfSkin, DropGoodsType.FoxSkin,
		DropGoodsType.GunPart1, DropGoodsType.GunPart2, DropGoodsType.GunPart3, DropGoodsType.GunPart4, DropGoodsType.WHISKY };
	
	void Start()
	{
		UIEventListener.Get(buttonBlood.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonBullet.gameObject).onClick = ButtonOnClicked;
	}
	
	public void Show(UI_Map _uiMap)
	{
		uiMap = _uiMap;
		uiPackSell.uiMapPack = this;
		uiPackExpand.uiMapPack = this;
		
		gameObject.SetActiveRecursively(true);
		//行的预制只用来复制
		ItemPrefab.gameObject.SetActiveRecursively(false);
		uiPackSell.Hide(true);
		uiPackExpand.Hide(true);
		
		SetEquipmentType(curWindow);
	}
	
	public void Hide()
	{
		// Only the sub-panels are hidden here; the backpack's own object is deactivated with the
		// whole map window.
		if (uiPackSell.gameObject.active)
			uiPackSell.Hide(true);
		if (uiPackExpand.gameObject.active)
			uiPackExpand.Hide(true);
	}
	
	//切换页签, 重新生成各行
	public void SetEquipmentType(PackWindow window)
	{
		curWindow = window;
		
		// Sprite index 0 marks the selected tab and 1 the unselected one.
		buttonBlood.normalSprite = MyString.ShopEquipButtonBack[window == PackWindow.Blood ? 0 : 1];
		buttonBullet.normalSprite = MyString.ShopEquipButtonBack[window == PackWindow.Bullet ? 0 : 1];
		
		curGoods.Clear();
		// The blood tab gives 2 + 10 = 12 rows and the bullet tab 3 + 10 = 13. Switching from
		// bullet to blood hides the thirteenth row instead of destroying it.
		curGoods.AddRange(window == PackWindow.Blood ? BloodGoods : BulletGoods);
		curGoods.AddRange(OtherGoods);
		
		while (items.Count < curGoods.Count)
		{
			UI_Map_BackPackItem item = Instantiate(ItemPrefab) as UI_Map_BackPackItem;
			item.transform.parent = uiGrid.transform;
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;
			items.Add(item);
		}
		
		for (int i = 0; i < items.Count; i++)
		{
			if (i < curGoods.Count)
				items[i].Show(this, curGoods[i]);
			else
				items[i].Hide();
		}
		
		uiGrid.Reposition();
		uiScrollView.ResetPosition();
	}
	
	//卖出, 扩容, 使用之后刷新各行
	public void UpdateState()
	{
		// Refreshes the existing rows in place without creating new ones.
		for (int i = 0; i < items.Count && i < curGoods.Count; i++)
		{
			items[i].Show(this, curGoods[i]);
		}
	}
	
	public void EnableButtons()
	{
		buttonBlood.isEnabled = true;
		buttonBullet.isEnabled = true;
		for (int i = 0; i < items.Count; i++)
			items[i].EnableButtons();
	}
	
	public void DisableButtons()
	{
		buttonBlood.isEnabled = false;
		buttonBullet.isEnabled = false;
		for (int i = 0; i < items.Count; i++)
			items[i].DisableButtons();
	}
	
	//教程: 只能点血瓶的使用按钮
	public void EnableUseBloodButtons()
	{
		DisableButtons();
		// The blood goods fill the first rows only while the blood tab is active. The tutorial
		// step therefore switches to that tab before calling this.
		for (int i = 0; i < items.Count && i < BloodGoods.Length; i++)
			items[i].buttonUse.isEnabled = true;
	}
	
	void ButtonOnClicked(GameObject button)
	{
		if (button == buttonBlood.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			SetEquipmentType(PackWindow.Blood);
		}
		else if (button == buttonBullet.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			SetEquipmentType(PackWindow.Bullet);
		}
	}
}
