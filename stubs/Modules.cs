// Stand-in for the Unity engine's math, physics, camera, input, audio, animation, prefs and application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 forward => new(0, 0, 1);
    public static Vector3 back => new(0, 0, -1);
    /// <summary>
    /// Any index other than 0 or 1 gives z, unlike Unity, which throws for an index outside 0 to 2.
    /// </summary>
    public float this[int i] => i == 0 ? x : i == 1 ? y : z;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);
    public static Quaternion identity => new(0, 0, 0, 1);
    public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        float half = angle * MathF.PI / 360, sin = MathF.Sin(half);
        return new(axis.x * sin, axis.y * sin, axis.z * sin, MathF.Cos(half));
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
        t = Math.Clamp(t, 0, 1);
        float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = dot < 0 ? -1 : 1;
        float angle = MathF.Acos(Math.Min(dot * sign, 1)), sin = MathF.Sin(angle);
        float wa = MathF.Sin((1 - t) * angle) / sin, wb = sign * MathF.Sin(t * angle) / sin;
        return sin < 1e-5f ? b : new(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x, a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var turned = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
        return new(turned.x, turned.y, turned.z);
    }
}

public static class Mathf
{
    public const float Rad2Deg = 180 / MathF.PI;
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
}

public static class Random
{
    static System.Random random = new();
    public static int Range(int min, int max) => random.Next(min, max);
    /// <summary>
    /// The maximum is never returned here, whereas Unity's float Range can return it.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public class Collider : Component
{
    public Vector3 size;
    public bool isTrigger;

    internal float Outside(Vector3 point, int axis, float margin = 0) => Math.Max(0, Math.Abs(point[axis] - transform.position[axis]) - size[axis] / 2 - margin);

    // The rays here all come from ScreenPointToRay, along +z: the box is entered at its near face.
    internal float Enter(Ray ray) => Outside(ray.origin, 0) + Outside(ray.origin, 1) == 0 ? transform.position.z - size.z / 2 - ray.origin.z : float.PositiveInfinity;
}

public struct Ray
{
    public Vector3 origin, direction;
}

public struct RaycastHit
{
    public Vector3 point;
    public Transform transform;
}

public static class Physics
{
    internal static HashSet<(Collider, Collider)> touching = new();
    static List<Collider> Active => GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();

    public static Collider[] OverlapSphere(Vector3 position, float radius) =>
        Active.Where(c => Enumerable.Range(0, 3).Sum(i => c.Outside(position, i) * c.Outside(position, i)) <= radius * radius).ToArray();

    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
    {
        var nearest = Active.Select(c => (collider: c, distance: c.Enter(ray))).Where(h => h.distance <= maxDistance).OrderBy(h => h.distance).FirstOrDefault();
        hit = new RaycastHit { point = ray.origin + ray.direction * nearest.distance, transform = nearest.collider?.transform };
        return nearest.collider != null;
    }

    /// <summary>
    /// Only OnTriggerStay and OnTriggerExit are sent, with no OnTriggerEnter, and no Rigidbody is
    /// needed, unlike Unity.
    /// </summary>
    internal static void Triggers()
    {
        var colliders = Active;
        var now = new HashSet<(Collider, Collider)>();
        foreach (var a in colliders.Where(c => c.isTrigger))
        {
            now.UnionWith(colliders.Where(b => b != a && !now.Contains((b, a)) && Enumerable.Range(0, 3).All(i => b.Outside(a.transform.position, i, a.size[i] / 2) == 0)).Select(b => (a, b)));
        }
        Send(now, "OnTriggerStay");
        Send(touching.Except(now), "OnTriggerExit");
        touching = now;
    }

    static void Send(IEnumerable<(Collider, Collider)> pairs, string message)
    {
        foreach (var (a, b) in pairs)
        {
            a.gameObject.SendMessage(message, b);
            b.gameObject.SendMessage(message, a);
        }
    }
}

public class Camera : Component
{
    public static Camera main => GameObject.all.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera>();
    /// <summary>
    /// The ray ignores projection and screen size, unlike Unity: it starts at the camera plus the
    /// screen point and points along +z.
    /// </summary>
    public Ray ScreenPointToRay(Vector3 position) => new() { origin = transform.position + new Vector3(position.x, position.y), direction = Vector3.forward };
}

public static class RectTransformUtility
{
    public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
    {
        localPoint = Quaternion.Inverse(rect.rotation) * (cam.ScreenPointToRay(screenPoint).origin - rect.position);
        return true;
    }
}

public enum KeyCode { R }

public static class Input
{
    public static Vector3 mousePosition;
    public static float scroll;
    public static bool[] buttons = new bool[3], buttonsUp = new bool[3];
    public static HashSet<KeyCode> keysDown = new();
    public static bool GetMouseButton(int button) => buttons[button];
    public static bool GetMouseButtonUp(int button) => buttonsUp[button];
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    /// <summary>
    /// An unknown axis name gives 0 here, whereas Unity throws an ArgumentException for it.
    /// </summary>
    public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0;

    internal static void EndFrame()
    {
        (buttonsUp, scroll) = (new bool[3], 0);
        keysDown.Clear();
    }
}

public static class Cursor
{
    public static bool visible = true;
}

public class Animator : Component
{
    Dictionary<string, bool> parameters = new();
    public void SetBool(string name, bool value) => parameters[name] = value;
    public bool GetBool(string name) => parameters.GetValueOrDefault(name);
    public void SetTrigger(string name) => parameters[name] = true;
}

public class AudioSource : Component
{
    public float pitch = 1;
    public bool isPlaying { get; private set; }
    /// <summary>
    /// With no clip, isPlaying stays true until Stop, unlike Unity, where it turns false when
    /// playback ends.
    /// </summary>
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public class ParticleSystem : Component
{
    public void Play() { }
}

public class Sprite : Object { }
public class SerializeField : Attribute { }
public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
    public static void DrawLine(Vector3 start, Vector3 end) { }
}

public static class PlayerPrefs
{
    public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");
    static Dictionary<string, int> Load() => File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();
    public static bool HasKey(string key) => Load().ContainsKey(key);
    public static int GetInt(string key) => Load().GetValueOrDefault(key);
    public static void SetInt(string key, int value) => File.WriteAllLines(path, Load().Where(p => p.Key != key).Select(p => p.Key + "=" + p.Value).Append(key + "=" + value));
}

public static class Application
{
    public static event Action quitting;
    public static void Quit() => quitting?.Invoke();
    /// <summary>
    /// The address is only logged, not opened as in Unity.
    /// </summary>
    public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
}
