//模型种类之间的转换
public class ModelTypeConvert
{
	//人物/动物的种类用哪种骨骼：主角是牛仔，牛仔等级1-8(敌人、警察)和镇上的人是NPC
	public static ModelBonesType ConvertAnimal2ModelBoneType(AnimalType animalType)
	{
		// Any AnimalType value without a case here reaches default and gets ModelBonesType.Null,
		// so a new value needs its own case to get a skeleton.
		switch (animalType)
		{
			case AnimalType.Cowboy:
				return ModelBonesType.Cowboy;
			// The eight numbered cowboys share the NPC skeleton with the townspeople. Only plain
			// Cowboy maps to the Cowboy skeleton.
			case AnimalType.Cowboy1:
			case AnimalType.Cowboy2:
			case AnimalType.Cowboy3:
			case AnimalType.Cowboy4:
			case AnimalType.Cowboy5:
			case AnimalType.Cowboy6:
			case AnimalType.Cowboy7:
			case AnimalType.Cowboy8:
			case AnimalType.Groom:
			case AnimalType.Shopowner:
			case AnimalType.Sheriff:
			case AnimalType.Blacksmith:
			case AnimalType.Villager01:
			case AnimalType.Villager02:
			case AnimalType.Liar:
			case AnimalType.Dandy:
			case AnimalType.Gambler:
			case AnimalType.BountyHunter:
			case AnimalType.Robber:
			case AnimalType.Farmer01:
			case AnimalType.Farmer02:
			case AnimalType.Farmer03:
				return ModelBonesType.NPC;
			case AnimalType.Horse1:
			case AnimalType.Horse2:
			case AnimalType.Horse3:
			case AnimalType.Horse4:
			case AnimalType.Horse5:
			case AnimalType.Horse6:
				return ModelBonesType.Horse;
			// These four are the only types in this switch that map to Lady.
			case AnimalType.Pro01:
			case AnimalType.Pro02:
			case AnimalType.Bid01:
			case AnimalType.Bid02:
				return ModelBonesType.Lady;
			case AnimalType.Zombies01:
			case AnimalType.Zombies02:
			case AnimalType.Zombies03:
			case AnimalType.Zombies04:
			case AnimalType.Zombies05:
			case AnimalType.Zombies06:
			case AnimalType.Zombies07:
				return ModelBonesType.Zombies;
			// Ogre and OgreBoss get separate skeletons, while the three wolf types share one.
			case AnimalType.Ogre:
				return ModelBonesType.Ogre;
			case AnimalType.OgreBoss:
				return ModelBonesType.OgreBoss;
			case AnimalType.Cheetah:
				return ModelBonesType.Cheetah;
			case AnimalType.Bear:
				return ModelBonesType.Bear;
			case AnimalType.Wolf01:
			case AnimalType.Wolf02:
			case AnimalType.Wolf03:
				return ModelBonesType.Wolf;
			case AnimalType.Deer:
				return ModelBonesType.Deer;
			case AnimalType.Fox:
				return ModelBonesType.Fox;
			case AnimalType.Eagle:
				return ModelBonesType.Eagle;
			// For example, Horse3 returns Horse and Wolf02 returns Wolf.
			default:
				return ModelBonesType.Null;
		}
	}
}
