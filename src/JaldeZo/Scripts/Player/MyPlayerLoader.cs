/*
 * Loads the single player row as a starting template, then builds the player's live state. On
 * first install the state is copied field by field from the template, and the starting gear is
 * marked owned through the gun, knife, clothes and horse loaders, which must already hold realtime
 * data. Otherwise the state is read back from saved JSON. SaveMyPlayerRealtimeData writes the live
 * state back.
 */
using UnityEngine;

public class MyPlayerLoader
{
	private static int NUM = 1;

	private static MyPlayerOriData myOriData;
    private static MyPlayerRealtimeData myRealtimeData;
	
	public static void LoadData()
	{
		string[] s1 = TxtReadUtil.ReadFromFileInResources(MyString.MyPlayerDir);
		
		MyPlayerOriData data = new MyPlayerOriData();
		// With NUM at 1 the loop runs once and leaves myOriData as the single data row.
		foreach (MyPlayerOriData item in ParseData.ParseObjects(data.GetType(), s1, 0, NUM))
		{
			myOriData = (MyPlayerOriData)item;
		}

		LoadMyPlayerRealtimeData();
	}

	public static void LoadMyPlayerRealtimeData()
	{
		// The template's blood becomes both max and current blood, and isUsingGun starts true.
		if (GameDataSave.ReadFirstInstallGame())
		{
			// deep copy.
			myRealtimeData = new MyPlayerRealtimeData();
			myRealtimeData.max_blood = myOriData.blood;
			myRealtimeData.current_blood = myOriData.blood;
			myRealtimeData.gun_kind_ID = myOriData.gun_ID;
			myRealtimeData.pistol_ID = myOriData.pistol_ID;
			myRealtimeData.long_gun_ID = myOriData.long_gun_ID;
			myRealtimeData.knife_ID = myOriData.knife_ID;
			myRealtimeData.head_ID = myOriData.head_ID;
			myRealtimeData.body_ID = myOriData.body_ID;
			myRealtimeData.pant_ID = myOriData.pant_ID;
			myRealtimeData.horse_ID = myOriData.horse_ID;
			myRealtimeData.isUsingGun = true;

			// A negative weapon ID skips ownership marking; the clothes and horse IDs are marked
			// owned with no such check.
			if (myRealtimeData.pistol_ID >= 0)
				GunLoader.GetGunRealtimeData(myRealtimeData.pistol_ID).own = true;
			if (myRealtimeData.knife_ID >= 0)
				KnifeLoader.GetKnifeRealtimeData(myRealtimeData.knife_ID).own = true;
			if (myRealtimeData.long_gun_ID >= 0)
				GunLoader.GetGunRealtimeData(myRealtimeData.long_gun_ID).own = true;
			ClothesLoader.GetClothesRealtimeData(myRealtimeData.head_ID).own = true;
			ClothesLoader.GetClothesRealtimeData(myRealtimeData.body_ID).own = true;
			ClothesLoader.GetClothesRealtimeData(myRealtimeData.pant_ID).own = true;
			HorseLoader.GetHorseRealtimeData(myRealtimeData.horse_ID).own = true;
			
		}
        else
        {
            string json = string.Empty;	
            GameDataSave.ReadMyPlayerRealTimeData(ref json);
            
            // The JSON from GameDataSave is mapped straight to the live state; myOriData is not
            // consulted on this path.
            myRealtimeData = LitJson.JsonMapper.ToObject<MyPlayerRealtimeData>(json);
        }
	}

	/// <summary>
	/// Serialises the whole live state to one JSON string for GameDataSave.
	/// </summary>
	public static void SaveMyPlayerRealtimeData()
	{
		string json = string.Empty;
		json = LitJson.JsonMapper.ToJson(myRealtimeData);
		GameDataSave.SaveMyPlayerRealTimeData(ref json);
	}
    
	public static MyPlayerOriData GetMyPlayerOriData()
	{
		return myOriData;
	}

    public static MyPlayerRealtimeData GetMyPlayerRealtimeData()
    {
		return myRealtimeData;
	}
}
