/*
 * Builds and caches character, horse, gun and knife models for the scene through a single
 * MonoBehaviour reached via the static instance. Each kind of character is described by a
 * pipe-separated config string that keys a cached CharacterGenerator: a coroutine waits for the
 * generator to load, a Ready check polls it, and a Get call clones a model and then sets its
 * material or texture. Weapons are loaded by name from asset bundles with the same load, check and
 * get pattern. GenerateClothes swaps one clothing piece on a built cowboy and rebinds it to the
 * model's bones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterGenerate : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake only, so a later copy of this component never replaces it.
	/// </summary>
	public static CharacterGenerate instance;

	/// <summary>
	/// Every horse shares this one generator key; the coat variant is applied afterwards by
	/// ChangeHorseMaterial.
	/// </summary>
	private string horseConfig = "horse|horse|horse_horse_01";

	/// <summary>
	/// Cache of generators keyed by config string, holding cowboys, NPCs, zombies, ladies and
	/// animals alike, not only cowboys.
	/// </summary>
	public Dictionary<string, CharacterGenerator> listCowboys = new Dictionary<string, CharacterGenerator>();

	public Dictionary<string, CharacterGenerator> listHorses = new Dictionary<string, CharacterGenerator>();

	public Dictionary<string, CharacterGenerator> listNPCmans = new Dictionary<string, CharacterGenerator>();

	[HideInInspector]
	public bool downloadOwnedGunsSuccess;

	public delegate void ChangeHorseBackcall(SkinnedMeshRenderer skinMeshRender);
	public delegate void ChangePlayerClothesBackcall(SkinnedMeshRenderer render);

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public static CharacterGenerate GetInstance()
	{
		if (instance == null)
		{
			Debug.LogError("CharacterGenerate is null!");
		}
		return instance;
	}

	/// <summary>
	/// Produces "cowboy|head|&lt;name&gt;|body|&lt;name&gt;|pants|&lt;name&gt;", with each name
	/// looked up by index in MyString.CowboyClothesName.
	/// </summary>
	public static string GetCowBoyConfig(int head_ID, int body_ID, int pant_ID)
	{
		string str = "cowboy";
		str += "|head|" + MyString.CowboyClothesName[head_ID];
		str += "|body|" + MyString.CowboyClothesName[body_ID];
		str += "|pants|" + MyString.CowboyClothesName[pant_ID];
		return str;
	}

	/// <summary>
	/// Maps a creature type to its config string; any type without a case here, horses included,
	/// returns an empty string.
	/// </summary>
	public static string GetCommonCharacterConfig(AnimalType type)
	{
		string result = string.Empty;
		switch (type)
		{
				#region Cowboy
			// Cowboy n uses clothes indices n-1, n-1+8 and n-1+16, so Cowboy3 gives head 2, body
			// 10 and pants 18. This assumes eight entries per slot in CowboyClothesName.
			case AnimalType.Cowboy1:
				result = CharacterGenerate.GetCowBoyConfig(0, 0 + 8, 0 + 16);
				break;
			case AnimalType.Cowboy2:
				result = CharacterGenerate.GetCowBoyConfig(1, 1 + 8, 1 + 16);
				break;
			case AnimalType.Cowboy3:
				result = CharacterGenerate.GetCowBoyConfig(2, 2 + 8, 2 + 16);
				break;
			case AnimalType.Cowboy4:
				result = CharacterGenerate.GetCowBoyConfig(3, 3 + 8, 3 + 16);
				break;
			case AnimalType.Cowboy5:
				result = CharacterGenerate.GetCowBoyConfig(4, 4 + 8, 4 + 16);
				break;
			case AnimalType.Cowboy6:
				result = CharacterGenerate.GetCowBoyConfig(5, 5 + 8, 5 + 16);
				break;
			case AnimalType.Cowboy7:
				result = CharacterGenerate.GetCowBoyConfig(6, 6 + 8, 6 + 16);
				break;
			case AnimalType.Cowboy8:
				result = CharacterGenerate.GetCowBoyConfig(7, 7 + 8, 7 + 16);
				break;
				#endregion
				#region NPC
			case AnimalType.Groom:
				result = "npc|groom|npc_groom";
				break;
			case AnimalType.Shopowner:
				result = "npc|shopowner|npc_shopowner";
				break;
			case AnimalType.Sheriff:
				result = "npc|sheriff|npc_sheriff";
				break;
			case AnimalType.Blacksmith:
				result = "npc|blacksmith|npc_blacksmith|01blacksmithtool01|npc_01blacksmithtool01";
				break;
			case AnimalType.Villager01:
				result = "npc|villager|npc_villager_01";
				break;
			case AnimalType.Villager02:
				result = "npc|villager|npc_villager_02";
				break;
			case AnimalType.Liar:
				result = "npc|liar|npc_liar";
				break;
			case AnimalType.Dandy:
				result = "npc|dandy|npc_dandy";
				break;
			case AnimalType.Gambler:
				result = "npc|gambler|npc_gambler";
				break;
			case AnimalType.BountyHunter:
				result = "npc|bountyhunter|npc_bountyhunter";
				break;
			case AnimalType.Robber:
				result = "npc|robber|npc_robber";
				break;
			case AnimalType.Farmer01:
			// All three farmers, and below all three wolves, share one model config;
			// LoadCharacterTexture tells them apart by material.
			case AnimalType.Farmer02:
			case AnimalType.Farmer03:
				result = "npc|farmer|npc_farmer";
				break;
				#endregion
				#region Zombies
			case AnimalType.Zombies01:
				result = "zombies|zombies|zombies_zombies_01";
				break;
			case AnimalType.Zombies02:
				result = "zombies|zombies|zombies_zombies_02";
				break;
			case AnimalType.Zombies03:
				result = "zombies|zombies|zombies_zombies_03";
				break;
			case AnimalType.Zombies04:
				result = "zombies|zombies|zombies_zombies_04";
				break;
			case AnimalType.Zombies05:
				result = "zombies|zombies|zombies_zombies_05";
				break;
			case AnimalType.Zombies06:
				result = "zombies|zombies|zombies_zombies_06";
				break;
			case AnimalType.Zombies07:
				result = "zombies|zombies|zombies_zombies_07";
				break;
			case AnimalType.Ogre:
				result = "ogre|ogre|ogre_ogre";
				break;
			case AnimalType.OgreBoss:
				result = "ogreboss|ogreboss|ogreboss_ogreboss";
				break;
				#endregion
				#region Ladies
			case AnimalType.Pro01:
				result = "lady|pro|lady_pro_01";
				break;
			case AnimalType.Pro02:
				result = "lady|pro|lady_pro_02";
				break;
			case AnimalType.Bid01:
				result = "lady|bid|lady_bid_01";
				break;
			case AnimalType.Bid02:
				result = "lady|bid|lady_bid_02";
				break;
				#endregion
				#region Animals
			case AnimalType.Cheetah:
				result = "cheetah|cheetah|cheetah_cheetah_01";
				break;
			case AnimalType.Bear:
				result = "bear|bear|bear_bear_01";
				break;
			case AnimalType.Wolf01:
			case AnimalType.Wolf02:
			case AnimalType.Wolf03:
				result = "wolf|wolf|wolf_wolf_01";
				break;
			case AnimalType.Deer:
				result = "deer|deer|deer_deer_01";
				break;
			case AnimalType.Fox:
				result = "fox|fox|fox_fox_01";
				break;
			case AnimalType.Eagle:
				result = "eagle|eagle|eagle_eagle_01";
				break;
				#endregion
		}


		return result;
	}

	/// <summary>
	/// Waits until the CharacterGenerator system is usable, then creates a generator and waits
	/// until its config is loaded. If the key is already cached, the earlier entry stays in the
	/// dictionary and the new generator is only waited on.
	/// </summary>
	public IEnumerator GenerateCommonCharacter(string playerConfig)
	{
		while (!CharacterGenerator.ReadyToUse)
		{
			yield return 0;
		}
		CharacterGenerator crt = CharacterGenerator.CreateWithConfig(playerConfig);
		if(!listCowboys.ContainsKey(playerConfig))
		{
			listCowboys.Add(playerConfig,crt);
		}
		while (!crt.ConfigReady)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Returns false both when generation has not started and when it is still loading, so callers
	/// can poll it each frame.
	/// </summary>
	public bool CommonCharacterReady(string playerConfig)
	{
		if(!listCowboys.ContainsKey(playerConfig))
		{
			return false;
		}
		return listCowboys[playerConfig].ConfigReady;
	}

	/// <summary>
	/// Throws KeyNotFoundException unless GenerateCommonCharacter has already added this config.
	/// </summary>
	public GameObject GetCommonCharacter(string playerConfig,AnimalType animalType)
	{
		GameObject result = listCowboys[playerConfig].Generate();
		LoadCharacterTexture(result,animalType);
		return result;
	}

	/// <summary>
	/// Gives the farmer and wolf variants their own material on the shared mesh, and copies the
	/// blacksmith body's main texture onto the tool mesh. Other types are left untouched.
	/// </summary>
	private void LoadCharacterTexture(GameObject character,AnimalType animalType)
	{
		switch (animalType)
		{
			#region Farmer
			case AnimalType.Farmer01:
			{
				string path = MyString.FarmerMaterialDir + "npc_farmer_01";
				Material mat = Resources.Load(path) as Material;
				// Finds only a direct child by name; the renderer must sit one level under the
				// root.
				Transform trans = character.transform.FindChild("npc_farmer");
				if(trans == null)
				{
					Debug.LogError("Farmer01 not find!");
					return;
				}
				SkinnedMeshRenderer render = trans.GetComponent<SkinnedMeshRenderer>();
				render.material = mat;
			}
				break;
			case AnimalType.Farmer02:
			{
				string path = MyString.FarmerMaterialDir + "npc_farmer_02";
				Material mat = Resources.Load(path) as Material;
				Transform trans = character.transform.FindChild("npc_farmer");
				if(trans == null)
				{
					Debug.LogError("Farmer01 not find!");
					return;
				}
				SkinnedMeshRenderer render = trans.GetComponent<SkinnedMeshRenderer>();
				render.material = mat;
			}
				break;
			case AnimalType.Farmer03:
			{
				string path = MyString.FarmerMaterialDir + "npc_farmer_03";
				Material mat = Resources.Load(path) as Material;
				Transform trans = character.transform.FindChild("npc_farmer");
				if(trans == null)
				{
					Debug.LogError("Farmer01 not find!");
					return;
				}
				SkinnedMeshRenderer render = trans.GetComponent<SkinnedMeshRenderer>();
				render.material = mat;
			}
				break;
			#endregion
			#region Wolves
			case AnimalType.Wolf01:
			{
				string path = MyString.WolfMaterialDir + "wolf_wolf_01";
				Material mat = Resources.Load(path) as Material;
				// All wolf variants look for the wolf_wolf_01 child, because they share that model
				// config.
				Transform trans = character.transform.FindChild("wolf_wolf_01");
				if(trans == null)
				{
					Debug.LogError("Wolf01 not find!");
					return;
				}
				SkinnedMeshRenderer render = trans.GetComponent<SkinnedMeshRenderer>();
				render.material = mat;
			}
				break;
			case AnimalType.Wolf02:
			{
				string path = MyString.WolfMaterialDir + "wolf_wolf_02";
				Material mat = Resources.Load(path) as Material;
				Transform trans = character.transform.FindChild("wolf_wolf_01");
				if(trans == null)
				{
					Debug.LogError("Wolf01 not find!");
					return;
				}
				SkinnedMeshRenderer render = trans.GetComponent<SkinnedMeshRenderer>();
				render.material = mat;
			}
				break;
			case AnimalType.Wolf03:
			{
				string path = MyString.WolfMaterialDir + "wolf_wolf_03";
				Material mat = Resources.Load(path) as Material;
				Transform trans = character.transform.FindChild("wolf_wolf_01");
				if(trans == null)
				{
					Debug.LogError("Wolf01 not find!");
					return;
				}
				SkinnedMeshRenderer render = trans.GetComponent<SkinnedMeshRenderer>();
				render.material = mat;
			}
				break;
			#endregion
			#region Blacksmith
			case AnimalType.Blacksmith:
			{
				Transform trans1 = character.transform.FindChild("npc_blacksmith");
				Transform trans2 = character.transform.FindChild("npc_01blacksmithtool01");
				SkinnedMeshRenderer render1 = trans1.GetComponent<SkinnedMeshRenderer>();
				SkinnedMeshRenderer render2 = trans2.GetComponent<SkinnedMeshRenderer>();
				render2.material.SetTexture("_MainTex",render1.material.GetTexture("_MainTex"));
			}
				break;
			#endregion
		}
	}

	/// <summary>
	/// Converts a gun ID into its asset name in two steps: the ID indexes GunLoader's original
	/// data, and that entry's gun_src_index indexes MyString.GunName.
	/// </summary>
	public static string GetGunResourceName(int ID)
	{
		return MyString.GunName[GunLoader.GetGunOriData()[ID].gun_src_index];
	}

	/// <summary>
	/// Asks AssetbundlesManage to build the object and returns whether it is available yet;
	/// repeated calls act as a poll.
	/// </summary>
	public bool GunReady(string gunName)
	{
		return AssetbundlesManage.GameObjectGenerate(gunName,AssetbundlesURL.AssetsResources);
	}

	public GameObject GetGunGO(string gunName)
	{
		return AssetbundlesManage.GetGameObject(gunName);
	}

	/// <summary>
	/// Polls every 0.1 seconds until the gun's asset is available, so callers can yield on it
	/// before calling GetGunGO.
	/// </summary>
	public IEnumerator GenerateGuns(string gunName)
	{
		while (!AssetbundlesManage.GameObjectGenerate(gunName,AssetbundlesURL.AssetsResources))
		{
			yield return new WaitForSeconds(0.1f);
		}
	}

	public bool KnifeReady(string knifeName)
	{
		return AssetbundlesManage.GameObjectGenerate(knifeName,AssetbundlesURL.AssetsResources);
	}

	public GameObject GetKnifeGO(string knifeName)
	{
		return AssetbundlesManage.GetGameObject(knifeName);
	}

	/// <summary>
	/// Same polling as GenerateGuns, applied to knives.
	/// </summary>
	public IEnumerator GenerateKnifes(string knifeName)
	{
		while (!AssetbundlesManage.GameObjectGenerate(knifeName,AssetbundlesURL.AssetsResources))
		{
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Produces "horse|horse|horse_&lt;material name&gt;" from MyString.HorseMaterialName.
	/// </summary>
	public static string GetHorseConfig(int src_index)
	{
		string str = "horse";
		str += "|horse|horse_" + MyString.HorseMaterialName[src_index];
		return str;
	}

	/// <summary>
	/// Horse1 to Horse6 map to material indices 0 to 5; any other type returns an empty string.
	/// </summary>
	public static string GetHorseConfig(AnimalType animalType)
	{
		
		
		switch (animalType)
		{
			case AnimalType.Horse1:
				return GetHorseConfig(0);
			case AnimalType.Horse2:
				return GetHorseConfig(1);
			case AnimalType.Horse3:
				return GetHorseConfig(2);
			case AnimalType.Horse4:
				return GetHorseConfig(3);
			case AnimalType.Horse5:
				return GetHorseConfig(4);
			case AnimalType.Horse6:
				return GetHorseConfig(5);
		}	
		return string.Empty;
	}

	public IEnumerator GenerateHorse()
	{
		while (!CharacterGenerator.ReadyToUse)
		{
			yield return 0;
		}
		CharacterGenerator crt = CharacterGenerator.CreateWithConfig(horseConfig);
		if(!listHorses.ContainsKey(horseConfig))
		{
			listHorses.Add(horseConfig,crt);
		}
		while (!crt.ConfigReady)
		{
			yield return new WaitForSeconds(0.1f);
		}
	}

	public bool HorseReady()
	{
		if(!listHorses.ContainsKey(horseConfig))
		{
			return false;
		}
		return listHorses[horseConfig].ConfigReady;
	}

	/// <summary>
	/// Always clones from the shared horseConfig generator; the config argument only selects the
	/// material.
	/// </summary>
	public GameObject GetHorseGO(string config)
	{
		GameObject result = listHorses[horseConfig].Generate();
		ChangeHorseMaterial(result,config);
		return result;
	}

	public void ChangeHorseMaterial(GameObject horseObject,string HorseConfig,ChangeHorseBackcall HorseBackCall = null)
	{
		// The last two characters of the config pick the material: "horse|horse|horse_horse_01"
		// ends in "01" and loads "horse_01" from HorseMaterialDir.
		string matName = "horse_" + HorseConfig.Substring(HorseConfig.Length - 2);
		string path = MyString.HorseMaterialDir + matName;
		Material mat = Resources.Load(path) as Material;
		// Changes the shader on the loaded material asset itself, so every renderer using that
		// material gets the change.
		if (GameSystemSetting.ShouldPlayerUseLightProbe())
		{
			mat.shader = Shader.Find("Mobile/Diffuse");
		}
		else
		{
			mat.shader = Shader.Find("Unlit/Texture");
		}
		Transform trans = horseObject.transform.FindChild("horse_horse_01");
		if(trans == null)
		{
			Debug.LogError("horse_horse_01 not find!");
			return;
		}
		SkinnedMeshRenderer render = trans.GetComponent<SkinnedMeshRenderer>();
		// Assigns sharedMaterial, so horses with the same config share one material instance
		// rather than each getting a copy.
		render.sharedMaterial = mat;
		if(HorseBackCall != null)
		{
			HorseBackCall(render);
		}
	}

	public void ChangePlayerClothes(GameObject playerObject,
	                                ClothesType type,
	                                int ID,
	                                LayerMask layer,
	                                ChangePlayerClothesBackcall RenderBackCall)
	{
		string name = string.Empty;
		name = MyString.CowboyClothesName[ID];
		StartCoroutine(GenerateClothes(playerObject,type,name,layer,RenderBackCall));
	}
	
	/// <summary>
	/// Loads the clothing bundle named after the config, removes the model's first skinned renderer
	/// whose name contains the slot word, and attaches the new renderer in its place. If no
	/// renderer matches, nothing is attached.
	/// </summary>
	public IEnumerator GenerateClothes(GameObject playerObject,
	                              ClothesType type,
	                              string config,
	                              LayerMask layer,
	                              ChangePlayerClothesBackcall RenderBackCall)
	{
		string bundleName = config + ".assetbundle";
		string clothesName = string.Empty;
		switch (type)
		{
			case ClothesType.Head:
				clothesName = "head";
				break;
			case ClothesType.Body:
				clothesName = "body";
				break;
			case ClothesType.Pants:
				clothesName = "pants";
				break;
		}
		// Yields one frame at a time until the clothing element bundle is available.
		while (!AssetbundlesManage.CharacterElementGenerate(bundleName))
		{
			yield return null;
		}
		CharacterElement ce = AssetbundlesManage.CharacterElementsGet(bundleName);
		
		SkinnedMeshRenderer clothesRender = ce.GetSkinnedMeshRenderer();
		SkinnedMeshRenderer[] oriClothes = playerObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		int index = -1;
		for (int i = 0; i < oriClothes.Length; ++i)
		{
			if (oriClothes[i].name.Contains(clothesName))
			{
				index = i;
				break;
			}
		}
		if (index >= 0)
		{
			// Runs before the transform scan, so the removed piece's objects are not among the
			// bone candidates.
			GameObject.DestroyImmediate(oriClothes[index].gameObject);
			List<Transform> bones = new List<Transform>();
			Transform[] trans = playerObject.GetComponentsInChildren<Transform>(true);
			String[] str = ce.GetBoneNames();
			// Rebuilds the bone array in the order the element lists its bone names, using the
			// first transform with each exact name. A name with no match is skipped, so the array
			// can be shorter than the name list.
			for (int j = 0; j < str.Length; j++)
			{
				string name = str[j];
				for (int i = 0; i < trans.Length; i++)
				{
					if (trans[i].name != name)
					{
						continue;
					}
					bones.Add(trans[i]);
					break;
				}
			}
			clothesRender.bones = bones.ToArray();
			clothesRender.transform.parent = playerObject.transform;
			// Renames the new piece after its material, which decides whether later name searches
			// for a slot word find it.
			clothesRender.name = clothesRender.sharedMaterial.name;
			
			oriClothes[index] = clothesRender;
			
			clothesRender.gameObject.layer = (int)layer;
			
			// Light-probe mode needs a lit shader and probes on the renderer; otherwise the unlit
			// texture shader is used.
			if(GameSystemSetting.ShouldPlayerUseLightProbe())
			{
				clothesRender.useLightProbes = true;
				clothesRender.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
			}
			else
			{
				clothesRender.sharedMaterial.shader = Shader.Find("Unlit/Texture");
			}
			
			clothesRender.updateWhenOffscreen = true;
			
			if(RenderBackCall != null)
			{
				RenderBackCall(clothesRender);
			}
		}
		
		//prevent characters stays in a wrang visibility
		for(int i = 0; i < oriClothes.Length; ++i)
		{
			clothesRender.enabled = true;
			clothesRender.updateWhenOffscreen = true;
		}
		
		// Keeps the animation running while off screen, together with updateWhenOffscreen, so
		// swapped clothes stay in pose.
		if(playerObject.animation != null)
		{
			playerObject.animation.cullingType = AnimationCullingType.AlwaysAnimate;
		}
	}
}
