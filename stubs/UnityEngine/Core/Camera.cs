// Stand-in for Unity's Camera: the values the code sets and reads, and real perspective / orthographic projection between
// world, screen (Screen.width x Screen.height pixels, origin bottom-left) and viewport space. Nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Projects by hand from the camera's Transform and Screen size rather than through rendering.
    /// World points go to camera space by the inverse rotation, then to normalised device
    /// coordinates by field of view or orthographic size and aspect, then to viewport and pixel
    /// space through rect. Camera.main and allCameras filter a static list that the creation and
    /// destroy hooks fill.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public enum MonoOrStereoscopicEye { Left = 0, Right = 1, Mono = 2 }

        static readonly List<Camera> s_All = new List<Camera>();

        float m_FieldOfView = 60f;
        float? m_Aspect;

        public Camera() { }

        internal override void EngineOnCreated() { if (!s_All.Contains(this)) s_All.Add(this); }
        internal override void EngineOnDestroy() { s_All.Remove(this); }
        internal static void ResetState() { s_All.Clear(); }

        static bool Usable(Camera c) { return !c.m_Destroyed && c.m_Enabled && c.m_GameObject != null && c.m_GameObject.IsLive; }

        // The first enabled camera tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                foreach (Camera c in s_All) if (Usable(c) && c.m_GameObject.m_Tag == "MainCamera") return c;
                // Falls back to any usable camera when none is tagged MainCamera, whereas Unity's
                // Camera.main returns null then.
                foreach (Camera c in s_All) if (Usable(c)) return c;
                return null;
            }
        }
        /// <summary>
        /// Always main here; in Unity current is the camera rendering at that moment and null
        /// outside rendering.
        /// </summary>
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return s_All.FindAll(Usable).ToArray(); } }
        public static int allCamerasCount { get { return s_All.FindAll(Usable).Count; } }

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = Mathf.Clamp(value, 1E-05f, 179f); } }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public bool usePhysicalProperties { get; set; }
        public Vector2 sensorSize { get; set; } = new Vector2(36f, 24f);
        public bool allowHDR { get; set; } = true;
        public bool allowMSAA { get; set; } = true;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        // Physical camera: focal length (mm) and vertical field of view are two views of one value.
        public float focalLength
        {
            get { return sensorSize.y / (2f * Mathf.Tan(m_FieldOfView * Mathf.Deg2Rad * 0.5f)); }
            set { if (value > 0f) fieldOfView = 2f * Mathf.Atan(sensorSize.y / (2f * value)) * Mathf.Rad2Deg; }
        }

        public Rect pixelRect
        {
            get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        public int scaledPixelWidth { get { return pixelWidth; } }
        public int scaledPixelHeight { get { return pixelHeight; } }

        public float aspect
        {
            get { if (m_Aspect.HasValue) return m_Aspect.Value; Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; }
            set { m_Aspect = value; }
        }
        public void ResetAspect() { m_Aspect = null; }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (orthographic) return Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
                return Matrix4x4.Perspective(m_FieldOfView, aspect, nearClipPlane, farClipPlane);
            }
        }
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Transform t = transform;
                Matrix4x4 m = Matrix4x4.TRS(t.position, t.rotation, Vector3.one).inverse;
                // camera space looks down -z (OpenGL convention)
                Matrix4x4 flip = Matrix4x4.Scale(new Vector3(1f, 1f, -1f));
                return flip * m;
            }
        }
        public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

        // camera-space point (x right, y up, z forward) -> normalised device x,y in [-1, 1]
        Vector2 ToNdc(Vector3 v)
        {
            if (orthographic)
                return new Vector2(v.x / (orthographicSize * aspect), v.y / orthographicSize);
            float halfH = Mathf.Tan(m_FieldOfView * Mathf.Deg2Rad * 0.5f);
            float z = Math.Abs(v.z) < 1E-7f ? 1E-7f : v.z;
            return new Vector2(v.x / (z * halfH * aspect), v.y / (z * halfH));
        }

        Vector3 FromNdc(Vector2 ndc, float z)
        {
            if (orthographic) return new Vector3(ndc.x * orthographicSize * aspect, ndc.y * orthographicSize, z);
            float halfH = Mathf.Tan(m_FieldOfView * Mathf.Deg2Rad * 0.5f);
            return new Vector3(ndc.x * z * halfH * aspect, ndc.y * z * halfH, z);
        }

        Vector3 ToCamera(Vector3 world) { Transform t = transform; return Quaternion.Inverse(t.rotation) * (world - t.position); }
        Vector3 ToWorld(Vector3 cam) { Transform t = transform; return t.position + t.rotation * cam; }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = ToCamera(position);
            Vector2 ndc = ToNdc(v);
            return new Vector3((ndc.x + 1f) * 0.5f, (ndc.y + 1f) * 0.5f, v.z);
        }
        /// <summary>
        /// The eye argument is ignored in every overload here; Unity uses it for stereo rendering.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position, MonoOrStereoscopicEye eye) { return WorldToViewportPoint(position); }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ToWorld(FromNdc(new Vector2(position.x * 2f - 1f, position.y * 2f - 1f), position.z));
        }
        public Vector3 ViewportToWorldPoint(Vector3 position, MonoOrStereoscopicEye eye) { return ViewportToWorldPoint(position); }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 WorldToScreenPoint(Vector3 position, MonoOrStereoscopicEye eye) { return WorldToScreenPoint(position); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position, MonoOrStereoscopicEye eye) { return ScreenToWorldPoint(position); }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, dir);
        }
        public Ray ViewportPointToRay(Vector3 position, MonoOrStereoscopicEye eye) { return ViewportPointToRay(position); }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
        public Ray ScreenPointToRay(Vector3 position, MonoOrStereoscopicEye eye) { return ScreenPointToRay(position); }

        public void Render() { }
    }
}
