// Stand-in for UnityEngine's core object model: Object (with Unity's "fake null"), GameObject, Component,
// Transform/RectTransform, Behaviour, MonoBehaviour (message methods, Invoke, coroutines) and the
// inspector attributes. The per-frame driving lives in UnityEngine.Player (UnityEngine.Player.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        /// <summary>
        /// Plain reference equality in this stub, so a destroyed object's Equals(null) is false,
        /// unlike Unity, where Equals follows the same fake-null rule as ==.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        // Destruction happens at the end of the current frame (or after `t` seconds of scaled time).
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.t + Math.Max(0f, t)));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component c) go = c.gameObject;
            if (IsNull(go)) return;
            // This stub marks the root of the hierarchy when given a child object or its
            // component, unlike Unity, which only honours DontDestroyOnLoad for root GameObjects
            // and warns otherwise.
            go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (go is T g) found.Add(g);
                foreach (Component c in go.components)
                    if (c is T t && !c.destroyed) found.Add(t);
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool dontDestroy;
        readonly RectTransform rectTransform;

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject here gets a RectTransform, whereas in Unity a plain GameObject gets
            // a Transform and only UI objects get a RectTransform.
            rectTransform = new RectTransform();
            Attach(rectTransform);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return rectTransform; } }
        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = rectTransform; !ReferenceEquals(t, null); t = t.parentTransform)
                    if (!t.gameObject.activeSelfFlag) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Engine.RefreshHierarchy(rectTransform);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is Behaviour b) Engine.RefreshBehaviour(b);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        // Calls the parameterless method `methodName` (any visibility) on every MonoBehaviour, in component order.
        public void SendMessage(string methodName)
        {
            // When no component has the method, nothing is logged in this stub, unlike Unity's
            // default SendMessageOptions.RequireReceiver, which logs an error.
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                MethodInfo m = Engine.FindMethod(mb.GetType(), methodName, Type.EmptyTypes);
                if (m != null) Engine.Call(mb, m, null);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return ReferenceEquals(owner, null) ? null : owner.transform; } }
        public override string name
        {
            get { return ReferenceEquals(owner, null) ? base.name : owner.name; }
            set { if (ReferenceEquals(owner, null)) base.name = value; else owner.name = value; }
        }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
    }

    // Positions compose by plain addition: world = parent.position + localPosition.
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local;

        public Vector3 localPosition { get { return local; } set { local = value; } }
        public Vector3 position
        {
            get { return ReferenceEquals(parentTransform, null) ? local : parentTransform.position + local; }
            set { local = ReferenceEquals(parentTransform, null) ? value : value - parentTransform.position; }
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public Transform root
        {
            get
            {
                Transform t = this;
                while (!ReferenceEquals(t.parentTransform, null)) t = t.parentTransform;
                return t;
            }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(newParent, parentTransform)) return;
            for (Transform t = newParent; !ReferenceEquals(t, null); t = t.parentTransform)
                if (ReferenceEquals(t, this)) throw new InvalidOperationException("SetParent would create a cycle");
            Vector3 world = position;
            if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (!ReferenceEquals(newParent, null)) newParent.children.Add(this);
            if (worldPositionStays) position = world;
            Engine.RefreshHierarchy(this);
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    // rect and corners come from sizeDelta around the pivot centre.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(1f, 1f);
        public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Vector3 p = position;
            float hw = sizeDelta.x / 2f, hh = sizeDelta.y / 2f;
            fourCornersArray[0] = new Vector3(p.x - hw, p.y - hh, p.z);
            fourCornersArray[1] = new Vector3(p.x - hw, p.y + hh, p.z);
            fourCornersArray[2] = new Vector3(p.x + hw, p.y + hh, p.z);
            fourCornersArray[3] = new Vector3(p.x + hw, p.y - hh, p.z);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool awoken;    // Awake has run (set for every Behaviour, only MonoBehaviours get the message)
        internal bool isOn;      // last OnEnable not yet followed by OnDisable
        internal bool started;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Engine.RefreshBehaviour(this);
            }
        }

        // Engine hooks (internal so that game scripts cannot clash with them).
        internal virtual void EngineAwake() { }
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
        internal virtual void EngineDestroy() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal override void EngineAwake() { Engine.SendLifecycle(this, "Awake"); }
        internal override void EngineEnable() { Engine.SendLifecycle(this, "OnEnable"); }
        internal override void EngineDisable() { Engine.SendLifecycle(this, "OnDisable"); }
        internal override void EngineDestroy() { Engine.SendLifecycle(this, "OnDestroy"); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        /// <summary>
        /// A repeatRate of zero or less gives a one-shot call here, because RunInvokes only re-arms
        /// entries whose repeat is above zero, unlike Unity, which rejects such a rate.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, Type.EmptyTypes);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
                return null;
            }
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null));
        }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
    }

    // ---- coroutines ----

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int resumeFrame;          // earliest frame to resume in
        internal double resumeTime;        // earliest scaled time to resume at
        internal Coroutine waitCoroutine;  // nested coroutine being awaited
        internal Func<bool> waitCondition; // WWW / AsyncOperation isDone

        internal void Stop() { done = true; stack.Clear(); Engine.coroutines.Remove(this); }

        internal bool Ready()
        {
            if (Time.frameCount < resumeFrame || Time.t + 1e-6 < resumeTime) return false;
            if (waitCoroutine != null && !waitCoroutine.done) return false;
            if (waitCondition != null && !waitCondition()) return false;
            return true;
        }

        // Runs the coroutine up to its next yield; returns when it waits or finishes.
        internal void Advance()
        {
            waitCoroutine = null; waitCondition = null; resumeTime = 0;
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Player.Report(e); Stop(); return; }
                if (done) return;  // stopped from inside its own body
                if (!moved) { stack.Pop(); continue; }
                object y = top.Current;
                resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) resumeTime = Time.t + w.seconds;
                else if (y is Coroutine c) waitCoroutine = c;
                else if (y is WWW www) waitCondition = () => www.isDone;
                else if (y is AsyncOperation op) waitCondition = () => op.isDone;
                else if (y is IEnumerator nested) waitCoroutine = Engine.StartCoroutine(owner, nested);
                return;
            }
            if (!done) Stop();
        }
    }

    // ---- attributes (markers only) ----

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    // ---- engine state shared by the object model and the player loop ----

    internal sealed class InvokeEntry
    {
        public MonoBehaviour owner;
        public string method;
        public double due;
        public float repeat;  // < 0: one-shot
        public long seq;
    }

    internal static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        public static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        public static readonly List<Coroutine> coroutines = new List<Coroutine>();
        public static bool building;  // a scene build callback is running: Awake/OnEnable are deferred
        static long sequence;
        static readonly Dictionary<(Type, string, Type), MethodInfo> methodCache = new Dictionary<(Type, string, Type), MethodInfo>();

        // Finds an instance method (public or not, declared anywhere up the hierarchy) with exactly these parameters.
        public static MethodInfo FindMethod(Type type, string name, Type[] parameters)
        {
            var key = (type, name, parameters.Length == 0 ? null : parameters[0]);  // messages take at most one parameter
            if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethod(name, flags, null, parameters, null);
            methodCache[key] = found;
            return found;
        }

        // Calls a script method, reporting (not propagating) what it throws. An IEnumerator result runs as a coroutine.
        public static void Call(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (result is IEnumerator routine) StartCoroutine(target, routine);
            }
            catch (Exception e) { Player.Report(e); }
        }

        public static void SendLifecycle(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, Type.EmptyTypes);
            if (m != null) Call(mb, m, null);
        }

        // Brings one behaviour in line with its object's state: Awake on first activation, then OnEnable/OnDisable.
        public static void RefreshBehaviour(Behaviour b)
        {
            if (building || b.destroyed || ReferenceEquals(b.gameObject, null)) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                b.EngineAwake();
                if (b.destroyed) return;
                active = b.gameObject.activeInHierarchy;
            }
            bool on = active && b.enabledFlag;
            if (on != b.isOn)
            {
                b.isOn = on;
                if (on) b.EngineEnable(); else b.EngineDisable();
            }
            if (!active && b is MonoBehaviour mb) StopCoroutines(mb);
        }

        public static void RefreshHierarchy(Transform t)
        {
            if (building || t.gameObject.destroyed) return;
            foreach (Component c in t.gameObject.components.ToArray())
                if (c is Behaviour b) RefreshBehaviour(b);
            foreach (Transform child in t.children.ToArray())
                RefreshHierarchy(child);
        }

        // After a scene build: Awake/OnEnable for every active component, objects in creation order.
        public static void RefreshAll()
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b) RefreshBehaviour(b);
        }

        public static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.t + time, repeat = repeat, seq = ++sequence });
        }

        public static void RunInvokes()
        {
            for (int guard = 0; guard < 100000; guard++)
            {
                InvokeEntry next = null;
                foreach (InvokeEntry e in invokes)
                    if (e.due <= Time.t + 1e-6 && (next == null || e.due < next.due || (e.due == next.due && e.seq < next.seq))) next = e;
                if (next == null) return;
                if (next.repeat > 0f) next.due += next.repeat; else invokes.Remove(next);
                if (next.owner.destroyed) { invokes.Remove(next); continue; }
                MethodInfo m = FindMethod(next.owner.GetType(), next.method, Type.EmptyTypes);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + next.owner.GetType().Name + "." + next.method + " couldn't be called."); continue; }
                Call(next.owner, m, null);
            }
        }

        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        public static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.Ready()) c.Advance();
        }

        public static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (ReferenceEquals(c.owner, owner)) c.Stop();
        }

        public static void ProcessDestroys()
        {
            for (int guard = 0; guard < 1000; guard++)
            {
                var due = pendingDestroy.FindAll(p => p.Value <= Time.t + 1e-6);
                if (due.Count == 0) return;
                pendingDestroy.RemoveAll(p => p.Value <= Time.t + 1e-6);
                foreach (var p in due) DestroyNow(p.Key);
            }
        }

        public static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            // Destroying a Transform takes its whole GameObject down in this stub, unlike Unity,
            // which refuses to destroy a Transform component and logs an error instead.
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform t) DestroyGameObject(t.gameObject);
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.isOn) { b.isOn = false; b.EngineDisable(); }
                if (b.awoken) b.EngineDestroy();
            }
            Forget(c);
            c.owner.components.Remove(c);
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = new List<GameObject>();
            Collect(go.transform, all);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b && b.isOn && !c.destroyed) { b.isOn = false; b.EngineDisable(); }
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b && b.awoken && !c.destroyed) b.EngineDestroy();
            Transform parent = go.transform.parentTransform;
            if (!ReferenceEquals(parent, null)) parent.children.Remove(go.transform);
            go.transform.parentTransform = null;
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components) Forget(c);
                g.destroyed = true;
                objects.Remove(g);
            }
        }

        static void Collect(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            foreach (Transform child in t.children) Collect(child, into);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
            }
        }

        // Forgets everything without raising callbacks; stale references then compare equal to null.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            foreach (Coroutine c in coroutines) c.done = true;
            coroutines.Clear();
            building = false;
        }

        // All live behaviours, objects in creation order, components in add order.
        public static List<Behaviour> SnapshotBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in objects)
                foreach (Component c in go.components)
                    if (c is Behaviour b) list.Add(b);
            return list;
        }
    }
}
