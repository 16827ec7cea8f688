// Stand-in for Unity's ParticleSystem, Renderer family, Material and Bounds.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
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
        public Material sharedMaterial { get { return shared; } set { shared = value; own = null; } }
        // Like Unity, the first read of `material` gives this renderer its own copy.
        public Material material
        {
            get { return own ?? (own = shared = new Material(shared) { name = shared.name + " (Instance)" }); }
            set { own = shared = value; }
        }
        // A unit box around the transform, scaled by lossyScale.
        public virtual Bounds bounds { get { return new Bounds(transform.position, Abs(transform.lossyScale)); } }
        internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Vector2 size = Vector2.one;
        public Color color = Color.white;
        public override Bounds bounds { get { return new Bounds(transform.position, Abs(Vector3.Scale(size, transform.lossyScale))); } }
    }

    public class ParticleSystem : Component
    {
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
