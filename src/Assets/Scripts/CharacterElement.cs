/*
 * Wraps a prefab holding a skinned mesh. GetSkinnedMeshRenderer makes a fresh copy and returns a
 * SkinnedMeshRenderer from it, adding one at its root when none exists. GetBoneNames reads bone
 * names from the template's first renderer, inactive children included.
 */
using UnityEngine;

//一个换装部件(衣服、帽子、裤子)：蒙皮网格和它用到的骨骼名字，换装时按名字绑到角色的骨骼上
public class CharacterElement
{
	private GameObject template;

	public CharacterElement(GameObject _template)
	{
		template = _template;
	}

	//新的部件实例
	public SkinnedMeshRenderer GetSkinnedMeshRenderer()
	{
		GameObject go = Object.Instantiate(template) as GameObject;
		go.name = template.name;
		SkinnedMeshRenderer renderer = go.GetComponentInChildren<SkinnedMeshRenderer>();
		if (renderer == null)
		{
			renderer = go.AddComponent<SkinnedMeshRenderer>();
		}
		return renderer;
	}

	//部件用到的骨骼名字
	public string[] GetBoneNames()
	{
		SkinnedMeshRenderer[] renderers = template.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		if (renderers.Length == 0 || renderers[0].bones == null)
		{
			return new string[0];
		}
		SkinnedMeshRenderer renderer = renderers[0];
		string[] names = new string[renderer.bones.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// Empty bone slots give empty names, keeping indices aligned with the bones array.
			names[i] = renderer.bones[i] != null ? renderer.bones[i].name : string.Empty;
		}
		return names;
	}
}
