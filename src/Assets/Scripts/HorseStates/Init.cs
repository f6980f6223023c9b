/*
 * Defines an empty starting state for horses: a shared singleton whose Enter, Execute and Exit do
 * nothing and whose OnMessage returns false for every telegram.
 */
namespace HorseStates
{
	#region 初始状态

	class Init : State<Horse>
	{
		private Init() { }
		
		private static Init instance;
		public static Init Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new Init();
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
			return false;
		}
	}
	
	#endregion
}
