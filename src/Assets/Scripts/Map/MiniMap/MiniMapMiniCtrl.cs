/*
 * Keeps a small map camera over a followed target, mapping the target's world position through
 * miniMapCtrl and turning the view with the target camera's heading. Show sets the target and
 * places the camera at once; Update does nothing until Show has run. DrawPath converts a world
 * route into map space and draws it, and ClearPath removes it.
 */
using UnityEngine;

public class MiniMapMiniCtrl : MonoBehaviour {
	
	
	public MiniMapCtrl miniMapCtrl;
	public RenderToTexture renderToTexture;
	public GameObject miniCameraObj;
	public Transform miniCameraTrans;
	public Camera miniCamera;

    private Transform tragetTrans;
    private Transform targetCamera;
	
	public float CameraMoveSpeed = 4;
    public PathLine MapPaths;
    public Transform pathY;
	
	void Update(){
        if (tragetTrans != null)
        {
            // Passes the camera's own height, so only its horizontal position eases toward the
            // target.
            miniCameraTrans.position = Vector3.Slerp(miniCameraTrans.position, miniMapCtrl.WorldPos2MapPos(tragetTrans.position,
                miniCameraTrans.position.y), CameraMoveSpeed * Time.deltaTime);
            // Spins the map view by the negative yaw of targetCamera combined with peopleRotation.
            miniCamera.transform.localRotation = Quaternion.Euler(0, 0, -(targetCamera.rotation * miniMapCtrl.peopleRotation).eulerAngles.y);
        }
	}
	
	public void Show(Transform _tragetTrans, Transform _targetCamera){
        tragetTrans = _tragetTrans;
        targetCamera = _targetCamera;
		gameObject.SetActiveRecursively(true);
        miniCameraTrans.position = miniMapCtrl.WorldPos2MapPos(tragetTrans.position, miniCameraTrans.position.y);
        renderToTexture.Init();
    }
	public RenderTexture GetRenderTexture(){
		return renderToTexture.GetRenderTexture();
	}
	
	
	public void DrawPath(Vector3[] path)
    {
        Vector3[] path2 = new Vector3[path.Length];
        for (int i = 0; i < path.Length; i++)
        {
            // Every point is mapped at pathY's height, so the whole line lies on one plane.
            path2[i] = miniMapCtrl.WorldPos2MapPos(path[i], pathY.position.y);
        }
        MapPaths.CreateEdge(pathY.position, path2);
	}
    public void ClearPath()
    {
        MapPaths.ClearEdge();
    }
}
