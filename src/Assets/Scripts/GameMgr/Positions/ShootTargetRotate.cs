/*
 * Animates one practice target between a down pose and an up pose in Update. The animation is
 * driven by upAmount, which moves from 0 to 1 over rotateTime while raised and back again while
 * lowered. Init must be called first: it records the up pose, derives the down pose by tilting -90
 * degrees about local X, and lays the target down. While the target is up and shouldMove is set,
 * it ping-pongs between its start position and movingEndPos.
 */
using UnityEngine;

//射击练习靶子的动作: 平时倒下, 出靶时竖起, 可在两点之间来回移动
public class ShootTargetRotate : MonoBehaviour
{
    public bool shouldMove = false;		//竖起时是否移动
    public float rotateTime = 0.2f;		//竖起/倒下所用时间

    Vector3 startPos;
    Vector3 movingEndPos;
    float movingTime = 1f;
    float movedTime = 0f;

    Quaternion upRotation = Quaternion.identity;
    Quaternion downRotation = Quaternion.identity;
    float upAmount = 0f;				//0 倒下, 1 竖起
    bool isUp = false;

    //记录靶子竖起时的位置和朝向, 并让靶子倒下
    public void Init(Vector3 pos, Quaternion rot)
    {
        startPos = pos;
        movingEndPos = pos;
        upRotation = rot;
        downRotation = rot * Quaternion.Euler(-90f, 0f, 0f);
        shouldMove = false;
        movedTime = 0f;
        isUp = false;
        upAmount = 0f;
        transform.position = startPos;
        transform.rotation = downRotation;
    }

    //移动范围: 从初始位置到 endPos, 单程用时 moveTime
    public void SetMovingRange(Vector3 endPos, float moveTime)
    {
        movingEndPos = endPos;
        // Clamped to at least 0.01 s, so the division in Update never divides by zero.
        movingTime = Mathf.Max(moveTime, 0.01f);
        movedTime = 0f;
    }

    public void RotateToUp()
    {
        isUp = true;
        // Restarting movedTime makes each raise begin its movement at startPos.
        movedTime = 0f;
    }

    public void RotateToDown()
    {
        isUp = false;
    }

    void Update()
    {
        float step = Time.deltaTime / Mathf.Max(rotateTime, 0.01f);
        // Example: with rotateTime 0.2 and a deltaTime of about 0.0167, upAmount changes by about
        // 0.083 per call, so a full raise takes about 12 frames.
        upAmount = Mathf.Clamp01(upAmount + (isUp ? step : -step));
        transform.rotation = Quaternion.Slerp(downRotation, upRotation, upAmount);

        if (isUp && shouldMove)
        {
            movedTime += Time.deltaTime;
            // PingPong of movedTime/movingTime runs 0 to 1 and back to 0, so each leg takes
            // movingTime seconds. For example, with movingTime 1 and movedTime 1.5, the value is
            // 0.5, halfway back.
            transform.position = Vector3.Lerp(startPos, movingEndPos, Mathf.PingPong(movedTime / movingTime, 1f));
        }
        else if (!isUp && upAmount <= 0f)
        {
            // The position is left as it is while the target is rotating down, and snaps back to
            // startPos only once it is fully down.
            transform.position = startPos;
        }
    }
}
