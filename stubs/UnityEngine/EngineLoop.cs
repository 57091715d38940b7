// Plain stand-in for the Unity engine: the player loop. Its own API is RunFrame (one frame of a
// given length), RegisterScene (the builders SceneManager.LoadScene runs) and the host's inputs
// (PressKey, RaiseApplicationPause, RaiseApplicationQuit, QuitRequested, Reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoot;
        internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal object mWaitFor;
        internal int miResumeFrame;
        internal float mfResumeTime;
        internal bool mbEndOfFrame;
        internal bool mbDone;
    }

    public static class EngineLoop
    {
        static readonly List<GameObject> sObjects = new List<GameObject>();
        static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time)> sInvokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float time)> sToDestroy = new List<(Object, float)>();
        static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
        static List<MonoBehaviour> sLoadingQueue;
        static string sPendingScene;
        static float sFixedAccumulator;
        internal static int sFrame;
        static bool sInFrame, sInEndOfFrame;
        internal static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> sKeysPressed = new HashSet<KeyCode>();

        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string sceneName, Action builder)
        {
            sScenes[sceneName] = builder;
        }

        public static void PressKey(KeyCode key)
        {
            sKeysPressed.Add(key);
        }

        public static IEnumerable<GameObject> AllGameObjects()
        {
            return sObjects.Where(go => !go.mbDestroyed).ToList();
        }

        public static void RaiseApplicationPause(bool pause)
        {
            Broadcast("OnApplicationPause", new object[] { pause });
        }

        public static void RaiseApplicationQuit()
        {
            Broadcast("OnApplicationQuit", null);
        }

        /// <summary>Destroys every object and forgets all pending work (tests start from here).</summary>
        public static void Reset()
        {
            foreach (GameObject go in sObjects.Where(g => g.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            sObjects.Clear();
            sCoroutines.Clear();
            sInvokes.Clear();
            sToDestroy.Clear();
            sKeysDown.Clear();
            sKeysPressed.Clear();
            sPendingScene = null;
            QuitRequested = false;
        }

        public static void RunFrame(float deltaTime)
        {
            sFrame++;
            sInFrame = true;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            sKeysDown.Clear();
            sKeysDown.UnionWith(sKeysPressed);
            sKeysPressed.Clear();

            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.mbAwoken && !b.mbStarted && Alive(b))
                {
                    b.mbStarted = true;
                    Send(b, "Start", null);
                }
            }

            sFixedAccumulator += deltaTime;
            // Each whole Time.fixedDeltaTime in the accumulator gives one FixedUpdate, and there
            // is no upper bound: a 1 s frame with a 0.02 s step runs 50 of them. Unity caps this
            // catch-up at Time.maximumDeltaTime.
            while (sFixedAccumulator >= Time.fixedDeltaTime)
            {
                sFixedAccumulator -= Time.fixedDeltaTime;
                SendToStarted("FixedUpdate");
            }
            SendToStarted("Update");
            RunCoroutines(false);
            foreach (var inv in sInvokes.Where(i => i.time <= Time.time).ToList())
            {
                sInvokes.Remove(inv);
                if (!inv.owner.mbDestroyed)
                {
                    Send(inv.owner, inv.method, null);
                }
            }
            SendToStarted("LateUpdate");
            sInEndOfFrame = true;
            RunCoroutines(true);
            sInEndOfFrame = false;

            // Due destructions run only here, after LateUpdate and after the end-of-frame
            // coroutines, so such a coroutine still sees an object destroyed with no delay this
            // frame. In Unity that object is already gone by then, because destruction happens
            // before rendering and WaitForEndOfFrame resumes after it.
            foreach (var d in sToDestroy.Where(d => d.time <= Time.time).ToList())
            {
                sToDestroy.Remove(d);
                DestroyNow(d.obj);
            }
            if (sPendingScene != null)
            {
                string scene = sPendingScene;
                sPendingScene = null;
                LoadSceneNow(scene);
            }
            sKeysDown.Clear();
            sInFrame = false;
        }

        internal static void LoadScene(string sceneName)
        {
            if (!sScenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not registered");
                return;
            }
            sPendingScene = sceneName;
        }

        static void LoadSceneNow(string sceneName)
        {
            foreach (GameObject go in sObjects.Where(g => g.transform.parent == null && !g.mbDontDestroyOnLoad && !g.mbDestroyed).ToList())
            {
                DestroyNow(go);
            }
            // Like a scene file: every object of the scene exists before any of them is awoken.
            sLoadingQueue = new List<MonoBehaviour>();
            try
            {
                sScenes[sceneName]();
            }
            finally
            {
                List<MonoBehaviour> queued = sLoadingQueue;
                sLoadingQueue = null;
                foreach (MonoBehaviour b in queued)
                {
                    if (Alive(b) && !b.mbAwoken && b.gameObject.activeInHierarchy)
                    {
                        Awaken(b);
                    }
                }
            }
        }

        internal static void Register(GameObject go)
        {
            sObjects.Add(go);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in sObjects)
            {
                if (!go.mbDestroyed && go.activeInHierarchy)
                {
                    foreach (Component c in go.mComponents)
                    {
                        if (c is MonoBehaviour b && b.enabled && !b.mbDestroyed)
                        {
                            list.Add(b);
                        }
                    }
                }
            }
            return list;
        }

        static bool Alive(MonoBehaviour b)
        {
            return !b.mbDestroyed && !b.gameObject.mbDestroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void SendToStarted(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.mbStarted && Alive(b))
                {
                    Send(b, message, null);
                }
            }
        }

        static void Broadcast(string message, object[] args)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                Send(b, message, args);
            }
        }

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (!sMethods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                }
                sMethods[(type, name)] = found;
            }
            return found;
        }

        internal static void Send(MonoBehaviour b, string message, object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), message, args == null ? 0 : args.Length);
            if (m == null)
            {
                return;
            }
            try
            {
                object ret = m.Invoke(b, args);
                if (ret is IEnumerator routine)
                {
                    StartCoroutine(b, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (sLoadingQueue != null)
                {
                    sLoadingQueue.Add(b);
                }
                else if (c.gameObject.activeInHierarchy)
                {
                    Awaken(b);
                }
            }
        }

        static void Awaken(MonoBehaviour b)
        {
            b.mbAwoken = true;
            Send(b, "Awake", null);
            if (Alive(b))
            {
                Send(b, "OnEnable", null);
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            bool wasActive = go.activeInHierarchy;
            go.mbActiveSelf = value;
            OnActiveChanged(go, wasActive);
        }

        internal static void OnActiveChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (wasActive == isActive)
            {
                return;
            }
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (isActive && b.gameObject.activeInHierarchy)
                {
                    if (!b.mbAwoken)
                    {
                        if (sLoadingQueue == null)
                        {
                            Awaken(b);
                        }
                    }
                    else
                    {
                        Send(b, "OnEnable", null);
                    }
                }
                else if (!isActive && b.mbAwoken)
                {
                    // Deactivation stops the coroutines of every script below it, as in Unity.
                    StopCoroutines(b, null, null);
                    Send(b, "OnDisable", null);
                }
            }
        }

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner.mbDestroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { mOwner = owner, mRoot = routine };
            c.mStack.Push(routine);
            sCoroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine)
        {
            foreach (Coroutine c in sCoroutines.ToList())
            {
                if (c.mOwner == (object)owner && (routine == null || c.mRoot == routine) && (coroutine == null || c == (object)coroutine))
                {
                    c.mbDone = true;
                    sCoroutines.Remove(c);
                }
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.mbDone || c.mbEndOfFrame != endOfFrame || sFrame < c.miResumeFrame)
            {
                return false;
            }
            switch (c.mWaitFor)
            {
                case WaitForSeconds w:
                    return Time.time >= c.mfResumeTime;
                case WWW www:
                    return www.isDone;
                case Coroutine inner:
                    return inner.mbDone;
                // Any other yielded value (null, WaitForFixedUpdate, an AsyncOperation and so on)
                // is ready as soon as its resume frame comes, which is one frame on for all but
                // WaitForEndOfFrame. Unity instead resumes after WaitForFixedUpdate only after a
                // FixedUpdate step, and holds on an AsyncOperation until it is done.
                default:
                    return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in sCoroutines.ToList())
            {
                if (Ready(c, endOfFrame))
                {
                    Step(c);
                }
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.mbDone)
            {
                IEnumerator top = c.mStack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    moved = false;
                    c.mStack.Clear();
                }
                if (c.mbDone)
                {
                    return;
                }
                if (!moved)
                {
                    if (c.mStack.Count > 0)
                    {
                        c.mStack.Pop();
                    }
                    if (c.mStack.Count == 0)
                    {
                        c.mbDone = true;
                        sCoroutines.Remove(c);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.mStack.Push(nested);
                    continue;
                }
                c.mWaitFor = current;
                c.mbEndOfFrame = current is WaitForEndOfFrame;
                c.miResumeFrame = c.mbEndOfFrame && sInFrame && !sInEndOfFrame ? sFrame : sFrame + 1;
                if (current is WaitForSeconds w)
                {
                    c.mfResumeTime = Time.time + w.mfSeconds;
                }
                return;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            sInvokes.Add((owner, method, Time.time + delay));
        }

        internal static void CancelInvoke(MonoBehaviour owner)
        {
            sInvokes.RemoveAll(i => i.owner == (object)owner);
        }

        #endregion

        #region Destroy and Instantiate

        internal static void Destroy(Object obj, float delay)
        {
            if (!ReferenceEquals(obj, null) && !obj.mbDestroyed)
            {
                sToDestroy.Add((obj, Time.time + delay));
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.mbDestroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.mChildren.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.mComponents.ToList())
                {
                    DestroyComponent(c);
                }
                go.transform.mParent?.mChildren.Remove(go.transform);
                go.mbDestroyed = true;
                sObjects.Remove(go);
            }
            else if (obj is Component comp)
            {
                // A Transform is removed here like any other component, whereas Unity refuses to
                // destroy a Transform and logs an error instead.
                DestroyComponent(comp);
                comp.gameObject.mComponents.Remove(comp);
            }
            else
            {
                obj.mbDestroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b && b.mbAwoken && !b.mbDestroyed)
            {
                if (b.gameObject.activeInHierarchy)
                {
                    Send(b, "OnDisable", null);
                }
                Send(b, "OnDestroy", null);
                StopCoroutines(b, null, null);
                CancelInvoke(b);
            }
            c.mbDestroyed = true;
        }

        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<MonoBehaviour> toWake = new List<MonoBehaviour>();
            List<MonoBehaviour> saved = sLoadingQueue;
            sLoadingQueue = toWake;
            GameObject root = CloneTree(source, null, map);
            sLoadingQueue = saved;
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            root.name = source.name + "(Clone)";
            foreach (MonoBehaviour b in toWake)
            {
                if (sLoadingQueue != null)
                {
                    sLoadingQueue.Add(b);
                }
                else if (Alive(b) && !b.mbAwoken)
                {
                    Awaken(b);
                }
            }
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.mbActiveSelf = source.mbActiveSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.mParent = parent;
                parent.mChildren.Add(copy.transform);
            }
            foreach (Component c in source.mComponents)
            {
                if (c is Transform || c.mbDestroyed)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.mGameObject = copy;
                copy.mComponents.Add(cc);
                map[c] = cc;
                if (cc is MonoBehaviour b)
                {
                    sLoadingQueue.Add(b);
                }
            }
            foreach (Transform child in source.transform.mChildren)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
                    {
                        continue;
                    }
                    yield return f;
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _:
                // A delegate is handed to the copy by reference. Unity does not serialize delegate
                // fields, so there an instantiated copy keeps the value its own field initializer
                // gives.
                case Delegate _:
                    return value;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        newList.Add(CopyValue(item, map));
                    }
                    return newList;
            }
            Type type = value.GetType();
            if (!type.IsValueType && type.IsSerializable)
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map);
                return copy;
            }
            // An object of a class not marked [Serializable] is shared by reference with the copy
            // here. Unity does not serialize such a field, so there the copy's field keeps its own
            // initial value.
            return value;
        }

        #endregion
    }
}
