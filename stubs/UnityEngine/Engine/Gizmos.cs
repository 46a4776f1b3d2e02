// Stand-in for UnityEngine.Gizmos: editor drawing; nothing is drawn.
namespace UnityEngine
{
    public static partial class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }

    // Stand-in for UnityEngine.Matrix4x4: only the identity and translate-rotate-scale composition.
    public partial struct Matrix4x4
    {
        private Vector3 m_Position;
        private Quaternion m_Rotation;
        private Vector3 m_Scale;

        public static Matrix4x4 identity { get { return TRS(Vector3.zero, Quaternion.identity, Vector3.one); } }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            return new Matrix4x4 { m_Position = pos, m_Rotation = q, m_Scale = s };
        }

        public Vector3 MultiplyPoint(Vector3 point) { return m_Position + m_Rotation * Vector3.Scale(m_Scale, point); }
        public Vector3 MultiplyPoint3x4(Vector3 point) { return MultiplyPoint(point); }
        public Vector3 MultiplyVector(Vector3 vector) { return m_Rotation * Vector3.Scale(m_Scale, vector); }
    }
}
