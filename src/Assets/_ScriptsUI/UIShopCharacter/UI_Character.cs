/*
 * Shows a browsable character gallery containing only the characters unlocked by main and branch
 * mission progress. Show points the shop model at NPCs, shows or hides its texture and builds one
 * row per unlocked character. One frame later it centers the first row and shows that character's
 * name, description and words. From then on, Update checks about once per period which row
 * UICenterOnChild has centered and refreshes the model and labels to match. Hide disables the back
 * button and starts the hide animation, and AnimationOutFinished clears the shop model before
 * deactivating the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_Character :MonoInstance<UI_Character>,UIBase
{
    public UI_AnimationCtrl uiAnimationCtrl;
    public UIScrollView uiScrollView;
    public UIGrid uiGrid;
    public GameObject ItemPrefab;
    public UIButton buttonBack;
    public UI_Shop_ModelUI uiModelUI;
    public UILabel labelName;
    public UILabel labelDescribe;
    public UILabel labelWords;
    public UICenterOnChild uicenterOnchild;
    /// <summary>
    /// Row pool under uiGrid, in unlockType order; CreateItems resizes it to the unlocked count on
    /// every Show.
    /// </summary>
    [HideInInspector]
    public List<UI_Character_AnimalItem> animalItems = new List<UI_Character_AnimalItem>();

    private UIWindows whichCallMe;

    private AnimalType[] animalTypes= new AnimalType[11]{AnimalType.Sheriff,AnimalType.Shopowner,AnimalType.Pro02,AnimalType.Groom,
        AnimalType.Cowboy7,AnimalType.Blacksmith,AnimalType.Liar,AnimalType.Villager01,AnimalType.Cowboy5,AnimalType.Cowboy2,AnimalType.Cowboy3};
    /// <summary>
    /// Rebuilt on every Show, with main-mission characters first and then any branch characters not
    /// already listed; row i shows entry i.
    /// </summary>
    private List<AnimalType> unlockType = new List<AnimalType>();

    private AnimalType curAnimalType;

    private bool hasSetScale=false;

    /// <summary>
    /// Given a period of 1 in Start; each time it elapses, Update restarts it and refreshes the
    /// details for the centered row.
    /// </summary>
    private FlexibleRealTimeRegulator m_TimeRegulator = new FlexibleRealTimeRegulator();

    void Start()
    {
        UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;

        m_TimeRegulator.ResetPeriodTime(1);
    }

    void Update()
    {
        if(m_TimeRegulator.IsTimeEnd())
        {
            m_TimeRegulator.ReEnableRegulator();
            for (int i = 0; i < animalItems.Count; i++)
            {
                // The details follow whichever row is centered, so scrolling to another row
                // updates them on the next poll; if no row matches, nothing changes.
                if (animalItems[i].gameObject == uicenterOnchild.centeredObject)
                {
                    UpdateState(i);
                    break;
                }
            }
        }
    }

    public void Show(object param)
    {
        // localScale is forced to one only on the first Show.
        if (!hasSetScale)
        {
            transform.localScale = Vector3.one;
            hasSetScale = true;
        }
        gameObject.SetActiveRecursively(true);
        if (param != null)
        {
            // The parameter must hold an int, since it is unboxed to int before the enum cast.
            whichCallMe = (UIWindows)((int)param);
        }

        EnableButtons();

        UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
        // The model type is set before GetModelTexture is read for uiModelUI.
        UI_Shop_Model.Instance.SetModelType(ShopModelType.NPCman);

        // With the model panel hidden, UpdateState still sends NpcChanged to the shop model.
        if(GameSystemSetting.ShouldShowCharacterModel())
        {
            uiModelUI.Show(UI_Shop_Model.Instance.GetModelTexture());
        }
        else
        {
            uiModelUI.Hide();
        }
        
        // No show callback is passed; AnimationOutFinished does the cleanup once the window hides.
        uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale,null,AnimationOutFinished);

        // Ends by scheduling WaitingUpdateModel, which selects the first row a frame later.
        CreateItems();

        AndroidUnityInteract.showFeatureView(AndroidUnityInteract.FeatureViewPosType.MIDDLE);
    }


    private void CreateItems()
    {

        // The unlock list is recomputed from the current mission progress each time.
        GetUnlockAnimalType();
        GameObject obj = null;
        int curItemNum = animalItems.Count;
        // Grows or shrinks the pool to unlockType.Count, walking backwards when removing so that
        // RemoveAt does not shift rows still to be visited.
        if (curItemNum < unlockType.Count)
        {
            for (int i = curItemNum; i < unlockType.Count; i++)
            {
                obj = Instantiate(ItemPrefab) as GameObject;
                animalItems.Add(obj.GetComponent<UI_Character_AnimalItem>());

                obj.transform.parent = uiGrid.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
            }
        }
        else
        {
            for (int i = curItemNum - 1; i > unlockType.Count - 1; i--)
            {
                GameObject destroyObj = animalItems[i].gameObject;
                animalItems.RemoveAt(i);
                DestroyImmediate(destroyObj);
            }
        }

        for (int i = 0; i < unlockType.Count; i++)
        {
            // Row i gets the character at unlockType[i] and shows its name.
            animalItems[i].UpdateState(unlockType[i]);
        }

        uiGrid.Reposition();
        uiScrollView.ResetPosition();
        StartCoroutine(WaitingUpdateModel());
    }

    /// <summary>
    /// Merges the two lists without duplicates, keeping main order first. For example, main [Groom,
    /// Cowboy7, Pro02, Sheriff] and branch [Pro02, Groom, Shopowner] give [Groom, Cowboy7, Pro02,
    /// Sheriff, Shopowner].
    /// </summary>
    private void GetUnlockAnimalType()
    {
        unlockType.Clear();

        List<AnimalType> mainType = GetUnlockMainType();
        List<AnimalType> branchType = GetUnlockBranchType();

        unlockType.AddRange(mainType);
        for (int i = 0; i < branchType.Count; i++)
        {
            if (!unlockType.Contains(branchType[i]))
            {
                unlockType.Add(branchType[i]);
            }
        }
    }

    /// <summary>
    /// Collects mission numbers in checkRecord: the received current mission, then
    /// firstNotFinishMain, then every other finished ID from last to first. The switch turns each
    /// number into characters in that order.
    /// </summary>
    private List<AnimalType> GetUnlockMainType()
    {
        List<AnimalType> curUnlockType = new List<AnimalType>();
        List<int> checkRecord = new List<int>();
        // The received current mission is listed first, so its character heads the list.
        if (GameDataSave.ReceivedCurMissionMain)
        {
            checkRecord.Add(GameDataSave.MissionMainID);
        }

        // Ends as one past the position of the last finished entry: with finished flags T, T, F, F
        // it is 2, and with T, F, T, F it is 3.
        int firstNotFinishMain = 0;
        List<int> missionMainIDs = MissionMainLoader.GetMissionKindIDs();
        for (int i = 0; i < missionMainIDs.Count; i++)
        {
            if (MissionMainLoader.GetMissionMainRealData(missionMainIDs[i]).hasFinished)
            {
                firstNotFinishMain = i+1;
            }
        }

        // The value is skipped when every entry is finished, since it then equals the count, or
        // when it is already recorded.
        if (firstNotFinishMain < missionMainIDs.Count && !checkRecord.Contains(firstNotFinishMain))
        {
            checkRecord.Add(firstNotFinishMain);
        }

        // Walks from the last ID down, so later finished missions come first. For example, with
        // IDs 0 to 11, nothing received and 0 to 2 finished, checkRecord is 3, 2, 1, 0, which
        // gives Groom, Cowboy7, Pro02, Sheriff.
        for (int i = missionMainIDs.Count-1; i>=0; i--)
        {
            if (!checkRecord.Contains(missionMainIDs[i]))
            {
                if (MissionMainLoader.GetMissionMainRealData(missionMainIDs[i]).hasFinished)
                {
                    checkRecord.Add(missionMainIDs[i]);
                }

            }
        }

        // Each value 0 to 11 maps to fixed characters, and 7 adds two; other values add nothing,
        // and the Contains checks keep characters that several numbers share from repeating.
        for (int i = 0; i < checkRecord.Count; i++)
        {
            switch (checkRecord[i])
            {
                case 0:
                    {
                        if (!curUnlockType.Contains(AnimalType.Sheriff))
                        {
                            curUnlockType.Add(AnimalType.Sheriff);
                        }
                        break;
                    }
                case 1:
                    {
                        if (!curUnlockType.Contains(AnimalType.Pro02))
                        {
                            curUnlockType.Add(AnimalType.Pro02);
                        }
                        break;
                    }
                case 2:
                    {
                        if (!curUnlockType.Contains(AnimalType.Cowboy7))
                        {
                            curUnlockType.Add(AnimalType.Cowboy7);
                        }
                        break;
                    }
                case 3:
                    {
                        if (!curUnlockType.Contains(AnimalType.Groom))
                        {
                            curUnlockType.Add(AnimalType.Groom);
                        }
                        break;
                    }
                case 4:
                    {
                        if (!curUnlockType.Contains(AnimalType.Blacksmith))
                        {
                            curUnlockType.Add(AnimalType.Blacksmith);
                        }
                        break;
                    }
                case 5:
                    {
                        if (!curUnlockType.Contains(AnimalType.Liar))
                        {
                            curUnlockType.Add(AnimalType.Liar);
                        }
                        break;
                    }
                case 6:
                    {
                        if (!curUnlockType.Contains(AnimalType.Villager01))
                        {
                            curUnlockType.Add(AnimalType.Villager01);
                        }
                        break;
                    }
                case 7:
                    {
                        if (!curUnlockType.Contains(AnimalType.Cowboy5))
                        {
                            curUnlockType.Add(AnimalType.Cowboy5);
                        }
                        if (!curUnlockType.Contains(AnimalType.Cowboy2))
                        {
                            curUnlockType.Add(AnimalType.Cowboy2);
                        }
                        break;
                    }
                case 8:
                    {
                        if (!curUnlockType.Contains(AnimalType.Liar))
                        {
                            curUnlockType.Add(AnimalType.Liar);
                        }
                        break;
                    }
                case 9:
                    {
                        if (!curUnlockType.Contains(AnimalType.Cowboy7))
                        {
                            curUnlockType.Add(AnimalType.Cowboy7);
                        }
                        break;
                    }
                case 10:
                    {
                        if (!curUnlockType.Contains(AnimalType.Sheriff))
                        {
                            curUnlockType.Add(AnimalType.Sheriff);
                        }
                        break;
                    }
                case 11:
                    {
                        if (!curUnlockType.Contains(AnimalType.Pro02))
                        {
                            curUnlockType.Add(AnimalType.Pro02);
                        }
                        break;
                    }

            }
        }



        return curUnlockType;
    }

    /// <summary>
    /// Orders branch IDs as: the received current one, the navigation target if it is a branch,
    /// unlocked unfinished ones from last to first, and then unlocked finished ones. It maps them
    /// to characters in that order; locked branches contribute nothing.
    /// </summary>
    private List<AnimalType> GetUnlockBranchType()
    {
        List<AnimalType> curUnlockType = new List<AnimalType>();

        List<int> allBranchIDs = MissionBranchLoader.GetMissionBranchKindIDs();

        List<int> recordBranch = new List<int>();
        List<int> finishedBranch = new List<int>();
        if (GameDataSave.ReceivedCurMissionBranch)
        {
            recordBranch.Add(GameDataSave.MissionBranchID);
        }
        // The navigation target may equal the received ID; the duplicate is harmless because the
        // switch skips characters already added.
        if (MissionCtrl.ShouldNavMission && MissionCtrl.NavMissionType == MissionUnlockType.Branch)
        {
            recordBranch.Add(MissionCtrl.NavMissionID);
        }


        // Recorded IDs are skipped so they are not listed twice. For example, with IDs 0 to 3, 2
        // received, 0 and 1 finished and 3 unlocked, the order becomes 2, 3, 1, 0, which gives
        // Pro02, Groom, Shopowner.
        for (int i = allBranchIDs.Count - 1; i >= 0; i--)
        {
            if (recordBranch.Contains(allBranchIDs[i]))
            {
                continue;
            }

            if (MissionBranchLoader.IfMissionUnlock(allBranchIDs[i]))
            {
                if (MissionBranchLoader.IfMissionFinished(allBranchIDs[i]))
                {
                    finishedBranch.Add(allBranchIDs[i]);
                }
                else
                {
                    recordBranch.Add(allBranchIDs[i]);
                }
            }
        }

        // Finished branches go after all unfinished ones.
        recordBranch.AddRange(finishedBranch);


        // Values 0 to 12 map to fixed characters, and 9 adds two; other values add nothing, and
        // the Contains checks prevent duplicates.
        for (int i = 0; i < recordBranch.Count; i++)
        {
            switch (recordBranch[i])
            {
                case 0:
                    {
                        if (!curUnlockType.Contains(AnimalType.Shopowner))
                        {
                            curUnlockType.Add(AnimalType.Shopowner);
                        }
                        break;
                    }
                case 1:
                    {
                        if (!curUnlockType.Contains(AnimalType.Groom))
                        {
                            curUnlockType.Add(AnimalType.Groom);
                        }
                        break;
                    }
                case 2:
                    {
                        if (!curUnlockType.Contains(AnimalType.Pro02))
                        {
                            curUnlockType.Add(AnimalType.Pro02);
                        }
                        break;
                    }
                case 3:
                    {
                        if (!curUnlockType.Contains(AnimalType.Pro02))
                        {
                            curUnlockType.Add(AnimalType.Pro02);
                        }
                        break;
                    }
                case 4:
                    {
                        if (!curUnlockType.Contains(AnimalType.Sheriff))
                        {
                            curUnlockType.Add(AnimalType.Sheriff);
                        }
                        break;
                    }
                case 5:
                    {
                        if (!curUnlockType.Contains(AnimalType.Sheriff))
                        {
                            curUnlockType.Add(AnimalType.Sheriff);
                        }
                        break;
                    }
                case 6:
                    {
                        if (!curUnlockType.Contains(AnimalType.Villager01))
                        {
                            curUnlockType.Add(AnimalType.Villager01);
                        }
                        break;
                    }
                case 7:
                    {
                        if (!curUnlockType.Contains(AnimalType.Villager01))
                        {
                            curUnlockType.Add(AnimalType.Villager01);
                        }
                        break;
                    }
                case 8:
                    {
                        if (!curUnlockType.Contains(AnimalType.Villager01))
                        {
                            curUnlockType.Add(AnimalType.Villager01);
                        }
                        break;
                    }
                case 9:
                    {
                        if (!curUnlockType.Contains(AnimalType.Cowboy2))
                        {
                            curUnlockType.Add(AnimalType.Cowboy2);
                        }
                        if (!curUnlockType.Contains(AnimalType.Cowboy5))
                        {
                            curUnlockType.Add(AnimalType.Cowboy5);
                        }
                        break;
                    }
                case 10:
                    {
                        if (!curUnlockType.Contains(AnimalType.Cowboy7))
                        {
                            curUnlockType.Add(AnimalType.Cowboy7);
                        }
                        break;
                    }
                case 11:
                    {
                        if (!curUnlockType.Contains(AnimalType.Cowboy3))
                        {
                            curUnlockType.Add(AnimalType.Cowboy3);
                        }
                        break;
                    }
                case 12:
                    {
                        if (!curUnlockType.Contains(AnimalType.Cowboy3))
                        {
                            curUnlockType.Add(AnimalType.Cowboy3);
                        }
                        break;
                    }
            }
        }

        return curUnlockType;
    }

    IEnumerator WaitingUpdateModel()
    {
        
        // Waits one frame after CreateItems before resetting the scroll and centering.
        yield return null;
        uiScrollView.ResetPosition();

        uicenterOnchild.enabled = false;
        // Switching the component off and on runs its disable and enable handling again before
        // CenterOn targets the first row.
        uicenterOnchild.enabled = true;
        // Requires at least one unlocked character, since it reads animalItems[0].
        uicenterOnchild.CenterOn(animalItems[0].transform);
        
        // Shows the details for whichever row ended up centered, normally the first one, without
        // waiting for the regulator.
        for (int i = 0; i < animalItems.Count; i++)
        {
            if (animalItems[i].gameObject == uicenterOnchild.centeredObject)
            {
                UpdateState(i);
                break;
            }
        }
    }

    /// <summary>
    /// Switches the shop model to the row's character and fills the three labels from MyString for
    /// the same type.
    /// </summary>
    private void UpdateState(int index)
    {
        UI_Shop_Model.Instance.NpcChanged(animalItems[index].animalType);
        curAnimalType = animalItems[index].animalType;
        labelName.text = MyString.GetUICharacterName(animalItems[index].animalType);
        labelDescribe.text = MyString.GetUICharacterDescribe(animalItems[index].animalType);
        labelWords.text = MyString.GetUICharacterWords(animalItems[index].animalType);
    }

    /// <summary>
    /// The shop model is left alone here; AnimationOutFinished resets it after the hide animation.
    /// </summary>
    public void Hide(object param)
    {
        if (!UI_Manage.GetInstance().uiPauseCreator.IsShowing())
        {
            AndroidUnityInteract.hideFeatureView();
        }

        DisableButtons();
        UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
        uiAnimationCtrl.Hide(false);
    }

    /// <summary>
    /// Sets the model type to Null and destroys its texture before deactivating, so the next Show
    /// starts from a fresh model texture.
    /// </summary>
    public void AnimationOutFinished()
    {
        UI_Shop_Model.Instance.SetModelType(ShopModelType.Null);
        UI_Shop_Model.Instance.DestroyTexture();
        gameObject.SetActiveRecursively(false);
    }

    
    public void EnableButtons()
    {
        buttonBack.isEnabled = true;
    }

    public void DisableButtons()
    {
        buttonBack.isEnabled = false;
    }

    /// <summary>
    /// Escape is ignored once the window, and with it the back button, has been deactivated.
    /// </summary>
    public void KeyEscapeClicked()
    {
        if (buttonBack.gameObject.active)
            ButtonOnClicked(buttonBack.gameObject);
    }

    private void ButtonOnClicked(GameObject button)
    {
        if (button == buttonBack.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_close, 1);
            // Closing goes through UI_Manage's message instead of calling Hide here.
            UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Character_Hide, null);
        }
    }
}
