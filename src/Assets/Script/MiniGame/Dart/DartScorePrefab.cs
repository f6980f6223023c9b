/*
 * Red outcomes take values 0 to 3, and matching blue outcomes 4 to 7.
 */
using UnityEngine;

public enum DartScoreState
{
    red_Continue=0,
    red_Round_Finish,
    red_Game_Finish,
    red_Bust_Finish,
	
	blue_Continue,
	blue_Round_Finish,
	blue_Game_Finish,
	blue_Bust_Finish
}
