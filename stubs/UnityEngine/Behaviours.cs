// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

        // Unity 4 shortcuts: GetComponent lookups, null when missing.
        public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
        public Collider collider { get { return gameObject.collider; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public GUIText guiText { get { return gameObject.guiText; } }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool live; // OnEnable called and not yet OnDisable
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; if (awoken) Engine.Refresh(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return StartRoutine(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMessageMethod(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var r = (IEnumerator)Engine.Invoke(this, m, Engine.Args(m, value));
            return StartRoutine(r, methodName);
        }

        Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { routine = routine, owner = this, method = methodName };
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in Engine.coroutines) if (c.owner == this && c.method == methodName) c.done = true;
        }
        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines) if (c.owner == this) c.done = true;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // A running coroutine: resumed by Engine.Frame after Update until its routine ends or its owner goes.
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string method;
        internal bool done;
        internal int lastFrame;
        internal double resumeAt = double.MinValue;
        internal Coroutine waitFor;

        internal void Step()
        {
            lastFrame = Engine.frameCount;
            resumeAt = double.MinValue; waitFor = null;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Engine.LogException(e); more = false; }
            if (!more)
            {
                done = true;
                // a coroutine waiting on this one resumes in the same frame
                foreach (var co in Engine.coroutines.ToArray())
                    if (co.waitFor == this && !co.done && co.owner != null && co.owner.gameObject.activeInHierarchy) co.Step();
                return;
            }
            var cur = routine.Current;
            if (cur is WaitForSeconds) resumeAt = Engine.time + ((WaitForSeconds)cur).seconds - 1e-5;
            else if (cur is Coroutine) waitFor = (Coroutine)cur;
        }

        internal bool Ready()
        {
            if (done) return false;
            if (owner == null || !owner.gameObject.activeInHierarchy) { done = true; return false; }
            if (lastFrame == Engine.frameCount) return false;
            if (waitFor != null && !waitFor.done) return false;
            return Engine.time >= resumeAt;
        }
    }
}
