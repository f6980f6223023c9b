// Stand-in for UnityEngine.Camera: holds its settings and converts world/screen/viewport points (pinhole or orthographic).
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float depth;
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        private float m_Aspect = -1f;

        // The camera tagged MainCamera (enabled, on an active object), else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject root in Runtime.RootObjects())
                {
                    foreach (Camera c in root.GetComponentsInChildren<Camera>())
                    {
                        if (!c.enabled) continue;
                        if (c.gameObject.tag == "MainCamera") return c;
                        if ((object)first == null) first = c;
                    }
                }
                // Unity returns null when no enabled camera is tagged MainCamera; this falls back
                // to the first enabled one.
                return first;
            }
        }

        public Rect pixelRect
        {
            get
            {
                // The screen size is used even when targetTexture is set, unlike Unity, which
                // sizes pixelRect by the target texture.
                float w = Screen.width, h = Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }

        public float aspect
        {
            get
            {
                if (m_Aspect > 0f) return m_Aspect;
                Rect p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
            set { m_Aspect = value; }
        }

        // Half extents of the view at distance z in front of the camera.
        private void HalfExtents(float z, out float hw, out float hh)
        {
            hh = orthographic ? orthographicSize : z * MathF.Tan(fieldOfView * 0.5f * MathF.PI / 180f);
            hw = hh * aspect;
        }

        // x, y in 0..1 over this camera's rect; z = distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = SpaceMath.InverseRotate(transform.rotation, position - transform.position);
            float hw, hh;
            HalfExtents(local.z, out hw, out hh);
            if (hw == 0f || hh == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + 0.5f * local.x / hw, 0.5f + 0.5f * local.y / hh, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hw, hh;
            HalfExtents(position.z, out hw, out hh);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, position.z);
            return transform.position + SpaceMath.Rotate(transform.rotation, local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect p = pixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.width > 0f ? (position.x - p.x) / p.width : 0f, p.height > 0f ? (position.y - p.y) / p.height : 0f, position.z);
        }

        // From the near clip plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 dir = orthographic ? SpaceMath.Rotate(transform.rotation, new Vector3(0f, 0f, 1f)) : near - transform.position;
            return new Ray(near, dir);
        }
    }
}
