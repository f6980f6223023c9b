/*
 * Reads the ogre boss table once, converts each row's animal_type text to AnimalType with
 * Enum.Parse (which throws on an unknown name), and keys the rows by ID. Call LoadData before the
 * getters; a second call throws on the first repeated ID.
 */
using System.Collections.Generic;

public class EnemyOgreBossLoader
{
    private static int NUM = 7;
    private static List<int> listEnemyOgreBossID = new List<int>();
    private static Dictionary<int, EnemyOgreBossOriData> datas = new Dictionary<int, EnemyOgreBossOriData>();

    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.EnemyOgreBossDir);

        EnemyOgreBossOriData ori = new EnemyOgreBossOriData();

        foreach (EnemyOgreBossOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            ori.animalType = (AnimalType)System.Enum.Parse(typeof(AnimalType), ori.animal_type);
            datas.Add(ori.ID, ori);
            listEnemyOgreBossID.Add(ori.ID);
        }
    }

    public static List<int> GetOgreBossKindIDs()
    {
        return listEnemyOgreBossID;
    }

    public static EnemyOgreBossOriData GetOgreBossOriData(int ID)
    {
        return datas[ID];
    }
}
