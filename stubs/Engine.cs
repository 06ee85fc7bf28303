// Stand-in for the Unity engine (no registry serves it): objects, hierarchy, coroutines and the player loop that the host steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public virtual string name { get; set; }
    /// <summary>
    /// Removal here is immediate, unlike Unity, which delays Destroy until after the current Update
    /// loop.
    /// </summary>
    public static void Destroy(GameObject obj) => obj.Remove(true);

    public static T Instantiate<T>(T original, Transform parent) where T : Object
    {
        var source = original as GameObject ?? (original as Component).gameObject;
        var copy = source.Clone(parent);
        copy.name = source.name + "(Clone)";
        return original is GameObject ? copy as T : copy.components.First(original.GetType().IsInstanceOfType) as T;
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
    {
        var copy = Instantiate(original, parent);
        var transform = (copy as GameObject)?.transform ?? (copy as Component).transform;
        (transform.position, transform.rotation) = (position, rotation);
        return copy;
    }
}

public class GameObject : Object
{
    internal static List<GameObject> all = new();
    internal List<Component> components = new();
    internal bool destroyed;
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<RectTransform>();
        all.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    /// <summary>
    /// Only the flag changes and no OnEnable or OnDisable is sent, unlike Unity.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject Find(string name) => all.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    /// <summary>
    /// A method the component lacks is skipped silently, whereas Unity's SendMessage logs an error
    /// when no component receives it.
    /// </summary>
    public void SendMessage(string methodName, object value = null) => components.OfType<MonoBehaviour>().ToList().ForEach(b => PlayerLoop.Call(b, methodName, value));

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    internal GameObject Clone(Transform parent)
    {
        var copy = (GameObject)MemberwiseClone();
        copy.components = components.Select(c => c.CloneFor(copy)).ToList();
        copy.transform.children = new();
        copy.transform.Attach(parent);
        all.Add(copy);
        transform.children.ForEach(c => c.gameObject.Clone(copy.transform));
        return copy;
    }

    internal void Remove(bool root)
    {
        if (root)
        {
            transform.parent?.children.Remove(transform);
        }
        destroyed = true;
        all.Remove(this);
        transform.children.ForEach(c => c.gameObject.Remove(false));
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component CloneFor(GameObject owner)
    {
        var copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

public class Transform : Component, IEnumerable
{
    internal List<Transform> children = new();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Transform parent { get; private set; }
    public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    public void Translate(Vector3 translation) => position += TransformDirection(translation);
    public IEnumerator GetEnumerator() => children.GetEnumerator();

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.TransformPoint(localPosition);
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public void RotateAround(Vector3 point, Vector3 axis, float angle)
    {
        var turn = Quaternion.AngleAxis(angle, axis);
        (position, rotation) = (point + turn * (position - point), turn * rotation);
    }

    public void SetParent(Transform newParent)
    {
        var (worldPosition, worldRotation) = (position, rotation);
        parent?.children.Remove(this);
        Attach(newParent);
        (position, rotation) = (worldPosition, worldRotation);
    }

    internal void Attach(Transform newParent)
    {
        parent = newParent;
        newParent?.children.Add(this);
    }
}

public class RectTransform : Transform { }

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal float resumeTime;

    internal bool Advance()
    {
        if (!PlayerLoop.Run(routine.MoveNext))
        {
            return false;
        }
        resumeTime = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
        return true;
    }
}

public class MonoBehaviour : Component
{
    public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)PlayerLoop.Method(GetType(), methodName).Invoke(this, null));
    public void StopAllCoroutines() => PlayerLoop.routines.RemoveAll(c => c.owner == this);
    public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add((this, methodName, Time.time + time));

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var coroutine = new Coroutine { owner = this, routine = routine };
        PlayerLoop.routines.Add(coroutine);
        if (!coroutine.Advance())
        {
            PlayerLoop.routines.Remove(coroutine);
        }
        return coroutine;
    }
}

public static class Time
{
    /// <summary>
    /// The step is a fixed, writable 1/60 of a second, unlike Unity, where deltaTime is read-only
    /// and changes from frame to frame.
    /// </summary>
    public static float deltaTime = 1 / 60f, time;
}

public static class PlayerLoop
{
    internal static List<Coroutine> routines = new();
    internal static List<(MonoBehaviour owner, string method, float time)> invokes = new();
    internal static HashSet<MonoBehaviour> started = new();
    static Dictionary<(Type, string), MethodInfo> methods = new();

    internal static MethodInfo Method(Type type, string name) =>
        methods.TryGetValue((type, name), out var method) ? method : methods[(type, name)] = type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

    internal static void Call(MonoBehaviour behaviour, string name, object value = null)
    {
        var method = Method(behaviour.GetType(), name);
        Run(() => { method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value }); return true; });
    }

    // What a script throws is logged, as the engine does, and the loop goes on.
    internal static bool Run(Func<bool> step)
    {
        try
        {
            return step();
        }
        catch (Exception e)
        {
            Debug.Log(e.InnerException ?? e);
            return false;
        }
    }

    public static void Step()
    {
        Time.time += Time.deltaTime;
        var live = GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        foreach (var behaviour in live.Where(b => b.gameObject.activeInHierarchy && started.Add(b)))
        {
            Call(behaviour, "Start");
        }
        Physics.Triggers();
        foreach (var behaviour in live.Where(b => b.gameObject.activeInHierarchy))
        {
            Call(behaviour, "Update");
        }
        foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
        {
            invokes.Remove(due);
            if (!due.owner.gameObject.destroyed)
            {
                Call(due.owner, due.method);
            }
        }
        routines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
        foreach (var coroutine in routines.ToList())
        {
            if (routines.Contains(coroutine) && coroutine.resumeTime < Time.time && !coroutine.Advance())
            {
                routines.Remove(coroutine);
            }
        }
        Input.EndFrame();
    }
}
