// Stand-in for Unity's engine parts Component, Behaviour and MonoBehaviour (Unity itself can't be
// had here): component lookups, enabled, Invoke/InvokeRepeating/CancelInvoke and coroutines.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName, null);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
        /// <summary>
        /// The options are ignored, whereas in Unity RequireReceiver, the default, logs an error
        /// when no component has the method and DontRequireReceiver does not.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    EnabledChanged();
                }
            }
        }

        internal virtual void EnabledChanged()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool live;     // OnEnable called and OnDisable not since: gets Update.
        internal bool started;

        internal override void EnabledChanged()
        {
            if (enabled)
            {
                Life.Activate(this);
            }
            else
            {
                Life.Deactivate(this, false);
            }
        }

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, 0f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => EngineLoop.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => EngineLoop.CancelInvokes(this, methodName);

        // Runs to the first yield now; then yield null (or any value) waits a frame, an
        // AsyncOperation until it is done.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine };
            EngineLoop.Advance(co);
            if (!co.done)
            {
                EngineLoop.coroutines.Add(co);
            }
            return co;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal bool done;
    }
}
