/*
 * Collects statistics for one mission: hits, total shots, headshots, finished rounds, coins
 * gained, ranking, max combo, weapons used, knife kills, mounted and unmounted kills, blood use
 * and whether the player was hurt. Gameplay code feeds it through small methods while the mission
 * runs. The Add methods add to a count and the Set methods overwrite with the latest value.
 * ClearData resets every field to zero or false, so call it before a new mission starts
 * collecting.
 */
using UnityEngine;

public class MissionSpecialData
{
	public int HitNum;                
	public int HitSumNum;     //总射击数
	public int HeadShotNum;
	public int FinishRoundNum;
	public int GainCoinNum;
	public int WinRanking;
	
	public int MaxComboNum;    //最大 combo 数.
	
	public bool IsFinishedMissionOneTime;
	public long StartMissionTimeSeconds;  //游戏开始时间--秒.
	
	public bool HasUsePistolGun,HasUseKinife,HasUseShotgun, HasUseRilfe;
	public int KnifeKillEnmiesNum;
	public bool HasUsedBlood;
	public bool KillEnemyOneShoot;
	public int KillEnemyOnHorseNum, KillEnemyNotOnHorseNum;
	
	public bool hasBeHurt;
	
	
	public void ClearData(){
		HitNum = 0;                
		HitSumNum = 0;     
		HeadShotNum = 0;
		FinishRoundNum = 0;
		GainCoinNum = 0;
		WinRanking = 0;
		
		MaxComboNum = 0;    
		
		IsFinishedMissionOneTime = false;
		StartMissionTimeSeconds = 0;  //游戏开始时间--秒.
		
		HasUsePistolGun = HasUseKinife = HasUseShotgun = HasUseRilfe = false;
		KnifeKillEnmiesNum = 0;
		HasUsedBlood = false;
		KillEnemyOneShoot = false;
		
		KillEnemyOnHorseNum = 0;
		KillEnemyNotOnHorseNum = 0;
		
		hasBeHurt = false;
			
	}
	
	/// <summary>
	/// Counts a hit and, when isHead is true, also a headshot. HitSumNum is not touched here; it
	/// only changes through AddHitSumNum.
	/// </summary>
	public void AddHitNum(bool isHead){
		HitNum += 1;
		if (isHead)
			HeadShotNum += 1;
	}

	//击中次数也应该算总的射击数
	public void AddHitSumNum()
	{
		HitSumNum += 1;
	}
	
	public void SetKillEnemyOneShoot(bool killEnemyOneShoot){
		KillEnemyOneShoot = killEnemyOneShoot;
	}
	public void SetHasUsedKnife()
	{
		HasUseKinife = true;
	}
	/// <summary>
	/// Records only Pistol, Rilfe and Shotgun; other bullet types are ignored. The knife is marked
	/// through SetHasUsedKnife instead.
	/// </summary>
	public void SetCurHitGunType(BulletType bulletType){
		
		 switch(bulletType)
	     {
	        case BulletType.Pistol:
	        	HasUsePistolGun = true;
				break;
	        case BulletType.Rilfe:
	        	HasUseRilfe = true;
				break;
	            
	        case BulletType.Shotgun:
	        	HasUseShotgun = true;
				break;
				
			default:break;
	            
	     }
		
		
	}
	
	
	public void AddKnifeKillNum(){
		KnifeKillEnmiesNum += 1;
	}
	public void SetPlayerBeHit(bool hit){
		
		hasBeHurt = hit;
	}
	
	/// <summary>
	/// Mounted kills are counted in any scene. Unmounted kills count only while the current scene
	/// is Canyon and are dropped everywhere else.
	/// </summary>
	public void AddKillEnemyNum(bool isOnHorse){
		if (isOnHorse)
			KillEnemyOnHorseNum += 1;
		else if (GameSceneCtrl.GetCurrentScene() == GameScenes.Canyon)
			KillEnemyNotOnHorseNum += 1;
	}
	
	public void SetUsedBlood(bool usedBlood){
		HasUsedBlood = usedBlood;
	}
	
	
	public void SetMissionStartTimeSecond(long seconds){
		StartMissionTimeSeconds = seconds;
	}
	
	/// <summary>
	/// With clearBefore the count is replaced, otherwise it is added to. From 3, calling (2, false)
	/// gives 5, while (2, true) gives 2.
	/// </summary>
	public void AddFinishRound(int round, bool clearBefore)
	{
		if (clearBefore)
			FinishRoundNum = round;
		else
			FinishRoundNum += round;
	}
	
	public void SetWinRanking(int rank){
		WinRanking = rank;
	}
	
	public void AddWinGoldNumber(int num){
		GainCoinNum += num;
	}
	public void SetMaxComboNum(int maxComboNum)
	{
		MaxComboNum = maxComboNum;
	}
	
}
