// Stand-in for Unity's immediate-mode GL: nothing is drawn; Begin/Vertex/End keep the last primitive batch and the
// matrix stack keeps its state, so calls are valid in order (End without Begin is an error, as in Unity).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GL
    {
        public const int TRIANGLES = 4;
        public const int TRIANGLE_STRIP = 5;
        public const int QUADS = 7;
        public const int LINES = 1;
        public const int LINE_STRIP = 2;

        private static int s_Mode = -1;
        private static readonly List<Vector3> s_Vertices = new List<Vector3>();
        private static readonly Stack<Matrix4x4> s_Stack = new Stack<Matrix4x4>();
        private static Matrix4x4 s_Modelview = Matrix4x4.identity;
        private static UnityEngine.Color s_Color = UnityEngine.Color.white;

        private GL() { }

        public static bool wireframe { get; set; }
        public static bool sRGBWrite { get; set; }
        public static bool invertCulling { get; set; }
        public static Matrix4x4 modelview { get { return s_Modelview; } set { s_Modelview = value; } }
        /// <summary>Vertices of the last Begin/End batch (world-transformed by the modelview at the time).</summary>
        internal static IList<Vector3> LastBatch { get { return s_Vertices; } }

        public static void Begin(int mode) { s_Mode = mode; s_Vertices.Clear(); }
        public static void End()
        {
            if (s_Mode < 0) { Debug.LogError("GL.End requires material.SetPass before!"); return; }
            s_Mode = -1;
        }
        public static void Vertex(Vector3 v) { if (s_Mode >= 0) s_Vertices.Add(s_Modelview.MultiplyPoint3x4(v)); }
        public static void Vertex3(float x, float y, float z) { Vertex(new Vector3(x, y, z)); }
        public static void Color(UnityEngine.Color c) { s_Color = c; }
        public static void TexCoord(Vector3 v) { }
        public static void TexCoord2(float x, float y) { }
        public static void TexCoord3(float x, float y, float z) { }
        public static void MultiTexCoord(int unit, Vector3 v) { }
        public static void MultMatrix(Matrix4x4 m) { s_Modelview = s_Modelview * m; }
        public static void PushMatrix() { s_Stack.Push(s_Modelview); }
        public static void PopMatrix() { if (s_Stack.Count > 0) s_Modelview = s_Stack.Pop(); }
        public static void LoadIdentity() { s_Modelview = Matrix4x4.identity; }
        public static void LoadOrtho() { }
        public static void LoadPixelMatrix() { }
        public static void LoadProjectionMatrix(Matrix4x4 mat) { }
        public static void Viewport(Rect pixelRect) { }
        public static void Clear(bool clearDepth, bool clearColor, UnityEngine.Color backgroundColor) { }
        public static void Flush() { }
        public static void InvalidateState() { }
        public static void IssuePluginEvent(System.IntPtr callback, int eventID) { }
        /// <summary>
        /// Returns proj unchanged, whereas Unity adjusts the matrix for the graphics API in use,
        /// such as its clip-space depth range and, for render textures, its Y direction.
        /// </summary>
        public static Matrix4x4 GetGPUProjectionMatrix(Matrix4x4 proj, bool renderIntoTexture) { return proj; }
    }
}
