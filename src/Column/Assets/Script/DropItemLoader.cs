/*
 * Reads the drop-item table once and keys its rows by ID, each listing three item slots with count
 * ranges and probabilities. The getters need LoadData to have run first, and GetDropItemOriData
 * throws KeyNotFoundException for an unknown ID.
 */
using System.Collections.Generic;

public class DropItemLoader
{
    private static int NUM = 35;
    private static List<int> listDropItemID = new List<int>();
    private static Dictionary<int, DropItemOriData> datas = new Dictionary<int, DropItemOriData>();

    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.DropItemDir);

        DropItemOriData ori = new DropItemOriData();

        foreach (DropItemOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            datas.Add(ori.ID, ori);
            listDropItemID.Add(ori.ID);
        }
    }

    public static List<int> GetDropItemKindIDs()
    {
        return listDropItemID;
    }

    public static DropItemOriData GetDropItemOriData(int ID)
    {
        return datas[ID];
    }
}
