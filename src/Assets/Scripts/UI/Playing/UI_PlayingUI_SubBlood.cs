/*
 * Shows one floating damage number. The four-argument PlayAnimation fades it, moves it between two
 * points and records the factory that pooled it; the one-argument overload only fades it in place.
 * Finished deactivates the number and returns it to the recorded factory, if there is one.
 */
using UnityEngine;


/// <summary>
/// 个人血量减少显示类
/// </summary>
public class UI_PlayingUI_SubBlood : MonoBehaviour
{

    private UI_PlayingUI_SubBloodFactory uiFactory;

    public UILabel labelBlood;

    public TweenAlpha tweenAlpha;
    public TweenPosition tweenPosition;

    #region InMethod

    public void PlayAnimation(UI_PlayingUI_SubBloodFactory uiParent, int subBlood, Vector3 from, Vector3 to)
    {
        uiFactory = uiParent;

        SetContent(subBlood);

        tweenAlpha.PlayForward();
        tweenAlpha.ResetToBeginning();

        tweenPosition.from = from;
        tweenPosition.to = to;
        tweenPosition.PlayForward();
        tweenPosition.ResetToBeginning();
    }
    /// <summary>
    /// Does not set uiFactory, so Finished recycles only if an earlier four-argument call stored a
    /// factory.
    /// </summary>
    public void PlayAnimation(int subBlood)
    {
        gameObject.SetActiveRecursively(true);

        SetContent(subBlood);

        tweenAlpha.PlayForward();
        tweenAlpha.ResetToBeginning();
    }

    void SetContent(int subBlood)
    {
        labelBlood.text = subBlood.ToString();
    }

    #endregion

    #region InEvent

    public void Finished()
    {
        gameObject.SetActiveRecursively(false);

        if (uiFactory != null)
            uiFactory.CollectBlood(this);
    }
    #endregion
}
