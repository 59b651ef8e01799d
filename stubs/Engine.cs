// Stand-in for the Unity player loop, which the engine runs and which is not to be had here. The
// start (example/) and the tests register a builder for each scene and run frames through it.
// One frame: a scene load asked for in the frame before; actions the ad and store stand-ins put off
// to this frame; pointer events; Start; Update; coroutines; end of frame (WaitForEndOfFrame, then
// destroys).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>What builds each scene, by name: the objects an editor's scene file would hold.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static int frame;

        /// <summary>Every GameObject alive, in the order it was made.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<Object> destroying = new List<Object>();
        internal static string sceneToLoad;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        static bool building;
        static GameObject pointed;
        static bool wasHeld;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float resumeAt;
            public bool endOfFrame;
        }

        public static void Frame()
        {
            frame++;
            if (sceneToLoad != null) LoadScene();
            foreach (KeyValuePair<int, Action> action in later.Where(a => a.Key < frame).ToList())
            {
                later.Remove(action);
                action.Value();
            }
            Pointer();
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && Runs(b)) Send(b, "Update");
            }
            foreach (Routine r in routines.ToList())
            {
                if (routines.Contains(r) && !r.endOfFrame && r.frame < frame && Time.time + 1e-4f >= r.resumeAt) Step(r);
            }
            foreach (Routine r in routines.ToList())
            {
                if (routines.Contains(r) && r.endOfFrame) Step(r);
            }
            foreach (Object o in destroying.ToList()) DestroyNow(o);
            destroying.Clear();
            Input.pressed = KeyCode.None;
        }

        /// <summary>Runs an action on the next frame, as the ad and store services answer.</summary>
        internal static void Later(Action action)
        {
            later.Add(new KeyValuePair<int, Action>(frame, action));
        }

        static void LoadScene()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject go in objects.ToList())
            {
                if (go.transform.parent == null && !kept.Contains(go)) DestroyNow(go);
            }
            int first = objects.Count;
            building = true;
            // A name with no registered builder throws KeyNotFoundException here, while Unity logs
            // an error that the scene could not be loaded.
            scenes[name]();
            building = false;
            foreach (GameObject go in objects.Skip(first).ToList())
            {
                if (go.transform.parent == null && go.activeSelf) Activate(go);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Runs(Behaviour b)
        {
            return b && b.enabled && b.gameObject.activeInHierarchy;
        }

        /// <summary>Calls a message method by name, private or inherited too; an exception is logged as the engine does.</summary>
        static void Send(Component c, string message)
        {
            string key = c.GetType().FullName + "." + message;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                for (Type t = c.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            try
            {
                method?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                // Unity logs an exception as an error with its stack trace through
                // Debug.LogException; here it prints as one plain line.
                Debug.Log("Exception: " + e.InnerException);
            }
        }

        static void SendAll(GameObject go, string message)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                if (Runs(b)) Send(b, message);
            }
        }

        /// <summary>The collider under the pointer with the smallest z gets OnMouseDown and OnMouseOver; the one left gets OnMouseExit.</summary>
        static void Pointer()
        {
            Vector3 world = (Input.mousePosition - new Vector3(Screen.width / 2f, Screen.height / 2f)) * (Camera.main.orthographicSize * 2 / Screen.height);
            GameObject hit = null;
            foreach (GameObject go in objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
                {
                    if (box.enabled && box.Contains(world) && (hit == null || go.transform.position.z < hit.transform.position.z)) hit = go;
                }
            }
            bool down = Input.mouseHeld && !wasHeld;
            wasHeld = Input.mouseHeld;
            // Only OnMouseExit, OnMouseDown and OnMouseOver are sent here; Unity also sends
            // OnMouseEnter, OnMouseDrag, OnMouseUp and OnMouseUpAsButton, so handlers for those
            // never run in this stub.
            if (pointed && pointed != hit) SendAll(pointed, "OnMouseExit");
            pointed = hit;
            if (hit == null) return;
            if (down) SendAll(hit, "OnMouseDown");
            SendAll(hit, "OnMouseOver");
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            if (c is MonoBehaviour b && !building && go.activeInHierarchy) Enable(b);
            return c;
        }

        /// <summary>Awake once, then OnEnable, for every behaviour that has just become active in the hierarchy.</summary>
        internal static void Activate(GameObject go)
        {
            if (building) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Enable(b);
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf) Activate(child.gameObject);
            }
        }

        static void Enable(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled) Send(b, "OnEnable");
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Step(new Routine { owner = owner, body = body });
        }

        static void Step(Routine r)
        {
            routines.Remove(r);
            try
            {
                if (!r.body.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.Log("Exception: " + e);
                return;
            }
            if (!r.owner || !r.owner.gameObject.activeInHierarchy) return;
            object wait = r.body.Current;
            r.frame = frame;
            r.endOfFrame = wait is WaitForEndOfFrame;
            r.resumeAt = Time.time + (wait is WaitForSeconds seconds ? seconds.seconds : 0);
            routines.Add(r);
        }

        /// <summary>Coroutines end when their object goes inactive or is destroyed.</summary>
        internal static void StopCoroutines()
        {
            routines.RemoveAll(r => !r.owner || !r.owner.gameObject.activeInHierarchy);
        }

        static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                // Destroyed components are only flagged: neither OnDisable nor OnDestroy is sent,
                // while Unity sends them to behaviours that were active.
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
                objects.Remove(go);
                kept.Remove(go);
                go.transform.parent = null;
            }
            else
            {
                Component c = (Component)o;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            routines.RemoveAll(r => !r.owner);
        }

        /// <summary>
        /// Copies a GameObject with its children and components. Each component's fields are copied,
        /// and a reference into the copied tree, a button's listeners too, points at the copy's counterpart.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position = null, Quaternion? rotation = null)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from)
                {
                    for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            // Every instance field not marked NonSerialized or readonly is copied,
                            // private ones too, while Unity's Instantiate copies only serialized
                            // fields; a list or other value that is not an Object or UnityEvent is
                            // shared with the original rather than copied.
                            if ((f.Attributes & (FieldAttributes.NotSerialized | FieldAttributes.InitOnly)) == 0) f.SetValue(pair.Value, Remap(f.GetValue(from), map));
                        }
                    }
                }
            }
            copy.transform.parent = parent;
            if (position != null)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            if (copy.activeInHierarchy) Activate(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.activeSelf = original.activeSelf;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object copy;
            if (value is Object o && map.TryGetValue(o, out copy)) return copy;
            if (value is UnityEvent e) return e.Remapped(map);
            return value;
        }
    }
}
