/*
 * Mount state. Enter stops the rider, stows the gun and summons the horse behind the player if it
 * is inactive or too far away. It then turns the rider to the horse's facing and starts the paired
 * back-mount animations. Execute waits for the animation length to elapse, attaches the rider to
 * the horse's transform, gives the horse joystick control and switches to RunWithHorseState.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    //上马：马不在身边时叫过来，从马后面跳上去
    class GetOnHorse : State<MyCtrlPlayer>
    {
        private static GetOnHorse instance;

        private GetOnHorse()
        { }

        public static GetOnHorse Instance
        {
            get
            {
                if(instance == null)
                    instance = new GetOnHorse();

                return instance;
            }
        }

        public override void Enter(MyCtrlPlayer player)
        {
            Player horse = player.myHorse;
            Player me = player.ctrlPlayer;
            me.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
            me.MountGunToFoot();
            GameCtrl.GetInstance().SetIsHoldingGun(false);

            Vector3 horsePos = horse.GetPosition();
            // The heights are equalised so only horizontal distance counts. 9 is a squared
            // distance, that is 3 units. Example: a horse offset 2 sideways and 2.5 forward gives
            // 4 + 6.25 = 10.25 > 9, so it is called over.
            horsePos.y = me.GetPosition().y;
            if (!horse.IsActive() || (horsePos - me.GetPosition()).sqrMagnitude > 9f)
            {
                //把马叫到身后
                Vector3 pos = me.GetPosition() - me.Heading() * 1.5f;
                MathfVec.SampleNavMesh(ref pos, GameCtrl.NavMeshAllMask);
                horse.SetActive(true);
                // The navmesh is switched off while position and yaw are set directly, then
                // switched back on at the new spot. This pattern repeats wherever these states
                // teleport a character.
                horse.SetNavMesEnable(false);
                horse.SetPosition(pos);
                horse.SetRotation(me.GetRotation().eulerAngles.y);
                horse.SetNavMesEnable(true);
                AudioController.GetInstance().PlaySound(AudioName.horse_call, 1.0f);
            }
            horse.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
            // The rider takes the horse's yaw so the back-mount animation lines up with the horse.
            me.SetRotation(horse.GetRotation().eulerAngles.y);

            float time = player.PlayRiderAndHorseAnimation(AnimationType.horseTakeOn_back, AnimationType.horseTakeOn_back_horse);
            AudioController.GetInstance().PlaySound(AudioName.horse_up, 1.0f);
            player.m_dMyCtrlPlayerData.m_tActionRegulator.ResetPeriodTime(time);
            GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse2On, time);
        }

        public override void Execute(MyCtrlPlayer player)
        {
            if (player.m_dMyCtrlPlayerData.m_tActionRegulator.IsTimeEnd())
            {
                player.InitPlayerHorseRide(player.myHorse.transform);
                player.myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
                player.GetFSM().ChangeState(RunWithHorseState.Instance);
            }
        }

        public override void Exit(MyCtrlPlayer player)
        { }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            return false;
        }
    }
}
