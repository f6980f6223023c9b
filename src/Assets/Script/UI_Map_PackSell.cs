/*
 * Shows a panel for selling units of one backpack item for gold or gems. Show stores the item type
 * and calls UpdateState, which reads the item's price and resets the amount to sell. The plus and
 * minus buttons change that amount within bounds and update the labels directly. ClickedSell
 * removes the items, adds the currency, refreshes the money display and the backpack, and then
 * resets the panel through UpdateState.
 */
using UnityEngine;

/// <summary>
/// UI_Common下的UI_Map_Pack出售物品界面
/// </summary>
public class UI_Map_PackSell : MonoInstance<UI_Map_PackSell>, UIBase
{
    public UI_Map_BackPackCtrl uiMapPack;

    public UI_AnimationCtrl uiAnimationCtrl;

    //UI按钮
    public UIButton buttonSell;
    public UIButton buttonSub;
    public UIButton buttonAdd;
    public UIButton buttonBack;

    //UI Label
    public UILabel labelItemName;
    public UISprite spriteItem;
    public UILabel labelCurOwned;
    public UILabel labelSellNum;
    public GameObject MoneyGetObject;
    public UILabel labelGetMoneyNum;
    public UISprite spriteGetMoneyType;

    /// <summary>
    /// Set by Show; UpdateState reads its price and owned count, and ClickedSell deducts from it.
    /// </summary>
    private DropGoodsType goodType;
    /// <summary>
    /// Price of one unit in priceType currency, set by UpdateState; the payout is always curSellNum
    /// * priceCost.
    /// </summary>
    private int priceCost;

    private PriceType priceType = PriceType.Gold;//货币类型

    /// <summary>
    /// Reset by UpdateState to 1, or to 0 when none are owned; the plus and minus buttons then move
    /// it between 0 and the owned count.
    /// </summary>
    private int curSellNum = 1;//当前要卖出的数量

    #region /**************** 更新 *****************/

    private bool buttonEnable = true;//Button能否被点击

    void Start()
    {
        UIEventListener.Get(buttonBack.gameObject).onClick = this.ButtonOnClicked; 
        UIEventListener.Get(buttonSell.gameObject).onClick = this.ButtonOnClicked; 
        UIEventListener.Get(buttonSub.gameObject).onClick = this.ButtonOnClicked; 
        UIEventListener.Get(buttonAdd.gameObject).onClick = this.ButtonOnClicked; 
    }

    void Update()
    {
        if (!buttonEnable)
        {
            return;
        }
        
    }

    #endregion/**************** 更新 *****************/


    #region /**************** 界面基本操作 *****************/

