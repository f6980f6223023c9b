/*
 * Keeps the scene's registered AI characters and calls MyUpdate on each of them once per MyUpdate
 * call. It iterates over a snapshot copy of the registry, so characters can register or unregister
 * during the loop without breaking it. SetEnemyParent with showAlone starts a mode in which every
 * other registered character is deactivated and moved into m_lHidingPlayers. While that mode
 * lasts, RegisterPlayerBase sends newcomers there too. RecoverHidingPlayers ends the mode, either
 * when the lone character is unregistered or when MyUpdate finds its Transform destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

//场景中所有AI人物(敌人、NPC、动物)的管理：挂在它下面，登记后每帧更新它们的状态机
public class EnemyFactory : MonoBehaviour
{
    /// <summary>
    /// Set by Awake, or by the lazy getter when no instance exists yet; cleared in OnDestroy.
    /// </summary>
    private static EnemyFactory instance;

    //登记的AI
    private List<PlayerBase> m_lPlayerBases = new List<PlayerBase>();
    //每帧更新时用的副本，更新中可以登记和删除
    private List<PlayerBase> m_lUpdateList = new List<PlayerBase>();
    //正在显示的AI
    private List<PlayerBase> m_lActivePlayers = new List<PlayerBase>();

    //独占显示的人物(决斗对手)：它在时其余AI隐藏
    private Transform m_tAloneShowTransform = null;
    /// <summary>
    /// Characters parked here are kept out of m_lPlayerBases, so MyUpdate does not update them
    /// until RecoverHidingPlayers puts them back.
    /// </summary>
    private List<PlayerBase> m_lHidingPlayers = new List<PlayerBase>();

    //场景中有则用场景中的，没有则新建
    public static EnemyFactory Instance
    {
        get
        {
            if (instance == null)
            {
                // AddComponent runs Awake, which also assigns instance, so both paths leave the
                // same component stored.
                GameObject go = new GameObject("EnemyFactory");
                instance = go.AddComponent<EnemyFactory>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        // Only the registered component clears the reference, so destroying a second EnemyFactory
        // does not drop the live one.
        if (instance == this)
        {
            instance = null;
        }
    }

    //更新所有登记的AI
    public void MyUpdate()
    {
        //独占显示的人物没取消登记就被销毁了
        if (m_lHidingPlayers.Count > 0 && m_tAloneShowTransform == null)
        {
            // Unity's == null is also true for a destroyed Transform, so this catches a lone
            // character that was destroyed without being unregistered.
            RecoverHidingPlayers();
        }

        m_lUpdateList.Clear();
        m_lUpdateList.AddRange(m_lPlayerBases);
        for (int i = 0; i < m_lUpdateList.Count; i++)
        {
            PlayerBase playerBase = m_lUpdateList[i];
            // Skips entries that another character's update removed earlier in this same loop, and
            // entries whose Player is gone.
            if (m_lPlayerBases.Contains(playerBase) && playerBase.m_dPlayer != null)
            {
                playerBase.MyUpdate();
            }
        }
    }

    //登记AI
    public void RegisterPlayerBase(PlayerBase playerBase)
    {
        if (playerBase == null || m_lPlayerBases.Contains(playerBase))
        {
            return;
        }
        // The lone character itself, and any entry without a Player, is registered normally. Any
        // other newcomer is hidden and left unregistered until the mode ends.
        if (m_tAloneShowTransform != null && playerBase.m_dPlayer != null
            && playerBase.m_dPlayer.transform != m_tAloneShowTransform)
        {
            //独占显示时新来的AI先隐藏，独占结束后再出来
            playerBase.m_dPlayer.SetActive(false);
            if (!m_lHidingPlayers.Contains(playerBase))
            {
                m_lHidingPlayers.Add(playerBase);
            }
            return;
        }
        m_lPlayerBases.Add(playerBase);
    }

    //取消登记
    public void DeletePlayerBase(PlayerBase playerBase)
    {
        if (playerBase == null)
        {
            return;
        }
        m_lPlayerBases.Remove(playerBase);
        m_lHidingPlayers.Remove(playerBase);

        // Only unregistering the lone character ends the mode. Unregistering anyone else just
        // drops it from both lists.
        if (m_tAloneShowTransform != null && playerBase.m_dPlayer != null && playerBase.m_dPlayer.transform == m_tAloneShowTransform)
        {
            RecoverHidingPlayers();
        }
    }

    public bool ContainPlayerBase(PlayerBase playerBase)
    {
        return m_lPlayerBases.Contains(playerBase);
    }

    //正在显示的AI
    public List<PlayerBase> GetActivePlayer()
    {
        // Reuses one list, so a caller's reference is overwritten by the next call.
        m_lActivePlayers.Clear();
        for (int i = 0; i < m_lPlayerBases.Count; i++)
        {
            Player player = m_lPlayerBases[i].m_dPlayer;
            if (player != null && player.IsActive())
            {
                m_lActivePlayers.Add(m_lPlayerBases[i]);
            }
        }
        return m_lActivePlayers;
    }

    //是否因为独占显示而隐藏着其它AI
    public bool GetIsHidingPLayer()
    {
        return m_tAloneShowTransform != null;
    }

    //把人物挂到工厂下面；showAlone为真时只显示它，其余登记的AI隐藏，直到它被取消登记
    public void SetEnemyParent(Transform enemy, bool showAlone)
    {
        enemy.parent = transform;
        if (!showAlone)
        {
            return;
        }
        m_tAloneShowTransform = enemy;
        // Walks backwards so RemoveAt does not skip the element that moves into the freed index.
        // Entries without a Player stay registered and visible.
        for (int i = m_lPlayerBases.Count - 1; i >= 0; i--)
        {
            PlayerBase playerBase = m_lPlayerBases[i];
            if (playerBase.m_dPlayer == null || playerBase.m_dPlayer.transform == enemy)
            {
                continue;
            }
            playerBase.m_dPlayer.SetActive(false);
            m_lPlayerBases.RemoveAt(i);
            m_lHidingPlayers.Add(playerBase);
        }
    }

    //删除人物的阴影
    public void DeleteEnemyShadow(Transform enemy)
    {
        Player player = enemy.GetComponent<Player>();
        if (player != null && player.Shadow != null)
        {
            Destroy(player.Shadow);
            player.Shadow = null;
        }
    }

    private void RecoverHidingPlayers()
    {
        m_tAloneShowTransform = null;
        // Entries whose Player is null are not re-registered and are lost when the list is cleared
        // below.
        for (int i = 0; i < m_lHidingPlayers.Count; i++)
        {
            PlayerBase playerBase = m_lHidingPlayers[i];
            if (playerBase.m_dPlayer == null)
            {
                continue;
            }
            playerBase.m_dPlayer.SetActive(true);
            if (!m_lPlayerBases.Contains(playerBase))
            {
                m_lPlayerBases.Add(playerBase);
            }
        }
        m_lHidingPlayers.Clear();
    }
}
