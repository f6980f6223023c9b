/*
 * Builds the full-screen map's hint icons by mirroring the mini-map's current icon list, placing
 * one pooled or freshly instantiated icon for each entry. Icons move between two lists: usedHints
 * holds those on the map now, and unusedHints is a pool that GetHintsObject searches by hint type
 * before instantiating a prefab. Show returns every used icon to the pool and regenerates them.
 * Update forwards MyUpdate to each used icon every frame. DestroyAllHints hides the icons and
 * pools them instead of destroying them.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Map_IconCtrl : MonoBehaviour
{
	public	GameObject	PrefabParents;
	public	GameObject	MissionMainPosHintsPrefab;
	public	GameObject	MissionBranchPosHintsPrefab;
	public	GameObject	EnemyPosHintsPrefab;
	public	GameObject	ArrivePosHintsPrefab;
	
	public	GameObject	ShootPracticeHintsPrefab;
	public	GameObject	DartHintsPrefab;
	public	GameObject	QuickDrawHintsPrefab;
	public	GameObject	TwentyOneHintsPrefab;
	public	GameObject	RideHorseHintsPrefab;
	
	public	UI_Map_Icon PlayerIcon;
	/// <summary>
	/// Icons placed during the current showing, including PlayerIcon when a player transform
	/// exists; Update and Hide walk this list.
	/// </summary>
	List<UI_Map_Icon>	usedHints = new List<UI_Map_Icon>();
	/// <summary>
	/// Pool of icons kept for reuse; GetHintsObject takes the first one whose hintsType matches.
	/// </summary>
	List<UI_Map_Icon>	unusedHints = new List<UI_Map_Icon>();
	
	public	void	Show()
	{
		PrefabParents.SetActiveRecursively(false);
		// The pool is refilled before usedHints is cleared at the end of this method, so
		// GenerateMiniMapHints can draw the same icons back out.
		unusedHints.AddRange(usedHints);
		for(int i=0; i<unusedHints.Count; i++)
		{
			unusedHints[i].SetActive(false);
		}
		
		PlayerIcon.Hide();
		usedHints.Clear();
		
		GenerateMiniMapHints();
	}
	
	void	Update()
	{
		for(int i=0; i<usedHints.Count; i++)
		{
			// Entries that compare equal to null are skipped rather than updated.
			if(usedHints[i] != null)
			{
				usedHints[i].MyUpdate();
			}
		}
	}
	
	public	void	Hide()
	{
		for(int i=0; i<usedHints.Count; i++)
		{
			usedHints[i].Hide();
		}
	}	
	
	/// <summary>
	/// Places the player icon first and then one icon per mini-map icon; in the Mine scene neither
	/// is placed, though a missing player transform still hides the player icon.
	/// </summary>
	public	void	GenerateMiniMapHints()
	{
		Transform	playerTrans = UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiMapCtrl.GetPlayerTrans() ;
		if(playerTrans != null)
		{
			if(GameSceneCtrl.GetCurrentScene() != GameScenes.Mine)
			{
			PlayerIcon.Show(this, playerTrans.position);
			
			Quaternion	playerModelQuaternion = playerTrans.rotation * UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiMapCtrl.GetPlayerCorrectQuaternion();
			
			// Only the yaw is kept, negated, as a z rotation; for example, a corrected yaw of 90
			// degrees gives a z rotation of -90 degrees.
			Quaternion	iconRotation = Quaternion.Euler(0, 0, -playerModelQuaternion.eulerAngles.y);
			PlayerIcon.CorrectRotation(iconRotation);
			
			// The Contains check stops the player icon being listed twice when this runs again
			// without Show clearing the list.
			if(!usedHints.Contains(PlayerIcon))
			{
				usedHints.Add(PlayerIcon);
			}
			}
		}
		else
		{
			PlayerIcon.Hide();
			if(usedHints.Contains(PlayerIcon))
			{
				usedHints.Remove(PlayerIcon);
			}
		}
		
		// 如果不是地下矿场的话.
		if(GameSceneCtrl.GetCurrentScene() != GameScenes.Mine)
		{
		List<UI_MiniMap_Icon>	miniMapIconList = UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GetIconList();
		
		for(int i=0; i<miniMapIconList.Count; i++)
		{
			UI_Map_Icon icon = GetHintsObject(miniMapIconList[i].hintsType);
			usedHints.Add(icon);
			// Reparenting and resetting local position and scale stops the prefab's or the pooled
			// icon's old placement from carrying over before Show is given the world position.
			icon.transform.parent = transform;
			icon.transform.localPosition = Vector3.zero;
			icon.transform.localScale = Vector3.one;
			
			// A live follow target takes precedence over the stored fixed position.
			if(miniMapIconList[i].followTarget != null)
			{
				icon.Show(this, miniMapIconList[i].followTarget.position);
			}
			else
			{
				icon.Show(this, miniMapIconList[i].targetPosition);
			}
		}
		}
	}
	
	/// <summary>
	/// Returns a pooled icon of the requested type, removing it from the pool; otherwise it
	/// instantiates the matching prefab at the prefab's own position and rotation, and returns null
	/// for any type that has no case here.
	/// </summary>
	UI_Map_Icon	GetHintsObject(MiniMapHintsType hintType)
	{
		for(int i=0; i<unusedHints.Count; i++)
		{
			if(unusedHints[i].hintsType == hintType)
			{
				UI_Map_Icon	icon = unusedHints[i];
				unusedHints.RemoveAt(i);
				return icon;
			}
		}
		
		GameObject	go;
		
		switch(hintType)
		{
		case MiniMapHintsType.EnemyPos:
			go = Instantiate(EnemyPosHintsPrefab, EnemyPosHintsPrefab.transform.position, EnemyPosHintsPrefab.transform.rotation) as GameObject;
			return	go.GetComponent<UI_Map_Icon>();
		
		case MiniMapHintsType.MissionMainPos:
			go = Instantiate(MissionMainPosHintsPrefab, MissionMainPosHintsPrefab.transform.position, MissionMainPosHintsPrefab.transform.rotation) as GameObject;
			return	go.GetComponent<UI_Map_Icon>();

		case MiniMapHintsType.MissionBranchPos:
			go = Instantiate(MissionBranchPosHintsPrefab, MissionBranchPosHintsPrefab.transform.position, MissionBranchPosHintsPrefab.transform.rotation) as GameObject;
			return	go.GetComponent<UI_Map_Icon>();
		
		case MiniMapHintsType.ArrivePos:
			go = Instantiate(ArrivePosHintsPrefab, ArrivePosHintsPrefab.transform.position, ArrivePosHintsPrefab.transform.rotation) as GameObject;
			return	go.GetComponent<UI_Map_Icon>();				
			
		case MiniMapHintsType.Dart:
			go = Instantiate(DartHintsPrefab, DartHintsPrefab.transform.position, DartHintsPrefab.transform.rotation) as GameObject;
			return	go.GetComponent<UI_Map_Icon>();			
			
		case MiniMapHintsType.QuickDraw:
			go = Instantiate(QuickDrawHintsPrefab, QuickDrawHintsPrefab.transform.position, QuickDrawHintsPrefab.transform.rotation) as GameObject;
			return	go.GetComponent<UI_Map_Icon>();			
			
		case MiniMapHintsType.RideHorse:
			go = Instantiate(RideHorseHintsPrefab, RideHorseHintsPrefab.transform.position, RideHorseHintsPrefab.transform.rotation) as GameObject;
			return	go.GetComponent<UI_Map_Icon>();			
			
		case MiniMapHintsType.ShootPractice:
			go = Instantiate(ShootPracticeHintsPrefab, ShootPracticeHintsPrefab.transform.position, ShootPracticeHintsPrefab.transform.rotation) as GameObject;
			return	go.GetComponent<UI_Map_Icon>();			
		
		case MiniMapHintsType.TwentyOne:
			go = Instantiate(TwentyOneHintsPrefab, TwentyOneHintsPrefab.transform.position, TwentyOneHintsPrefab.transform.rotation) as GameObject;
			return	go.GetComponent<UI_Map_Icon>();						
		}
		
		return	null;
	}
	
	public	void	DestroyAllHints()
	{
		for(int i=0; i<usedHints.Count; i++)
		{
			usedHints[i].Hide();
			// Contains keeps the pool free of duplicates when the same icon is pooled twice.
			if(!unusedHints.Contains(usedHints[i]))
			{
				unusedHints.Add(usedHints[i]);
			}
		}
		
		usedHints.Clear();
	}
}
