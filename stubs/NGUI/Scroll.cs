// Stand-in for NGUI 3.x scrolling and layout: UIScrollView, UIGrid, UICenterOnChild, SpringPanel (plain, no momentum).
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted }
    public enum DragEffect { MomentumAndSpring }
    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    // The game's own addition to its copy of NGUI; kept as state (no bounds restriction is done here).
    public bool ShouldRestrictWithinBounds = true;
    [System.NonSerialized] public OnDragNotification onDragFinished;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
    public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
    public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

    // True when the content is taller than the panel's clip region.
    public bool shouldMoveVertically
    {
        get
        {
            Vector3 min, max;
            UIPanel p = panel;
            if (p == null || !ContentBounds(out min, out max)) return false;
            return max.y - min.y > p.baseClipRegion.w;
        }
    }

    // Puts the content's top-left corner at the clip region's top-left corner (NGUI's default content pivot).
    public void ResetPosition()
    {
        Vector3 min, max;
        UIPanel p = panel;
        if (p == null || !ContentBounds(out min, out max)) return;
        Vector4 clip = p.finalClipRegion;
        float ox = min.x + clip.z * 0.5f;
        float oy = max.y - clip.w * 0.5f;
        Vector3 move = Vector3.zero;
        if (canMoveHorizontally) move.x = clip.x - ox;
        if (canMoveVertically) move.y = clip.y - oy;
        MoveRelative(move);
    }

    // Moves the content by `relative` in the panel's local space: the panel object moves, its clip region the other way.
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y);
    }

    // Pressing stops a spring; releasing ends the drag (onDragFinished).
    void OnPress(bool pressed)
    {
        if (!enabled) return;
        if (pressed)
        {
            SpringPanel sp = GetComponent<SpringPanel>();
            if (sp != null) sp.enabled = false;
        }
        else if (onDragFinished != null) onDragFinished();
    }

    // The drag delta (screen pixels) moves the content one to one along the allowed axes.
    void OnDrag(Vector2 delta)
    {
        if (!enabled) return;
        if (!canMoveHorizontally) delta.x = 0f;
        if (!canMoveVertically) delta.y = 0f;
        MoveRelative(new Vector3(delta.x, delta.y, 0f));
    }

    // Bounds of the active widgets below this object, in this object's local space (widgets pivot in their center).
    bool ContentBounds(out Vector3 min, out Vector3 max)
    {
        min = new Vector3(float.MaxValue, float.MaxValue, 0f);
        max = new Vector3(float.MinValue, float.MinValue, 0f);
        bool any = false;
        Transform self = transform;
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            Transform t = w.transform;
            for (int i = 0; i < 4; ++i)
            {
                Vector3 corner = new Vector3((i < 2 ? -0.5f : 0.5f) * w.width, (i % 2 == 0 ? -0.5f : 0.5f) * w.height, 0f);
                Vector3 c = self.InverseTransformPoint(t.TransformPoint(corner));
                min = Vector3.Min(min, c);
                max = Vector3.Max(max, c);
            }
            any = true;
        }
        return any;
    }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool sorted = false;
    public bool hideInactive = true;

    protected virtual void Start() { Reposition(); }

    // Lays the (active) children out in a row (Horizontal) or column (Vertical), starting a new line every
    // maxPerLine children when maxPerLine > 0; sorted by name if sorted. Each child keeps its z.
    public void Reposition()
    {
        Transform trans = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < trans.childCount; ++i)
        {
            Transform t = trans.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

        int x = 0, y = 0;
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            t.localPosition = (arrangement == Arrangement.Horizontal)
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;

    GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    void Start() { Recenter(); }

    void OnDragFinished() { if (enabled) Recenter(); }

    // The scroll view above; from then on a drag of it that ends recenters (while this is enabled).
    UIScrollView FindScrollView()
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv == null) return null;
        sv.onDragFinished -= OnDragFinished;
        sv.onDragFinished += OnDragFinished;
        return sv;
    }

    // Centers the active child nearest to the middle of the scroll view's clip region.
    public void Recenter()
    {
        UIScrollView sv = FindScrollView();
        if (sv == null) return;
        UIPanel p = sv.panel;
        if (p == null) return;

        Vector4 clip = p.finalClipRegion;
        Vector3 center = p.cachedTransform.TransformPoint(new Vector3(clip.x, clip.y, 0f));
        Transform trans = transform;
        Transform closest = null;
        float min = float.MaxValue;
        for (int i = 0; i < trans.childCount; ++i)
        {
            Transform t = trans.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            float d = Vector3.SqrMagnitude(t.position - center);
            if (d < min)
            {
                min = d;
                closest = t;
            }
        }
        if (closest != null) CenterOn(closest);
    }

    // Springs the scroll view's panel so that target sits in the middle of its clip region.
    public void CenterOn(Transform target)
    {
        if (target == null) return;
        UIScrollView sv = FindScrollView();
        if (sv == null) return;
        UIPanel p = sv.panel;
        if (p == null) return;

        mCenteredObject = target.gameObject;
        Transform pt = p.cachedTransform;
        Vector4 clip = p.finalClipRegion;
        Vector3 offset = pt.InverseTransformPoint(target.position) - new Vector3(clip.x, clip.y, 0f);
        if (!sv.canMoveHorizontally) offset.x = 0f;
        if (!sv.canMoveVertically) offset.y = 0f;
        offset.z = 0f;
        SpringPanel.Begin(p.gameObject, pt.localPosition - offset, springStrength);
    }
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    // Moves the panel toward target (its clip region the other way, so the content slides); stops when there.
    void Update()
    {
        Transform t = transform;
        Vector3 before = t.localPosition;
        Vector3 after = Vector3.Lerp(before, target, SpringLerp(strength, RealTime.deltaTime));
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        t.localPosition = after;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
    }

    // NGUIMath.SpringLerp: the fraction of the way covered in deltaTime at this strength.
    static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float step = 0.001f * strength;
        float cumulative = 0f;
        for (int i = 0; i < ms; ++i) cumulative = Mathf.Lerp(cumulative, 1f, step);
        return cumulative;
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}
