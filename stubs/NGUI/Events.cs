// Stand-in for NGUI 3.x input: UICamera (Notify is how the host sends clicks, presses and drags), UIEventListener, UIButton.
using UnityEngine;
using UnityEngine.StandIn;

public class UIButton : MonoBehaviour
{
    // Stands for the button's collider: in NGUI, isEnabled = false turns the collider off and that blocks the events.
    [SerializeField] internal bool mColliderEnabled = true;
    [SerializeField] string mNormalSprite;

    public bool isEnabled
    {
        get { return enabled && mColliderEnabled; }
        set { mColliderEnabled = value; }
    }

    // The sprite shown in the normal state; setting it changes the UISprite on the button's object.
    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null)
            {
                UISprite sprite = GetComponent<UISprite>();
                if (sprite != null) mNormalSprite = sprite.spriteName;
            }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    [System.NonSerialized] public VoidDelegate onClick;
    [System.NonSerialized] public BoolDelegate onPress;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject pressed;
    }

    // Set only while an event is being sent, as in NGUI.
    public static MouseOrTouch currentTouch = null;
    public static Vector2 lastTouchPosition = Vector2.zero;

    static MouseOrTouch mTouch = new MouseOrTouch();
    static int mTouchCount = 0;

    // Number of touches held down (the host has one finger).
    public static int touchCount { get { return mTouchCount; } }

    // Sends funcName(obj) to every enabled MonoBehaviour on go, as NGUI's event system does for the object under the
    // touch: "OnClick" (obj null), "OnPress" (bool), "OnDrag" (Vector2 delta in screen pixels). Nothing happens when go
    // is inactive or carries a UIButton whose isEnabled was set false (its collider is off). A press starts the touch
    // at the middle of the screen; drags move it; touchCount is 1 from the press until its release has been sent.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.mColliderEnabled) return;

        bool release = false;
        if (funcName == "OnPress" && obj is bool)
        {
            if ((bool)obj)
            {
                mTouch.pos = mTouch.lastPos = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
                mTouch.delta = mTouch.totalDelta = Vector2.zero;
                mTouch.pressed = go;
                mTouchCount = 1;
            }
            else release = true;
        }
        else if (funcName == "OnDrag" && obj is Vector2)
        {
            Vector2 delta = (Vector2)obj;
            mTouch.lastPos = mTouch.pos;
            mTouch.delta = delta;
            mTouch.pos += delta;
            mTouch.totalDelta += delta;
        }

        lastTouchPosition = mTouch.pos;
        currentTouch = mTouch;
        Runtime.SendMessage(go, funcName, obj);
        currentTouch = null;
        if (release)
        {
            mTouchCount = 0;
            mTouch.pressed = null;
        }
    }
}
