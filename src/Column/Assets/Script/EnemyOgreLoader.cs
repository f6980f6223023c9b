/*
 * Reads the ogre table once, parses each row's animal_type into AnimalType and keys the rows by
 * ID. GetOgreKindIDs returns the internal list in file order, and GetOgreOriData throws
 * KeyNotFoundException for an ID not in the table.
 */
using System.Collections.Generic;


public class EnemyOgreLoader
{
    private static int NUM = 18;
    private static List<int> listEnemyOgreID = new List<int>();
    private static Dictionary<int, EnemyOgreOriData> datas = new Dictionary<int, EnemyOgreOriData>();
    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.EnemyOgreDir);

        EnemyOgreOriData ori = new EnemyOgreOriData();

        foreach (EnemyOgreOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            ori.animalType = (AnimalType)System.Enum.Parse(typeof(AnimalType), ori.animal_type);
            datas.Add(ori.ID, ori);
            listEnemyOgreID.Add(ori.ID);
        }
    }

    public static List<int> GetOgreKindIDs()
    {
        return listEnemyOgreID;
    }

    public static EnemyOgreOriData GetOgreOriData(int ID)
    {
        return datas[ID];
    }
}
