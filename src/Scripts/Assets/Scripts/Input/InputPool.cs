/*
 * Static flags and positions shared between input producers and the gameplay code that reads them.
 * MyUpdate consumes the reload request by calling ReloadBullets and then clearing the flag, so one
 * request causes one reload. The Clear methods reset groups of flags, and ClearAll runs all four.
 */
using UnityEngine;

public class InputPool
{
    public static bool IsTouchRockBegin = false;

    public static bool IsTouchingRock = false;

    public static bool isTouchRockEnd = false;

    public static Vector2 RockPreTouchingPos = Vector2.zero;

    public static Vector2 RockTouchingPos = Vector2.zero;

    public static RockerState rockerState = RockerState.NoTouching;

    public static bool buttonShootClicked = false;

    public static bool buttonShootPressing = false;

    public static bool buttonOnHorse = false;

    public static bool buttonHorseSprint = false;

    public static bool HasTouchedScreen = false;

    public static bool buttonBulletsReload = false;

    public static bool IsTouchBegin = false;

    public static bool IsTouchScreen = false;

    public static bool IsTouchEnd = false;

    public static Vector2 TouchScreenPos = Vector2.zero;

    public static void MyUpdate(GameCtrl gameCtrl)
    {
        // The flag is cleared only after the call, so if ReloadBullets throws it stays set and the
        // reload is tried again on the next MyUpdate.
        if (InputPool.buttonBulletsReload)
        {
            gameCtrl.ReloadBullets();
            InputPool.buttonBulletsReload = false;
        }
    }

    public static void ClearShootButton()
    {
        InputPool.buttonShootClicked = false;
        InputPool.buttonShootPressing = false;
    }

    public static void ClearRockButton()
    {
        InputPool.IsTouchRockBegin = false;
        InputPool.IsTouchingRock = false;
        InputPool.isTouchRockEnd = false;
    }

    public static void ClearHorseButtons()
    {
        InputPool.buttonOnHorse = false;
        InputPool.buttonHorseSprint = false;
    }

    public static void ClearDartScreen()
    {
        InputPool.IsTouchBegin = false;
        InputPool.IsTouchScreen = false;
        InputPool.IsTouchEnd = false;
    }

    /// <summary>
    /// Leaves the touch positions, rockerState, HasTouchedScreen and buttonBulletsReload untouched;
    /// those need resetting separately.
    /// </summary>
    public static void ClearAll()
    {
        InputPool.ClearRockButton();
        InputPool.ClearDartScreen();
        InputPool.ClearShootButton();
        InputPool.ClearHorseButtons();
    }
}
