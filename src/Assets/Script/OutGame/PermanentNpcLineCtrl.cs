/*
 * Keeps a list of NPC route controllers and returns one by index, using index 0 when no index is
 * given.
 */
using UnityEngine;
using System.Collections.Generic;

//在伊诺镇里，PermanentNpc的活动轨迹，如果偶数轨迹有多条，则进入时，选择哪条是随机的。NPCcharacter如果不是androidNPC，则只简单行走
public class PermanentNpcLineCtrl : MonoInstance<PermanentNpcLineCtrl> {
	public List<PermanentNpcPosCtrl> listLines;//对应的NPC ID，0到size-1
	
	public static PermanentNpcLineCtrl GetInstance()
	{
		return instance;
	}
	
	/// <summary>
	/// Indexes listLines directly, so the index must be within 0 to Count-1.
	/// </summary>
	public PermanentNpcPosCtrl GetPermanentNpcPosLine(int index = 0)
	{
		return listLines[index];
	}
}
