/*
 * Receives animation events on a model and plays footstep, horse and blacksmith sounds, but only
 * for the controlled player, their horse, or a blacksmith near the player.
 */
using UnityEngine;

public class AnimationEventsListener : MonoBehaviour
{
	public Player player;
	public MyCtrlPlayer myCtrlPlayer;

	public ModelBonesType modelType;

	public void GoLeftFoot()
	{
		if(myCtrlPlayer != null && myCtrlPlayer.ctrlPlayer == player)
		{
			AudioController.GetInstance().PlaySound(AudioName.player_go_left,1.0f);
		}
	}
	
	public void GoRightFoot()
	{
		if(myCtrlPlayer != null && myCtrlPlayer.ctrlPlayer == player)
		{
			AudioController.GetInstance().PlaySound(AudioName.player_go_right,1.0f);
		}
	}

	public void MyHorseTurn()
	{
		if(myCtrlPlayer != null && myCtrlPlayer.myHorse == player)
		{
			AudioController.GetInstance().PlaySound(AudioName.horse_go,1.0f);
		}
	}

	public void NpcSmithShow()
	{
		if(myCtrlPlayer != null && player != null)
		{
			Vector3 v1 = myCtrlPlayer.GetPosition();
			Vector3 v2 = player.GetPosition();
			float value = (v1 - v2).magnitude;
			// Plays only within 15 units, and the volume falls linearly with distance: 6 units
			// away gives 1 - 6/15 = 0.6.
			if(value < 15f)
			{
				AudioController.GetInstance().PlaySoundStart(AudioName.npc_smith,(0.4f),1.0f - (value / 15f));
			}
		}
	}
}
