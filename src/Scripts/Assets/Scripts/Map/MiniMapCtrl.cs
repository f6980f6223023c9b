/*
 * Maps world positions in the current scene onto a map model and drives the minimap and
 * full-screen map views. Init stores four terrain corners and four map corners, using the tunnel
 * set in Mine, all flattened to y = 0. WorldPos2MapPos and GetPeopleRotate depend on those
 * corners, so Init must run before SetPlayerInfo and any position query. Show switches between the
 * mini views and the full-screen view. The stored miniMapState then decides which render texture
 * is returned and whether press and drag input is forwarded.
 */
using UnityEngine;

public class MiniMapCtrl : MonoBehaviour
{
    public MiniMapMiniCtrl miniCtrl;

    public MiniMapFullScreenCtrl fullScreenCtrl;

    public GameObject MapObj;

    public GameObject MapObjTunnel;

    public GameObject MapPathObject;

    public Transform CircleCenter;

    public Transform CircleEdge;

    public Transform leftTopMapTrans;

    public Transform LeftDownMapTrans;

    public Transform RightTopMapTrans;

    public Transform RightDownMapTrans;

    public Transform leftTopMapTrans_Tunnel;

    public Transform LeftDownMapTrans_Tunnel;

    public Transform RightTopMapTrans_Tunnel;

    public Transform RightDownMapTrans_Tunnel;

    /// <summary>
    /// The Y rotation from GetPeopleRotate, set in SetPlayerInfo; it stays identity until then.
    /// </summary>
    [HideInInspector]
    public Quaternion peopleRotation = Quaternion.identity;

    private Vector3 leftTopMapVec;

    private Vector3 leftDownMapVec;

    private Vector3 rightDownMapVec;

    private Vector3 rightTopMapVec;

    private Vector3 leftTopTer;

    private Vector3 leftDownTer;

    private Vector3 rightDownTer;

    private Vector3 rightTopTer;

    private Transform tragetTrans;

    private Transform targetCamera;

    private MiniMapState miniMapState;

    private static MiniMapCtrl instance;

    public static MiniMapCtrl Instance
    {
        get
        {
            return MiniMapCtrl.instance;
        }
    }

    /// <summary>
    /// Instance points at the most recently woken component and is null before any has woken.
    /// </summary>
    private void Awake()
    {
        MiniMapCtrl.instance = this;
    }

    /// <summary>
    /// The _S arguments are terrain corners in world space, while the map corners come from this
    /// object's transforms. All heights are dropped, so the later projection works in the XZ plane
    /// only.
    /// </summary>
    public void Init(Vector3 LeftTop_S, Vector3 RightTop_S, Vector3 LeftDown_S, Vector3 RightDown_S)
    {
        GameScenes currentScene = GameSceneCtrl.GetCurrentScene();
        if (currentScene == GameScenes.Mine)
        {
            this.leftTopMapVec = this.leftTopMapTrans_Tunnel.position;
            this.leftDownMapVec = this.LeftDownMapTrans_Tunnel.position;
            this.rightDownMapVec = this.RightDownMapTrans_Tunnel.position;
            this.rightTopMapVec = this.RightTopMapTrans_Tunnel.position;
        }
        else
        {
            this.leftTopMapVec = this.leftTopMapTrans.position;
            this.leftDownMapVec = this.LeftDownMapTrans.position;
            this.rightDownMapVec = this.RightDownMapTrans.position;
            this.rightTopMapVec = this.RightTopMapTrans.position;
        }
        this.leftTopMapVec.y = 0f;
        this.leftDownMapVec.y = 0f;
        this.rightDownMapVec.y = 0f;
        this.rightTopMapVec.y = 0f;
        this.leftTopTer = LeftTop_S;
        this.leftTopTer.y = 0f;
        this.leftDownTer = LeftDown_S;
        this.leftDownTer.y = 0f;
        this.rightTopTer = RightTop_S;
        this.rightTopTer.y = 0f;
        this.rightDownTer = RightDown_S;
        this.rightDownTer.y = 0f;
    }

    /// <summary>
    /// Needs Init first, because the rotation is derived from the terrain corners; the UI map
    /// receives the same target and rotation.
    /// </summary>
    public void SetPlayerInfo(Transform _targetTrans, Transform _targetCam)
    {
        this.tragetTrans = _targetTrans;
        this.targetCamera = _targetCam;
        this.peopleRotation = this.GetPeopleRotate();
        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiMapCtrl.SetPlayerInfo(_targetTrans, this.peopleRotation);
    }

