// Stand-in for Unity's UnityEngine.Component and Behaviour: the parts attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        internal override string GetName() { return go.name; }
        internal override void SetName(string value) { go.name = value; }

        /// <summary>
        /// An undefined tag just gives false here, while Unity reports an error for it.
        /// </summary>
        public bool CompareTag(string tag) { return go.tag == tag; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(System.Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

        internal virtual void OnCreated() { }
        internal virtual void OnRemoved() { }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && !destroyed) mb.EnabledChanged();
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && !destroyed && go.activeInHierarchy; } }
    }
}
