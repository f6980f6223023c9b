/*
 * Drives the looping weapon carousel in the playing UI. InitItems resets the panel and fills
 * weaponIDs/weaponTypes with three slots (pistol, long gun, knife) from the player's realtime
 * data. UpdateAllItems then maps those slots onto the wrapped widgets around the centered one.
 * While the panel scrolls, Update rescales and fades each widget by its distance from the centre.
 * When the time regulator reports its period ended, Update checks the centered widget: an empty
 * slot (negative ID) is skipped in the scroll direction, and any other change is reported to
 * uiPlayingWeaponCtrl. UpdateParas must have set mPanel and maxOffset before SetPositionAndScale
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UI_PlayingUI_WeaponList : MonoBehaviour {
    public UI_PlayingUI_WeaponCtrl uiPlayingWeaponCtrl;
    public UIWrapContentMy uiWrapConent;
    public UICenterOnChild uiCenterOnChild;
    public UIScrollView uiScrollView;
    public UIPanel uiScrollPanel;


    public List<UI_PlayingUI_WeaponItem> weaponList = new List<UI_PlayingUI_WeaponItem>();

    private enum ScrolViewMoveDir {
        Left,
        Right
    }

	/// <summary>
	/// Parallel lists that share an index: entry k is one weapon slot's ID and type. InitItems
	/// always fills them in the order short gun, long gun, knife.
	/// </summary>
	public List<int> weaponIDs = new List<int>();
	public List<WeaponType> weaponTypes = new List<WeaponType>();
    #region TEX_SCALE
    public Vector3 scaleCenter = Vector3.one;
    public Vector3 scaleMin = new Vector3(0.3f, 0.3f, 0.3f);
    /// <summary>
    /// WeaponIDIndex is the slot of the weapon in use. Realindex is the centered widget's position
    /// counted in item-size steps. InitializeItem uses both to map wrapped widgets to slots.
    /// </summary>
    private int WeaponIDIndex = 0;
    private int Realindex = 0;
    public float alphaCenter = 1f;
    public float alphaMin = 0.3f;
    /// <summary>
    /// Number of item widths from the centre at which scale and alpha reach their minimum; see
    /// SetPositionAndScale.
    /// </summary>
    public int childsInvolved = 2;
    #endregion

    #region LOGIC
    /// <summary>
    /// ID and type last reported to the controller. UpdateWeaponModel compares the centered widget
    /// against these.
    /// </summary>
    private int currentID = -1;
    private WeaponType weaponType = WeaponType.Knife;

    /// <summary>
    /// Clip offset x from the previous frame, used by Update to tell the scroll direction.
    /// </summary>
    private float lastPos = 0.0f;
    private ScrolViewMoveDir scrollViewMoving;

    private FlexibleRealTimeRegulator m_TimeRegulator = new FlexibleRealTimeRegulator();
    #endregion

    #region UTIL
    private float maxOffset;
    private bool scrollViewIsHorizontal = false;

    private UIPanel mPanel;
    private Transform dt;
    #endregion


    /// <summary>
    /// 初始化SCROLLVIEW
    /// </summary>
    public void InitItems() {
       // Content goes back to the origin before UpdateParas and the wrap lay the items out.
       uiScrollPanel.clipOffset = Vector2.zero;
       uiScrollPanel.transform.localPosition = Vector3.zero;
        UpdateParas();
        uiWrapConent.SortBasedOnScrollMovement();
        uiWrapConent.WrapContent();
        #region 应该放在InitUI里
        // 根据条件设置每个WEAPON和相关信息
        uiWrapConent.onInitializeItem = InitializeItem;
        weaponIDs.Clear();
        weaponTypes.Clear();
        m_TimeRegulator.ResetPeriodTime(0.5f);
		
		MyPlayerRealtimeData playerRealTime = MyPlayerLoader.GetMyPlayerRealtimeData();
		
		List<int>gunKindIDs = GunLoader.GetGunKindIDs();
		
		weaponIDs.Add(playerRealTime.pistol_ID);
		weaponTypes.Add(WeaponType.Gun_Short);
		weaponIDs.Add(playerRealTime.long_gun_ID);
		weaponTypes.Add(WeaponType.Gun_Long);
		weaponIDs.Add(playerRealTime.knife_ID);
		weaponTypes.Add(WeaponType.Knife);
		// If gun_kind_ID equals long_gun_ID the long gun is chosen, otherwise the short gun; when
		// both gun IDs are equal, the long gun wins.
		if(playerRealTime.isUsingGun){
			currentID = playerRealTime.gun_kind_ID;
			if(playerRealTime.gun_kind_ID == playerRealTime.long_gun_ID){
				weaponType = WeaponType.Gun_Long;
			}
			else{
				weaponType = WeaponType.Gun_Short;
			}
		}
		else{
			currentID = playerRealTime.knife_ID;
			weaponType = WeaponType.Knife;
		}
		
		
        // 设置按钮
        for (int i = 0; i < weaponList.Count; i++) {
            weaponList[i].SetOnClickListener(uiPlayingWeaponCtrl.uiPlayingUI.ButtonWeaponClicked);
        }
        // UpdateAllItems reads centeredObject, so the recenter has to come first.
        uiCenterOnChild.Recenter();
        #endregion
        // 根据ID设置显示
        UpdateAllItems();



    }
    private void UpdateAllItems() {
        MyPlayerRealtimeData playerRealTime = MyPlayerLoader.GetMyPlayerRealtimeData();

        // The in-use slot is 0 when the gun matches the pistol slot, otherwise 1; with a knife it
        // is 2.
        int Check_ID = playerRealTime.gun_kind_ID;
        if (playerRealTime.isUsingGun) {
            if (weaponIDs[0] == Check_ID) {
                WeaponIDIndex = 0;
            } else {
                WeaponIDIndex = 1;
            }
        } else {
            WeaponIDIndex = 2;
        }
        int weaponIDsCount = weaponIDs.Count;
        // If no widget is centered, centerIndex stays 0 and Realindex keeps its previous value.
        int centerIndex = 0; // weaponList的下标
        for (int i = 0; i < weaponList.Count; i++) {
            if (weaponList[i].gameObject == uiCenterOnChild.centeredObject) {
                centerIndex = i;
                Realindex = (uiScrollView.movement == UIScrollView.Movement.Vertical) ? Mathf.RoundToInt(weaponList[i].transform.localPosition.y / uiWrapConent.itemSize) :
                           Mathf.RoundToInt(weaponList[i].transform.localPosition.x / uiWrapConent.itemSize);
                break;
            }
        }


        // Middle of the widget list. With 5 widgets this is 2: the first loop fills the centre and
        // two widgets before it, the second fills two after it.
        int centerIndexIndexofWeaponList = (weaponList.Count - 1) / 2;
        
        // centerIndex前面(包括centerIndex)
        for (int i = centerIndexIndexofWeaponList; i >= 0; i--) {
            // Example: 5 widgets, centerIndex 4, knife in use (slot 2). i=2 sets widget 4 to slot
            // 2; i=1 sets widget 3 to slot 1; i=0 sets widget 2 to slot 0.
            int curIndex = (weaponList.Count + centerIndex - (centerIndexIndexofWeaponList - i)) % weaponList.Count;
            int curWeaponID = (weaponIDsCount + WeaponIDIndex - (centerIndexIndexofWeaponList - i)) % weaponIDsCount;
            weaponList[curIndex].SetSprite(weaponIDs[curWeaponID],weaponTypes[curWeaponID]);
        }

        // centerIndex后面
        for (int i = centerIndexIndexofWeaponList + 1; i < weaponList.Count; i++) {
            // Continuing the example: i=3 sets widget (5+4+1)%5=0 to slot (1+2)%3=0, and i=4 sets
            // widget 1 to slot 1.
            int curIndex = (weaponList.Count + centerIndex + (i - centerIndexIndexofWeaponList)) % weaponList.Count;
            int curWeaponID = (i-centerIndexIndexofWeaponList + WeaponIDIndex) % weaponIDsCount;
            weaponList[curIndex].SetSprite(weaponIDs[curWeaponID],weaponTypes[curWeaponID]);
        }
        // 设置相应scale
        SetPositionAndScale();
    }

    /// <summary>
    /// WrapContent InitObject
    /// </summary>
    /// <param name="objectItem"></param>
    /// <param name="wrapIndex"></param>
    /// <param name="realIndex"></param>
    private void InitializeItem(GameObject objectItem, int wrapIndex, int realIndex) {
        // The slot is the widget's offset from the centered position plus the in-use slot. Example
        // with 3 slots: realIndex -4, Realindex 0, WeaponIDIndex 1 gives -3. The loop adds 30 to
        // make 27, and 27%3 gives slot 0. The loop keeps the modulo input non-negative.
        int Temp = realIndex - Realindex + WeaponIDIndex;
        while (Temp < 0) {
            Temp += 10 * weaponIDs.Count;
        }
        Temp %= weaponIDs.Count;

        weaponList[wrapIndex].SetSprite(weaponIDs[Temp], weaponTypes[Temp]);
    }



    void Update() {
			float temp;
			// A rise in clip offset x counts as Left and a fall as Right. Scale is recomputed only
			// when the panel has moved, and the direction is kept for UpdateWeaponModel.
			temp = uiScrollPanel.clipOffset.x - lastPos;
            if (temp > float.Epsilon) {
                scrollViewMoving = ScrolViewMoveDir.Left;
                SetPositionAndScale();
			}
			else if (temp < -float.Epsilon) {
                scrollViewMoving = ScrolViewMoveDir.Right;
                SetPositionAndScale();
			}

		lastPos = uiScrollPanel.clipOffset.x;

        // Update WeaponModel
        if (m_TimeRegulator.IsTimeEnd()) {
            m_TimeRegulator.ReEnableRegulator();
            UpdateWeaponModel();
        }
    }

    /// <summary>
    /// These toggle each widget's click component and the scroll view together.
    /// </summary>
    public void EnableButtons() {
        for (int i = 0; i < weaponList.Count; i++) {
            weaponList[i].MyOnclick.enabled = true;
        }
        uiScrollView.enabled = true;
    }
    public void DisableButtons() {
        for (int i = 0; i < weaponList.Count; i++) {
            weaponList[i].MyOnclick.enabled = false;
        }
        uiScrollView.enabled = false;
    }

    /// <summary>
    /// 更新使用的武器
    /// </summary>
    private void UpdateWeaponModel() {
        for (int i = 0; i < weaponList.Count; i++) {
            if (weaponList[i].gameObject == uiCenterOnChild.centeredObject) {
                // An empty slot can't be selected, so the view centers on the nearest filled
                // widget. Left searches toward higher indices and Right toward lower.
                if (weaponList[i].ID < 0) { // 当前中间的ID为空
                    switch (scrollViewMoving) {
                        case ScrolViewMoveDir.Left:
							{
							int next = GetNextValidItem(false);
                                uiCenterOnChild.CenterOn(weaponList[next].transform);
                                break;
							}
                        case ScrolViewMoveDir.Right:
							{
							int next = GetNextValidItem(true);
                                uiCenterOnChild.CenterOn(weaponList[next].transform);
                                break;
							}
                    }
                } else if ((currentID != weaponList[i].ID)||(weaponType != weaponList[i].weaponType)) {// 切换武器（existID==true也有可能ID相同，因为不存在的也有-1,比如没有long_gun）
                    if (weaponList[i].ID >= 0) {
                        currentID = weaponList[i].ID;
						weaponType = weaponList[i].weaponType;
						// The second argument is true for either gun and false for the knife.
						uiPlayingWeaponCtrl.ChangedWeapon(currentID, !(weaponType == WeaponType.Knife));
                    }
                }
                break;
            }
        }
    }
    /// <summary>
	///这里不能左移是因为前一个index能向左移动，NB！！！把逻辑搞反了
    /// </summary>
    public void ButtonLeftClicked() {
		// Takes the nearest filled widget at a lower index and centers it only if it lies left of
		// the current centre in world x; otherwise the click does nothing.
		int itemIndex = GetNextValidItem(true);
       Vector3 pos =  weaponList[itemIndex].transform.position;
       if (pos.x < uiCenterOnChild.centeredObject.transform.position.x) {
           uiCenterOnChild.CenterOn(weaponList[itemIndex].transform);
       }
    }
	
	/// <summary>
	/// fromLeft steps down through indices, otherwise up, wrapping around and skipping widgets with
	/// a negative ID. This needs at least one filled widget. If the centre is the only filled one,
	/// it is returned.
	/// </summary>
	public int GetNextValidItem(bool fromLeft){
		int centIndex = GetCenterItemIndex();
		int nextIndex = 0;
		if(fromLeft){
			nextIndex = (centIndex - 1  + weaponList.Count) % weaponList.Count;
			while(weaponList[nextIndex].ID < 0 ){
				nextIndex = (nextIndex - 1 + weaponList.Count)%weaponList.Count;
			}
		}
		else{
			nextIndex = (centIndex + 1) % weaponList.Count;
			while(weaponList[nextIndex].ID < 0 ){
				nextIndex = (nextIndex + 1)%weaponList.Count;
			}
		}
		return nextIndex;
	}
    /// <summary>
    ///这里不能右移是因为后一个index能向右移动，NB！！！把逻辑搞反了
    /// </summary>
    public void ButtonRightClicked() {
		// Mirror of ButtonLeftClicked: centers the next filled widget at a higher index only if it
		// lies to the right.
		int itemIndex = GetNextValidItem(false);
        Vector3 pos = weaponList[itemIndex].transform.position;
        if (pos.x > uiCenterOnChild.centeredObject.transform.position.x) {
            uiCenterOnChild.CenterOn(weaponList[itemIndex].transform);
        }
        
    }
	
	private int  GetCenterItemIndex(){
		int centerIndex = -1;
		for (int i = 0; i < weaponList.Count; i++) {
            if (uiCenterOnChild.centeredObject == weaponList[i].gameObject) {
                centerIndex = i;
                break;
            }
        }
		// Logs an error and falls back to index 0 when no widget is centered.
		if(centerIndex < 0){
			Debug.LogError("CurrentCenterChild is not exist!");
			return 0;
		}
		return centerIndex;
	}

    private void SetPositionAndScale() {
        // The clip offset is divided by this transform's scale so it can be compared with the
        // widgets' local positions.
        Vector3 panelCenter = new Vector3(mPanel.clipOffset.x/transform.localScale.x , mPanel.clipOffset.y/transform.localScale.y, 0);
        for (int i = 0, c = weaponList.Count; i < c; i++) {
            float offset = scrollViewIsHorizontal ? Mathf.Abs(panelCenter.x - (weaponList[i].transform.localPosition.x)) : Mathf.Abs(panelCenter.y - (weaponList[i].transform.localPosition.y));
            // Example: itemSize 100 and childsInvolved 2 give maxOffset 200. A widget 50 away gets
            // weight 0.75, so scale x and alpha are 0.3+0.7×0.75=0.825. At 200 or more it gets the
            // minimums.
            float weight = 1f - (offset) / maxOffset;
            if (weight > 0) {
                weaponList[i].transform.localScale = new Vector3(scaleMin.x + (scaleCenter.x - scaleMin.x) * weight, scaleMin.z + (scaleCenter.z - scaleMin.z) * weight);
                weaponList[i].uiSprite.alpha = alphaMin + (alphaCenter - alphaMin) * weight;
            } else {
                weaponList[i].transform.localScale = scaleMin;
                weaponList[i].uiSprite.alpha = alphaMin;
            }
        }
    }
    /// <summary>
    /// 打开界面或者游戏中重置界面时更新相关参数
    /// </summary>
    public void UpdateParas() {
		
		Vector3 clipOffsetVec3 = uiScrollPanel.transform.localPosition;
		clipOffsetVec3.y = 0;
		uiScrollPanel.transform.localPosition = clipOffsetVec3;
		
		// The parent panel is looked up once and cached. Without one, this component destroys
		// itself.
		if(mPanel == null){
			mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		}
		if (mPanel == null){
			Debug.LogWarning(GetType() + " requires " + typeof(UIPanel) + " on a parent object in order to work", this);
			Destroy(this);
		}
		if(mPanel != null){
			dt = mPanel.cachedTransform;
		}
        // maxOffset and the horizontal flag are set only for horizontal movement; otherwise they
        // keep their previous values.
        if (uiScrollView.movement == UIScrollView.Movement.Horizontal) {
            maxOffset = uiWrapConent.itemSize * childsInvolved;
			scrollViewIsHorizontal = true;
        }
    }
}
