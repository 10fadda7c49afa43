// A stand-in for the Unity engine, not the engine: only the members that src/ calls, and a frame
// loop (Engine) for a host.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static System.MathF;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public static implicit operator bool(Object o) => o is object && !o.destroyed;

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        Component component = original as Component;
        GameObject prefab = component is null ? (GameObject) original : component.gameObject;
        GameObject copy = Engine.Copy(prefab, position, rotation);
        return component is null ? copy : copy.components[prefab.components.IndexOf(component)];
    }

    public static void Destroy(GameObject obj, float t = 0) => Engine.pending.Add((obj, Time.time + t));
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public Rigidbody rigidbody => GetComponent<Rigidbody>();
    public T GetComponent<T>() where T : Component => (T) GetComponent(typeof(T));
    public Component GetComponent(System.Type type) => gameObject.components.FirstOrDefault(type.IsInstanceOfType);
    public Component GetComponent(string type) => gameObject.components.FirstOrDefault(c => c.GetType().Name == type);
    internal Component CopyTo(GameObject copy) { Component clone = (Component) MemberwiseClone(); clone.gameObject = copy; return clone; }
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour { internal bool started; }

public class GameObject : Object
{
    public string name, tag = "Untagged";
    public bool isPrefab; // for the host: a prefab stays out of the frame loop, its copies join it
    public readonly Transform transform;
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new() { T component = new T { gameObject = this }; components.Add(component); return component; }

    public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => !o.isPrefab && o.tag == tag);
}

public class Transform : Component
{
    /// <summary>
    /// A plain field: moving a parent leaves its children where they are, unlike Unity, where a
    /// child's world position follows its parent.
    /// </summary>
    public Vector3 position;
    Quaternion turn = Quaternion.identity;
    Transform up;
    internal List<Transform> children = new List<Transform>();

    public Quaternion rotation
    {
        get => turn;
        set { float n = Sqrt(value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w); turn = new Quaternion(value.x / n, value.y / n, value.z / n, value.w / n); }
    }

    public Vector3 forward => new Vector3(2 * (turn.x * turn.z + turn.w * turn.y), 2 * (turn.y * turn.z - turn.w * turn.x), 1 - 2 * (turn.x * turn.x + turn.y * turn.y));

    public Transform parent { get => up; set { up?.children.Remove(this); up = value; value?.children.Add(this); } }

    public int childCount => children.Count;

    public void LookAt(Vector3 target)
    {
        Vector3 d = target - position;
        rotation = Quaternion.Euler(Atan2(-d.y, Sqrt(d.x * d.x + d.z * d.z)) * 180 / PI, Atan2(d.x, d.z) * 180 / PI, 0);
    }
}

public class Rigidbody : Component { public Vector3 velocity; }

public class Collision { }

public class LineRenderer : Component
{
    public bool enabled = true;
    public Vector3[] positions = new Vector3[2];
    public void SetPosition(int index, Vector3 position) => positions[index] = position;
}

