/*
 * Loads the bullet table by ID and in file order. Rows are found by BulletType by matching
 * bullet_type. The bag-expansion helpers compare the player's per-weapon bullet maximum from
 * GameDataSave against the expand_nums steps, in the same way as the vial loader.
 */
using System.Collections.Generic;

public class BulletLoader
{
    private static int NUM = 3;
    private static List<int> listBulletID = new List<int>();
    private static Dictionary<int, BulletOriData> datas = new Dictionary<int, BulletOriData>();

    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.BulletsDir);

        BulletOriData ori = new BulletOriData();

        foreach (BulletOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            ori.expandGoodsType = (DropGoodsType)System.Enum.Parse(typeof(DropGoodsType), ori.expand_goods);
            datas.Add(ori.ID, ori);
            listBulletID.Add(ori.ID);
        }
    }

    public static List<int> GetBulletKindIDs()
    {
        return listBulletID;
    }

    public static BulletOriData GetBulletOriData(int ID)
    {
        return datas[ID];
    }

    public static BulletOriData GetBulletOriData(BulletType bulletType)
    {
        // This is a linear scan in file order, and the first row whose bullet_type equals the
        // enum's integer value wins.
        for (int i = 0; i < listBulletID.Count; i++)
        {
            if (datas[listBulletID[i]].bullet_type == (int)bulletType)
            {
                return datas[listBulletID[i]];
            }
        }
        // No matching row gives null. CanExpand and GetExpandDropItem use the result directly, so
        // they need a type that is present in the table.
        return null;
    }

    //这种子弹的背包还能不能扩充
    public static bool CanExpand(BulletType bulletType)
    {
        List<int> nums = GetBulletOriData(bulletType).expand_nums;
        // The last expand_nums entry is treated as the largest size. For example, PistolBulletMax
        // 60 against steps [60, 90, 120] gives true.
        return GetBulletMax(bulletType) < nums[nums.Count - 1];
    }

    //下一次扩充的价格和扩充后的背包大小
    public static void GetExpandDropItem(BulletType bulletType, ref DropGoodsType needType, ref int needNum, ref int nextExpand)
    {
        BulletOriData ori = GetBulletOriData(bulletType);
        int curMax = GetBulletMax(bulletType);
        for (int i = 0; i < ori.expand_nums.Count; i++)
        {
            // This takes the first step above the current maximum. With a maximum of 90 and steps
            // [60, 90, 120], it returns 120 and expand_need_nums[2]; if no step is larger, the ref
            // arguments are left unchanged.
            if (ori.expand_nums[i] > curMax)
            {
                needType = ori.expandGoodsType;
                needNum = ori.expand_need_nums[i];
                nextExpand = ori.expand_nums[i];
                return;
            }
        }
    }

    private static int GetBulletMax(BulletType bulletType)
    {
        switch (bulletType)
        {
            case BulletType.Pistol:
                return GameDataSave.PistolBulletMax;
            case BulletType.Shotgun:
                return GameDataSave.ShotgunBulletMax;
            case BulletType.Rilfe:
                return GameDataSave.RilfeBulletMax;
            default:
                // Any other type reports a maximum of 0, so every positive step counts as still
                // available.
                return 0;
        }
    }
}
