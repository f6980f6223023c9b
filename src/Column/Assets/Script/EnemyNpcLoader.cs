/*
 * Reads the enemy NPC table once, derives the equipment flags and the parsed AnimalType for each
 * row, and keys the rows by ID for the getters.
 */
using System.Collections.Generic;

public class EnemyNpcLoader
{
    private static int NUM = 50;
    private static List<int> listEnemyNpcID = new List<int>();
    private static Dictionary<int, EnemyNpcOriData> datas = new Dictionary<int, EnemyNpcOriData>();

    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.EnemyNpcDir);

        EnemyNpcOriData ori = new EnemyNpcOriData();

        foreach (EnemyNpcOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            // A gun, horse or knife ID of 0 or more sets its flag, while a negative ID leaves it
            // false; for example, gun_ID -1 keeps isUsingGun false.
            if(ori.gun_ID >= 0)
            {
                ori.isUsingGun = true;
            }
            if (ori.horse_ID >= 0)
            {
                ori.isUsingHorse = true;
            }
            if (ori.knife_ID >=0)
            {
                ori.isUsingKnife = true;
            }
            // Enum.Parse throws when animal_type names no AnimalType member.
            ori.animalType = (AnimalType)System.Enum.Parse(typeof(AnimalType), ori.animal_type);
            datas.Add(ori.ID, ori);
            listEnemyNpcID.Add(ori.ID);
        }
    }

    public static List<int> GetNPCenemyKindIDs()
    {
        return listEnemyNpcID;
    }

    public static EnemyNpcOriData GetNPCenemyOriData(int ID)
    {
        return datas[ID];
    }
}
