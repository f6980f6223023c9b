/*
 * Reads the animal table once. It parses animal_type into AnimalType, turns can_attack 1 into
 * true, and keys each row by ID.
 */
using System.Collections.Generic;

public class AnimalLoader
{
    private static int NUM = 24;
    private static Dictionary<int, AnimalOriData> datas = new Dictionary<int, AnimalOriData>();

    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.AnimalDir);

        AnimalOriData ori = new AnimalOriData();

        foreach (AnimalOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            ori.animalType = (AnimalType)System.Enum.Parse(typeof(AnimalType), ori.animal_type);
            ori.canAttack = ori.can_attack == 1;
            // Dictionary.Add throws on a duplicate ID, so LoadData runs once; GetAnimalOriData
            // throws on an unknown ID.
            datas.Add(ori.ID, ori);
        }
    }

    public static AnimalOriData GetAnimalOriData(int ID)
    {
        return datas[ID];
    }
}
