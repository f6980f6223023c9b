/*
 * Each frame, counter-rotates the map pivot against a tracked transform's local rotation and turns
 * the player arrow to match the player's yaw. The texture and transforms come in through Show and
 * SetPlayerInfo.
 */
using UnityEngine;

public class UI_MiniMap_MapCtrl : MonoBehaviour 
{
	private Transform targetTransform;
	public UITexture uiTexture;
	public Transform GuidSourceTrans;
	
	public Transform PlayerIcon;
	private Transform PlayerTrans;
	private Quaternion PlayerRotation;

	void Update()
	{	
		if(targetTransform != null)
		{
			GuidSourceTrans.eulerAngles = -targetTransform.localEulerAngles;
		}
		
		if(PlayerTrans != null)
		{
			// The stored correction is applied in the player's local frame, and its yaw is negated
			// onto Z, so a 90° yaw turns the icon to -90°.
			Quaternion PeopleRotation = PlayerTrans.rotation*PlayerRotation;
			PlayerIcon.localRotation = Quaternion.Euler(0f,0f, -PeopleRotation.eulerAngles.y);
		}
	}
	
	public void UpdateTexture(RenderTexture texture)
	{
		uiTexture.mainTexture = texture;
	}
	
	public void Show(MiniMapUIParam miniParam)
	{
		UpdateTexture(miniParam.renderTexture);
		targetTransform = miniParam.tragetTransform;
	}
	
	public void SetPlayerInfo(Transform _targetTrans, Quaternion peopleRotation)
	{
		PlayerTrans = _targetTrans;
		PlayerRotation = peopleRotation;
	}
	
	public Transform GetPlayerTrans()
	{
		return PlayerTrans;
	}
	
	public Quaternion GetPlayerCorrectQuaternion()
	{
		return PlayerRotation;
	}
}
