/*
 * Static helpers: local and server clock values, XZ-plane angles and rotations, pixels to
 * centimetres, snapping points onto the NavMesh, and gun stats scaled into 0..1 for the shop
 * chart. Server time comes from AndroidUnityInteract and is only meaningful once ServeTimeReady is
 * true.
 */
using UnityEngine;
using System;

//绕哪个轴旋转（所在平面的法线）
public enum RotatePlane
{
    X,
    Y,
    Z,
}

//数学、时间与导航的工具函数
public class MathfVec
{
    #region 时间
    //本机的日期，yyyyMMdd
    public static int GetNativeDayTime()
    {
        return GetDayTime(DateTime.Now);
    }

    //本机时间，1970年以来的秒数
    public static long GetNativeSeconds()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    //Android端是否已取得服务器时间（取得后回调BillingManager.HasUpdateSeverTime）
    public static bool ServeTimeReady()
    {
        return BillingManager.RealTimeWhenGetServeTime >= 0 && AndroidUnityInteract.GetServeTime() > 0;
    }

    //服务器时间，1970年以来的秒数（Android端返回毫秒）
    public static long GetServeSecondsTime()
    {
        // Integer division by 1000 drops the fraction of a second.
        return AndroidUnityInteract.GetServeTime() / 1000;
    }

    //服务器时间的日期（本地时区），yyyyMMdd
    public static int GetServeDayTime()
    {
        return GetDayTime(DateTimeOffset.FromUnixTimeSeconds(GetServeSecondsTime()).LocalDateTime);
    }

    private static int GetDayTime(DateTime time)
    {
        // Month and day each take two decimal digits, so comparing these ints orders dates by
        // calendar.
        return time.Year * 10000 + time.Month * 100 + time.Day;
    }

    //本机当前的小时是否在[earliestHour, latestHour]内，earliestHour大于latestHour时跨过午夜
    public static bool IsTimeValid(int earliestHour, int latestHour)
    {
        int hour = DateTime.Now.Hour;
        // Example with earliestHour 22 and latestHour 6: hours 23 and 3 pass and 12 fails; equal
        // bounds accept only that one hour.
        if (earliestHour <= latestHour)
            return hour >= earliestHour && hour <= latestHour;
        return hour >= earliestHour || hour <= latestHour;
    }
    #endregion

    #region 向量
    //从from转到to绕Y轴的角度（-180~180，与TurnVec3WithAngle的方向一致），只看XZ平面
    public static float GetAngleBetweenVec3(Vector3 from, Vector3 to)
    {
        from.y = 0;
        to.y = 0;
        float angle = Vector3.Angle(from, to);
        // Vector3.Angle is unsigned (0..180), and the sign comes from the Y component of the cross
        // product. For from = forward and to = right that component is 1, giving +90, and
        // AngleAxis(+90, up) turns forward into right.
        return (from.z * to.x - from.x * to.z) < 0 ? -angle : angle;
    }

    //把向量绕轴旋转angle度
    public static Vector3 TurnVec3WithAngle(Vector3 vec, float angle, RotatePlane plane)
    {
        Vector3 axis = Vector3.up;
        if (plane == RotatePlane.X)
            axis = Vector3.right;
        else if (plane == RotatePlane.Z)
            axis = Vector3.forward;
        return Quaternion.AngleAxis(angle, axis) * vec;
    }

    //屏幕像素换算成厘米（按Android基准密度160dpi）
    private const float ScreenDpi = 160f;
    public static Vector2 ScreenPosCM(Vector2 screenPos)
    {
        // 160 pixels give 2.54 cm, one inch.
        return screenPos * (2.54f / ScreenDpi);
    }
    #endregion

    #region 导航
    private const float SampleNavMeshDistance = 10f;

    //把位置修正到最近的导航网格上
    public static bool SampleNavMesh(ref Vector3 pos, int mask)
    {
        // pos is both the source and the result, so it is left unchanged when no NavMesh point
        // lies within 10 units.
        return SampleNavMesh(pos, mask, ref pos, SampleNavMeshDistance);
    }

    public static bool SampleNavMesh(Vector3 source, int mask, ref Vector3 result, float maxDistance)
    {
        NavMeshHit hit;
        if (NavMesh.SamplePosition(source, out hit, maxDistance, mask))
        {
            result = hit.position;
            return true;
        }
        return false;
    }
    #endregion

    #region 枪械属性归一化到0~1（商店五边形）
    private const float MaxGunPower = 200f;         //gun_atk
    private const float MaxGunAmmo = 30f;           //bullet_num
    private const float MaxReloadTime = 2f;         //reload_time，换弹动画时间的倍数，越小越好
    private const float MaxShootBetweenTime = 2f;   //shoot_time，射击间隔秒数，越小越好
    private const float MaxShootRange = 100f;       //gun_range

    public static float GetPower01(int power)
    {
        // Example: power 100 gives 0.5, and anything above 200 clamps to 1.
        return Mathf.Clamp01(power / MaxGunPower);
    }

    public static float GetAMMD01(int ammo)
    {
        return Mathf.Clamp01(ammo / MaxGunAmmo);
    }

    public static float GetReload01(float reloadTime)
    {
        // Inverted because a shorter reload is better: 0.5 gives 0.75, and 2 or more gives 0.
        return Mathf.Clamp01(1f - reloadTime / MaxReloadTime);
    }

    public static float GetShootBetweenTime01(float shootTime)
    {
        return Mathf.Clamp01(1f - shootTime / MaxShootBetweenTime);
    }

    public static float GetShootRange01(float range)
    {
        return Mathf.Clamp01(range / MaxShootRange);
    }
    #endregion
}
