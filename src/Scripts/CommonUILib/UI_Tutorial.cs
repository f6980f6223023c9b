/*
 * Shows tutorial hints: a pointing finger and one caption picked from the current TutorialStep,
 * plus persistent words that outlive step changes. SetTutorialShow is the main entry point, and
 * FinishedAll hides everything. wordsList records which persistent labels are up, so
 * HideAllWordsTemp and RecoverWordsList can hide and restore them around other windows.
 */
using UnityEngine;
using System.Collections.Generic;

//教程步骤
public enum TutorialStep
{
	FinishedAll,
	MainMenuStart,
	SwipeMoveToDes,
	ShootTheEnemy,
	ClickStore,
	ShopClickWeapon,
	ShopScrollWeapon,
	ShopWaitingClickBuy,
	ShopWaitingClickBack,
	UseKnifeAttack,
	EnmeyDied,
	GoPickDrops,
	PickdedBlood,
	MapClickUse,
	MapClickBack,
	CallHorse,
	RidingHorse,
	Walk_WordsThisWest,
	Walk_WordsYouNotNew,
	Walk_WordsButDoYou,
	Walk_WordsAndWhat,
	Walk_DisappearWords,
	MapItem0_Expand,
	MapItem1_Expand,
	MapItem2_Expand,
	MissionFailedCloseGiveUp,
	MissionFailedBuyWeapon,
	ClickSideMission,
	UpgradWeapon,
	Dart_MoveTop,
	QuickDraw_MoveLeft,
	QuickDraw_MoveRight,
}

//教程中一直留在屏幕上的提示文字
public enum TutorialWords
{
	ShootTheEnemy,
	Reload,
}

//教程提示: 手指指向 + 文字
public class UI_Tutorial : MonoBehaviour
{
	public GameObject finger;
	public UILabel labelWords;
	public UILabel labelWordsShootTheEnemy;
	public UILabel labelWordsReload;
	
	/// <summary>
	/// FinishedAll means no tutorial hint is active; GetCurStep reports it until a step is set.
	/// </summary>
	TutorialStep curStep = TutorialStep.FinishedAll;
	//正在显示的常驻提示
	List<TutorialWords> wordsList = new List<TutorialWords>();
	
	public void SetTutorialShow(TutorialStep step)
	{
		if (step == TutorialStep.FinishedAll) {
			Hide();
			return;
		}
		curStep = step;
		// Only the root object is activated here; the caption, finger and words are switched on
		// one by one below.
		gameObject.active = true;
		
		labelWords.text = GetStepWords(step);
		// Steps with no caption get an empty string, which hides the label. ShootTheEnemy, for
		// example, shows only the finger and the persistent words.
		labelWords.gameObject.SetActiveRecursively(labelWords.text.Length > 0);
		finger.SetActiveRecursively(NeedFinger(step));
		
		// ShootTheEnemy is the only step that adds persistent words; they stay up through later
		// steps until HideWords or Hide.
		if (step == TutorialStep.ShootTheEnemy) {
			ShowWords(TutorialWords.ShootTheEnemy);
			ShowWords(TutorialWords.Reload);
		}
	}
	
	public TutorialStep GetCurStep()
	{
		return curStep;
	}
	
	public void Hide()
	{
		curStep = TutorialStep.FinishedAll;
		// Clearing the list makes a later RecoverWordsList do nothing until a new step is set.
		wordsList.Clear();
		gameObject.SetActiveRecursively(false);
	}
	
	public void HideFinger()
	{
		finger.SetActiveRecursively(false);
	}
	
	public void HideWords(TutorialWords words)
	{
		wordsList.Remove(words);
		GetWordsLabel(words).gameObject.SetActiveRecursively(false);
	}
	
