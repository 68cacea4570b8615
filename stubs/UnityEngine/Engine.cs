// Stand-in for the Unity engine's native side: the scene's objects, their messages, destruction, scene loads and frames.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    // The objects of the scene, their messages, destruction, scene loads and the phases of a frame, driven by
    // Player.
    internal static class Engine
    {
        // Root objects of the scene (those kept with DontDestroyOnLoad too), in order.
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();

        // MonoBehaviours of scene objects, in creation order (destroyed ones are dropped at the end of a frame).
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();

        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

        private static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();

        private static readonly List<SceneRequest> s_SceneRequests = new List<SceneRequest>();

        [ThreadStatic]
        internal static GameObject s_Constructing;

        internal static volatile bool s_QuitRequested;

        // The thread that runs the frames; as in Unity, objects cannot be made on any other.
        internal static int s_MainThread;

        internal static string NameOnMainThread(string name)
        {
            // While s_MainThread is still 0, this stub lets any thread make objects; Unity checks
            // the thread from the start.
            if (s_MainThread != 0 && s_MainThread != System.Threading.Thread.CurrentThread.ManagedThreadId)
            {
                throw new InvalidOperationException("A GameObject can only be made on the main thread.");
            }
            return name;
        }

        internal static string s_CurrentScene;

        private sealed class PendingDestroy
        {
            public Object Target;

            public double Due;
        }

        private sealed class SceneRequest
        {
            public string Name;

            public AsyncOperation Operation;
        }

        internal static bool IsLive(GameObject go)
        {
            return !ReferenceEquals(go, null) && !go.m_Destroyed && !go.m_IsAsset && go.activeInHierarchy;
        }

        // List.Remove would use Unity's ==, under which every destroyed object equals every other.
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (ReferenceEquals(list[i], item))
                {
                    list.RemoveAt(i);
                    return;
                }
            }
        }

        internal static void LogException(Exception e, string where)
        {
            Debug.Print(e.GetType().Name + ": " + e.Message + " (in " + where + ")");
            Debug.PrintDetail(e.ToString());
        }

        // ---- components and messages

        // Creates a component on the object without sending any message.
        internal static Component CreateComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.m_Transform;
            }
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
            {
                Debug.Print("Cannot add a component of type " + type.Name + " to '" + go.m_Name + "': it is not a concrete component type.");
                return null;
            }
            Component component;
            GameObject previous = s_Constructing;
            s_Constructing = go;
            try
            {
                component = (Component)Activator.CreateInstance(type, true);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                LogException(e.InnerException ?? e, type.Name + " constructor");
                return null;
            }
            catch (MissingMethodException)
            {
                Debug.Print("Cannot add a component of type " + type.Name + ": it has no parameterless constructor.");
                return null;
            }
            finally
            {
                s_Constructing = previous;
            }
            component.m_GameObject = go;
            go.m_Components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && !go.m_IsAsset)
            {
                s_Behaviours.Add(behaviour);
            }
            return component;
        }

        // AddComponent: Awake and OnEnable at once when the object is active.
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (Object.IsNull(go))
            {
                throw new NullReferenceException("The object you want to add a component to has been destroyed.");
            }
            Component component = CreateComponent(go, type);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                AwakeAndEnable(behaviour);
            }
            return component;
        }

        private static void AwakeAndEnable(MonoBehaviour behaviour)
        {
            if (behaviour.m_Destroyed || !IsLive(behaviour.m_GameObject))
            {
                return;
            }
            if (!behaviour.m_Awoken)
            {
                behaviour.m_Awoken = true;
                Messages.Send(behaviour, "Awake");
            }
            if (behaviour.m_Destroyed || !IsLive(behaviour.m_GameObject))
            {
                return;
            }
            if (behaviour.m_Enabled && !behaviour.m_OnEnableCalled)
            {
                behaviour.m_OnEnableCalled = true;
                Messages.Send(behaviour, "OnEnable");
            }
        }

        private static void Disable(MonoBehaviour behaviour)
        {
            if (behaviour.m_OnEnableCalled)
            {
                behaviour.m_OnEnableCalled = false;
                Messages.Send(behaviour, "OnDisable");
            }
        }

        // The object has become active in the hierarchy: Awake (first time) and OnEnable, parents first.
        internal static void ActivateTree(GameObject go)
        {
            if (!IsLive(go))
            {
                return;
            }
            foreach (Component component in go.m_Components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    AwakeAndEnable(behaviour);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    ActivateTree(child.m_GameObject);
                }
            }
        }

        // The object is no longer active in the hierarchy: OnDisable, and its coroutines stop.
        internal static void DeactivateTree(GameObject go)
        {
            foreach (Component component in go.m_Components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    behaviour.StopAllCoroutines();
                    Disable(behaviour);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    DeactivateTree(child.m_GameObject);
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour behaviour)
        {
            if (behaviour.m_Destroyed || !behaviour.m_Awoken)
            {
                return;
            }
            if (behaviour.m_Enabled)
            {
                AwakeAndEnable(behaviour);
            }
            else
            {
                Disable(behaviour);
            }
        }

        // ---- destruction

        internal static void RequestDestroy(Object target, float delay)
        {
            if (Object.IsNull(target))
            {
                return;
            }
            GameObject go = target as GameObject;
            Component component = target as Component;
            if (go == null && component != null)
            {
                go = component.m_GameObject;
            }
            if (go != null && go.m_IsAsset)
            {
                Debug.Print("Destroying assets is not permitted to avoid data loss ('" + target.name + "').");
                return;
            }
            PendingDestroy pending = new PendingDestroy();
            pending.Target = target;
            pending.Due = delay > 0f ? Time.s_Time + delay : double.NegativeInfinity;
            s_Destroys.Add(pending);
        }

        internal static void DestroyNow(Object target)
        {
            if (Object.IsNull(target))
            {
                return;
            }
            GameObject go = target as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component component = target as Component;
            if (component != null)
            {
                DestroyComponent(component);
                return;
            }
            target.m_Destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (IsLive(go))
            {
                DeactivateTree(go);
            }
            CallOnDestroy(go);
            MarkDestroyed(go);
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null)
            {
                RemoveRef(parent.m_Children, go.m_Transform);
            }
            else
            {
                RemoveRef(s_Roots, go);
            }
        }

        private static void CallOnDestroy(GameObject go)
        {
            foreach (Component component in go.m_Components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.m_Awoken && !behaviour.m_Destroyed)
                {
                    behaviour.StopAllCoroutines();
                    Messages.Send(behaviour, "OnDestroy");
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                CallOnDestroy(child.m_GameObject);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component component in go.m_Components)
            {
                component.m_Destroyed = true;
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    behaviour.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                MarkDestroyed(child.m_GameObject);
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component is Transform)
            {
                Debug.Print("Can't destroy Transform component of '" + component.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                behaviour.StopAllCoroutines();
                Disable(behaviour);
                if (behaviour.m_Awoken && !behaviour.m_Destroyed)
                {
                    Messages.Send(behaviour, "OnDestroy");
                }
            }
            component.m_Destroyed = true;
            if (!ReferenceEquals(component.m_GameObject, null))
            {
                RemoveRef(component.m_GameObject.m_Components, component);
            }
        }

        // Destroy requests that are due: those without delay, and delayed ones whose time has come.
        private static void ProcessDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<PendingDestroy> due = new List<PendingDestroy>();
                for (int i = s_Destroys.Count - 1; i >= 0; i--)
                {
                    if (s_Destroys[i].Due <= Time.s_Time)
                    {
                        due.Insert(0, s_Destroys[i]);
                        s_Destroys.RemoveAt(i);
                    }
                }
                if (due.Count == 0)
                {
                    return;
                }
                foreach (PendingDestroy pending in due)
                {
                    DestroyNow(pending.Target);
                }
            }
        }

        // Destroys every scene object (kept ones too when all is true), with OnDisable and OnDestroy.
        internal static void DestroyScene(bool all)
        {
            foreach (GameObject root in s_Roots.ToArray())
            {
                if (all || !root.m_DontDestroy)
                {
                    DestroyNow(root);
                }
            }
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            Component component = target as Component;
            if (go == null && component != null)
            {
                go = component.m_GameObject;
            }
            if (Object.IsNull(go) || go.m_IsAsset)
            {
                return;
            }
            // Unity keeps root objects only. A description can only make a referenced object a child of
            // the component that refers to it, so a child is first moved to the root.
            if (go.m_Transform.m_Parent != null)
            {
                go.m_Transform.SetParent(null, true);
            }
            SetKeptOnLoad(go, true);
        }

        internal static void SetKeptOnLoad(GameObject go, bool keep)
        {
            go.m_DontDestroy = keep;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                SetKeptOnLoad(child.m_GameObject, keep);
            }
        }

        // ---- scenes

        internal static void RequestSceneLoad(string name, AsyncOperation operation)
        {
            SceneRequest request = new SceneRequest();
            request.Name = name;
            request.Operation = operation;
            lock (s_SceneRequests)
            {
                s_SceneRequests.Add(request);
            }
        }

        // A LoadScene happens at the end of the frame it was asked in (or at the start of the next frame when
        // asked between frames); a LoadSceneAsync in the frame after it was asked or allowed.
        private static void ProcessSceneLoads()
        {
            while (true)
            {
                SceneRequest next = null;
                lock (s_SceneRequests)
                {
                    foreach (SceneRequest request in s_SceneRequests)
                    {
                        AsyncOperation operation = request.Operation;
                        if (operation == null || (operation.allowSceneActivation && Time.s_FrameCount > operation.m_ReadyAfterFrame))
                        {
                            next = request;
                            break;
                        }
                    }
                    if (next == null)
                    {
                        return;
                    }
                    RemoveRef(s_SceneRequests, next);
                }
                LoadSceneNow(next.Name);
                if (next.Operation != null)
                {
                    next.Operation.m_IsDone = true;
                }
            }
        }

        internal static bool LoadSceneNow(string name)
        {
            // This stub reads scenes from text descriptions under dataPath/Scenes, not from built
            // scenes as Unity does; a missing file is logged and the current scene stays.
            string path = Application.dataPath + "/Scenes/" + name + ".txt";
            if (!File.Exists(path))
            {
                Debug.Print("Scene '" + name + "' couldn't be loaded: there is no scene description " + path + " (the current scene stays).");
                return false;
            }
            List<Description.Node> nodes = Description.Parse(path);
            DestroyScene(false);
            Description.Build(nodes, false, "scene " + name);
            s_CurrentScene = name;
            Debug.Print("Scene loaded: " + name);
            Player.RaiseSceneLoaded(name);
            return true;
        }

        // ---- the frame

        internal static void RunFrame()
        {
            // A frame in this stub has no rendering, OnGUI or end-of-frame phase, unlike Unity's
            // player loop, and coroutines step at most once a frame, only in the phase right after
            // Update.
            Time.BeginFrame();
            ProcessSceneLoads();
            StartPhase();
            FixedUpdatePhase();
            SendToStarted("Update");
            CoroutinePhase();
            SendToStarted("LateUpdate");
            ProcessDestroys();
            ProcessSceneLoads();
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        private static bool IsRunning(MonoBehaviour behaviour)
        {
            return !behaviour.m_Destroyed && behaviour.m_Enabled && IsLive(behaviour.m_GameObject);
        }

        // Start before the first Update of every enabled behaviour of an active object.
        private static void StartPhase()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
                {
                    if (behaviour.m_Awoken && !behaviour.m_Started && IsRunning(behaviour))
                    {
                        behaviour.m_Started = true;
                        any = true;
                        Messages.Send(behaviour, "Start");
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        private static void FixedUpdatePhase()
        {
            while (Time.s_FixedTime + Time.FixedDeltaTime <= Time.s_Time)
            {
                Time.s_FixedTime += Time.FixedDeltaTime;
                Time.s_InFixedUpdate = true;
                try
                {
                    SendToStarted("FixedUpdate");
                }
                finally
                {
                    Time.s_InFixedUpdate = false;
                }
            }
        }

        private static void SendToStarted(string message)
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (behaviour.m_Started && IsRunning(behaviour))
                {
                    Messages.Send(behaviour, message);
                }
            }
        }

        private static void CoroutinePhase()
        {
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (coroutine.m_Done || coroutine.m_LastStepFrame == Time.s_FrameCount)
                {
                    continue;
                }
                if (coroutine.m_Owner.m_Destroyed || !IsLive(coroutine.m_Owner.m_GameObject))
                {
                    coroutine.Stop();
                    continue;
                }
                if (coroutine.Ready())
                {
                    coroutine.Step();
                }
            }
        }

        // OnApplicationQuit to every live behaviour, then everything is destroyed.
        internal static void Quit()
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (!behaviour.m_Destroyed && behaviour.m_Awoken && IsLive(behaviour.m_GameObject))
                {
                    Messages.Send(behaviour, "OnApplicationQuit");
                }
            }
            DestroyScene(true);
            s_QuitRequested = true;
        }

        internal static void Reset()
        {
            DestroyScene(true);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Destroys.Clear();
            lock (s_SceneRequests)
            {
                s_SceneRequests.Clear();
            }
            Resources.ClearCache();
            EventSystem.ResetCurrent();
            PlayerPrefs.ResetCache();
            Time.Reset();
            s_CurrentScene = null;
            s_QuitRequested = false;
            s_MainThread = 0;
        }
    }
}
