/*
 * Places one marker on the full map. Show stores the controller and a world position; each
 * MyUpdate re-projects that position through MiniMapCtrl into the map's local space.
 */
using UnityEngine;

public class UI_Map_Icon : MonoBehaviour {
	
	UI_Map_IconCtrl uiIconCtrl;
	
	public MiniMapHintsType hintsType;
	
	Vector3 targetPosition;
	
	private float uiMapWidthRadius = 185f;
	
	Vector3 targetPos = Vector3.zero;
	
	public void MyUpdate(){
		
		UpdatePos(targetPosition, true);
	}
	
	private void UpdatePos(Vector3 pos, bool SetForse){
		
		targetPos = MiniMapCtrl.Instance.GetFullMapRelativePos( pos );
		
		// The relative z becomes the UI's y, and anything outside -1..1 on either axis is hidden.
		// Otherwise the value is scaled by 185: for example (0.5, _, -0.2) becomes (92.5, -37, 0).
		targetPos.y = targetPos.z;
		targetPos.z = 0;
		if(targetPos.x < -1 || targetPos.x > 1 || targetPos.y < -1 || targetPos.y > 1){
			if(this.gameObject.active){
				SetActive( false );
			}
		}else{
			if(!this.gameObject.active){
				this.gameObject.SetActiveRecursively( true );
			}
			targetPos *= uiMapWidthRadius;
			
			if(SetForse){
				this.transform.localPosition = targetPos;	
			}
			
		}
		
	}
	
	public void Show(UI_Map_IconCtrl _uiIconCtrl, Vector3 position){
		
		uiIconCtrl = _uiIconCtrl;
		targetPosition = position;
		
		SetActive( true );
		
		UpdatePos(targetPosition, true);
		
	}
	
	public void CorrectRotation(Quaternion localRotation){
		this.transform.localRotation = localRotation;
		
	}
	
	public void Hide(){
		SetActive( false );
	}
	
	public void SetActive(bool active){
		
		this.gameObject.SetActiveRecursively( active );
		
	}
	
}
