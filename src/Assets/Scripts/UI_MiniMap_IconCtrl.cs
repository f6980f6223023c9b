/*
 * Manages minimap marker icons through a pool. Each requested hint either reuses an idle icon of
 * the same type or instantiates that type's prefab, is parented under this object, and is added to
 * usedHints. Removing a hint hides it and moves it to unusedHints for later reuse. Show and Hide
 * change the visibility of the live set. The Destroy and SetHintsActive methods find icons by type
 * plus follow target, ID or mission ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_MiniMap_IconCtrl : MonoBehaviour 
{
	public Transform localRadius;
	
	/// <summary>
	/// Holds the template prefabs; Show deactivates it so the templates themselves are not drawn on
	/// the map.
	/// </summary>
	public GameObject PrefabParents;
	public GameObject MissionMainPosHintsPrefab;
	public GameObject MissionBranchPosHintsPrefab;
	public GameObject EnemyPosHintsPrefab;
	public GameObject DropItemPosHintsPrefab;
	public GameObject ArrivePosHintsPrefab;
	public GameObject ShootPracticeHintsPrefab;
	public GameObject DartHintsPrefab;
	public GameObject QuickDrawHintsPrefab;
	public GameObject TwentyOneHintsPrefab;
	public GameObject RideHorseHintsPrefab;
	
	/// <summary>
	/// Icons currently placed on the map, in the order they were added; GetIconList hands out this
	/// same list instance.
	/// </summary>
	private List<UI_MiniMap_Icon> usedHints = new List<UI_MiniMap_Icon>();
	/// <summary>
	/// Hidden icons waiting to be reused by GetHintsObject, which matches them by hintsType.
	/// </summary>
	private List<UI_MiniMap_Icon> unusedHints = new List<UI_MiniMap_Icon>();

	public void Show(MiniMapUIParam miniParam)
	{
		PrefabParents.SetActiveRecursively(false);
		
		// Pooled icons are forced inactive on every Show, so only live hints can appear.
		for(int i = 0; i < unusedHints.Count; i++) 
		{
			unusedHints[i].SetActive(false);
		}
		
		// When icons are turned off, the whole controller, live hints included, is deactivated
		// instead.
		if(miniParam.ShowIcons)
		{
			for(int i = 0; i < usedHints.Count; i++)
			{
				usedHints[i].SetActive(true);
			}
		}
		else
		{
			gameObject.SetActiveRecursively(false);
		}
		
		// Before the tutorial has been played, the main mission hint with a null follow target is
		// hidden; SetHintsActive stops at the first such match.
		if(!GameDataSave.HasPlayedTutorial)
		{
			SetHintsActive(MiniMapHintsType.MissionMainPos, null, false);
		}
	}
	
	public void Hide()
	{
		for(int i = 0; i < usedHints.Count; i++) 
		{
			usedHints[i].Hide();
		}
	}
	
	#region map hints	
	/// <summary>
	/// Takes an icon of param.hintsType and keeps it inactive until the icon's own Show sets it up.
	/// It registers the icon as used, then resets its local placement under this object so prefab
	/// offsets or an earlier use don't carry over.
	/// </summary>
	public void GenerateMiniMapHints(MiniMapHintsParam param)
	{
		UI_MiniMap_Icon hint = GetHintsObject(param.hintsType);
		hint.SetActive(false);
		
		usedHints.Add(hint);
		
		hint.transform.parent = transform;
		hint.transform.localPosition = Vector3.zero;
		hint.transform.localScale = Vector3.one;
		hint.Show(this, param);
	}
	
	/// <summary>
	/// Searches the pool in order for the first idle icon of the requested type and creates a new
	/// instance from that type's prefab only when none exists. Types without a case below return
	/// null.
	/// </summary>
	private UI_MiniMap_Icon GetHintsObject(MiniMapHintsType hintType)
	{
		for(int i = 0; i < unusedHints.Count; i++)
		{
			if(unusedHints[i].hintsType == hintType)
			{
				UI_MiniMap_Icon hints = unusedHints[i];
				unusedHints.RemoveAt(i );
				return hints;
			}
		}
		
		GameObject hintObj;
		
		// Each case clones its prefab at the prefab's own position and rotation;
		// GenerateMiniMapHints then overrides parent, position and scale.
		switch(hintType)
		{
		case MiniMapHintsType.EnemyPos:
			hintObj = Instantiate(EnemyPosHintsPrefab, EnemyPosHintsPrefab.transform.position, EnemyPosHintsPrefab.transform.rotation) as GameObject;
            return hintObj.GetComponent<UI_MiniMap_Icon>();
		case MiniMapHintsType.DropItem:
			hintObj = Instantiate(DropItemPosHintsPrefab, DropItemPosHintsPrefab.transform.position, DropItemPosHintsPrefab.transform.rotation) as GameObject;
            return hintObj.GetComponent<UI_MiniMap_Icon>();
		case MiniMapHintsType.MissionMainPos:
			hintObj = Instantiate(MissionMainPosHintsPrefab, MissionMainPosHintsPrefab.transform.position, MissionMainPosHintsPrefab.transform.rotation) as GameObject;
            return hintObj.GetComponent<UI_MiniMap_Icon>();
		case MiniMapHintsType.MissionBranchPos:
			hintObj = Instantiate(MissionBranchPosHintsPrefab, MissionBranchPosHintsPrefab.transform.position, MissionBranchPosHintsPrefab.transform.rotation) as GameObject;
            return hintObj.GetComponent<UI_MiniMap_Icon>();
		case MiniMapHintsType.ArrivePos:
			hintObj = Instantiate(ArrivePosHintsPrefab, ArrivePosHintsPrefab.transform.position, ArrivePosHintsPrefab.transform.rotation) as GameObject;
            return hintObj.GetComponent<UI_MiniMap_Icon>();
		case MiniMapHintsType.Dart:
			hintObj = Instantiate(DartHintsPrefab, DartHintsPrefab.transform.position, DartHintsPrefab.transform.rotation) as GameObject;
            return hintObj.GetComponent<UI_MiniMap_Icon>();
		case MiniMapHintsType.QuickDraw:
			hintObj = Instantiate(QuickDrawHintsPrefab, QuickDrawHintsPrefab.transform.position, QuickDrawHintsPrefab.transform.rotation) as GameObject;
            return hintObj.GetComponent<UI_MiniMap_Icon>();
		case MiniMapHintsType.RideHorse:
			hintObj = Instantiate(RideHorseHintsPrefab, RideHorseHintsPrefab.transform.position, RideHorseHintsPrefab.transform.rotation) as GameObject;
            return hintObj.GetComponent<UI_MiniMap_Icon>();
		case MiniMapHintsType.ShootPractice:
			hintObj = Instantiate(ShootPracticeHintsPrefab, ShootPracticeHintsPrefab.transform.position, ShootPracticeHintsPrefab.transform.rotation) as GameObject;
            return hintObj.GetComponent<UI_MiniMap_Icon>();
		case MiniMapHintsType.TwentyOne:
			hintObj = Instantiate(TwentyOneHintsPrefab, TwentyOneHintsPrefab.transform.position, TwentyOneHintsPrefab.transform.rotation) as GameObject;
            return hintObj.GetComponent<UI_MiniMap_Icon>();
		}
			
		return null;
	}
	
	/// <summary>
	/// Recycles icons of the given type whose followTarget equals target; a null target matches
	/// icons that have no follow target. Without isClearAll only the first match is recycled.
	/// </summary>
	public void DestroyHint(MiniMapHintsType type, Transform target = null, bool isClearAll = false)
	{
		for(int i = 0; i < usedHints.Count; i++)
		{
			if(usedHints[i].hintsType == type)
			{
				if(target == usedHints[i].followTarget)
				{
					usedHints[i].Hide();
					unusedHints.Add(usedHints[i]);
					usedHints.RemoveAt(i);
					
					if(!isClearAll)
					{
						break;
					}
					// Steps back because RemoveAt shifted the next icon into index i. With matches
					// at 0 and 1, removing index 0 moves the second to 0, i becomes -1, and the
					// loop increment checks index 0 again.
					i--;
				}
			}
		}
	}
	
	/// <summary>
	/// Recycles only the first icon of the given type whose ID matches.
	/// </summary>
	public void DestroyHint(MiniMapHintsType type, int ID)
	{
		for(int i = 0; i < usedHints.Count; i++)
		{
			if(usedHints[i].hintsType == type)
			{
				if (ID == usedHints[i].ID)
				{
					usedHints[i].Hide();
					unusedHints.Add(usedHints[i]);
					usedHints.RemoveAt(i);
					
					break;
				}	
			}
		}
	}
	
	/// <summary>
	/// Recycles every icon of that mission type that carries missionID; other types are ignored.
	/// </summary>
	public void DestroyMissionHint(MiniMapHintsType type, int missionID)
	{
		switch (type)
		{
		case MiniMapHintsType.MissionMainPos:
		case MiniMapHintsType.MissionBranchPos:
			for(int i = 0; i < usedHints.Count; i++)
			{
				if(usedHints[i].hintsType == type) 
				{
					if (usedHints[i].ID == missionID)
					{
						usedHints[i].Hide();
						unusedHints.Add(usedHints[i]);
						usedHints.RemoveAt(i);
						// Same index step-back as the clear-all path of DestroyHint.
						i--;
					}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Read-only check using the same matching rules as DestroyMissionHint; returns false for any
	/// non-mission type.
	/// </summary>
	public bool ContainMissionHint(MiniMapHintsType type, int missionID)
	{
		switch (type)
		{
		case MiniMapHintsType.MissionMainPos:
		case MiniMapHintsType.MissionBranchPos:
			for(int i = 0; i < usedHints.Count; i++)
			{
				if(usedHints[i].hintsType == type) 
				{
					if (usedHints[i].ID == missionID)
					{
						return true;
					}
				}
			}
			break;
		}
		return false;
	}
	
	/// <summary>
	/// Hides every live icon, then moves them all into the pool in their current order.
	/// </summary>
	public void DestroyAllHints()
	{
		for(int i = 0; i < usedHints.Count; i++)
		{
			usedHints[i].Hide();
		}
		unusedHints.AddRange(usedHints);
		usedHints.Clear();
	}
	
	/// <summary>
	/// Toggles only the first icon matching both type and follow target; the icon stays in
	/// usedHints either way.
	/// </summary>
	public void SetHintsActive(MiniMapHintsType type, Transform target, bool enable = true)
	{
		for(int i = 0; i < usedHints.Count; i++)
		{
			if(usedHints[i].hintsType == type)
			{
				if(target == usedHints[i].followTarget)
				{
					usedHints[i].SetActive(enable);
					break;
				}	
			}
		}
	}
	
	/// <summary>
	/// Returns the live list itself, so changes made by callers alter this controller's
	/// bookkeeping.
	/// </summary>
	public List<UI_MiniMap_Icon> GetIconList()
	{
		return usedHints;
	}
	#endregion
}
