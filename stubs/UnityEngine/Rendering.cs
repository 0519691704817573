// Stand-in for Unity's rendering types: Renderer, SpriteRenderer, Sprite, MeshRenderer, LineRenderer, Material, Camera; state and visibility only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A renderer; visible while enabled, on an active object, with its position inside Camera.main's view.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;

        public bool isVisible { get; private set; }

        internal static void UpdateVisibility()
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                return;
            }
            Vector3 center = camera.transform.position;
            float halfHeight = camera.orthographicSize;
            float halfWidth = halfHeight * Screen.width / Screen.height;

            List<Renderer> renderers = new List<Renderer>();
            foreach (GameObject go in Engine.Objects)
            {
                renderers.AddRange(go.GetComponents<Renderer>());
            }
            foreach (Renderer renderer in renderers)
            {
                if (renderer == null)
                {
                    continue;
                }
                bool active = renderer.gameObject.activeInHierarchy;
                Vector3 p = renderer.transform.position;
                bool visible = active && renderer.enabled
                    && Mathf.Abs(p.x - center.x) <= halfWidth && Mathf.Abs(p.y - center.y) <= halfHeight;
                if (visible == renderer.isVisible)
                {
                    continue;
                }
                renderer.isVisible = visible;
                if (active)
                {
                    Engine.SendMessage(renderer.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible");
                }
            }
        }
    }

    /// <summary>A sprite's renderer: sprite, tint and the world box the sprite covers.</summary>
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public Bounds bounds
        {
            get
            {
                Vector2 size = sprite != null ? sprite.size : Vector2.zero;
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y), 0f));
            }
        }
    }

    /// <summary>A blank sprite: a name and a size in world units.</summary>
    public class Sprite : Object
    {
        public Vector2 size = Vector2.one;

        public Sprite()
        {
        }

        public Sprite(string name, Vector2 size)
        {
            this.name = name;
            this.size = size;
        }
    }

    /// <summary>A mesh's renderer.</summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>A line through a list of points, two at first as in Unity.</summary>
    public class LineRenderer : Renderer
    {
        public Material material = new Material();

        private List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.forward };

        public int positionCount
        {
            get => positions.Count;
            set
            {
                int count = Mathf.Max(value, 0);
                if (count < positions.Count)
                {
                    positions.RemoveRange(count, positions.Count - count);
                }
                while (positions.Count < count)
                {
                    positions.Add(Vector3.zero);
                }
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) => positions[index];
    }

    /// <summary>A material; the stand-in keeps its texture tiling.</summary>
    public class Material : Object
    {
        public Vector2 mainTextureScale = Vector2.one;
    }

    /// <summary>An orthographic camera; Camera.main is the enabled one on the active object tagged MainCamera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                {
                    if (!go.activeInHierarchy || go.tag != "MainCamera")
                    {
                        continue;
                    }
                    foreach (Camera camera in go.GetComponents<Camera>())
                    {
                        if (camera != null && camera.enabled)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }
    }
}
