// Stand-in for UnityEngine renderers, camera and physics components (Renderer, SpriteRenderer, LineRenderer,
// TrailRenderer, Camera, Skybox, ParticleSystem, Rigidbody, Collider, Collider2D ...): plain data, nothing drawn.
using System;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get; set; }
        /// <summary>
        /// A fixed one-unit box at the transform's position, as are Collider.bounds and
        /// Collider2D.bounds below; Unity gives the world-space box around the actual geometry or
        /// collider shape.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }

    public sealed partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
    }

    public sealed partial class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position) { }
    }

    public sealed partial class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public void Clear() { }
    }

    public sealed partial class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public static Camera current { get { return main; } }

        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public float aspect
        {
            get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
            // An assigned value is dropped here, so aspect always follows the screen size; in
            // Unity, setting aspect overrides the ratio until ResetAspect is called.
            set { }
        }

        // Orthographic mapping: the screen centre is the camera position; the screen height spans 2 * orthographicSize.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Math.Max(1, pixelHeight);
            Vector3 offset = new Vector3((position.x - pixelWidth / 2f) * unitsPerPixel, (position.y - pixelHeight / 2f) * unitsPerPixel, position.z);
            return transform.position + transform.rotation * offset;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = Math.Max(1, pixelHeight) / (2f * orthographicSize);
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x * pixelsPerUnit + pixelWidth / 2f, local.y * pixelsPerUnit + pixelHeight / 2f, local.z);
        }
    }

    public sealed partial class Skybox : Behaviour
    {
        public Material material { get; set; }
    }

    public sealed partial class ParticleSystem : Component
    {
        private bool m_Playing;

        public bool isPaused { get; private set; }
        public float time { get; set; }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { m_Playing = true; isPaused = false; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { m_Playing = false; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { }
    }

    public partial class Rigidbody : Component
    {
        /// <summary>
        /// Only stored here; nothing moves the object, whereas in Unity the physics step applies
        /// velocity and drag to the body each fixed update.
        /// </summary>
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float drag { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }

    public partial class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }

    public sealed partial class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }
}