    /// <summary>
    /// Deactivating the whole hierarchy and then setting only the root active leaves every child
    /// off, so only the objects switched on below become visible.
    /// </summary>
    public void Show(MiniMapState state)
    {
        base.gameObject.SetActiveRecursively(false);
        base.gameObject.active = true;
        this.miniMapState = state;
        MiniMapState miniMapState = state;
        GameScenes currentScene;
        switch (miniMapState)
        {
            case MiniMapState.MiniMapWithoutHints:
                this.MapPathObject.SetActiveRecursively(true);
                currentScene = GameSceneCtrl.GetCurrentScene();
                if (currentScene == GameScenes.Mine)
                {
                    this.MapObjTunnel.SetActiveRecursively(true);
                }
                else
                {
                    this.MapObj.SetActiveRecursively(true);
                }
                this.miniCtrl.Show(this.tragetTrans, this.targetCamera);
                UI_Manage.GetInstance().uiCommon.Show(UICommonType.UIMiniMap, new MiniMapUIParam(this.miniCtrl.GetRenderTexture(), this.miniCtrl.miniCamera.transform, false));
                break;
            case MiniMapState.MiniMapWithHints:
                this.MapPathObject.SetActiveRecursively(true);
                currentScene = GameSceneCtrl.GetCurrentScene();
                if (currentScene == GameScenes.Mine)
                {
                    this.MapObjTunnel.SetActiveRecursively(true);
                }
                else
                {
                    this.MapObj.SetActiveRecursively(true);
                }
                this.miniCtrl.Show(this.tragetTrans, this.targetCamera);
                UI_Manage.GetInstance().uiCommon.Show(UICommonType.UIMiniMap, new MiniMapUIParam(this.miniCtrl.GetRenderTexture(), this.miniCtrl.miniCamera.transform, true));
                break;
            // The full-screen view clears the drawn path first and does not show the minimap UI
            // panel.
            case MiniMapState.FullScreenMap:
                this.ClearPath();
                this.MapPathObject.SetActiveRecursively(true);
                currentScene = GameSceneCtrl.GetCurrentScene();
                if (currentScene == GameScenes.Mine)
                {
                    this.MapObjTunnel.SetActiveRecursively(true);
                }
                else
                {
                    this.MapObj.SetActiveRecursively(true);
                }
                this.fullScreenCtrl.Show();
                break;
        }
    }

    public void Hide()
    {
        base.gameObject.SetActiveRecursively(false);
        UI_Manage.GetInstance().uiCommon.Hide(UICommonType.UIMiniMap);
    }

    /// <summary>
    /// Projects the flattened position onto the terrain's left edge and bottom edge, measured from
    /// the left-down corner; dividing by the squared edge length gives a fraction of each edge. The
    /// same fractions are then applied to the map's edges. Example: terrain left-down (0,0,0),
    /// left-top (0,0,1000), right-down (1000,0,0) and position (250,y,500) give up 0.5 and right
    /// 0.25. With map corners (10,0,10), (10,0,30), (30,0,10) the result is (15, targetY, 20). Each
    /// edge is projected separately, so the edges are treated as perpendicular.
    /// </summary>
    public Vector3 WorldPos2MapPos(Vector3 targetPosition, float targetY)
    {
        Vector3 flatPosition = targetPosition;
        flatPosition.y = 0f;
        Vector3 terrainUp = this.leftTopTer - this.leftDownTer;
        Vector3 terrainRight = this.rightDownTer - this.leftDownTer;
        Vector3 offset = flatPosition - this.leftDownTer;
        float upRatio = Vector3.Dot(terrainUp, offset) / terrainUp.sqrMagnitude;
        float rightRatio = Vector3.Dot(terrainRight, offset) / terrainRight.sqrMagnitude;
        Vector3 mapUp = this.leftTopMapVec - this.leftDownMapVec;
        Vector3 mapRight = this.rightDownMapVec - this.leftDownMapVec;
        Vector3 result = upRatio * mapUp + rightRatio * mapRight + this.leftDownMapVec;
        result.y = targetY;
        return result;
    }