	//打开其他界面时暂时隐藏提示
	public void HideAllWordsTemp()
	{
		// Deactivating recursively and then reactivating only the root hides every child while
		// keeping the root active. curStep and wordsList are kept for RecoverWordsList.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}
	
	//回来后恢复提示文字
	public void RecoverWordsList()
	{
		if (curStep == TutorialStep.FinishedAll && wordsList.Count == 0)
			return;
		// The caption comes back from its current text and the listed words are reshown; the
		// finger is not reactivated here.
		gameObject.active = true;
		labelWords.gameObject.SetActiveRecursively(labelWords.text.Length > 0);
		for (int i = 0; i < wordsList.Count; i++) {
			GetWordsLabel(wordsList[i]).gameObject.SetActiveRecursively(true);
		}
	}
	
	//骑马时提示按住冲刺
	public void HintsSprintHorse()
	{
		gameObject.active = true;
		// curStep is not changed, so GetCurStep still returns the previous step while this hint is
		// shown.
		labelWords.text = "按住冲刺按钮加速";
		labelWords.gameObject.SetActiveRecursively(true);
		finger.SetActiveRecursively(true);
	}
	
	void ShowWords(TutorialWords words)
	{
		// The Contains check keeps each entry once in the list, however often the words are shown.
		if (!wordsList.Contains(words))
			wordsList.Add(words);
		UILabel label = GetWordsLabel(words);
		label.text = words == TutorialWords.Reload ? "点击换弹按钮装子弹" : "点击射击按钮消灭敌人";
		label.gameObject.SetActiveRecursively(true);
	}
	
	UILabel GetWordsLabel(TutorialWords words)
	{
		switch (words) {
		case TutorialWords.Reload:
			return labelWordsReload;
		default:
			// Every value other than Reload maps to the shoot label.
			return labelWordsShootTheEnemy;
		}
	}
	
	//需要玩家点击或滑动的步骤显示手指
	bool NeedFinger(TutorialStep step)
	{
		switch (step) {
		case TutorialStep.EnmeyDied:
		case TutorialStep.GoPickDrops:
		case TutorialStep.RidingHorse:
		case TutorialStep.Walk_WordsThisWest:
		case TutorialStep.Walk_WordsYouNotNew:
		case TutorialStep.Walk_WordsButDoYou:
		case TutorialStep.Walk_WordsAndWhat:
		case TutorialStep.Walk_DisappearWords:
			// Steps that only narrate or wait for gameplay hide the finger; every other step shows
			// it.
			return false;
		default:
			return true;
		}
	}
	
	string GetStepWords(TutorialStep step)
	{
		switch (step) {
		case TutorialStep.MainMenuStart:		return "点击开始游戏";
		case TutorialStep.SwipeMoveToDes:		return "拖动摇杆走到目的地";
		case TutorialStep.ClickStore:			return "子弹用完了, 点击商店";
		case TutorialStep.ShopClickWeapon:		return "点击武器";
		case TutorialStep.ShopScrollWeapon:		return "滑动武器列表";
		case TutorialStep.ShopWaitingClickBuy:	return "点击装备";
		case TutorialStep.ShopWaitingClickBack:	return "点击返回";
		case TutorialStep.UseKnifeAttack:		return "走近敌人, 用霰弹枪消灭他";
		case TutorialStep.EnmeyDied:			return "敌人被消灭了";
		case TutorialStep.GoPickDrops:			return "去拾取掉落的物品";
		case TutorialStep.PickdedBlood:			return "拿到了血瓶, 点击地图";
		case TutorialStep.MapClickUse:			return "点击使用血瓶";
		case TutorialStep.MapClickBack:			return "点击返回";
		case TutorialStep.CallHorse:			return "点击召唤你的马";
		case TutorialStep.RidingHorse:			return "骑马去小镇";
		case TutorialStep.Walk_WordsThisWest:	return "这里是西部";
		case TutorialStep.Walk_WordsYouNotNew:	return "你已经不是新手了";
		case TutorialStep.Walk_WordsButDoYou:	return "但你准备好了吗?";
		case TutorialStep.Walk_WordsAndWhat:	return "去小镇看看会发生什么";
		case TutorialStep.MapItem0_Expand:
		case TutorialStep.MapItem1_Expand:
		case TutorialStep.MapItem2_Expand:		return "点击扩充背包";
		case TutorialStep.MissionFailedCloseGiveUp:	return "点击关闭";
		case TutorialStep.MissionFailedBuyWeapon:	return "买一把更好的武器";
		case TutorialStep.ClickSideMission:		return "点击支线任务";
		case TutorialStep.UpgradWeapon:			return "点击升级武器";
		case TutorialStep.Dart_MoveTop:			return "向上滑动投出飞镖";
		case TutorialStep.QuickDraw_MoveLeft:	return "向左滑动躲闪";
		case TutorialStep.QuickDraw_MoveRight:	return "向右滑动躲闪";
		// Reached for FinishedAll, ShootTheEnemy and Walk_DisappearWords, whose empty text hides
		// the caption.
		default:								return "";
		}
	}
}
