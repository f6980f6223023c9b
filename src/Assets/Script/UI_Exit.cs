/*
 * Shows a quit confirmation dialog. Show activates it, enables the buttons, registers an Escape
 * handler and calls AndroidUnityInteract.showFullScreenSmallExit; Hide reverses these steps and
 * fades out, and the fade's callback deactivates the object. Yes saves data and quits the
 * application, No closes the dialog, and More Game calls AndroidUnityInteract.showMoreGames.
 * Update polls AndroidUnityInteract.isFullScreenSmallShowing and slides a top part and a bottom
 * part between middle and outer positions with two TweenPosition components, tracking the current
 * placement in topDownState.
 */
using UnityEngine;

public class UI_Exit : MonoInstance<UI_Exit>, UIBase
{
	/// <summary>
	/// Middle keeps both parts near the centre; TopDown pushes them apart toward the top and
	/// bottom.
	/// </summary>
	public enum TopDownPosState
	{
		Middle,
		TopDown
	}
	public UI_AnimationCtrl uiAnimationCtrl;
	
	public UIButton buttonNo;
	public UIButton buttonYes;
	public UIButton buttonMoreGame;
	
	private bool hasSetScale = false;
	
	public TweenPosition topPosTween;
	public TweenPosition downPosTween;
	
	private TopDownPosState topDownState = TopDownPosState.Middle;
	
	/// <summary>
	/// Local positions: the top part moves between y 50 and y 180, the bottom part between y -50
	/// and y -184.
	/// </summary>
	private Vector3 topTopPos	= new Vector3(0f,180f,0f);
	private Vector3 topMidPos	= new Vector3(0f,50f,0f);
	private Vector3 downDownPos = new Vector3(0f,-184f,0f);
	private Vector3 downMidPos	= new Vector3(0f,-50f,0f);
	void Start () {
		UIEventListener.Get(buttonNo.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonYes.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonMoreGame.gameObject).onClick = ButtonOnClicked;
	}
	
	public void Show( object param )
	{
		if(!hasSetScale) {
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		gameObject.SetActiveRecursively(true);
		EnableButtons();
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
		AndroidUnityInteract.showFullScreenSmallExit();
		uiAnimationCtrl.Show(UIAnimationType.Alpha,null,AnimationOutFinished);
		// Each opening snaps the parts to Middle with no tween. Update then slides them outward if
		// isFullScreenSmallShowing already returns true.
		SetTopDownState(TopDownPosState.Middle, true);
		// SetActiveRecursively(true) above reactivates More Game on every Show, so this check runs
		// again each time.
		if(!AMenu.off_ctr){
			buttonMoreGame.gameObject.SetActive(false);
		}

	}
	
	public void Hide( object param )
	{
		DisableButtons();
		GameCtrl.RecoverTimeScale();
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		AndroidUnityInteract.hideFullScreenSmall();
		uiAnimationCtrl.Hide();
	}
	
	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public void EnableButtons()
	{
		buttonNo.enabled = true;
		buttonYes.enabled = true;
		buttonMoreGame.enabled = true;
	}
	
	public void DisableButtons()
	{
		buttonNo.enabled = false;
		buttonYes.enabled = false;
		buttonMoreGame.enabled = false;
	}

	public void KeyEscapeClicked()
	{
		// Escape acts as No only while No is active.
		if(buttonNo.gameObject.active) {
			ButtonOnClicked(buttonNo.gameObject);
		}
	}

	void ButtonOnClicked( GameObject button )
	{
		if(button == buttonNo.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			Hide(null);
		}
		else if(button == buttonYes.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			// Data is saved before Application.Quit, so the current progress is written on exit.
			GameDataSave.SaveDatas();
			Application.Quit();
		}
		else if (button == buttonMoreGame.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			AndroidUnityInteract.showMoreGames();
		}
	}
	
	void Update(){
		// SetTopDownState is called only when the state disagrees with isFullScreenSmallShowing,
		// so a tween starts once per change, not every frame.
		switch(topDownState) {
		case TopDownPosState.Middle:
			if(AndroidUnityInteract.isFullScreenSmallShowing()){
				SetTopDownState(TopDownPosState.TopDown,false);
			}
			break;
		case TopDownPosState.TopDown:
			if(!AndroidUnityInteract.isFullScreenSmallShowing()){
				SetTopDownState(TopDownPosState.Middle,false);
			}
			break;
		}
	}
	
	/// <summary>
	/// With enforce, both parts jump straight to the target and their tweens are disabled with from
	/// and to set equal. Without it, each tween runs from the part's current position, so a
	/// reversal midway starts from where the part stands.
	/// </summary>
	void SetTopDownState( TopDownPosState state, bool enforce ){
		switch(state) {
		case TopDownPosState.Middle:
			if(enforce) {
				topPosTween.transform.localPosition = topMidPos;
				topPosTween.enabled = false;
				topPosTween.from = topMidPos;
				topPosTween.to = topMidPos;
				downPosTween.transform.localPosition = downMidPos;
				downPosTween.enabled = false;
				downPosTween.from = downMidPos;
				downPosTween.to = downMidPos;
			}
			else {
				topPosTween.enabled = true;
				topPosTween.from = topPosTween.transform.localPosition;
				topPosTween.to = topMidPos;
				// ResetToBeginning after PlayForward rewinds the tween so it plays from the new
				// from value instead of continuing an earlier run.
				topPosTween.PlayForward();
				topPosTween.ResetToBeginning();
				downPosTween.enabled = true;
				downPosTween.from = downPosTween.transform.localPosition;
				downPosTween.to = downMidPos;
				downPosTween.PlayForward();
				downPosTween.ResetToBeginning();
			}
			break;
		case TopDownPosState.TopDown:
			if(enforce) {
				topPosTween.transform.localPosition = topTopPos;
				topPosTween.enabled = false;
				topPosTween.from = topTopPos;
				topPosTween.to = topTopPos;
				downPosTween.transform.localPosition = downDownPos;
				downPosTween.enabled = false;
				downPosTween.from = downDownPos;
				downPosTween.to = downDownPos;
			}
			else {
				topPosTween.enabled = true;
				topPosTween.from = topPosTween.transform.localPosition;
				topPosTween.to = topTopPos;
				topPosTween.PlayForward();
				topPosTween.ResetToBeginning();
				downPosTween.enabled = true;
				downPosTween.from = downPosTween.transform.localPosition;
				downPosTween.to = downDownPos;
				downPosTween.PlayForward();
				downPosTween.ResetToBeginning();
			}
			break;
		}
		// The state is recorded after the move in both modes.
		topDownState = state;
	}
	
}
