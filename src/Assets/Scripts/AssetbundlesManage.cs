/*
 * Loads prefabs from Resources under the AssetsResources/ prefix and caches them in two static
 * dictionaries: plain templates keyed by name, and CharacterElement wrappers keyed by bundle name.
 * The Generate methods fill a cache and return whether the entry is usable; when a load fails they
 * log an error and return false. The Get methods only read a cache, so they return null until the
 * matching Generate call has succeeded.
 */
using UnityEngine;
using System.Collections.Generic;

//武器模型、换装部件等资源的加载：第一次请求时加载并缓存，之后直接取用
//GameObjectGenerate/CharacterElementGenerate 返回是否已经可以用(调用方等到true为止)
public class AssetbundlesManage
{
	private static Dictionary<string, GameObject> gameObjects = new Dictionary<string, GameObject>();
	private static Dictionary<string, CharacterElement> characterElements = new Dictionary<string, CharacterElement>();

	static string GetPath(AssetbundlesURL url, string name)
	{
		switch (url)
		{
		case AssetbundlesURL.AssetsResources:
		// Every AssetbundlesURL value, known or not, maps to the same folder prefix.
		default:
			return "AssetsResources/" + name;
		}
	}

	//加载模型(枪、刀)
	public static bool GameObjectGenerate(string name, AssetbundlesURL url)
	{
		GameObject template;
		// A cached template that now compares equal to null is loaded again, not reported as
		// ready.
		if (gameObjects.TryGetValue(name, out template) && template != null)
		{
			return true;
		}
		template = Resources.Load(GetPath(url, name), typeof(GameObject)) as GameObject;
		if (template == null)
		{
			Debug.LogError("AssetbundlesManage: can't load " + name);
			return false;
		}
		gameObjects[name] = template;
		return true;
	}

	//得到一个新的模型实例，没加载过返回null
	public static GameObject GetGameObject(string name)
	{
		GameObject template;
		if (!gameObjects.TryGetValue(name, out template) || template == null)
		{
			return null;
		}
		GameObject go = Object.Instantiate(template) as GameObject;
		go.name = name;
		//武器是网格模型(同CharacterElement：没有渲染器的模型补上一个)
		if (go.GetComponentInChildren<Renderer>() == null)
		{
			go.AddComponent<MeshRenderer>();
		}
		return go;
	}

	//加载换装部件(衣服、帽子、裤子)，bundleName形如"xxx.assetbundle"
	public static bool CharacterElementGenerate(string bundleName)
	{
		if (characterElements.ContainsKey(bundleName))
		{
			return true;
		}
		// Only a trailing .assetbundle is stripped. "hat_01.assetbundle" loads
		// AssetsResources/hat_01, but the cache key keeps the full bundle name.
		string name = bundleName.EndsWith(".assetbundle") ? bundleName.Substring(0, bundleName.Length - ".assetbundle".Length) : bundleName;
		GameObject template = Resources.Load(GetPath(AssetbundlesURL.AssetsResources, name), typeof(GameObject)) as GameObject;
		if (template == null)
		{
			Debug.LogError("AssetbundlesManage: can't load " + bundleName);
			return false;
		}
		characterElements[bundleName] = new CharacterElement(template);
		return true;
	}

	public static CharacterElement CharacterElementsGet(string bundleName)
	{
		CharacterElement element;
		characterElements.TryGetValue(bundleName, out element);
		return element;
	}
}
