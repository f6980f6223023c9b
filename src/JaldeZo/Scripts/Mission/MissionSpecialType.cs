// the special clear conditions of a mission (MissionMainOriData.specialMission01/02, parsed by name)
public enum MissionSpecialType
{
	None,
	HitRate,
	Headshot,
	FinishLessThanRound,
	GainCoin,
	GainGoldMedal,
	MaxCombineNum,
	FinishMissionOneTime,
	FinishMissionInTime,
	OnlyUsePistolGun,
	KinfeKillEnemy,
	NoUseBlood,
	KillEnemyOneShoot,
	KillAllEnemyOnHorse,
	OnlyUseShotgun,
	NoBeHurt,
}
