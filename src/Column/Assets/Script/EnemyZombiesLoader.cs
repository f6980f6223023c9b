/*
 * Reads the zombie table once and completes each row by parsing animal_type to AnimalType and
 * is_crawl to a bool, then keys the row by ID.
 */
using System.Collections.Generic;


public class EnemyZombiesLoader
{
    private static int NUM = 42;
    private static List<int> listEnemyZombiesID = new List<int>();
    private static Dictionary<int, EnemyZombiesOriData> datas = new Dictionary<int, EnemyZombiesOriData>();
    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.EnemyZombiesDir);

        EnemyZombiesOriData ori = new EnemyZombiesOriData();

        foreach (EnemyZombiesOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            ori.animalType = (AnimalType)System.Enum.Parse(typeof(AnimalType), ori.animal_type);
            // bool.Parse accepts only "true" or "false" in any letter case, with surrounding
            // spaces allowed, and throws FormatException otherwise, which aborts the load.
            ori.isCrawl = bool.Parse(ori.is_crawl);
            datas.Add(ori.ID, ori);
            listEnemyZombiesID.Add(ori.ID);
        }
    }

    public static List<int> GetZombiesEnemyKindIDs()
    {
        return listEnemyZombiesID;
    }

    public static EnemyZombiesOriData GetZombiesEnemyOriData(int ID)
    {
        return datas[ID];
    }
}
