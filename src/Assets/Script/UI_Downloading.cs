/*
 * Runs a modal download panel. Show pauses game time, resets the panel to its ready state and
 * registers an Escape handler. Hide disables the buttons, restores time scale, unregisters the
 * handler and plays the exit animation, whose callback deactivates the object. Clicking Download
 * starts GameSceneDownload's scene load when a network is reachable, and Update then polls
 * progress each frame until the download reports finished. Enter closes the panel and, depending
 * on the caller named in the Show parameter, either quits the current game to a requested scene or
 * repeats the main menu's start click.
 */
using UnityEngine;

public class UI_Downloading : MonoInstance<UI_Downloading>, UIBase
{
	/// <summary>
	/// Panel states: they decide which buttons are visible and whether Update polls the download.
	/// </summary>
	public enum DownloadingState
	{
		ReadyToDown,
		Downloading,
		Fnished
	}
	public UI_AnimationCtrl uiAnimationCtrl;
	
	public UIButton buttonBack;
	public UIButton buttonDownload;
	public UIButton buttonCancel;
	public UIButton buttonEnter;
	
	public UISprite spriteProgress;
	public UILabel  lCurSize;
	
	/// <summary>
	/// Set by Show from its object argument and read only by the Enter branch to pick where to go
	/// next.
	/// </summary>
	private UIDownloadPara downloadParam;
	
	private bool hasSetScale = false;
	private DownloadingState curState = DownloadingState.ReadyToDown;
	
	/// <summary>
	/// Total size in MB shown in the label. During download the text is this value scaled by the
	/// bar's fill, e.g. fill 0.4 gives 0.92, shown with "#0.0" as "0.9MB".
	/// </summary>
	private float SumSize = 2.3f;
	void Start () {
		UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonDownload.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonCancel.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonEnter.gameObject).onClick = ButtonOnClicked;
	}
	
	public void Show( object param )
	{
		// Direct cast, so a param of any other type throws InvalidCastException.
		downloadParam = (UIDownloadPara)param;
		GameCtrl.SetTimeScale(0f);
		// The scale is reset to one once, on the first Show only.
		if(!hasSetScale) {
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		gameObject.SetActiveRecursively(true);
		// Every Show resets the panel to ReadyToDown, whatever state an earlier opening reached;
		// the downloader itself is not told anything here.
		SetCurState(DownloadingState.ReadyToDown);
		EnableButtons();
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
		// AnimationOutFinished is handed over as the callback; it deactivates the whole object.
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale,null,AnimationOutFinished);
	}
	
	void Update(){
		// Only the Downloading state does per-frame work.
		switch(curState) {
		case DownloadingState.ReadyToDown:
			break;
		case DownloadingState.Downloading:
			spriteProgress.fillAmount = GameSceneDownload.GetDownloadingProgress();
			lCurSize.text = (SumSize*spriteProgress.fillAmount).ToString("#0.0")+"MB";
			// Switching to Fnished stops this polling and pins the bar to full with the total
			// size.
			if(GameSceneDownload.GetDownloadingFinished()){
				SetCurState(DownloadingState.Fnished);
			}
			break;
		case DownloadingState.Fnished:
			break;
		}
	}
	
	public void Hide( object param )
	{
		DisableButtons();
		GameCtrl.RecoverTimeScale();
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		uiAnimationCtrl.Hide();
	}
	
	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Each change first reactivates the whole hierarchy, making every button visible, then hides
	/// those that don't belong. ReadyToDown leaves Back and Download, Downloading leaves only
	/// Cancel, and Fnished leaves Back and Enter.
	/// </summary>
	public void SetCurState( DownloadingState state ){
		curState = state;
		gameObject.SetActiveRecursively(true);
		switch (state) {
		case DownloadingState.ReadyToDown:
			buttonCancel.gameObject.SetActiveRecursively(false);
			spriteProgress.fillAmount = 0;
			buttonEnter.gameObject.SetActiveRecursively(false);
			lCurSize.text = "0MB";
			break;
		case DownloadingState.Downloading:
			buttonBack.gameObject.SetActiveRecursively(false);
			buttonDownload.gameObject.SetActiveRecursively(false);
			buttonEnter.gameObject.SetActiveRecursively(false);
			break;
		case DownloadingState.Fnished:
			buttonCancel.gameObject.SetActiveRecursively(false);
			buttonDownload.gameObject.SetActiveRecursively(false);
			spriteProgress.fillAmount = 1;
			// Default float formatting, so this shows "2.3MB" rather than the one-decimal format
			// used while downloading.
			lCurSize.text = SumSize.ToString()+"MB";
			break;
		}
	}
	
	/// <summary>
	/// Toggles only the UIButton components; which buttons are visible is handled by SetCurState.
	/// </summary>
	public void EnableButtons()
	{
		buttonBack.enabled = true;
		buttonDownload.enabled = true;
		buttonCancel.enabled = true;
		buttonEnter.enabled = true;
	}
	
	public void DisableButtons()
	{
		buttonBack.enabled = false;
		buttonDownload.enabled = false;
		buttonCancel.enabled = false;
		buttonEnter.enabled = false;
	}
	
	public void KeyEscapeClicked()
	{
		// Escape acts as Back only while Back is active, so it does nothing during a download.
		if (buttonBack.gameObject.active) {
			ButtonOnClicked(buttonBack.gameObject);
		}
	}

	void ButtonOnClicked( GameObject button )
	{
		if(button == buttonBack.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			Hide(null);
		}
		else if(button == buttonDownload.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			// With no reachable network a hint is shown and the state stays ReadyToDown. If no
			// GameSceneDownload instance exists, nothing happens at all.
			if(Application.internetReachability != NetworkReachability.NotReachable) {
				GameSceneDownload downloadInstance = GameSceneDownload.GetInstance();
				if(downloadInstance != null) {
					downloadInstance.LoadScene();
					SetCurState(DownloadingState.Downloading);
				}
			}
			else{
				UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni("No Internet Connection!",3);
			}

		}
		else if(button == buttonCancel.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			// The downloader is told to stop, then the panel returns to ReadyToDown with an empty
			// bar and "0MB".
			GameSceneDownload.GetInstance().CancelDownloading();
			SetCurState(UI_Downloading.DownloadingState.ReadyToDown);
		}
		else if(button == buttonEnter.gameObject)
		{
			// Hide runs first, so time scale and the Escape handler are restored before control
			// passes to the game or the menu.
			Hide(null);
			// A caller other than the two listed only gets the panel closed.
			switch(downloadParam.whichCallMe){
			case DownloadingCall.GamePlaying:
				GameCtrl.GetInstance().Quit(downloadParam.gameScenes,downloadParam.sceneState);
				break;
			case DownloadingCall.MainMenu:
				UI_Manage.GetInstance().uiMainMenuCreator.ButtonStartClicked();
				break;
			}
		}
	}
}
