/*
 * Animates one pooled drop-item notice: an icon with an "x" count fades in at the start values of
 * the position and scale tweens, holds, then moves, scales and fades out. It then hands itself
 * back to its UI_PlayingUI_DropList pool. GeneraItem sets the sprite and starts a coroutine. The
 * coroutine drives the exit phase and ends in OnFinished, which deactivates the object and calls
 * Recycle.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 挂在掉落物品UI预制上的脚本
/// </summary>
public class UI_PlayingUI_DropItem : MonoBehaviour
{

    /// <summary>
    /// Pool that OnFinished returns this item to; it must be set before the item finishes, or the
    /// Recycle call throws NullReferenceException.
    /// </summary>
    public UI_PlayingUI_DropList uiPlayingUIDropList;

    public TweenPosition tweenPosition;

    public TweenAlpha tweenAlpha;

    public TweenScale tweenScale;

    public UIWidget uiwidget;

    public UISprite spritItem;

    public UILabel labelNum;

    #region InMethod

    public void GeneraItem(DropGoodsType dropType, int num)
    {
        UpdateSprite(dropType, num);

        // PlayForward followed by ResetToBeginning restarts the fade-in from its first frame, even
        // when a pooled item is reused mid-tween; the 0.4-second duration is set to 1 second again
        // in the exit phase.
        tweenAlpha.enabled = true;
        tweenAlpha.duration = 0.4f;
        tweenAlpha.PlayForward();
        tweenAlpha.ResetToBeginning();

        // Position and scale are snapped to the tweens' start values and those tweens are
        // disabled, so the icon stays still while it fades in.
        transform.localPosition = tweenPosition.from;

        transform.localScale = tweenScale.from;
        tweenScale.enabled = false;

        tweenPosition.enabled = false;

        // Started by name so OnFinished can stop it by the same name; the argument is the 1-second
        // hold before the exit animation.
        StartCoroutine("MoveAndScaleAndAlpha", 1f);
    }

    IEnumerator MoveAndScaleAndAlpha(float time)
    {
        yield return new WaitForSeconds(time);

        tweenScale.enabled = true;
        tweenPosition.enabled = true;
        tweenAlpha.enabled = true;

        // The alpha tween is reused for the fade-out: with a 1-second duration it plays in
        // reverse, from its end value back to its start.
        tweenAlpha.duration = 1f;

        tweenAlpha.PlayReverse();

        tweenPosition.PlayForward();
        tweenPosition.ResetToBeginning();

        tweenScale.PlayForward();
        tweenScale.ResetToBeginning();
        // Waits 2 seconds after the exit starts, so a notice lives about 3 seconds from GeneraItem
        // to recycling.
        yield return new WaitForSeconds(2f);

        OnFinished();
    }

    public void OnFinished()
    {
        // Stopping the named coroutine means that if OnFinished is called from outside, the
        // coroutine cannot later recycle the same item a second time.
        StopCoroutine("MoveAndScaleAndAlpha");
        gameObject.SetActiveRecursively(false);
        uiPlayingUIDropList.Recycle(this);
    }

    public void UpdateSprite(DropGoodsType dropType, int num)
    {
        // Each listed type maps its own value to a sprite name; a type not listed keeps whatever
        // sprite the pooled item showed last.
        switch (dropType)
        {
            case DropGoodsType.BloodVial:
                spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.BloodVial);
                break;
            case DropGoodsType.BigBloodVial:
                spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.BigBloodVial);
                break;
            case DropGoodsType.PistolAmmo:
                spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.PistolAmmo);
                break;
            case DropGoodsType.ShotgunAmmo:
                spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.ShotgunAmmo);
                break;
            case DropGoodsType.RifleAmmo:
                spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.RifleAmmo);
                break;
            case DropGoodsType.DeerSkin:
                spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.DeerSkin);
                break;
            case DropGoodsType.CheetahSkin:
                spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.CheetahSkin);
                break;
            case DropGoodsType.BearSkin:
                spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.BearSkin);
                break;
            case DropGoodsType.WolfSkin:
                spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.WolfSkin);
                break;
            case DropGoodsType.FoxSkin:
                spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.FoxSkin);
                break;
            case DropGoodsType.GunPart1:
                spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.GunPart1);
                break;
            case DropGoodsType.GunPart2:
                spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.GunPart2);
                break;
            case DropGoodsType.GunPart3:
                spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.GunPart3);
                break;
            case DropGoodsType.GunPart4:
                spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.GunPart4);
                break;
            case DropGoodsType.WHISKY:
                spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.WHISKY);
                break;
            case DropGoodsType.Gold:
                spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.Gold);
                break;
            case DropGoodsType.Diamond:
                spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.Diamond);
                break;
        }

        // MakePixelPerfect resizes the widget to fit the new sprite; the count label then reads,
        // for example, "x3" for num 3.
        spritItem.MakePixelPerfect();
        labelNum.text = "x" + num.ToString();
    }

    #endregion
}
