/*
 * Builds a character from a '|'-separated config: item 0 is the base model and every second item
 * from index 2 is a part. ConfigReady loads everything and must be true before Generate runs.
 * Generate copies the base, adds each part's skinned mesh under it and rebinds bones by name.
 */
using System.Collections.Generic;
using UnityEngine;

//按配置生成角色：配置形如"cowboy|head|cowboy_head_01|body|cowboy_body_01|pants|cowboy_pants_01"，
//第一项是角色的骨架模型，后面每两项是部位和部件；部件的蒙皮按骨骼名字绑到骨架上
public class CharacterGenerator
{
	//部件都按需从资源里加载，不需要先下载部件目录
	public static bool ReadyToUse = true;

	private string baseModel;
	private List<string> elements = new List<string>();

	public static CharacterGenerator CreateWithConfig(string config)
	{
		CharacterGenerator generator = new CharacterGenerator();
		string[] items = config.Split('|');
		generator.baseModel = items[0];
		// Odd items are skipped: "cowboy|head|h01|body|b01" gives parts h01 and b01.
		for (int i = 2; i < items.Length; i += 2)
		{
			generator.elements.Add(items[i]);
		}
		return generator;
	}

	//骨架和所有部件都加载好了
	public bool ConfigReady
	{
		get
		{
			bool ready = AssetbundlesManage.GameObjectGenerate(baseModel, AssetbundlesURL.AssetsResources);
			for (int i = 0; i < elements.Count; i++)
			{
				// The load call comes before && ready, so every part is attempted even after an
				// earlier one failed.
				ready = AssetbundlesManage.CharacterElementGenerate(elements[i] + ".assetbundle") && ready;
			}
			return ready;
		}
	}

	//生成一个新的角色
	public GameObject Generate()
	{
		GameObject root = AssetbundlesManage.GetGameObject(baseModel);
		if (root.animation == null)
		{
			root.AddComponent<Animation>();
		}
		Transform[] bones = root.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < elements.Count; i++)
		{
			CharacterElement element = AssetbundlesManage.CharacterElementsGet(elements[i] + ".assetbundle");
			SkinnedMeshRenderer render = element.GetSkinnedMeshRenderer();
			List<Transform> elementBones = new List<Transform>();
			string[] boneNames = element.GetBoneNames();
			// Names not found among the base model's transforms are skipped, and the first
			// transform with a matching name wins.
			for (int j = 0; j < boneNames.Length; j++)
			{
				for (int k = 0; k < bones.Length; k++)
				{
					if (bones[k].name == boneNames[j])
					{
						elementBones.Add(bones[k]);
						break;
					}
				}
			}
			render.bones = elementBones.ToArray();
			// The part copy's root is captured before reparenting and destroyed afterwards, unless
			// the renderer itself was that root.
			Transform template = render.transform.root;
			render.transform.parent = root.transform;
			if (template != render.transform)
			{
				Object.Destroy(template.gameObject);
			}
			render.transform.localPosition = Vector3.zero;
			render.transform.localRotation = Quaternion.identity;
			render.name = elements[i];
		}
		return root;
	}
}
