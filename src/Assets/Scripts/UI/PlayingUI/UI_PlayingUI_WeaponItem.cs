/*
 * Shows one weapon slot in the playing-screen carousel. SetSprite stores the ID and type and picks
 * the sprite name; a negative ID shows a fixed default icon. Click handling is passed on to the
 * attached MyOnClick.
 */
using UnityEngine;

public class UI_PlayingUI_WeaponItem : MonoBehaviour {
    public UISprite uiSprite;
    public MyOnClick MyOnclick;
	public int ID;
	public WeaponType weaponType;
	
	public void SetSprite(int _ID, WeaponType _weaponType){
		ID = _ID;
		weaponType = _weaponType;
		switch(weaponType){
		case WeaponType.Knife:{
			if(_ID >= 0){
				// Knife names come after all gun names in the shared table, so the knife index is
				// offset by the gun kind count.
				uiSprite.spriteName = MyString.UIPlayingWeaponName[GunLoader.GetGunKindIDs().Count + KnifeLoader.GetKnifeOriData(_ID).knife_src_index];
			}
			else{
				uiSprite.spriteName = "Icon_knige";
			}
			break;
		}
		case WeaponType.Gun_Short:{
			if(_ID >= 0){
				uiSprite.spriteName = MyString.UIPlayingWeaponName[_ID/11];
			}
			else{
				uiSprite.spriteName = "Icon_Pistol";
			}
			break;
		}
		case WeaponType.Gun_Long:{
			if(_ID >= 0){
				uiSprite.spriteName = MyString.UIPlayingWeaponName[_ID/11];
			}
			else{
				uiSprite.spriteName = "Icon_Shotgun";
			}
			break;
		}
		}
	}
	
	public void SetOnClickListener(MyOnClick.OnClickedListener listener){
		MyOnclick.SetOnClickedListener(listener);
	}
}
