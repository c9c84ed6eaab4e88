// Stand-in for Unity's engine: built-in components and assets (physics, rendering, camera, canvas, audio).
namespace UnityEngine
{
    // Each frame the velocity slows by drag and the position follows; nothing collides.
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public float drag { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    public class Collider2D : Behaviour
    {
    }

    // What one side of a host "hit" learns about the other side.
    public class Collision
    {
        internal Collision(GameObject other)
        {
            collider = other.GetComponent<Collider>();
        }

        public Collider collider { get; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public float startWidth { get; set; } = 1f;

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class MeshRenderer : Renderer
    {
        public Material material { get; set; }
    }

    // Assets are blank placeholders with a name (the name constructors are stand-in additions).
    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    // Looks straight down at the table: pointer (x, y) is table point (x, 0, y).
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Engine.objects)
                {
                    if (!go.activeInHierarchy)
                        continue;
                    Camera camera = go.GetComponent<Camera>();
                    if (camera is null)
                        continue;
                    if (go.tag == "MainCamera")
                        return camera;
                    if (first is null)
                        first = camera;
                }
                return first;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x, 0, position.y);
        }
    }

    // A disabled Canvas hides everything under it.
    public class Canvas : Behaviour
    {
    }

    // No sound device here: playing does nothing.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public void Play()
        {
        }
    }
}
