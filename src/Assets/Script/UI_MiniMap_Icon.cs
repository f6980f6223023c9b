/*
 * Places one minimap icon for either a moving Transform or a fixed world position. Show stores the
 * icon controller and hint parameters and snaps the icon into place; after that each Update
 * recomputes the target UI position and slides the icon toward it. UpdatePos converts a world
 * position into a minimap-relative point and scales it by the controller's radius, so Show must be
 * called before the first Update because UpdatePos reads uiIconCtrl.
 */
using UnityEngine;

public class UI_MiniMap_Icon : MonoBehaviour
{
    UI_MiniMap_IconCtrl uiIconCtrl;
    
    public MiniMapHintsType hintsType;

    [HideInInspector]
    public Transform followTarget;              //它View方向所跟随的目标
    [HideInInspector]   
    public Vector3 targetPosition;              //位置短目标，对它来说没有多大用处，只是方便获得信息
    [HideInInspector]   
    public int ID;                              //短目标，对它来说没有多大用处，只是方便获得信息

    private FlexibleTimeRegulator m_TimeRegulator = new FlexibleTimeRegulator();
    
    Vector3 targetPos = Vector3.zero;
    /// <summary>
    /// Interpolation speed: the Slerp factor each frame is MoveSpeed * Time.deltaTime, e.g. 20 *
    /// 0.02 = 0.4.
    /// </summary>
    float MoveSpeed = 20.0f;
    // Update is called once per frame
    void Update()
    {
        //依据目标所处的实际位置更新图标在UI上的位置
        if (followTarget != null)
        {
            // A set followTarget takes priority; targetPosition is used only when no Transform is
            // being followed.
            UpdatePos(followTarget.position, false);
        }
        else
        {
            UpdatePos(targetPosition, false);
        }

        // Vector3.Slerp clamps the factor to 1, so at frame times of 0.05 s or more the icon lands
        // on the target in a single frame.
        transform.localPosition = Vector3.Slerp(transform.localPosition, targetPos, MoveSpeed * Time.deltaTime);
    }

    //计算当前的位置
    void UpdatePos(Vector3 pos, bool SetForse)
    {
        // MiniMapCtrl.Instance supplies the position relative to the minimap circle; the rest of
        // this method maps it onto the flat UI.
        targetPos = MiniMapCtrl.Instance.GetMiniMapCircleRelativePos(pos);
        // The world z axis becomes UI y and z is cleared, so the source y value is dropped.
        targetPos.y = targetPos.z;
        targetPos.z = 0;
        // Scaled by the x offset of localRadius, e.g. relative (0.5, -0.25) with an x offset of 80
        // gives (40, -20, 0).
        targetPos = targetPos * uiIconCtrl.localRadius.localPosition.x;


        if (SetForse)
        {
            transform.localPosition = targetPos;
        }
    }

    /// <summary>
    /// 刷新显示
    /// </summary>
    public void Show(UI_MiniMap_IconCtrl _uiIconCtrl, MiniMapHintsParam param)
    {
        uiIconCtrl = _uiIconCtrl;
        // The icon is activated only while its controller is active; otherwise its active state is
        // left as it was.
        if (uiIconCtrl.gameObject.active)
        {
            SetActive(true);
        }
        m_TimeRegulator.ResetPeriodTime(0.05f);

        followTarget = param.target;
        targetPosition = param.position;
        ID = param.ID;


        // Snaps straight to the position (SetForse = true) instead of sliding, so a newly shown
        // icon does not glide in from its old spot.
        if (followTarget != null)
        {
            UpdatePos(followTarget.position, true);
        }
        else
        {
            UpdatePos(targetPosition, true);
        }
    }
    /// <summary>
    /// 隐藏显示
    /// </summary>
    public void Hide()
    {
        SetActive(false);
    }

    //设置Active状态，这个函数本来可以不重写，就是为了标记它的状态发生改变的时候，需要进行相应的重置,在小地图中使用
    public void SetActive(bool active)
    {
        this.gameObject.SetActiveRecursively(active);
    }
}
/// <summary>
/// Describes one minimap hint: either a Transform to follow or a fixed world position with an
/// optional ID.
/// </summary>
public class MiniMapHintsParam
{
    public Transform target;
    public int ID;

    public MiniMapHintsType hintsType = MiniMapHintsType.ArrivePos;
    //中心区域相对的s某个游戏中目标对象的位置
    public Vector3 position = Vector3.zero;

    //游戏中对象类型
    public MiniMapHintsParam (MiniMapHintsType _hintsType, Transform _target)
    {
        hintsType = _hintsType;
        target = _target;
    }
    //显示的图标类型，以及该图标所对应的实际游戏中对象的位置,效果等于对象类型跟随这个实际物体的运动
    public MiniMapHintsParam(MiniMapHintsType _hintsType, Vector3 _position, int _id = 0)
    {
        // Fixed-position form: target is set to null, so the icon uses position instead of
        // following a Transform.
        hintsType = _hintsType;
        target = null;
        position = _position;
        ID = _id;
    }
	
}
