/*
 * Loads the box drop table into a static dictionary keyed by row ID and turns each drop_type
 * string into a BoxDropType; BoxLoader then reads single rows by ID.
 */
using System.Collections.Generic;

public class BoxDropLoader
{
    private static int NUM = 16;
    private static Dictionary<int, BoxDropOriData> datas = new Dictionary<int, BoxDropOriData>();

    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.BoxDropDir);

        BoxDropOriData ori = new BoxDropOriData();

        foreach (BoxDropOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            // Enum.Parse throws on a name that is not a BoxDropType member, and Dictionary.Add
            // throws on a repeated ID, so a bad row or a second LoadData call stops loading.
            ori.boxDropType1 = (BoxDropType)System.Enum.Parse(typeof(BoxDropType), ori.drop_type1);
            ori.boxDropType2 = (BoxDropType)System.Enum.Parse(typeof(BoxDropType), ori.drop_type2);
            ori.boxDropType3 = (BoxDropType)System.Enum.Parse(typeof(BoxDropType), ori.drop_type3);
            ori.boxDropType4 = (BoxDropType)System.Enum.Parse(typeof(BoxDropType), ori.drop_type4);
            datas.Add(ori.ID, ori);
        }
    }

    public static BoxDropOriData GetBoxDropOriData(int ID)
    {
        return datas[ID];
    }
}
