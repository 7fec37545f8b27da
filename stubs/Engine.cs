// A plain stand-in for the Unity engine: objects, components, frames, timers, input and what the host in
// example/ needs to run them, only as far as the game's scripts and the host call them. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;
    internal bool gone => destroyed || this is Component c && c.gameObject.destroyed;

    // Copies a GameObject with its components, their fields copied and nothing started.
    public static Object Instantiate(Object original)
    {
        var source = (GameObject)original;
        var copy = new GameObject(source.name) { tag = source.tag };
        copy.components.Clear();
        foreach (var c in source.components)
        {
            var clone = (Component)c.MemberwiseClone();
            clone.gameObject = copy;
            if (clone is MonoBehaviour m) m.started = false;
            copy.components.Add(clone);
        }
        return copy;
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        var copy = (GameObject)Instantiate(original);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    // Gone at the end of this frame, or after that much game time.
    public static void Destroy(Object obj, float t = 0) => Engine.After(t, obj, () => {
        obj.destroyed = true;
        if (obj is Component c) c.gameObject.components.Remove(c);
        else Engine.objects.Remove((GameObject)obj);
    });
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public bool activeSelf = true;
    internal List<Component> components = new();

    // Joins the loaded scene.
    public GameObject(string name = "GameObject")
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string t) => tag == t;
    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }
    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    public static GameObject FindGameObjectWithTag(string t) => FindGameObjectsWithTag(t).FirstOrDefault();
    public static GameObject[] FindGameObjectsWithTag(string t) =>
        Engine.objects.Where(o => o.activeSelf && o.tag == t).ToArray();

    // Calls the method of that name and arity on every script of the object, private ones too.
    public void SendMessage(string method, params object[] args)
    {
        foreach (var m in components.OfType<MonoBehaviour>().ToList()) Engine.Call(m, method, args);
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    // The object itself, then its children.
    public T GetComponentInChildren<T>() where T : Component => GetComponent<T>() ??
        Engine.objects.Where(o => o.transform.parent == transform)
            .Select(o => o.transform.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void Invoke(string method, float time) => Engine.After(time, this, () => Engine.Call(this, method), method);
    public void CancelInvoke(string method) => Engine.timers.RemoveAll(t => t.owner == this && t.name == method);
    public void StartCoroutine(string method) => Engine.Step(this, (IEnumerator)Engine.Call(this, method));
}

// World position and rotation only.
public class Transform : Component
{
    public Vector3 position;
    public Transform parent;
    Quaternion stored = Quaternion.Euler(0, 0, 0);

    public Quaternion rotation { get => stored; set => stored = value.normalized; }
    public void Translate(Vector3 v) => position = position + v;
    public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
    public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
    public void SetParent(Transform p) => parent = p;
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Time
{
    public static float time, deltaTime, timeScale = 1;
}

public enum KeyCode { Escape }
public enum TouchPhase { Began, Moved, Stationary, Ended }
public struct Touch { public TouchPhase phase; }

// Set by the host: the pointer in screen pixels, the touches and the key pressed this frame.
public static class Input
{
    public static Vector3 mousePosition;
    public static Touch[] touches = [];
    public static KeyCode? keyDown;
    public static int touchCount => touches.Length;
    public static Touch GetTouch(int i) => touches[i];
    public static bool GetKeyDown(KeyCode key) => keyDown == key;
}

public static class Resources
{
    public static Object Load(string path) => Engine.prefabs[path];
}

public static class Application
{
    public static void Quit() => Engine.quit = true;
}

// What the host needs: scenes in build order, prefabs, objects by name, and frames.
public static class Engine
{
    public static List<GameObject> objects = new();
    public static List<(string name, Action build)> scenes = new();
    public static Dictionary<string, Object> prefabs = new();
    public static bool quit;
    internal static List<(float time, Object owner, Action act, string name)> timers = new();

    public static GameObject Find(string name) => objects.LastOrDefault(o => o.name == name);

    internal static void After(float t, Object owner, Action act, string name = null) => timers.Add((Time.time + t, owner, act, name));

    internal static object Call(MonoBehaviour m, string method, params object[] args)
    {
        var f = m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
            args.Select(a => a.GetType()).ToArray());
        return m.gone || f == null ? null : f.Invoke(m, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    // Runs a coroutine to its next yield: WaitForSeconds in game time, anything else next frame.
    internal static void Step(MonoBehaviour m, IEnumerator e)
    {
        if (!m.gone && e.MoveNext()) After((e.Current as WaitForSeconds)?.seconds ?? 0, m, () => Step(m, e));
    }

    // One frame: bodies move, then Start, Update and OnGUI, then what has come due.
    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds * Time.timeScale;
        Time.time += Time.deltaTime;
        var live = objects.Where(o => o.activeSelf).ToList();
        foreach (var rb in live.Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null && !r.isKinematic))
            rb.Step(Time.deltaTime);
        var scripts = live.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        foreach (var m in scripts.Where(m => !m.started))
        {
            m.started = true;
            Call(m, "Start");
        }
        foreach (var m in scripts) Call(m, "Update");
        foreach (var m in scripts) Call(m, "OnGUI");
        var due = timers.Where(t => t.time <= Time.time).ToList();
        timers.RemoveAll(due.Contains);
        foreach (var t in due.Where(t => !t.owner.gone)) t.act();
    }
}
