/*
 * Loads a prefab from Resources by path and instantiates it under the given parent with its local
 * position, rotation and scale reset. It keeps that instance so destroyUI can destroy it once and
 * clear the reference.
 */
using UnityEngine;

//界面生成器: 从 Resources 加载界面预设, 放到父物体下
public class UICreator
{
	//隐藏时是否销毁界面
	public bool willDestroy = false;
	
	GameObject uiObject;
	
	public GameObject createUI(Transform parent, string path)
	{
		uiObject = (GameObject)Object.Instantiate(Resources.Load(path));
		//生成器按名字在子物体中查找界面, 去掉"(Clone)"
		uiObject.name = path.Substring(path.LastIndexOf('/') + 1);
		uiObject.transform.parent = parent;
		uiObject.transform.localPosition = Vector3.zero;
		uiObject.transform.localRotation = Quaternion.identity;
		uiObject.transform.localScale = Vector3.one;
		return uiObject;
	}
	
	public void destroyUI()
	{
		if (uiObject != null) {
			Object.Destroy(uiObject);
			uiObject = null;
		}
	}
}
