/*
 * Runs a full-screen orthographic map camera with one-finger panning and two-finger pinch zoom,
 * driven by the OnPress and OnDrag input callbacks. Show must run first: it reads the map bounds
 * from miniMapCtrl's two corner transforms and centres the camera. Input only changes TargetPos,
 * the camera size and the move state. Update then eases the camera toward TargetPos each frame,
 * and once fingers are released it pulls the size back into the normal range and the target back
 * inside the bounds. LateUpdate clears the per-frame touch samples that OnDrag gathers for
 * pinching.
 */
using UnityEngine;

public class MiniMapFullScreenCtrl : MonoBehaviour
{
	public MiniMapCtrl miniMapCtrl; 
	public Camera mapCamera;
	public RenderToTexture renderToTexture;
    /// <summary>
    /// The normal range is where the size settles after release; the scale range is the wider limit
    /// allowed while pinching.
    /// </summary>
    public float normalMinSize = 100;
    public float normalMaxSize = 274;
    public float scaleMinSize = 80;
    public float scaleMaxSize = 310;
	/// <summary>
	/// Lets a drag push the target this far past the bounds; Update pulls it back in once the
	/// finger lifts.
	/// </summary>
	public float xOffset = 30;
	public float zOffset = 30;
	
	public float minX;
	public float maxX;
	public float minZ;
	public float maxZ;
	
	public float camMoveSpeed = 50;
	public float SlerpSpeed = 50;
	public float ScaleSpeed = 100;
	public float ScaleRecoverSpeed = 1;
	
	private Vector3 TargetPos = Vector3.zero;
	
	/// <summary>
	/// Set by OnPress: Moving for one finger, Scaling for two or more, and Null after release,
	/// which runs the recovery in Update.
	/// </summary>
	private MapMoveState mapMoveState;
	
	#region Scale
	
	/// <summary>
	/// Positions of the two pinch fingers sampled within one frame; a zero vector means that finger
	/// has not been sampled yet.
	/// </summary>
	private Vector2[] TouchPoss = new Vector2[2];
	private int savedTouchCount = 0;
	private float previousDis = 0;
	#endregion
	
	public void Show(){
		gameObject.SetActiveRecursively(true);
		// The left-top corner gives minX and maxZ, and the right-down corner gives maxX and minZ.
		minX = miniMapCtrl.leftTopMapTrans.position.x;
		maxZ = miniMapCtrl.leftTopMapTrans.position.z;	
		maxX = miniMapCtrl.RightDownMapTrans.position.x;	
		minZ = miniMapCtrl.RightDownMapTrans.position.z;
		
		// Centres on the midpoint, for example x from 0 to 1000 gives 500, and keeps the camera's
		// current height.
		TargetPos = new Vector3((minX+maxX)/2, mapCamera.transform.position.y, (minZ+maxZ)/2);

        // Starts halfway through the normal range, which is 187 with the default values.
        float size = (normalMinSize + normalMaxSize)/2;
		mapCamera.transform.position = TargetPos;
        SetCameraSize(size);

		previousDis = 0;
		TouchPoss[0] = Vector2.zero;
		TouchPoss[1] = Vector2.zero;
		mapMoveState = MapMoveState.Null;
	}
	
	void Update(){
		switch (mapMoveState){
		case MapMoveState.Null:// camera back
             if (mapCamera.orthographicSize < normalMinSize)
             {
                mapCamera.orthographicSize = Mathf.Lerp(mapCamera.orthographicSize, normalMinSize, ScaleRecoverSpeed * RealTime.deltaTime);
             }
             if (mapCamera.orthographicSize > normalMaxSize)
             {
                 mapCamera.orthographicSize = Mathf.Lerp(mapCamera.orthographicSize, normalMaxSize, ScaleRecoverSpeed * RealTime.deltaTime);
             }
			// The target is kept at least orthographicSize away from each edge.
			TargetPos.x = Mathf.Clamp(TargetPos.x, minX + mapCamera.orthographicSize, maxX - mapCamera.orthographicSize);
			TargetPos.z = Mathf.Clamp(TargetPos.z, minZ + mapCamera.orthographicSize, maxZ - mapCamera.orthographicSize);
			// Recovery and pinching ease toward the target at a third of the drag speed.
			mapCamera.transform.position = Vector3.Slerp(mapCamera.transform.position, TargetPos, RealTime.deltaTime * SlerpSpeed / 3);
			break;
		case MapMoveState.Scaling:
             // While pinching, the target is only pulled inward when the view is zoomed in below
             // the normal minimum.
             if (mapCamera.orthographicSize < normalMinSize) {
				TargetPos.x = Mathf.Clamp(TargetPos.x, minX + mapCamera.orthographicSize, maxX - mapCamera.orthographicSize);
				TargetPos.z = Mathf.Clamp(TargetPos.z, minZ + mapCamera.orthographicSize, maxZ - mapCamera.orthographicSize);
               
			}
			mapCamera.transform.position = Vector3.Slerp(mapCamera.transform.position, TargetPos, RealTime.deltaTime * SlerpSpeed / 3);
			break;
		case MapMoveState.Moving:
			mapCamera.transform.position = Vector3.Slerp(mapCamera.transform.position, TargetPos, RealTime.deltaTime * SlerpSpeed);
			break;
		default:
			break;
		}
		
	}
	