public class WaitForSeconds(float seconds) { internal float seconds = seconds; }

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static float Distance(Vector3 a, Vector3 b) { Vector3 d = a - b; return Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
    public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public struct Quaternion(float x, float y, float z, float w)
{
    public float x = x, y = y, z = z, w = w;
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    // Degrees; turns about z, then x, then y.
    public static Quaternion Euler(float x, float y, float z)
    {
        float sx = Sin(x * PI / 360), cx = Cos(x * PI / 360), sy = Sin(y * PI / 360), cy = Cos(y * PI / 360), sz = Sin(z * PI / 360), cz = Cos(z * PI / 360);
        return new Quaternion(cy * sx * cz + sy * cx * sz, sy * cx * cz - cy * sx * sz, cy * cx * sz - sy * sx * cz, cy * cx * cz + sy * sx * sz);
    }
}

public struct Color
{
    public float r, g, b;
    public static Color gray = new Color { r = 0.5f, g = 0.5f, b = 0.5f }, white = new Color { r = 1, g = 1, b = 1 };
}

public struct Rect(float x, float y, float width, float height) { public float x = x, y = y, width = width, height = height; }

public class GUIStyle { }

public static class GUI
{
    public static Color backgroundColor = Color.white;

    /// <summary>
    /// Only records the text; position and style are ignored and nothing is drawn, unlike Unity's
    /// GUI.Label.
    /// </summary>
    public static void Label(Rect position, string text, GUIStyle style) => Engine.drawn.Add(text);

    public static bool Button(Rect r, string text, GUIStyle style)
    {
        Label(r, text, style);
        if (!(Engine.click is (float x, float y) && x >= r.x && x < r.x + r.width && y >= r.y && y < r.y + r.height)) return false;
        Engine.click = null;
        return true;
    }
}

public static class Random
{
    static System.Random generator = new System.Random();
    public static float Range(float min, float max) => min + (float) generator.NextDouble() * (max - min);
    public static int Range(int min, int max) => generator.Next(min, max);
}

/// <summary>
/// timeScale is never read: Frame sets deltaTime unscaled, unlike Unity, which scales deltaTime and
/// time by timeScale.
/// </summary>
public static class Time { public static float deltaTime, time, timeScale = 1; }

public static class Screen { public static int width = 800, height = 600; }

public static class Application
{
    public static int loadedLevel;
    /// <summary>
    /// Only records the index, unlike Unity, which replaces the scene; every object stays in
    /// Engine.
    /// </summary>
    public static void LoadLevel(int index) => loadedLevel = index;
}

// The host's side, not Unity API: the scene, one frame, a click, and what GUI drew in the last frame.
public static class Engine
{
    public static List<GameObject> objects = new List<GameObject>();
    public static List<string> drawn = new List<string>();
    internal static (float x, float y)? click;
    internal static List<(GameObject obj, float due)> pending = new List<(GameObject, float)>();
    static List<(IEnumerator routine, MonoBehaviour owner, float resume)> routines = new List<(IEnumerator, MonoBehaviour, float)>();

    public static void Reset()
    {
        objects.Clear(); drawn.Clear(); pending.Clear(); routines.Clear();
        click = null; Time.time = 0; Application.loadedLevel = 0;
    }

    // The next OnGUI pass hands it to the GUI.Button under it.
    public static void Click(float x, float y) => click = (x, y);

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        List<MonoBehaviour> scripts = Live().OfType<MonoBehaviour>().ToList();
        foreach (MonoBehaviour script in scripts.Where(s => s.enabled && !s.started))
        {
            script.started = true;
            if (Send(script, "Start") is IEnumerator routine) routines.Add((routine, script, Time.time));
        }
        foreach (var r in routines.Where(r => r.resume <= Time.time).ToList())
        {
            routines.Remove(r);
            if (r.owner && r.routine.MoveNext()) routines.Add((r.routine, r.owner, Time.time + ((r.routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
        foreach (MonoBehaviour script in scripts) Send(script, "Update");
        // Bodies only move by velocity, with no gravity or collisions, unlike a default Unity
        // Rigidbody, which falls under gravity.
        foreach (Rigidbody body in Live().OfType<Rigidbody>()) body.transform.position += body.velocity * deltaTime;
        drawn.Clear();
        foreach (MonoBehaviour script in scripts) Send(script, "OnGUI");
        click = null;
        foreach (var p in pending.Where(p => p.due <= Time.time).ToList()) { p.obj.transform.parent = null; Remove(p.obj); }
        pending.RemoveAll(p => p.due <= Time.time);
        objects.RemoveAll(o => o.destroyed);
    }

    static List<Component> Live() => objects.Where(o => !o.isPrefab).SelectMany(o => o.components).ToList();

    /// <summary>
    /// GetMethod without binding flags finds only public methods, so a private Start, Update or
    /// OnGUI is never called, unlike Unity, which calls private message methods too.
    /// </summary>
    static object Send(MonoBehaviour script, string message) => script.enabled ? script.GetType().GetMethod(message, System.Type.EmptyTypes)?.Invoke(script, null) : null;

    static void Remove(GameObject obj)
    {
        obj.destroyed = true;
        foreach (Component component in obj.components) component.destroyed = true;
        foreach (Transform child in obj.transform.children) Remove(child.gameObject);
    }

    internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = new GameObject(original.name) { tag = original.tag };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        foreach (Component component in original.components.Skip(1)) copy.components.Add(component.CopyTo(copy));
        foreach (Transform child in original.transform.children)
            Copy(child.gameObject, position + (child.position - original.transform.position), child.rotation).transform.parent = copy.transform;
        return copy;
    }
}
