/*
 * Defines a horse state whose Enter, Execute and Exit do nothing. Its OnMessage turns four
 * telegram types (Die, Idle, Mission_BringHorseBack, BeingRide) into ChangeState calls on the
 * horse's state machine.
 */
namespace HorseStates
{
	#region GlobalPlayerState

	public class GlobalPlayerState : State<Horse>
	{
		private GlobalPlayerState() { }

		private static GlobalPlayerState instance;
		public static GlobalPlayerState Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new GlobalPlayerState();
				}
				return instance;
			}
		}

		public override void Enter(Horse player)
		{

		}

		public override void Execute(Horse player)
		{

		}
		
		public override void Exit(Horse player)
		{

		}

		public override bool OnMessage(Horse player, Telegram telegram)
		{
			switch(telegram.msg)
			{
			case FSMMessageType.Die:
				player.GetFSM().ChangeState(Die.Instance);
				return true;
			case FSMMessageType.Idle:
				player.GetFSM().ChangeState(Idle.Instance);
				return true;
			case FSMMessageType.Mission_BringHorseBack:
				player.GetFSM().ChangeState(HorseStates.WalkToStable.Instance);
				return true;
			case FSMMessageType.BeingRide:
				player.GetFSM().ChangeState(HorseStates.BeingRiding.Instance);
				return true;
			// Any other telegram returns false, leaving it unhandled.
			default:
				return false;
			}
		}
	}

	#endregion
}
