// Stand-in for Unity's UnityEngine.Camera: perspective or orthographic projection onto the fixed Screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        internal override void OnCreated() { all.Add(this); }
        internal override void OnRemoved() { all.Remove(this); }

        public static Camera main
        {
            get
            {
                foreach (Camera c in all) if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>
        /// The aspect is read-only here and is always the ratio of the whole Screen. In Unity it
        /// can be set, and by default it follows the camera's viewport rect.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // Half the height and width of the view at distance z in front of the camera.
        void HalfSize(float z, out float hw, out float hh)
        {
            hh = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            hw = hh * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hw, hh;
            HalfSize(l.z, out hw, out hh);
            if (hw == 0f || hh == 0f) return new Vector3(0.5f, 0.5f, l.z);
            return new Vector3(0.5f + l.x / (2f * hw), 0.5f + l.y / (2f * hh), l.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hw, hh;
            HalfSize(v.z, out hw, out hh);
            Vector3 l = new Vector3((v.x - 0.5f) * 2f * hw, (v.y - 0.5f) * 2f * hh, v.z);
            return transform.position + transform.rotation * l;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 v = new Vector3(s.x / Screen.width, s.y / Screen.height, nearClipPlane);
            Vector3 origin = ViewportToWorldPoint(v);
            if (orthographic) return new Ray(origin, transform.rotation * Vector3.forward);
            v.z = farClipPlane;
            return new Ray(origin, ViewportToWorldPoint(v) - origin);
        }
    }
}
