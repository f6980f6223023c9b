/*
 * Finds or creates the horse-ride panel under this object on demand, then forwards calls to it
 * through the shared MonoInstance<UI_HorseRide>.instance reference. Init first looks for a child
 * whose name matches the prefab and reuses it; if there is none, the UICreator builds one from the
 * prefab path. Show calls Init before forwarding, so it relies on Init leaving a panel registered.
 * Every other forwarder skips the call when no panel exists, and the getters return fixed
 * fallbacks instead.
 */
using UnityEngine;

public class UI_HorseRide_Creator : MonoBehaviour,UIBase {
	public UICreator creator = new UICreator();
	/// <summary>
	/// The child's name must match this string exactly to be reused; the same string builds the
	/// resource path "UIPrefab/UI_HorseRide".
	/// </summary>
	string prefabName = "UI_HorseRide";
	
	/// <summary>
	/// The lock is static, so all creators share it, and the check-then-create sequence in Init
	/// runs one caller at a time.
	/// </summary>
	static object _lock = new object();
	public void Init() {
		lock(_lock){
			gameObject.active = true;
			// A panel that is already registered wins, so the child scan and creation are skipped.
			if(MonoInstance<UI_HorseRide>.instance != null)
				return;
			
			int childCount = transform.childCount;
			bool foundIt = false;
			for(int i = 0; i < childCount; i ++) {
				if(transform.GetChild(i).name.Equals(prefabName)) {
					foundIt = true;
					// Reusing a matching child means the prefab is not instantiated a second time.
					MonoInstance<UI_HorseRide>.instance = transform.GetChild(i).GetComponent<UI_HorseRide>();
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
		MonoInstance<UI_HorseRide>.instance.Show(param);
	}

	public void Hide(object param) {
		if(MonoInstance<UI_HorseRide>.instance != null)
			MonoInstance<UI_HorseRide>.instance.Hide(param);
		// The panel is destroyed only when the creator is set to destroy; otherwise it stays so
		// Init can reuse it.
		if(creator.willDestroy) {
			creator.destroyUI();
		}
		gameObject.active = true;
	}

	public void EnableButtons() {
		if(MonoInstance<UI_HorseRide>.instance != null)
			MonoInstance<UI_HorseRide>.instance.EnableButtons();
	}

	public void DisableButtons() {
		if(MonoInstance<UI_HorseRide>.instance != null)
			MonoInstance<UI_HorseRide>.instance.DisableButtons();
	}

	/// <summary>
	/// When no panel exists, the getters fall back to fixed values: 0 here, Gold from GetBetType,
	/// and 10000 from GetCostTime.
	/// </summary>
	public int GetBetNumber() {
		if(MonoInstance<UI_HorseRide>.instance != null)
			return MonoInstance<UI_HorseRide>.instance.GetBetNumber();
		return 0;
	}
	public PriceType GetBetType() {
		if(MonoInstance<UI_HorseRide>.instance != null)
			return MonoInstance<UI_HorseRide>.instance.GetBetType();
		return PriceType.Gold;
	}
	public void SetCurrentHorseSprint(float length) {
		if(MonoInstance<UI_HorseRide>.instance != null)
			MonoInstance<UI_HorseRide>.instance.SetCurrentHorseSprint(length);
	}
	public void ShowReady() {
		if(MonoInstance<UI_HorseRide>.instance != null)
			MonoInstance<UI_HorseRide>.instance.ShowReady();
	}
	public void ShowGo() {
		if(MonoInstance<UI_HorseRide>.instance != null)
			MonoInstance<UI_HorseRide>.instance.ShowGo();
	}
	public void ArriveDestination() {
		if(MonoInstance<UI_HorseRide>.instance != null)
			MonoInstance<UI_HorseRide>.instance.ArriveDestination();
	}
	public void StartRideTime() {
		if(MonoInstance<UI_HorseRide>.instance != null)
			MonoInstance<UI_HorseRide>.instance.StartRideTime();
	}
	public float GetCostTime() {
		if(MonoInstance<UI_HorseRide>.instance != null)
			return MonoInstance<UI_HorseRide>.instance.GetCostTime();
		return 10000;
	}
	public void SetCurrentWindow(HorseRideWindows window,UIWindows whichCallMe) {
		if(MonoInstance<UI_HorseRide>.instance != null)
			MonoInstance<UI_HorseRide>.instance.SetCurrentWindow(window,whichCallMe);
	}
}
