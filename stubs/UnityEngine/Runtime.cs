// Stand-in for UnityEngine (not Unity): the engine core -- registry, messages, lifecycle, frame loop, serialization.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#pragma warning disable SYSLIB0050 // [Serializable]/[NonSerialized] flags are what Unity's serializer reads

namespace UnityEngine
{
    internal static class Runtime
    {
        internal class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double time;
        }

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<ParticleSystem> particles = new List<ParticleSystem>();
        internal static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
        internal static readonly List<(Object obj, double time)> pendingDestroy = new List<(Object, double)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static int buildDepth;
        internal static int frameCount;
        internal static Action pendingInput;

        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // ---------- messages ----------

        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        // A parameterless method of that name on the type or its bases (most derived wins).
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
                if (found != null)
                {
                    break;
                }
            }
            s_Methods[(type, name)] = found;
            return found;
        }

        internal static void Send(object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m != null)
            {
                object result = Call(target, m, null);
                // Any message whose method returns an IEnumerator, Awake and Update included, is
                // run as a coroutine here; Unity runs Start that way but does not run Awake or
                // Update as coroutines.
                if (result is IEnumerator routine && target is MonoBehaviour b)
                {
                    StartCoroutine(b, routine);
                }
            }
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            string trace = e.StackTrace ?? "";
            int cut = trace.IndexOf('\n');
            // Only the first line of the stack trace is kept, whereas Unity's console keeps the
            // whole trace.
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + (cut >= 0 ? trace.Substring(0, cut) : trace).TrimEnd());
        }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            int received = 0;
            if (go != null && go.activeInHierarchy)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.m_Destroyed)
                    {
                        continue;
                    }
                    MethodInfo m = FindReceiver(c.GetType(), name);
                    if (m != null)
                    {
                        received++;
                        Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
                    }
                }
            }
            if (received == 0 && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        private static MethodInfo FindReceiver(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        // ---------- lifecycle ----------

        internal static void Wake(MonoBehaviour b)
        {
            if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (!b.m_Awoken)
            {
                if (buildDepth > 0)
                {
                    if (!b.m_Queued)
                    {
                        b.m_Queued = true;
                        deferred.Add(b);
                    }
                    return;
                }
                b.m_Awoken = true;
                Send(b, "OnValidate");
                Send(b, "Awake");
                if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (b.m_Enabled && !b.m_EnableSent)
            {
                b.m_EnableSent = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Sleep(MonoBehaviour b)
        {
            if (b.m_EnableSent)
            {
                b.m_EnableSent = false;
                Send(b, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (active)
            {
                WakeTree(go);
            }
            else
            {
                SleepTree(go);
            }
        }

        private static void WakeTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (c is MonoBehaviour b)
                {
                    Wake(b);
                }
                else if (c is ParticleSystem ps)
                {
                    ps.Play();
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_Parent == go.m_Transform && child.m_GameObject.activeInHierarchy)
                {
                    WakeTree(child.m_GameObject);
                }
            }
        }

        private static void SleepTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    Sleep(b);
                    StopCoroutines(b);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_Active)
                {
                    SleepTree(child.m_GameObject);
                }
            }
        }

        internal static void BeginBuild()
        {
            buildDepth++;
        }

        internal static void EndBuild()
        {
            if (--buildDepth > 0)
            {
                return;
            }
            MonoBehaviour[] list = deferred.OrderBy(b => ExecutionOrder(b.GetType())).ToArray();
            deferred.Clear();
            foreach (MonoBehaviour b in list)
            {
                b.m_Queued = false;
                Wake(b);
            }
        }

        private static int ExecutionOrder(Type type)
        {
            return type.GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;
        }

        internal static IEnumerable<Type> RequiredTypes(Type type)
        {
            // Only the first type of each RequireComponent is read, though Unity's attribute can
            // name up to three.
            return type.GetCustomAttributes<RequireComponent>().Select(a => a.m_Type0);
        }

        internal static bool NeedsRect(Type type)
        {
            return type == typeof(Canvas) || type.Namespace == "UnityEngine.UI" && !typeof(BaseMeshEffect).IsAssignableFrom(type);
        }

        // ---------- destruction ----------

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o))
            {
                return;
            }
            if (o is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    SleepTree(go);
                }
                SendDestroyTree(go);
                MarkDestroyed(go);
                go.m_Transform.Siblings().Remove(go.m_Transform);
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    Sleep(b);
                    if (b.m_Awoken)
                    {
                        Send(b, "OnDestroy");
                    }
                    StopCoroutines(b);
                }
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                o.m_Destroyed = true;
            }
        }

        private static void SendDestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour b && b.m_Awoken && !b.m_Destroyed)
                {
                    Send(b, "OnDestroy");
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                SendDestroyTree(child.m_GameObject);
            }
        }

        // Marks a whole tree destroyed, sending nothing.
        internal static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour b)
                {
                    StopCoroutines(b);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                MarkDestroyed(child.m_GameObject);
            }
        }

        // ---------- coroutines and invokes ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.m_Owner == (object)b)
                {
                    co.m_Done = true;
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (!invokes.Contains(e))
                {
                    continue;
                }
                if (e.owner.m_Destroyed)
                {
                    invokes.Remove(e);
                }
                else if (e.time <= Time.now + 1e-6)
                {
                    invokes.Remove(e);
                    MethodInfo m = FindMethod(e.owner.GetType(), e.method);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                    }
                    else
                    {
                        Call(e.owner, m, null);
                    }
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.m_Done && !co.m_Owner.m_Destroyed && co.m_LastFrame != frameCount)
                {
                    co.Step();
                }
            }
            coroutines.RemoveAll(co => co.m_Done || co.m_Owner.m_Destroyed);
        }

        // ---------- frame ----------

        internal static void Frame()
        {
            frameCount++;
            Time.Advance();
            behaviours.RemoveAll(b => b.m_Destroyed);
            particles.RemoveAll(p => p.m_Destroyed);
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.m_Started && b.m_Awoken && b.m_EnableSent && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    Send(b, "Start");
                }
            }
            Action input = pendingInput;
            pendingInput = null;
            if (input != null)
            {
                try
                {
                    input();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
            Broadcast("Update");
            foreach (ParticleSystem ps in particles.ToArray())
            {
                ps.Advance();
            }
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            foreach ((Object obj, double time) entry in pendingDestroy.ToArray())
            {
                if (entry.time <= Time.now + 1e-6)
                {
                    pendingDestroy.Remove(entry);
                    DestroyNow(entry.obj);
                }
            }
            pendingDestroy.RemoveAll(e => e.obj.m_Destroyed);
            SceneManager.LoadPending();
            Array.Clear(Input.down, 0, Input.down.Length);
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.m_Started && b.m_EnableSent && !b.m_Destroyed)
                {
                    Send(b, message);
                }
            }
        }

        internal static void SendToAll(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.m_Awoken && !b.m_Destroyed)
                {
                    Send(b, message);
                }
            }
        }

        internal static void Reset()
        {
            // Like quitting play mode: everything is disabled and destroyed, so static listeners are removed.
            foreach (Transform root in roots.ToArray())
            {
                DestroyNow(root.m_GameObject);
            }
            roots.Clear();
            behaviours.Clear();
            particles.Clear();
            deferred.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            buildDepth = 0;
            frameCount = 0;
            pendingInput = null;
        }

        // ---------- searches ----------

        // Depth first, self first; inactive objects (and what is under them) are skipped.
        internal static void CollectInChildren<T>(Transform t, List<T> list, bool firstOnly = false)
        {
            if (!t.m_GameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in t.m_GameObject.m_Components)
            {
                if (c is T found)
                {
                    list.Add(found);
                    if (firstOnly)
                    {
                        return;
                    }
                }
            }
            foreach (Transform child in t.m_Children)
            {
                CollectInChildren(child, list, firstOnly);
                if (firstOnly && list.Count > 0)
                {
                    return;
                }
            }
        }

        // ---------- serialization: filling new components and copying on Instantiate ----------

        internal static object CreateInstance(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (!s_Fields.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Declared))
                    {
                        if (!f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
                            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                            && IsSerializable(f.FieldType))
                        {
                            list.Add(f);
                        }
                    }
                }
                fields = list.ToArray();
                s_Fields[type] = fields;
            }
            return fields;
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && (t.Attributes & TypeAttributes.Serializable) != 0 && t != typeof(string)
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray || IsList(t))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                return (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !IsList(e) && IsSerializable(e);
            }
            if (t.IsValueType)
            {
                return t.Namespace == "UnityEngine" || (t.Attributes & TypeAttributes.Serializable) != 0 && (t.Namespace == null || !t.Namespace.StartsWith("System"));
            }
            return IsSerializableClass(t) || typeof(UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract;
        }

        // As the serializer leaves a new object: no null arrays, lists, strings or [Serializable] objects.
        internal static void Fill(object obj, int depth)
        {
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                Type ft = f.FieldType;
                object v = f.GetValue(obj);
                if (v == null)
                {
                    if (ft == typeof(string))
                    {
                        v = "";
                    }
                    else if (ft.IsArray)
                    {
                        v = Array.CreateInstance(ft.GetElementType(), 0);
                    }
                    else if (IsList(ft))
                    {
                        v = Activator.CreateInstance(ft);
                    }
                    else if (!ft.IsValueType && !typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && depth < 7)
                    {
                        // Nesting stops at depth 7 here, and CopyValue uses the same limit, so
                        // deeper [Serializable] fields stay null or are shared rather than copied;
                        // Unity's serializer goes to a depth of 10.
                        v = CreateInstance(ft);
                        Fill(v, depth + 1);
                    }
                    f.SetValue(obj, v);
                }
                else if (IsSerializableClass(v.GetType()) && depth < 7)
                {
                    Fill(v, depth + 1);
                }
            }
        }

        internal static Object Clone(Object original)
        {
            if (original is GameObject || original is Component)
            {
                GameObject src = original as GameObject ?? ((Component)original).m_GameObject;
                Dictionary<Object, Object> map = CloneHierarchy(src);
                return map[original];
            }
            Object copy = (Object)CreateInstance(original.GetType());
            CopyFields(original, copy, new Dictionary<Object, Object>(), new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
            copy.m_Name = original.m_Name + "(Clone)";
            return copy;
        }

        private static Dictionary<Object, Object> CloneHierarchy(GameObject src)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject root = CopyNode(src, null, map, pairs);
            root.m_Name = src.m_Name + "(Clone)";
            Transform rt = root.m_Transform, st = src.m_Transform;
            rt.m_LocalPosition = st.position;
            rt.m_LocalRotation = st.rotation;
            Dictionary<object, object> closures = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach ((Component from, Component to) in pairs)
            {
                if (from is Behaviour fb)
                {
                    ((Behaviour)to).m_Enabled = fb.m_Enabled;
                }
                CopyFields(from, to, map, closures, 0);
            }
            if (root.activeInHierarchy)
            {
                WakeTree(root);
            }
            return map;
        }

        private static GameObject CopyNode(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            Transform st = src.m_Transform;
            GameObject go = GameObject.Create(src.m_Name, st is RectTransform);
            go.m_Active = src.m_Active;
            Transform t = go.m_Transform;
            if (parent != null)
            {
                roots.Remove(t);
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform sr)
            {
                RectTransform r = (RectTransform)t;
                r.m_SizeDelta = sr.m_SizeDelta;
                r.m_Pivot = sr.m_Pivot;
            }
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component copy = (Component)CreateInstance(c.GetType());
                go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in st.m_Children)
            {
                CopyNode(child.m_GameObject, t, map, pairs);
            }
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, Dictionary<object, object> closures, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map, closures, depth));
            }
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map, Dictionary<object, object> closures, int depth)
        {
            if (v == null)
            {
                return null;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string)
            {
                return v;
            }
            if (v is UnityEventBase ev)
            {
                UnityEventBase copy = (UnityEventBase)CreateInstance(t);
                CopyFields(ev, copy, map, closures, depth + 1);
                // Every delegate in m_Calls is carried over to the clone; in Unity only persistent
                // listeners are serialized, so listeners added at runtime with AddListener do not
                // reach a clone.
                copy.m_Calls = ev.m_Calls.Select(d => Retarget(d, map, closures)).ToList();
                return copy;
            }
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(CopyValue(a.GetValue(i), map, closures, depth), i);
                }
                return copy;
            }
            if (IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    copy.Add(CopyValue(item, map, closures, depth));
                }
                return copy;
            }
            if (depth < 7 && (IsSerializableClass(t) || t.IsValueType && t.Namespace != "UnityEngine"))
            {
                object copy = t.IsValueType ? v : CreateInstance(t);
                CopyFields(v, copy, map, closures, depth + 1);
                return copy;
            }
            return v;
        }

        // A listener on a copied component (or on a closure holding copied objects) moves to the copy.
        private static Delegate Retarget(Delegate d, Dictionary<Object, Object> map, Dictionary<object, object> closures)
        {
            Delegate[] parts = d.GetInvocationList();
            if (parts.Length > 1)
            {
                return Delegate.Combine(parts.Select(p => Retarget(p, map, closures)).ToArray());
            }
            object target = d.Target;
            object newTarget = target;
            if (target is Object o && map.TryGetValue(o, out Object mapped))
            {
                newTarget = mapped;
            }
            else if (target != null && IsClosure(target.GetType()))
            {
                newTarget = CopyClosure(target, map, closures);
            }
            return newTarget == target ? d : Delegate.CreateDelegate(d.GetType(), newTarget, d.Method);
        }

        private static bool IsClosure(Type t)
        {
            return t.Name.Contains("<>") || t.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false);
        }

        private static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static object CopyClosure(object closure, Dictionary<Object, Object> map, Dictionary<object, object> closures)
        {
            if (closures.TryGetValue(closure, out object done))
            {
                return done;
            }
            if (!ClosureRefers(closure, map, 0))
            {
                closures[closure] = closure;
                return closure;
            }
            object copy = s_MemberwiseClone.Invoke(closure, null);
            closures[closure] = copy;
            foreach (FieldInfo f in closure.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object v = f.GetValue(closure);
                if (v is Object o && map.TryGetValue(o, out Object mapped))
                {
                    f.SetValue(copy, mapped);
                }
                else if (v != null && !(v is Object) && IsClosure(v.GetType()))
                {
                    f.SetValue(copy, CopyClosure(v, map, closures));
                }
            }
            return copy;
        }

        private static bool ClosureRefers(object closure, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in closure.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object v = f.GetValue(closure);
                if (v is Object o ? map.ContainsKey(o) : v != null && depth < 5 && IsClosure(v.GetType()) && ClosureRefers(v, map, depth + 1))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
