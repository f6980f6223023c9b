/*
 * Ammo readout for the current weapon. Show reads the realtime player data and calls
 * SetBulletsActive with either the gun ID or the knife ID. For a gun, it resolves gun to bullet
 * data to bullet type, shows the magazine and bag counts, and toggles the buy hint; for a knife,
 * it hides all of it. The add button opens the shop's supplies page.
 */
using UnityEngine;

/// <summary>
/// 游戏界面的子弹显示: 当前枪的子弹图标, 弹夹中的子弹数/背包中剩余的子弹数, 买子弹按钮和没子弹时的提示
/// </summary>
public class UI_PlayingUI_BulletCtrl : MonoBehaviour
{
    public UISprite spriteBullet;
    public UILabel labelCurBullets;
    public UILabel labelSumBullets;

    //买子弹(打开商店的供给品页)
    public UIButton buttonBulletsAdd;
    //背包里没有子弹时的提示
    public GameObject objectBuyBulletHints;

    void Start()
    {
        UIEventListener.Get(buttonBulletsAdd.gameObject).onClick = ButtonOnClicked;
    }

    public void Show()
    {
        gameObject.SetActiveRecursively(true);

        MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
        SetBulletsActive(data.isUsingGun ? data.gun_kind_ID : data.knife_ID, data.isUsingGun);
    }

    //切换武器: 枪显示子弹, 刀不显示
    public void SetBulletsActive(int ID, bool isGun)
    {
        spriteBullet.gameObject.SetActiveRecursively(isGun);
        labelCurBullets.gameObject.SetActiveRecursively(isGun);
        labelSumBullets.gameObject.SetActiveRecursively(isGun);
        buttonBulletsAdd.gameObject.SetActiveRecursively(isGun);

        if (!isGun)
        {
            objectBuyBulletHints.SetActiveRecursively(false);
            return;
        }

        BulletType bulletType = GetBulletType(ID);
        spriteBullet.spriteName = MyString.MinBulletsUI[(int)bulletType];
        // The left number is the gun's loaded bullets; the right is the bag stock for that bullet
        // type.
        UpdateGunBullets(GunLoader.GetGunRealtimeData(ID).bulletsNum, GetBagBullets(bulletType));
        CheckBuyBulletHints(ID);
    }

    public void UpdateGunBullets(int current, int lastSum)
    {
        labelCurBullets.text = current.ToString();
        labelSumBullets.text = lastSum.ToString();
    }

    //背包里这把枪的子弹用完时提示去买
    public void CheckBuyBulletHints(int gunID)
    {
        bool noBullets = GetBagBullets(GetBulletType(gunID)) <= 0;
        // The hint shows only while the add button is active. After HideBulletsAdd, an empty bag
        // does not bring the hint back.
        objectBuyBulletHints.SetActiveRecursively(noBullets && buttonBulletsAdd.gameObject.active);
    }

    public void HideBulletsAdd()
    {
        buttonBulletsAdd.gameObject.SetActiveRecursively(false);
        objectBuyBulletHints.SetActiveRecursively(false);
    }

    public void EnableButtons()
    {
        buttonBulletsAdd.isEnabled = true;
    }

    public void DisableButtons()
    {
        buttonBulletsAdd.isEnabled = false;
    }

    BulletType GetBulletType(int gunID)
    {
        // Two lookups: the gun's bullet_ID selects the bullet data, whose bullet_type is cast to
        // BulletType.
        return (BulletType)BulletLoader.GetBulletOriData(GunLoader.GetGunOriData(gunID).bullet_ID).bullet_type;
    }

    int GetBagBullets(BulletType bulletType)
    {
        switch (bulletType)
        {
            case BulletType.Pistol: return GameDataSave.PistolBullet;
            case BulletType.Shotgun: return GameDataSave.ShotgunBullet;
            case BulletType.Rilfe: return GameDataSave.RilfeBullet;
        }
        // Bullet types not listed above count as an empty bag.
        return 0;
    }

    void ButtonOnClicked(GameObject button)
    {
        if (button == buttonBulletsAdd.gameObject)
        {
            if (GameSystemSetting.IsVeryBadPhone())
            {
                UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.NotSupport);
                return;
            }
            // Swaps the ambient sound for the main music before the shop opens.
            AudioController.GetInstance().ClearMusic(AudioName.env);
            AudioController.GetInstance().PlaySound(AudioName.music_main, 1.0f);
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);
            UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show, new ShopParam(ShopWindow.Supplies, UIWindows.PlayingUI));
        }
    }
}
