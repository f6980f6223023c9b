/*
 * Stores an offer ID and picks the front sprite: IDs 0, 1 and 2 get sprites "1", "2" and "3", and
 * other IDs keep the prefab's sprite.
 */
using UnityEngine;

public class UI_SpecialOffer_Item : MonoBehaviour
{
	public UISprite				spritFront;
	
	public int					ID;

	public void Show(int _ID)
	{
		ID = _ID;
		
		switch(ID)
		{
		case 0:
			spritFront.spriteName = "1";
			break;
		case 1:
			spritFront.spriteName = "2";
			break;
		case 2:
			spritFront.spriteName = "3";
			break;
		}
	}
}
