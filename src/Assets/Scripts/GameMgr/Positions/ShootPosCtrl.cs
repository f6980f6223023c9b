/*
 * Picks firing spots and cover spots for enemies from a scene-wide list of ShootPos markers, and
 * answers line-of-sight questions between an enemy and the player. UpdateCanShootPos narrows the
 * full list to spots 1 to 30 units from the player. GetEscapePos and GetBestShootPos score only
 * that narrowed list, and refill it first if it is empty. Both pickers skip spots already flagged
 * hasEnemy and set the flag on the winner, so the flag works as a reservation that ClearHasEnemy
 * resets. Every raycast uses GameCtrl.EnemyGunMask and counts a first hit on GameCtrl.PlayerLayer
 * as a clear shot.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShootPosCtrl : MonoBehaviour
{
    public List<ShootPos> listShootPos;//(散点)射击位列表
    public List<ShootPos> listCanShootPos;//可以射击的位置
    /// <summary>
    /// Set in Awake, so the last component to awaken wins, and GetInstance returns null before any
    /// Awake has run.
    /// </summary>
    private static ShootPosCtrl instance;

    /// <summary>
    /// These are squared distances: 1 and 900 keep candidate spots between 1 and 30 units from the
    /// player.
    /// </summary>
    private float MinDisSqr = 1;
    private float MaxDisSqr = 900;
    /// <summary>
    /// Squared 400, or 20 units, is used only by CanEnemyShootPlayerWhenRunning.
    /// </summary>
    private float flexMaxDisSqr = 400;
	
    /// <summary>
    /// Each score term is a value from 0 to 1 times its weight, so the highest score
    /// GetBestShootPos can give is 0.3 + 0.4 + 0.3 + 0.3 = 1.3.
    /// </summary>
    private float distToEnemy = 0.3f;
    private float distToMy = 0.4f;
    private float betweenEnemyAndMy = 0.3f;//敌我间距
    private float canAvoidScore = 0.3f;
    /// <summary>
    /// The enemy-closeness score falls to 0 at a squared distance of 900 (30 units); toMyBestDis is
    /// the squared ideal distance from myPosition (15 units).
    /// </summary>
    private float toEnemyMaxDis = 900;
    private float toMyBestDis = 225;
    public static ShootPosCtrl GetInstance()
    {
        return instance;
    }
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Releases every reservation. Apart from this, only GetEscapePos clears hasEnemy, and only on
    /// the spot the caller is leaving.
    /// </summary>
    public void ClearHasEnemy()
    {
        for (int i = 0; i < listShootPos.Count; ++i)
        {
            listShootPos[i].hasEnemy = false;
        }
    }

    /// <summary>
    /// Call this after the player moves. The pickers refill the list only when it is empty, so a
    /// stale list that is not empty keeps being used.
    /// </summary>
    public void UpdateCanShootPos(Vector3 playerPos)
    {//角色移动后,可射击点发生变化    
        listCanShootPos.Clear();
        float disSqr = 0f;
        for (int i = 0; i < listShootPos.Count; ++i)
        {
            disSqr = (playerPos - listShootPos[i].transform.position).sqrMagnitude;
            // Example: a spot 10 units away gives 100 and is kept, one 40 units away gives 1600
            // and is dropped, and one less than 1 unit away is dropped too.
            if (disSqr <= MaxDisSqr && disSqr >= MinDisSqr)
                listCanShootPos.Add(listShootPos[i]);
        }
    }

    /// <summary>
    /// Finds an unreserved spot near enemyPosition from which a raised ray does not reach the
    /// player's neck, and moves the caller's reservation there. shootPosRef is both input (the spot
    /// being left) and output. myPosition is not read after it is flattened. Returns false and
    /// leaves shootPosRef unchanged when no spot scores above 0.
    /// </summary>
    public bool GetEscapePos(Vector3 enemyPosition, Vector3 myPosition,ref ShootPos shootPosRef)
    {
        if (listCanShootPos.Count <= 0)
            UpdateCanShootPos(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition());

        // Flattening y makes every distance below a ground-plane distance.
        enemyPosition.y = 0;
        myPosition.y = 0;
        float score = 0, maxScore = 0;
        int maxScoreIndex = -1;
        Vector3 playerNeckPos = GameCtrl.GetInstance().myPlayer.Neck.position;
        RaycastHit hit;

        for (int i = 0; i < listCanShootPos.Count; i++)
        {
            score = 0;
            if (listCanShootPos[i].hasEnemy) continue;

            Vector3 raycastStart = listCanShootPos[i].GetPosition();
            // The ray starts 1.5 units above the spot. If its first hit within 100 units is the
            // player, the spot is exposed and skipped; a miss or a hit on anything else counts as
            // covered.
            Vector3 raycastStart1 = raycastStart + new Vector3(0f, 1.5f, 0f);
            if (Physics.Raycast(raycastStart1, playerNeckPos - raycastStart1, out hit, 100f, GameCtrl.EnemyGunMask))
                if (hit.collider.gameObject.layer == GameCtrl.PlayerLayer)
                    continue;//若从射击位发出能击中角色,则不是掩体.

            Vector3 playerPosition = listCanShootPos[i].transform.position;
            playerPosition.y = 0;

            float disToEnemySqr = (playerPosition - enemyPosition).sqrMagnitude;
            // Example: 15 units from the enemy gives 225/900 = 0.25, so the score is (1 - 0.25) *
            // 0.3 = 0.225. At 30 units or more the score is 0, and because maxScore starts at 0
            // such a spot is never chosen.
            float disToEnemyScore = Mathf.Clamp01(1 - disToEnemySqr / toEnemyMaxDis);
            score += disToEnemyScore * distToEnemy;

            if (score > maxScore)
            {
                maxScore = score;
                maxScoreIndex = i;
            }

        }
        if (maxScoreIndex >= 0)
        {
            // The old spot is released only once a new one has been found, so a failed search
            // keeps the old reservation.
            if (shootPosRef != null)
                shootPosRef.hasEnemy = false;
            listCanShootPos[maxScoreIndex].hasEnemy = true;
            shootPosRef = listCanShootPos[maxScoreIndex];
            return true;
        }
        else
            return false;
    }


    /// <summary>
    /// Among unreserved candidates whose standing ray reaches the player, reserves and returns the
    /// highest scorer, or returns null if none qualifies. Because maxScore starts at -1, a
    /// qualifying spot that scores 0 can still be picked.
    /// </summary>
    public ShootPos GetBestShootPos(Vector3 enemyPosition, Vector3 myPosition)
    {
        if (listCanShootPos.Count <= 0)
            UpdateCanShootPos(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition());

        enemyPosition.y = 0;
        myPosition.y = 0;
        float score = 0, maxScore = -1;
        int maxScoreIndex = -1;
        Vector3 playerNeckPos = GameCtrl.GetInstance().myPlayer.Neck.position;
        RaycastHit hit;

        for (int i = 0; i < listCanShootPos.Count; i++)
        {
            score = 0;
            if (listCanShootPos[i].hasEnemy) continue;
            Vector3 raycastStart = listCanShootPos[i].GetPosition();
            Vector3 raycastStart1 = raycastStart + new Vector3(0f, 1.5f, 0f);
            // Standing check: a first hit on anything other than the player skips the spot. A ray
            // that hits nothing within 100 units does not skip it.
            if (Physics.Raycast(raycastStart1, playerNeckPos - raycastStart1, out hit, 100f, GameCtrl.EnemyGunMask))
                if (hit.collider.gameObject.layer != GameCtrl.PlayerLayer)
                    continue;//敌人射击位是否可以看到角色

            //输出位置是从跪姿变为蹲姿。以量计算蹲姿是否会被子弹击中。
            raycastStart1 = raycastStart + new Vector3(0f, 0.5f, 0f);
            // The low ray starts 0.5 units up. Any hit within 300 units on the mask adds
            // canAvoidScore, whatever layer was hit.
            if (Physics.Raycast(raycastStart1, playerNeckPos - raycastStart1, out hit, 300f, GameCtrl.EnemyGunMask))
                score += canAvoidScore;//避开子弹= 增加分数.

            
            Vector3 playerPosition = listCanShootPos[i].transform.position;
            playerPosition.y = 0;

            Vector3 isBetweenVector = playerPosition - myPosition;
            Vector3 isBetweenVector2 = enemyPosition - myPosition;//我->可射击位置, 我->敌
            // This is the cosine of the angle at myPosition between the direction to the spot and
            // the direction to the enemy, clamped to 0..1. A spot straight toward the enemy gives
            // 1; a spot at 90 degrees or behind gives 0.
            float dotProduct = Mathf.Clamp01(Vector3.Dot(isBetweenVector.normalized, isBetweenVector2.normalized));
            if (dotProduct > 0)//射击位在敌我之间
                score += dotProduct * betweenEnemyAndMy;


            float disToEnemySqr = (playerPosition - enemyPosition).sqrMagnitude;
            float disToEnemyScore = Mathf.Clamp01(1 - disToEnemySqr / toEnemyMaxDis);
            score += disToEnemyScore * distToEnemy;
            // The squared distance from myPosition to the spot; this term peaks at 1 at exactly
            // 225 (15 units).
            float aimDisToPlayerSqr = isBetweenVector.sqrMagnitude;
            float aimDisToPlayerScore;
            // Example: 20 units gives 1 - (400 - 225)/225 = 0.22, and 10 units gives 100/225 =
            // 0.44. The term reaches 0 at a squared 450, about 21.2 units, and stays there beyond.
            if (aimDisToPlayerSqr > toMyBestDis)//大于最佳距离
                aimDisToPlayerScore = Mathf.Clamp01(1 - (aimDisToPlayerSqr - toMyBestDis) / toMyBestDis);
            else//前于最佳距离
                aimDisToPlayerScore = aimDisToPlayerSqr / toMyBestDis;
            
            score += aimDisToPlayerScore * distToMy;

            if (score > maxScore)
            {
                maxScore = score;
                maxScoreIndex = i;
            }

        }
        if (maxScoreIndex < 0)
            return null;
        // The winner stays reserved until ClearHasEnemy runs, or until GetEscapePos moves the
        // reservation away.
        listCanShootPos[maxScoreIndex].hasEnemy = true;
        return listCanShootPos[maxScoreIndex];
    }

    /// <summary>
    /// Returns true when the player is more than 30 units from enemyPos. Also returns true when the
    /// ray from neckPos toward myPlayer's neck, within 300 units, misses or first hits something
    /// other than the player.
    /// </summary>
    public bool NeedChanggeShootPos(Vector3 neckPos, Vector3 enemyPos, Player myPlayer)
    {
        RaycastHit hit = new RaycastHit();

        Vector3 playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
        if ((playerPos - enemyPos).sqrMagnitude > MaxDisSqr)//距离过远
            return true;
        return !(Physics.Raycast(neckPos, myPlayer.Neck.position - neckPos, out hit, 300f, GameCtrl.EnemyGunMask) &&
            hit.collider.gameObject.layer == GameCtrl.PlayerLayer);
        //判断是否能射击角色
    }
    /// <summary>
    /// True only when the enemy is within 20 units of the player and the ray from its neck first
    /// hits the player. This check uses flexMaxDisSqr rather than MaxDisSqr.
    /// </summary>
    public bool CanEnemyShootPlayerWhenRunning(Player enemyPlayer, Player myPlayer)
    {
        RaycastHit hit = new RaycastHit();

        Vector3 neckPos = enemyPlayer.Neck.position;
        Vector3 playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
        Vector3 enemyPos = enemyPlayer.GetPosition();
        if ((playerPos - enemyPos).sqrMagnitude > flexMaxDisSqr)//与玩家距离
            return false;
        return (Physics.Raycast(neckPos, myPlayer.Neck.position - neckPos, out hit, 300f, GameCtrl.EnemyGunMask) &&
            hit.collider.gameObject.layer == GameCtrl.PlayerLayer);//判断是否能射击角色
    }
    /// <summary>
    /// True when a ray from 0.5 units above the enemy's position toward myPlayer's UpHalfBody first
    /// hits something that is not the player. A ray that hits nothing returns false.
    /// </summary>
    public bool CanSquattDown(Player enemyPlayer, Player myPlayer)
    {
        RaycastHit hit = new RaycastHit();

        Vector3 neckPos = enemyPlayer.GetPosition() + new Vector3(0f, 0.5f, 0f);

        return (Physics.Raycast(neckPos, myPlayer.UpHalfBody.position - neckPos, out hit, 300f, GameCtrl.EnemyGunMask) &&
            hit.collider.gameObject.layer != GameCtrl.PlayerLayer);//判断是否能射击角色
    }

}
