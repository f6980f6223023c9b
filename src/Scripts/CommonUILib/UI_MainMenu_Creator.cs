/*
 * Finds or creates the main-menu panel under this object on demand and forwards calls to it
 * through MonoInstance<UI_MainMenu>.instance. Init reuses a child named after the prefab, or else
 * builds one from "UIPrefab/UI_MainMenu". Show calls Init first, while the other forwarders do
 * nothing when no panel is registered.
 */
using UnityEngine;

public class UI_MainMenu_Creator : MonoBehaviour,UIBase {
	public UICreator creator = new UICreator();
	string prefabName = "UI_MainMenu";
	
	/// <summary>
	/// The lock is static and shared across creators, so the lookup and creation in Init run one at
	/// a time.
	/// </summary>
	static object _lock = new object();
	public void Init() {
		lock(_lock){
			gameObject.active = true;
			// An already registered menu is reused as is.
			if(MonoInstance<UI_MainMenu>.instance != null)
				return;
			int childCount = transform.childCount;
			bool foundIt = false;
			for(int i = 0; i < childCount; i ++) {
				if(transform.GetChild(i).name.Equals(prefabName)) {
					foundIt = true;
					MonoInstance<UI_MainMenu>.instance = transform.GetChild(i).GetComponent<UI_MainMenu>();
					break;
				}
			}
			if(!foundIt) {
				creator.createUI(transform,"UIPrefab/" + prefabName);
			}
		}
	}
	
	
	public void Show(object param) {
		Init();
		MonoInstance<UI_MainMenu>.instance.Show(param);
	}
	
	public void Hide(object param) {
		if(MonoInstance<UI_MainMenu>.instance != null)
			MonoInstance<UI_MainMenu>.instance.Hide(param);
		if(creator.willDestroy) {
			// When the panel is about to be destroyed, the animation-finished handler runs
			// directly instead of waiting for the hide animation. That way tutorial cleanup and
			// deactivation happen before destroyUI.
			if(MonoInstance<UI_MainMenu>.instance != null)
				MonoInstance<UI_MainMenu>.instance.AnimationOutFinished();
			creator.destroyUI();
		}
		gameObject.active = true;
	}
	
	public void EnableButtons() {
		if(MonoInstance<UI_MainMenu>.instance != null)
			MonoInstance<UI_MainMenu>.instance.EnableButtons();
	}
	
	public void DisableButtons() {
		if(MonoInstance<UI_MainMenu>.instance != null)
			MonoInstance<UI_MainMenu>.instance.DisableButtons();
	}
	
	public void CheckSpecialOffer() {
		if(MonoInstance<UI_MainMenu>.instance != null)
			MonoInstance<UI_MainMenu>.instance.CheckSpecialOffer();
	}
	
	public void UpdateAchievementPoint() {
		if(MonoInstance<UI_MainMenu>.instance != null)
			MonoInstance<UI_MainMenu>.instance.UpdateAchievementPoint();
	}
	
	public void UpdateSevenBonusPoint() {
		if(MonoInstance<UI_MainMenu>.instance != null)
			MonoInstance<UI_MainMenu>.instance.UpdateSevenBonusPoint();
	}
	
	public void ButtonStartClicked() {
		if(MonoInstance<UI_MainMenu>.instance != null)
			MonoInstance<UI_MainMenu>.instance.ButtonStartClicked();
	}
}