    public void Show(DropGoodsType sellGoodType)
    {
        // Stored before UpdateState, which reads it for the price and owned count.
        this.goodType = sellGoodType;

        this.gameObject.SetActiveRecursively(true);
        UI_Manage.GetInstance().PushInputEscapeLisener(this.KeyEscapeClicked);

        //更新该界面显示
        UpdateState();

        uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);
        //开始界面出现动画
    }

    public void Hide(bool enforce)
    {
        if (enforce)
        {
            //强制隐藏
            AnimationOutFinished();
        }
        else
        {
            uiAnimationCtrl.Hide(false);
        }


        UI_Manage.GetInstance().PopInputEscapeLisener(this.KeyEscapeClicked); 
    }
    //界面消失动画完成后回调
    public void AnimationOutFinished()
    {
        this.gameObject.SetActiveRecursively(false);
    }

    //使Button可以点击
    public void EnableButtons()
    {
        buttonEnable = true;
        buttonBack.isEnabled = true;
        buttonSell.isEnabled = true;
        buttonSub.isEnabled = true;
        buttonAdd.isEnabled = true;
    }

    //使Button不可被点击
    public void DisableButtons()
    {
        buttonEnable = false;
        buttonBack.isEnabled = false;
        buttonSell.isEnabled = false;
        buttonSub.isEnabled = false;
        buttonAdd.isEnabled = false;
    }

    //手机逃脱键被按下
    public void KeyEscapeClicked()
    {
        if (buttonBack.gameObject.active)
        {
            ButtonOnClicked(buttonBack.gameObject);
        }      
    }   

    #endregion/**************** 界面基本操作 *****************/

    #region /**************** 按钮Button消息响应 *****************/

    private void ButtonOnClicked(GameObject button)
    {

        if (button == buttonBack.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
            Hide(false);
        }
        else if (button == buttonSell.gameObject)
        {
            //不要播放声音，扣钱的时候已经有声音了
            ClickedSell();
        }
        else if (button == buttonSub.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
            ClickedSub();
        }
        else if (button == buttonAdd.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
            ClickedAdd();
        }


        

    }

    #endregion/**************** 按钮Button消息响应 *****************/
    
    #region ==================辅助函数

    //点击了出售按钮
    private void ClickedSell()
    {
        //判断确认要出售，进行出售操作，详细步骤：
        //1判断是否有足够的货币
        //2进行数量相减
        //3货币进行增加
        //4更新整个背包显示
        //5更新当前界面显示

        //1见调用处的判断


        //2进行数量相减
        int curNum = GoodsLoader.GetDropGoodNumber(goodType);
        // Example: owning 5 with curSellNum 3 leaves 2 items after this call.
        GoodsLoader.SetDropGoodNumber(goodType, curNum - curSellNum);


        //3货币进行增加
        switch (priceType)
        {
            case PriceType.Gem:
                AudioController.GetInstance().PlaySound(AudioName.get_diamonds);
                // Payout example: 3 units at priceCost 10 adds 30 gems here, or 30 gold in the
                // Gold case.
                GameDataSave.AddGem(curSellNum * priceCost);
                break;
            case PriceType.Gold:
                AudioController.GetInstance().PlaySound(AudioName.get_golds);
                GameDataSave.AddGold(curSellNum * priceCost);
                break;
        }
        // The shared money display is refreshed after either currency change.
        UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();


        //4更新整个背包显示
        uiMapPack.UpdateState();

        //5更新当前界面显示
        UpdateState();
    }
    //点击了减少按钮
    private void ClickedSub()
    {
        //将要出售的物品数量减少
        curSellNum = Mathf.Max(0, curSellNum - 1);

        // Only the labels are refreshed; calling UpdateState here would reset curSellNum back to
        // 1.
        labelSellNum.text = curSellNum.ToString();
        labelGetMoneyNum.text = (priceCost * curSellNum).ToString();
    }
    //点击了增加按钮
    private void ClickedAdd()
    {
        //将要出售的物品数量增加
        curSellNum = Mathf.Min(GoodsLoader.GetDropGoodNumber(goodType), curSellNum + 1);

        labelSellNum.text = curSellNum.ToString();
        labelGetMoneyNum.text = (priceCost * curSellNum).ToString();
    }
    //依据当前开局环境更新UI
    private void UpdateState()
    {
        //首先需要获得对应物品的价格
        int itemNum = GoodsLoader.GetDropGoodNumber(goodType);

        // Mathf.Min(1, itemNum) gives 0 when nothing is owned and 1 otherwise.
        curSellNum = Mathf.Min(1, itemNum);//当前可卖掉的数量


        GoodsOriData itemData = GoodsLoader.GetGoodsOriData(goodType);
        // A positive gold price wins; otherwise the gem price is used even if it is also 0.
        if (itemData.sell_gold > 0)
        {
            priceType = PriceType.Gold;
            priceCost = itemData.sell_gold;
        }
        else
        {
            priceType = PriceType.Gem;
            priceCost = itemData.sell_gem;
        }
        labelItemName.text = itemData.name;
        labelCurOwned.text = "x" + itemNum.ToString();
        spriteItem.spriteName = MyString.GetDropItemUIName(goodType);
        labelSellNum.text = curSellNum.ToString();

        // With nothing to sell, the sell button and the payout display are hidden.
        if (curSellNum > 0)
        {
            //可卖,显示出售按钮和可获得的货币
            buttonSell.gameObject.SetActiveRecursively(true);
            MoneyGetObject.SetActiveRecursively(true);
            labelGetMoneyNum.text = (priceCost * curSellNum).ToString();
            switch (priceType)
            {
                case PriceType.Gem:
                    spriteGetMoneyType.spriteName = MyString.CommonGemName;
                    break;
                case PriceType.Gold:
                    spriteGetMoneyType.spriteName = MyString.CommonGoldName;
                    break;
            }
        }
        else
        {
            buttonSell.gameObject.SetActiveRecursively(false);
            MoneyGetObject.SetActiveRecursively(false);
        }

    }
    
    #endregion/**************** 辅助函数 *****************/
}
