/*
 * Mission mount state. If the mission's target horse is some other horse, Enter removes it, moves
 * the player's own horse to its position and facing, and makes that horse the mission target.
 * After a fixed wait, Execute puts the player on the horse and restores the horse's pose. It then
 * sends two messages: one to the player to switch to riding, one telling the mission the mount is
 * done.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    /// <summary>
    /// 任务里骑上马（找到走失的马、骑马回去途中下了马再骑上）：
    /// 找到的马换成自己的马（骑回去时 MissionCtrl.BringHorseBack 再把它换成找到的马的样子），骑上后通知任务
    /// </summary>
    class MissionGetOnHorse : State<MyCtrlPlayer>
    {
        static MissionGetOnHorse instance;

        //上马用的时间
        private const float GetOnHorseTime = 0.5f;

        private MissionGetOnHorse()
        { }

        public static MissionGetOnHorse Instance
        {
            get
            {
                if(instance == null)
                    instance = new MissionGetOnHorse();

                return instance;
            }
        }

        public override void Enter(MyCtrlPlayer player)
        {
            GameCtrl gameCtrl = GameCtrl.GetInstance();
            Player targetHorse = gameCtrl.m_MissionEntity.GetTargetPlayer();
            Player myHorse = gameCtrl.myHorse;

            // No swap when the target is null or is already the player's horse, which is the
            // remount-on-the-way-back case.
            if(targetHorse != null && targetHorse != myHorse)
            {
                Vector3 pos = targetHorse.GetPosition();
                // The pose is read before ClearEnemy removes the target.
                float rotationY = targetHorse.GetRotation().eulerAngles.y;

                MissionCtrl.GetInstance().ClearEnemy(targetHorse);

                myHorse.SetActive(true);
                myHorse.SetNavMesEnable(false);
                myHorse.SetPosition(pos);
                myHorse.SetRotation(rotationY);
                myHorse.SetNavMesEnable(true);
                // From now on the player's horse is the target, so a later Enter skips this block.
                gameCtrl.m_MissionEntity.SetTargetPlayer(myHorse);
            }

            player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
            // Example: with GetOnHorseTime at 0.5, Execute acts about half a second after entry.
            player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(GetOnHorseTime);
        }

        public override void Execute(MyCtrlPlayer player)
        {
            if(!player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                return;

            // Disabled so the block below runs once; the change to riding happens through the
            // self-addressed message, since this state's OnMessage handles nothing.
            player.m_dMyCtrlPlayerData.m_tTimeRegulator.DisableRegulator();

            GameCtrl gameCtrl = GameCtrl.GetInstance();
            Player myHorse = gameCtrl.myHorse;
            // The horse's pose is saved before SetPlayerOnHorse and put back after it, so mounting
            // leaves the horse where it stood.
            Vector3 pos = myHorse.GetPosition();
            Quaternion rotation = myHorse.GetRotation();
            gameCtrl.SetPlayerOnHorse();
            myHorse.SetPosition(pos);
            myHorse.SetRotation(rotation.eulerAngles.y);
            gameCtrl.SetIsOnHorse(true);

            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithHorse);
            MessageDispatcher.Instance.DispatchMsg(player.ID(), gameCtrl.m_MissionEntity.ID(), FSMMessageType.Mission_FinishedGetOnHorse);
        }

        public override void Exit(MyCtrlPlayer player)
        { }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            return false;
        }
    }
}
