// MissionCtrl 生成的人物的用途
public enum MissionNpcType
{
	MainMissionNPC,		// 主线任务的发任务人
	BranchMissionNPC,	// 支线任务的发任务人
	PermanentNPC,		// 常驻NPC（警长、马夫、铁匠……）
	NonPermanentNPC,	// 临时NPC
}
