/*
 * Loads the goods table once, keys the rows by ID and parses each row's type text to
 * DropGoodsType. Besides lookup by ID, it finds a goods row by type and maps each DropGoodsType to
 * its counter in GameDataSave. GetDropGoodNumber reads that counter, SetDropGoodNumber writes it
 * with clamping, and GetGoodHasEnooughSpace tells whether an amount fits under a capped counter. A
 * caller adding goods can check space first, because SetDropGoodNumber quietly drops anything
 * above a cap.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoodsLoader
{
    private static int NUM = 17;
    private static List<int> listGoodsID = new List<int>();
    private static Dictionary<int, GoodsOriData> datas = new Dictionary<int, GoodsOriData>();
    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.GoodsDir);

        GoodsOriData ori = new GoodsOriData();

        foreach (GoodsOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            // Enum.Parse throws when type names no DropGoodsType member.
            ori.dropGoodsType = (DropGoodsType)System.Enum.Parse(typeof(DropGoodsType), ori.type);
            datas.Add(ori.ID, ori);
            listGoodsID.Add(ori.ID);
        }
    }

    public static List<int> GetGoodsKindIDs()
    {
        return listGoodsID;
    }

    public static GoodsOriData GetGoodsOriData(int ID)
    {
        return datas[ID];
    }
    /// <summary>
    /// Scans the rows in file order and returns the first whose type matches, or null when none
    /// does, so callers must check for null. If two rows share a type, the later one is never
    /// returned.
    /// </summary>
    public static GoodsOriData GetGoodsOriData(DropGoodsType type)
    {
        for (int i = 0; i < listGoodsID.Count; ++i)
        {
            if (datas[listGoodsID[i]].dropGoodsType == type)
                return datas[listGoodsID[i]];
        }
        return null;
    }
    /// <summary>
    /// Any type not listed here reads as 0.
    /// </summary>
    public static int GetDropGoodNumber(DropGoodsType goodType)
    {
        switch (goodType)
        {
            case DropGoodsType.BloodVial:
                return GameDataSave.MinBloodCurNum;
            case DropGoodsType.BigBloodVial:
                return GameDataSave.MaxBloodCurNum;
            case DropGoodsType.PistolAmmo:
                return GameDataSave.PistolBullet;
            case DropGoodsType.ShotgunAmmo:
                return GameDataSave.ShotgunBullet;
            case DropGoodsType.RifleAmmo:
                return GameDataSave.RilfeBullet;
            case DropGoodsType.DeerSkin:
                return GameDataSave.AniSkinDeer;
            case DropGoodsType.CheetahSkin:
                return GameDataSave.AniSkinCheetah;
            case DropGoodsType.BearSkin:
                return GameDataSave.AniSkinBeer;
            case DropGoodsType.WolfSkin:
                return GameDataSave.AniSkinWolf;
            case DropGoodsType.FoxSkin:
                return GameDataSave.AniSkinFox;
            case DropGoodsType.GunPart1:
                return GameDataSave.GunPart1;
            case DropGoodsType.GunPart2:
                return GameDataSave.GunPart2;
            case DropGoodsType.GunPart3:
                return GameDataSave.GunPart3;
            case DropGoodsType.GunPart4:
                return GameDataSave.GunPart4;
            case DropGoodsType.WHISKY:
                return GameDataSave.CollectableBottle;
            case DropGoodsType.Gold:
                return GameDataSave.Gold;
            case DropGoodsType.Diamond:
                return GameDataSave.Gem;
            default:
                return 0;
        }
    }
    /// <summary>
    /// Sets a counter to an absolute value, not an increment, after turning negative input into 0.
    /// Potions and the three ammo kinds are clamped to their maximums, so with PistolBulletMax 60 a
    /// request of 62 stores 60. Skins, gun parts and bottles have no upper bound, and types not
    /// listed are ignored.
    /// </summary>
    public static void SetDropGoodNumber(DropGoodsType goodType, int num)
    {
        if (num < 0)
        {
            num = 0;
        }
        switch (goodType)
        {
            case DropGoodsType.BloodVial:
                GameDataSave.MinBloodCurNum = Mathf.Clamp(num, 0, GameDataSave.MinBloodMaxNum);
                break;
            case DropGoodsType.BigBloodVial:
                GameDataSave.MaxBloodCurNum = Mathf.Clamp(num, 0, GameDataSave.MaxBloodMaxNum);
                break;
            case DropGoodsType.PistolAmmo:
                GameDataSave.PistolBullet = Mathf.Clamp(num, 0, GameDataSave.PistolBulletMax);
                // Ammo counts feed the shoot and reload buttons, so the playing UI rechecks them
                // after each ammo change.
                UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
                break;
            case DropGoodsType.ShotgunAmmo:
                GameDataSave.ShotgunBullet = Mathf.Clamp(num, 0, GameDataSave.ShotgunBulletMax);
                UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
                break;
            case DropGoodsType.RifleAmmo:
                GameDataSave.RilfeBullet = Mathf.Clamp(num, 0, GameDataSave.RilfeBulletMax);
                UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
                break;
            case DropGoodsType.DeerSkin:
                GameDataSave.AniSkinDeer = num;
                break;
            case DropGoodsType.CheetahSkin:
                GameDataSave.AniSkinCheetah = num;
                break;
            case DropGoodsType.BearSkin:
                GameDataSave.AniSkinBeer = num;
                break;
            case DropGoodsType.WolfSkin:
                GameDataSave.AniSkinWolf = num;
                break;
            case DropGoodsType.FoxSkin:
                GameDataSave.AniSkinFox = num;
                break;
            case DropGoodsType.GunPart1:
                GameDataSave.GunPart1 = num;
                break;
            case DropGoodsType.GunPart2:
                GameDataSave.GunPart2 = num;
                break;
            case DropGoodsType.GunPart3:
                GameDataSave.GunPart3 = num;
                break;
            case DropGoodsType.GunPart4:
                GameDataSave.GunPart4 = num;
                break;
            case DropGoodsType.WHISKY:
                GameDataSave.CollectableBottle = num;
                break;
            case DropGoodsType.Gold:
                // Gold is changed through AddGold by the difference from the current amount rather
                // than assigned directly; for example, Gold 500 and num 300 calls AddGold(-200).
                GameDataSave.AddGold(num - GameDataSave.Gold);
                break;
            case DropGoodsType.Diamond:
                // Gems follow the same difference pattern through AddGem.
                GameDataSave.AddGem(num - GameDataSave.Gem);
                break;
        }
    }

    /// <summary>
    /// For potions and ammo, compares the free room with num: with PistolBulletMax 60 and
    /// PistolBullet 50, adding 12 gives 10 &gt;= 12, which is false. Every other type, including
    /// unknown ones, reports true, because those counters have no cap here.
    /// </summary>
    public static bool GetGoodHasEnooughSpace(DropGoodsType goodType, int num)
    {
        switch (goodType)
        {
            case DropGoodsType.BloodVial:
                return GameDataSave.MinBloodMaxNum - GameDataSave.MinBloodCurNum >= num;
            case DropGoodsType.BigBloodVial:
                return GameDataSave.MaxBloodMaxNum - GameDataSave.MaxBloodCurNum >= num;
            case DropGoodsType.PistolAmmo:
                return GameDataSave.PistolBulletMax - GameDataSave.PistolBullet >= num;
            case DropGoodsType.ShotgunAmmo:
                return GameDataSave.ShotgunBulletMax - GameDataSave.ShotgunBullet >= num;
            case DropGoodsType.RifleAmmo:
                return GameDataSave.RilfeBulletMax - GameDataSave.RilfeBullet >= num;
            case DropGoodsType.DeerSkin:
                return true;
            case DropGoodsType.CheetahSkin:
                return true;
            case DropGoodsType.BearSkin:
                return true;
            case DropGoodsType.WolfSkin:
                return true;
            case DropGoodsType.FoxSkin:
                return true;
            case DropGoodsType.GunPart1:
                return true;
            case DropGoodsType.GunPart2:
                return true;
            case DropGoodsType.GunPart3:
                return true;
            case DropGoodsType.GunPart4:
                return true;
            case DropGoodsType.WHISKY:
                return true;
            case DropGoodsType.Gold:
                return true;
            case DropGoodsType.Diamond:
                return true;
            default:
                return true;
        } 
    }
}
