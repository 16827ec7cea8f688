// Stand-in for Unity's ParticleSystem, Renderer family, Material and Bounds.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        internal Material(string name) { objName = name; }
        public Material(Material source) { objName = source.name; color = source.color; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared = new Material("Default-Material"), own;
        // Like Unity, the first read of `material` gives this renderer its own copy.
        public Material material
        {
            get { return own ?? (own = shared = new Material(shared) { name = shared.name + " (Instance)" }); }
            set { own = shared = value; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Vector2 size = Vector2.one;
        public Color color = Color.white;
        /// <summary>
        /// These bounds come from size and lossy scale alone and ignore rotation; Unity's bounds
        /// enclose the rotated sprite.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Abs(Vector3.Scale(size, transform.lossyScale))); } }
        static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// The flag changes only on Play or Stop, so a system never ends by itself after its
        /// duration as in Unity.
        /// </summary>
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { ForEach(withChildren, p => p.playing = true); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { ForEach(withChildren, p => p.playing = false); }

        void ForEach(bool withChildren, System.Action<ParticleSystem> act)
        {
            act(this);
            if (withChildren) Walk(transform, act);
        }

        static void Walk(Transform t, System.Action<ParticleSystem> act)
        {
            foreach (Transform child in t.children)
            {
                ParticleSystem ps = child.GetComponent<ParticleSystem>();
                if (ps != null) act(ps);
                Walk(child, act);
            }
        }
    }
}
