/*
 * Runs the full-screen map panel. Show switches the shared MiniMapCtrl into FullScreenMap, puts
 * its render texture on the UITexture, and shows the mission text and icons. It also clears any
 * item-location hint. Hide pools the icons, deactivates the panel and hides three common UI
 * elements. ShowAnimalSkinPos opens a hint panel that says where an item can be obtained. For the
 * five skin types it also places a circle marker and moves the map camera, while for the other
 * item types it hides the circle.
 */
using UnityEngine;

public class UI_Map_MapCtrl : MonoBehaviour
{
	public	UI_Map_IconCtrl		uiIconCtrl;
	public	UI_Map_MapMove		uiMapMove;
	public	UITexture			mapTexture;
	public	UI_Map_MissionDescribe uiMapMissionDescribe;
	
	public	GameObject			AnimalSkinMapObject;
	public	GameObject			CircleObject;
	public	TweenScale			CircleScale;
	public	GameObject			WordsObject;
	public	UILabel				lAnimalWords;
	
	void	Start()
	{
	}
	
	public	void	Show()
	{
		MiniMapCtrl.Instance.Show(MiniMapState.FullScreenMap);
		mapTexture.mainTexture = MiniMapCtrl.Instance.GetRenderTexture();
		// A uv rect of (0, 0, 1, 1) shows the whole render texture without cropping or tiling.
		mapTexture.uvRect = new Rect(0f, 0f, 1f, 1f);
		uiMapMissionDescribe.Show();
		uiIconCtrl.Show();
		
		// Passing Null deactivates the hint panel, so each opening starts without an item hint.
		ShowAnimalSkinPos(AnimalSkinMapType.Null);
	}
	
