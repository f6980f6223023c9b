/*
 * Loads the vial table into a dictionary by ID and a list in file order. The expansion helpers
 * compare the player's current bag maximum from GameDataSave against the row's expand_nums steps.
 */
using System.Collections.Generic;

public class BloodLoader
{
    private static int NUM = 2;
    private static List<int> listBloodID = new List<int>();
    private static Dictionary<int, BloodOriData> datas = new Dictionary<int, BloodOriData>();

    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.BloodsDir);

        BloodOriData ori = new BloodOriData();

        foreach (BloodOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            ori.expandGoodsType = (DropGoodsType)System.Enum.Parse(typeof(DropGoodsType), ori.expand_goods);
            datas.Add(ori.ID, ori);
            listBloodID.Add(ori.ID);
        }
    }

    public static List<int> GetBloodKindIDs()
    {
        return listBloodID;
    }

    public static BloodOriData GetBloodOriData(bool isBig)
    {
        // True selects the row with ID 1 and false the row with ID 0, so the table needs both IDs.
        return datas[isBig ? 1 : 0];
    }

    //这种血瓶的背包还能不能扩充
    public static bool CanExpand(bool isBig)
    {
        List<int> nums = GetBloodOriData(isBig).expand_nums;
        // Expansion stays possible while the current maximum is below the last step. With steps
        // [10, 20, 30], a maximum of 20 gives true and 30 gives false.
        return GetBloodMax(isBig) < nums[nums.Count - 1];
    }

    //下一次扩充的价格和扩充后的背包大小
    public static void GetExpandDropItem(bool isBig, ref DropGoodsType needType, ref int needNum, ref int nextExpand)
    {
        BloodOriData ori = GetBloodOriData(isBig);
        int curMax = GetBloodMax(isBig);
        for (int i = 0; i < ori.expand_nums.Count; i++)
        {
            // The first step larger than the current maximum is the next one. With [10, 20, 30]
            // and a maximum of 20, nextExpand is 30 at expand_need_nums[2]. If no step is larger,
            // the ref arguments keep the caller's values.
            if (ori.expand_nums[i] > curMax)
            {
                needType = ori.expandGoodsType;
                needNum = ori.expand_need_nums[i];
                nextExpand = ori.expand_nums[i];
                return;
            }
        }
    }

    private static int GetBloodMax(bool isBig)
    {
        return isBig ? GameDataSave.MaxBloodMaxNum : GameDataSave.MinBloodMaxNum;
    }
}
