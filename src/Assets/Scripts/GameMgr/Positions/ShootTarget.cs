/*
 * Wraps a practice target and hands its turning and sliding to ShootTargetRotate. Init records the
 * starting pose, and SetMovePara chooses the point it slides toward.
 */
using UnityEngine;

public class ShootTarget : MonoBehaviour
{
    public Transform rootTarget;
    public Transform upperTarget;
    public Transform posA;
    public Transform posB;
    public ShootTargetRotate shootTargetRotate;
    public ShootTargetType shootTargetType = ShootTargetType.ahead;

    public void Init()
    {
        shootTargetRotate.Init(transform.position, transform.rotation);
    }

    /// <summary>
    /// Objects whose name contains "_M" pick posA or posB with even odds; all others always move
    /// toward posB. When canMove is false, only shouldMove changes and the range is left as it was.
    /// </summary>
    public void SetMovePara(bool canMove, float MoveTime)
    {
        shootTargetRotate.shouldMove = canMove;
        if (canMove)
        {
            if (gameObject.name.Contains("_M"))
            {
                if (Random.Range(0f, 1f) > 0.5f)
                {
                    shootTargetRotate.SetMovingRange(posB.position, MoveTime);
                }
                else
                {
                    shootTargetRotate.SetMovingRange(posA.position, MoveTime);
                }
            }
            else
                shootTargetRotate.SetMovingRange(posB.position, MoveTime);
        }
    }

    public void RoateToUp()
    {
        shootTargetRotate.RotateToUp();
    }
}
