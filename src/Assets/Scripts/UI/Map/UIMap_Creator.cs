/*
 * Lazily provides the map UI and forwards calls to it. Init registers the UI_Map component of an
 * existing child named "UI_Map" as MonoInstance<UI_Map>.instance, or creates the prefab from
 * "UIPrefab/UI_Map" when no such child exists. Show runs Init before forwarding; the other calls
 * forward only when an instance is registered and otherwise do nothing.
 */
using UnityEngine;
using System;

public class UI_Map_Creator : MonoBehaviour, UIBase{
	
	public UICreator creator = new UICreator();
	private string prefabName = "UI_Map";
	
	private static object _lock = new object ();
	public void Init(){
		
		// A static lock serialises Init across every creator. The child search stops at the first
		// match.
		lock(_lock){
			this.gameObject.active = true;
			
			if(MonoInstance<UI_Map>.instance == null){
				int childCount = this.transform.childCount;
				bool hasExisted = false;
				for(int i = 0; i < childCount; i ++){
					if(this.transform.GetChild(i).name.Equals(prefabName)){
						hasExisted = true;
						MonoInstance<UI_Map>.instance = this.transform.GetChild(i).GetComponent<UI_Map>();
						break;
					}
				}
				if(!hasExisted){
					creator.createUI(this.transform, "UIPrefab/"+prefabName);
				}
			}
		}
	}
	
	public void Show(object param){		
		
		Init();
		
		MonoInstance<UI_Map>.instance.Show(param);
		
	}
	
	public void Hide(object param){
		if(MonoInstance<UI_Map>.instance != null){
			MonoInstance<UI_Map>.instance.Hide(param);
		}
		// The created UI is destroyed only when the creator is flagged for it; this object itself
		// is left active.
		if( creator.willDestroy ){
			creator.destroyUI();
		}

        this.gameObject.active = true;
	}
	
	public void EnableButtons(){
		if(MonoInstance<UI_Map>.instance != null){
			MonoInstance<UI_Map>.instance.EnableButtons();
		}
	}
	
	public void DisableButtons(){
		if(MonoInstance<UI_Map>.instance != null){
			MonoInstance<UI_Map>.instance.DisableButtons();
		}
	}
	
	public void ShowUICommon(){
		if(MonoInstance<UI_Map>.instance != null){
			MonoInstance<UI_Map>.instance.ShowUICommon();
		}
	}
	
	public void SetTutorialStep(UIMapTutorialStep tutorialStep){
		if(MonoInstance<UI_Map>.instance != null){
			MonoInstance<UI_Map>.instance.SetTutorialStep(tutorialStep);
		}
	}
	
	public void IsTouchingMap(){
		if(MonoInstance<UI_Map>.instance != null){
			MonoInstance<UI_Map>.instance.IsTouchingMap();
		}
	}
	
}
