/*
 * Defines the horse idle state as a shared singleton: entering it plays the idle animation, it
 * does nothing per frame, and it returns false for every telegram.
 */
namespace HorseStates
{
	/// <summary>
	/// 无所事事
	/// </summary>
	class Idle : State<Horse>
	{
		private Idle() { }
		
		private static Idle instance;
		public static Idle Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new Idle();
				}
				return instance;
			}
		}

		#region 基类实现
		public override void Enter(Horse player)
		{
			player.m_dPlayer.PlayIdle();
		}
		
		public override void Execute(Horse player)
		{
		}
		
		public override void Exit(Horse player)
		{
		}
		#endregion
		
		public override bool OnMessage(Horse player, Telegram telegram)
		{
			return false;
		}
	}
}