    /// <summary>
    /// Gives the target's offset from the minimap circle centre as a vector of length at most 1.
    /// The distance is clamped to the mini camera's orthographic size and divided by it; the result
    /// is then turned by the camera's local Z angle. Example: with size 10, an offset of length 5
    /// gives length 0.5, and length 25 is pinned to 1. A target exactly at the centre yields the
    /// zero vector.
    /// </summary>
    public Vector3 GetMiniMapCircleRelativePos(Vector3 targetPosition)
    {
        Vector3 mapPosition = this.WorldPos2MapPos(targetPosition, 0f);
        Vector3 position = this.CircleCenter.position;
        position.y = 0f;
        mapPosition.y = 0f;
        float orthographicSize = this.miniCtrl.miniCamera.orthographicSize;
        float distance = orthographicSize;
        Vector3 offset = mapPosition - position;
        float magnitude = offset.magnitude;
        distance = Mathf.Min(orthographicSize, magnitude);
        Vector3 direction = mapPosition - position;
        Vector3 relative = direction.normalized * distance / orthographicSize;
        return MathfVec.TurnVec3WithAngle(relative, this.miniCtrl.miniCamera.transform.localEulerAngles.z, RotatePlane.Y);
    }

    /// <summary>
    /// Not clamped: a target farther than the full-map camera's orthographic size from its position
    /// gives components above 1.
    /// </summary>
    public Vector3 GetFullMapRelativePos(Vector3 targetPosition)
    {
        Vector3 mapPosition = this.WorldPos2MapPos(targetPosition, 0f);
        Vector3 position = this.fullScreenCtrl.mapCamera.transform.position;
        position.y = 0f;
        mapPosition.y = 0f;
        float orthographicSize = this.fullScreenCtrl.mapCamera.orthographicSize;
        Vector3 offset = mapPosition - position;
        return offset / orthographicSize;
    }

    /// <summary>
    /// Returns null for any state other than the three handled.
    /// </summary>
    public RenderTexture GetRenderTexture()
    {
        switch (this.miniMapState)
        {
            case MiniMapState.MiniMapWithHints:
            case MiniMapState.MiniMapWithoutHints:
                return this.miniCtrl.GetRenderTexture();
            case MiniMapState.FullScreenMap:
                return this.fullScreenCtrl.GetRenderTexture();
        }
        return null;
    }

    /// <summary>
    /// Press and drag input is ignored unless the full-screen map is showing.
    /// </summary>
    public void OnPress(bool isDown)
    {
        MiniMapState miniMapState = this.miniMapState;
        if (miniMapState == MiniMapState.FullScreenMap)
        {
            UI_Manage.GetInstance().uiMapCreator.IsTouchingMap();
            this.fullScreenCtrl.OnPress(isDown);
        }
    }

    public void OnDrag(Vector2 delta)
    {
        MiniMapState miniMapState = this.miniMapState;
        if (miniMapState == MiniMapState.FullScreenMap)
        {
            UI_Manage.GetInstance().uiMapCreator.IsTouchingMap();
            this.fullScreenCtrl.OnDrag(delta);
        }
    }

    /// <summary>
    /// The angle between the terrain's left edge and world +Z becomes a rotation about Y.
    /// </summary>
    public Quaternion GetPeopleRotate()
    {
        Vector3 terrainUp = this.leftTopTer - this.leftDownTer;
        Vector3 forward = new Vector3(0f, 0f, 1f);
        float angleBetweenVec = MathfVec.GetAngleBetweenVec3(terrainUp, forward);
        return Quaternion.Euler(0f, angleBetweenVec, 0f);
    }

    public void DrawPath(Vector3[] path)
    {
        this.miniCtrl.DrawPath(path);
    }

    public void ClearPath()
    {
        this.miniCtrl.ClearPath();
    }

    /// <summary>
    /// Only the full-screen type is acted on; other types are ignored.
    /// </summary>
    public void SetCameraPosAndField(MiniMapState type, Vector3 CamLocalPos, float CamFieldView)
    {
        MiniMapState miniMapState = type;
        if (miniMapState == MiniMapState.FullScreenMap)
        {
            this.fullScreenCtrl.SetLocalPosAndField(CamLocalPos, CamFieldView);
        }
    }
}