	public void OnPress(bool isDown){
		if (isDown)
		{
			if (UICamera.touchCount < 2)
			{
				mapMoveState = MapMoveState.Moving;
			}
			else
			{
				mapMoveState = MapMoveState.Scaling;
			}
		}
		else
		{
			// When two or fewer touches are counted on release, the pinch state is reset and
			// control returns to Update's recovery.
			if (UICamera.touchCount <= 2)
			{	
				previousDis = 0;
				TouchPoss[0] = Vector2.zero;
				TouchPoss[1] = Vector2.zero;
				mapMoveState = MapMoveState.Null;
			}
		}
	}
	
	public void OnDrag(Vector2 delta){
		// Counts OnDrag calls in this frame and LateUpdate zeroes it. With two fingers, the first
		// call samples finger one and later calls sample finger two.
		savedTouchCount += 1;
		if (UICamera.touchCount <= 1 && mapMoveState == MapMoveState.Moving) // 单点触控
		{
			// Moves the target opposite to the finger's movement so the map follows the finger,
			// scaled by deltaTime, then clamps it with the extra offsets.
			Vector2 pos = MathfVec.ScreenPosCM(delta); 
			TargetPos.x -= pos.x * camMoveSpeed * RealTime.deltaTime;
			TargetPos.x = Mathf.Clamp(TargetPos.x,minX+mapCamera.orthographicSize-xOffset,maxX-mapCamera.orthographicSize+xOffset);
			TargetPos.z -= pos.y * camMoveSpeed * RealTime.deltaTime;
			TargetPos.z = Mathf.Clamp(TargetPos.z,minZ+mapCamera.orthographicSize-zOffset,maxZ-mapCamera.orthographicSize+zOffset);
		}
		else if (savedTouchCount == 1 )
		{
			TouchPoss[0] = MathfVec.ScreenPosCM(UICamera.lastTouchPosition);
		}
		else if (savedTouchCount >= 1)
		{
			TouchPoss[1] = MathfVec.ScreenPosCM(UICamera.lastTouchPosition);
			
			// Zooms only when both fingers have been sampled. Because previousDis starts at 0, the
			// first such frame just stores the distance. After that, fingers 3 apart then 4 apart
			// give ZoomMap(1).
			if (TouchPoss[0].sqrMagnitude >= 0.01f && TouchPoss[1].sqrMagnitude >= 0.01f)
			{
				float dis = Vector2.Distance(TouchPoss[0],TouchPoss[1]);	
				if (previousDis >= 0.001f)
				{
					ZoomMap(dis - previousDis);
				}
				previousDis = dis;
				TouchPoss[0] = Vector2.zero;
				TouchPoss[1] = Vector2.zero;
			}
		}
	}
	void LateUpdate()
	{
		savedTouchCount = 0;
		TouchPoss[0] = Vector2.zero;
		TouchPoss[1] = Vector2.zero;
	}
	
	
	/// <summary>
	/// Spreading the fingers gives a positive delta, which shrinks the size and zooms in. For
	/// example, delta 1 with ScaleSpeed 100 and deltaTime 0.02 subtracts 2, then the result is
	/// clamped to the scale range.
	/// </summary>
	public void ZoomMap(float delta){
        float size = mapCamera.orthographicSize;
		size -= delta * ScaleSpeed * RealTime.deltaTime;
		size = Mathf.Clamp(size,scaleMinSize,scaleMaxSize);
		SetCameraSize(size);
	}
	public void SetCameraSize(float Size)
	{
		mapCamera.orthographicSize = Size;
	}
	public RenderTexture GetRenderTexture(){
		return renderToTexture.GetRenderTexture();
	}
	public void SetLocalPosAndField(Vector3 localPos, float field)
	{
		mapCamera.orthographicSize = field;
		mapCamera.transform.localPosition = localPos;
		// Copies the resulting world position into TargetPos so that Update does not ease the
		// camera away from it.
		TargetPos = mapCamera.transform.position;
	}
}
