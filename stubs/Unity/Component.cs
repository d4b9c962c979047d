// Stand-in for Unity's Component, Behaviour and MonoBehaviour: the component's object and the
// shortcuts to it, enabled, Invoke/InvokeRepeating/CancelInvoke and coroutines on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _gameObject;

        internal void Attach(GameObject go) { _gameObject = go; }

        public GameObject gameObject { get { return _gameObject; } }

        public Transform transform { get { return _gameObject == null ? null : _gameObject.transform; } }

        public override string name
        {
            get { return _gameObject == null ? base.name : _gameObject.name; }
            set { if (_gameObject != null) _gameObject.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return _gameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (value == m_Enabled) return;
                m_Enabled = value;
                EngineLoop.EnabledChanged(this, value);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            EngineLoop.Schedule(Time.time + time, () => EngineLoop.Send(this, methodName), this, methodName);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Action call = null;
            call = () =>
            {
                EngineLoop.Send(this, methodName);
                EngineLoop.Schedule(Time.time + repeatRate, call, this, methodName);
            };
            EngineLoop.Schedule(Time.time + time, call, this, methodName);
        }

        public void CancelInvoke(string methodName) { EngineLoop.Unschedule(this, methodName); }

        /// <summary>
        /// Only an IEnumerator can be started. Each yield waits exactly one frame whatever it
        /// yields, unlike Unity, where WaitForSeconds waits that long and a yielded IEnumerator
        /// runs as a nested coroutine until it ends.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }

        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this); }

        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>A running coroutine of a MonoBehaviour; each yield waits for the next frame.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool stopped;
        internal bool done;
    }

    public class YieldInstruction { }
}
