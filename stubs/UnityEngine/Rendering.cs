// Stand-in for Unity's rendering types (Camera, Screen, Sprite, Texture2D, SpriteRenderer, MeshRenderer,
// Material): nothing is drawn; sizes, the camera's view and OnBecameVisible/OnBecameInvisible are kept.
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Unity's Screen.width and height are read-only and come from the display; in this stub
        /// they are writable fields starting at 540 by 960.
        /// </summary>
        public static int width = 540;
        public static int height = 960;
    }

    /// <summary>Orthographic only.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// Unity's Camera.main gives the first enabled camera tagged MainCamera; this stub takes
        /// whatever camera the object search returns and checks no tag.
        /// </summary>
        public static Camera main => (Camera)Object.FindObjectOfType(typeof(Camera));

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / Screen.width * 2f - 1f) * halfWidth, c.y + (position.y / Screen.height * 2f - 1f) * halfHeight, c.z + position.z);
        }

        /// <summary>Sends OnBecameVisible/OnBecameInvisible when a sprite enters or leaves the main
        /// camera's view, or its object is deactivated.</summary>
        internal static void UpdateVisibility()
        {
            Camera camera = main;
            if (camera == null)
            {
                return;
            }
            Bounds view = new Bounds(camera.transform.position, new Vector3(2f * camera.orthographicSize * Screen.width / Screen.height, 2f * camera.orthographicSize));
            foreach (SpriteRenderer renderer in Engine.Components().OfType<SpriteRenderer>().ToList())
            {
                bool visible = renderer.gameObject.activeInHierarchy && renderer.bounds.Intersects(view);
                if (visible != renderer.visible)
                {
                    renderer.visible = visible;
                    Engine.SendAll(renderer.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
                }
            }
        }
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Reads a PNG's size from its header; other data is refused.</summary>
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data.Length < 24 || !data.Take(8).SequenceEqual(signature))
            {
                return false;
            }
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public float pixelsPerUnit;

        /// <summary>
        /// The texture and pivot are ignored in this stub, so the sprite keeps neither, unlike one
        /// made by Unity's Sprite.Create.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { rect = rect, pixelsPerUnit = pixelsPerUnit };
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        internal bool visible;

        /// <summary>The sprite's size in units times the scale, centred on the object.</summary>
        public Bounds bounds => sprite == null ? new Bounds(transform.position, Vector3.zero) : new Bounds(transform.position, new Vector3(sprite.rect.width / sprite.pixelsPerUnit * transform.localScale.x, sprite.rect.height / sprite.pixelsPerUnit * transform.localScale.y));
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }
}
