/*
 * Reads the draw-game table once from resources and indexes its rows by ID without any conversion.
 * LoadData must run before the getters, and a second call throws on the first repeated ID.
 */
using System.Collections.Generic;


public class DrawGameLoader
{
    private static int NUM = 5;
    private static List<int> listDrawGameID = new List<int>();
    private static Dictionary<int, DrawGameOriData> datas = new Dictionary<int, DrawGameOriData>();
    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.DrawGamesDir);

        DrawGameOriData ori = new DrawGameOriData();

        foreach (DrawGameOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            datas.Add(ori.ID, ori);
            listDrawGameID.Add(ori.ID);
        }
    }

    /// <summary>
    /// Returns the internal list itself, in file order.
    /// </summary>
    public static List<int> GetDrawGameKindIDs()
    {
        return listDrawGameID;
    }

    public static DrawGameOriData GetDrawGameOriData(int ID)
    {
        return datas[ID];
    }
}