	public	void	Hide()
	{
		// The icons are pooled before the panel is deactivated, so the next Show can reuse them.
		uiIconCtrl.DestroyAllHints();
		gameObject.SetActiveRecursively(false);
		UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Coin_Gem);
		UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Blood);
		UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Back);
	}
	
	public	void	EnableButtons()
	{
	}

	public	void	DisableButtons()
	{
	}
	
	void	ButtonOnClicked(GameObject button)
	{
	}
	
	// Animal Skin Map.
	Vector3		BearSkinCamLocalPos = new Vector3(44.28215f, -449.5558f, 188.0149f);
	float		BearSkinCamFieldView = 100f;
	Vector3		BearSkinCircleLocalPos = new Vector3(167.1f, -42.5f, 0f);
	
	Vector3		DeerSkinCamLocalPos = new Vector3(44.28215f, -449.5558f, 188.0149f);
	float		DeerSkinCamFieldView = 100f;
	Vector3		DeerSkinCircleLocalPos = new Vector3(167.1f, -42.5f, 0f);
	
	Vector3		FoxSkinCamLocalPos = new Vector3(392.2872f, -449.5558f, 264.9563f);
	float		FoxSkinCamFieldView = 100f;
	Vector3		FoxSkinCircleLocalPos = new Vector3(167.1f, -42.5f, 0f);
	
	Vector3		JaguarSkinCamLocalPos = new Vector3(182.149f, -449.5558f, 189.3362f);
	float		JaguarSkinCamFieldView = 100f;
	Vector3		JaguarSkinCircleLocalPos = new Vector3(167.1f, -42.5f, 0f);
	
	Vector3		WolfSkinCamLocalPos = new Vector3(175.0528f, -449.5558f, -76.31035f);
	float		WolfSkinCamFieldView = 100f;
	Vector3		WolfSkinCircleLocalPos = new Vector3(167.1f, -42.5f, 0f);
	
	/// <summary>
	/// Sets the hint text for the chosen item, which says where the item is found, dropped or
	/// bought.
	/// </summary>
	public	void	ShowAnimalSkinPos(AnimalSkinMapType animalType)
	{
		switch(animalType)
		{
		// Null only deactivates the panel; the camera position set by an earlier skin case is left
		// as it was.
		case AnimalSkinMapType.Null:
			AnimalSkinMapObject.SetActiveRecursively(false);
		break;
			
		case AnimalSkinMapType.FoxSkin:
			lAnimalWords.text = "狐狸皮可以在城镇外面找到,也可以在商店宝箱中开出!";
			// Recursive activation also re-enables CircleObject, so skin cases activate the panel
			// first and then position the circle.
			AnimalSkinMapObject.SetActiveRecursively(true);
			CircleObject.transform.localPosition = FoxSkinCircleLocalPos;
			MiniMapCtrl.Instance.SetCameraPosAndField(MiniMapState.FullScreenMap, FoxSkinCamLocalPos, FoxSkinCamFieldView);
		break;
		
		case AnimalSkinMapType.DeerSkin:
			lAnimalWords.text = "鹿皮可以在森林找到,也可以在商店宝箱中开出!";
			AnimalSkinMapObject.SetActiveRecursively(true);
			CircleObject.transform.localPosition = DeerSkinCircleLocalPos;
			MiniMapCtrl.Instance.SetCameraPosAndField(MiniMapState.FullScreenMap, DeerSkinCamLocalPos, DeerSkinCamFieldView);
		break;
		
		case AnimalSkinMapType.WolfSkin:
			lAnimalWords.text = "狼皮可以在墓地找到,也可以在商店宝箱中开出!";
			AnimalSkinMapObject.SetActiveRecursively(true);
			CircleObject.transform.localPosition = WolfSkinCircleLocalPos;
			MiniMapCtrl.Instance.SetCameraPosAndField(MiniMapState.FullScreenMap, WolfSkinCamLocalPos, WolfSkinCamFieldView);
		break;
			
		case AnimalSkinMapType.BearSkin:
			lAnimalWords.text = "熊皮有时可以在森林找到,也可以在商店宝箱中开出!";
			AnimalSkinMapObject.SetActiveRecursively(true);
			CircleObject.transform.localPosition = BearSkinCircleLocalPos;
			MiniMapCtrl.Instance.SetCameraPosAndField(MiniMapState.FullScreenMap, BearSkinCamLocalPos, BearSkinCamFieldView);
		break;
			
		case AnimalSkinMapType.JaguarSkin:
			lAnimalWords.text = "美洲豹皮有时可以在监狱找到,也可以在商店宝箱中开出!";
			AnimalSkinMapObject.SetActiveRecursively(true);
			CircleObject.transform.localPosition = JaguarSkinCircleLocalPos;
			MiniMapCtrl.Instance.SetCameraPosAndField(MiniMapState.FullScreenMap, JaguarSkinCamLocalPos, JaguarSkinCamFieldView);
		break;
		
		// For non-skin items only the text is shown. The circle is switched off after the panel's
		// recursive activation, because the reverse order would leave it visible, and the camera
		// is not moved.
		case AnimalSkinMapType.BloodVial:
			lAnimalWords.text = "血瓶可以在任何人身上掉落,也可以在商店中购买.";
			AnimalSkinMapObject.SetActiveRecursively(true);
			CircleObject.SetActiveRecursively(false);
		break;
			
		case AnimalSkinMapType.BigBloodVial:
			lAnimalWords.text = "大血瓶可以在任何人身上掉落,也可以在商店中购买.";
			AnimalSkinMapObject.SetActiveRecursively(true);
			CircleObject.SetActiveRecursively(false);
		break;
		
		case AnimalSkinMapType.PistolAmmo:
			lAnimalWords.text = "手枪弹药可以在持有手枪的敌人身上掉落,也可以在商店中购买.";
			AnimalSkinMapObject.SetActiveRecursively(true);
			CircleObject.SetActiveRecursively(false);
		break;
			
		case AnimalSkinMapType.ShotgunAmmo:
			lAnimalWords.text = "霰弹枪弹药可以在持有霰弹枪的敌人身上掉落,也可以在商店中购买.";
			AnimalSkinMapObject.SetActiveRecursively(true);
			CircleObject.SetActiveRecursively(false);
		break;
			
		case AnimalSkinMapType.RifleAmmo:
			lAnimalWords.text = "步枪弹药可以在持有步枪的敌人身上掉落,也可以在商店中购买.";
			AnimalSkinMapObject.SetActiveRecursively(true);
			CircleObject.SetActiveRecursively(false);
		break;
		
		case AnimalSkinMapType.GunPart1:
			lAnimalWords.text = "破碎的材料可以从初级敌人身上掉落,也可以在商店宝箱中开出.";
			AnimalSkinMapObject.SetActiveRecursively(true);
			CircleObject.SetActiveRecursively(false);
		break;
			
		case AnimalSkinMapType.GunPart2:
			lAnimalWords.text = "小块材料可以从中级敌人身上掉落,也可以在商店宝箱中开出.";
			AnimalSkinMapObject.SetActiveRecursively(true);
			CircleObject.SetActiveRecursively(false);
		break;
		
		case AnimalSkinMapType.GunPart3:
			lAnimalWords.text = "大块材料可以从高级敌人身上掉落,也可以在商店宝箱中开出.";
			AnimalSkinMapObject.SetActiveRecursively(true);
			CircleObject.SetActiveRecursively(false);
		break;
		
		case AnimalSkinMapType.GunPart4:
			lAnimalWords.text = "稀有材料可以从Boss身上掉落,也可以在商店宝箱中开出.";
			AnimalSkinMapObject.SetActiveRecursively(true);
			CircleObject.SetActiveRecursively(false);
		break;
			
		case AnimalSkinMapType.WHISKY:
			lAnimalWords.text = "威士忌酒瓶可能在任何地方被找到, 射击酒瓶来收集它可以卖个好价钱.";
			AnimalSkinMapObject.SetActiveRecursively(true);
			CircleObject.SetActiveRecursively(false);
		break;
		}
	}
	
	public	void	HideAnimalSkinHints()
	{
		// The panel is only reset when it is active.
		if(AnimalSkinMapObject.active)
		{
			ShowAnimalSkinPos(AnimalSkinMapType.Null);
		}
	}
}
