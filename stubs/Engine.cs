// Stand-in for the Unity engine (UnityEngine), not Unity itself: the members the scripts call, as
// plain objects, and the engine's own work each frame in Engine.Frame, which the host calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

public class SerializeField : Attribute { }

public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

public enum KeyCode { Space, Escape, UpArrow, DownArrow, RightArrow, LeftArrow, F1, F2, F5, F9, F10, F11, F12 }

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => (float)Math.Sqrt(sqrMagnitude);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public static class Mathf
{
    public static float Floor(float f) => (float)Math.Floor(f);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}

public static class Random
{
    static readonly System.Random random = new();
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Time { public static float deltaTime { get; internal set; } }

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public static class Input
{
    // the keys that the host holds down for the coming frames
    public static readonly HashSet<KeyCode> keys = new();
    static HashSet<KeyCode> now = new(), before = now;

    internal static void NextFrame()
    {
        before = now;
        now = new HashSet<KeyCode>(keys);
    }

    public static bool GetKey(KeyCode key) => now.Contains(key);
    public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
    public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && before.Contains(key);
}

public class GameObject
{
    public string name;
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.roots.Add(transform);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);
    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string value) => tag == value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    /// <summary>
    /// A tag no object uses gives an empty array here, whereas Unity throws for a tag that is not
    /// defined.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) =>
        Engine.Live().Where(g => g.tag == tag).ToArray();

    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

    // this object and all below it, inactive ones too
    internal List<GameObject> Tree(List<GameObject> tree = null)
    {
        (tree ??= new()).Add(this);
        transform.children.ForEach(c => c.gameObject.Tree(tree));
        return tree;
    }

    internal GameObject Copy()
    {
        GameObject copy = new(name) { tag = tag, activeSelf = activeSelf };
        copy.transform.localPosition = transform.localPosition;
        copy.components.AddRange(components.Skip(1).Select(c => c.CopyTo(copy)));
        foreach (Transform child in transform)
        {
            child.gameObject.Copy().transform.Attach(copy.transform);
        }
        return copy;
    }
}

public class Component
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    // active objects only
    public T[] GetComponentsInChildren<T>() =>
        gameObject.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

    internal Component CopyTo(GameObject owner)
    {
        Component copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }

    // the engine's messages (Start, Update, OnTriggerEnter...) reach methods of any access by name
    internal void Send(string message, params object[] args) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

// Turns about the up axis only; children don't turn with their parent.
public class Transform : Component
{
    internal readonly List<Transform> children = new();
    public Vector3 localPosition;
    internal float yaw;
    public Transform parent { get; private set; }
    internal Transform root => parent?.root ?? this;

    public Vector3 position
    {
        get { return (parent?.position ?? new Vector3()) + localPosition; }
        set { localPosition = value - (parent?.position ?? new Vector3()); }
    }

    public List<Transform>.Enumerator GetEnumerator() => children.GetEnumerator();

    public Transform Find(string path)
    {
        Transform found = this;
        foreach (string name in path.Split('/'))
        {
            found = found?.children.Find(c => c.gameObject.name == name);
        }
        return found;
    }

    // keeps the world position
    public void SetParent(Transform newParent)
    {
        Vector3 world = position;
        Attach(newParent);
        position = world;
    }

    internal void Attach(Transform newParent)
    {
        (parent?.children ?? Engine.roots).Remove(this);
        parent = newParent;
        (parent?.children ?? Engine.roots).Add(this);
    }

    public void Translate(Vector3 translation)
    {
        double r = yaw * Math.PI / 180;
        float sin = (float)Math.Sin(r), cos = (float)Math.Cos(r);
        position += new Vector3(translation.x * cos + translation.z * sin, translation.y, translation.z * cos - translation.x * sin);
    }

    public void Rotate(Vector3 eulers) => yaw += eulers.y;
}

public class RectTransform : Component { public Vector2 offsetMin, offsetMax; }

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    public static void print(object message) => Debug.Log(message);

    /// <summary>
    /// The copy keeps the original's name, where Unity appends "(Clone)". Its components are
    /// shallow copies, so references between them still point into the original, where Unity remaps
    /// them to the copy.
    /// </summary>
    public static GameObject Instantiate(GameObject original) => original.Copy();

    // runs to the first yield now, then a step each frame
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            Engine.coroutines.Add(routine);
        }
    }
}

public class Camera : Behaviour { }

public class AudioListener : Behaviour { }

public class Material { public Color color; }

public class Renderer : Component { public Material material = new(); }

public class Animator : Behaviour
{
    // immutable, so that a copy keeps its own
    ImmutableDictionary<string, int> integers = ImmutableDictionary<string, int>.Empty;

    public void SetInteger(string name, int value) => integers = integers.SetItem(name, value);
    public int GetInteger(string name) => integers.GetValueOrDefault(name);
}

public class Collider : Component { }

public class CharacterController : Collider
{
    Vector3? last;
    public Vector3 velocity { get; private set; }

    internal void Measure()
    {
        velocity = (transform.position - (last ?? transform.position)) * (1 / Time.deltaTime);
        last = transform.position;
    }
}

// The host's side of the engine: the scene's root objects, and one frame of the engine's work.
public static class Engine
{
    public static readonly List<Transform> roots = new();
    internal static readonly List<IEnumerator> coroutines = new();
    static readonly HashSet<Component> started = new();
    static readonly HashSet<(Collider, Collider)> touching = new();

    public static void Reset()
    {
        roots.Clear();
        coroutines.Clear();
        started.Clear();
        touching.Clear();
        Input.NextFrame();
    }

    internal static IEnumerable<GameObject> Live() =>
        roots.ToList().SelectMany(r => r.gameObject.Tree()).Where(g => g.activeInHierarchy);

    static List<T> Live<T>() => Live().SelectMany(g => g.components.OfType<T>()).ToList();

    static List<MonoBehaviour> Running() => Live<MonoBehaviour>().FindAll(b => b.enabled && started.Contains(b));

    /// <summary>
    /// Unlike Unity, no Awake, OnEnable or LateUpdate is ever sent, and FixedUpdate runs exactly
    /// once per frame whatever deltaTime is.
    /// </summary>
    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Input.NextFrame();
        // Start before the first Update, also for what a Start instantiates
        List<MonoBehaviour> starting;
        while ((starting = Live<MonoBehaviour>().FindAll(b => b.enabled && started.Add(b))).Count > 0)
        {
            starting.ForEach(b => b.Send("Start"));
        }
        Running().ForEach(b => b.Send("FixedUpdate"));
        Live<AI.NavMeshAgent>().FindAll(a => a.enabled).ForEach(a => a.Walk());
        Live<CharacterController>().ForEach(c => c.Measure());
        Triggers();
        Running().ForEach(b => b.Send("Update"));
        coroutines.RemoveAll(c => !c.MoveNext());
    }

    // OnTriggerEnter to both sides when colliders of two roots come within 1 unit
    static void Triggers()
    {
        List<Collider> colliders = Live<Collider>();
        for (int i = 0; i < colliders.Count; i++)
        {
            Collider a = colliders[i];
            foreach (Collider b in colliders.Skip(i + 1).Where(c => c.transform.root != a.transform.root))
            {
                if ((a.transform.position - b.transform.position).sqrMagnitude > 1)
                {
                    touching.Remove((a, b));
                }
                else if (touching.Add((a, b)))
                {
                    Broadcast(a.gameObject.components, "OnTriggerEnter", b);
                    Broadcast(b.gameObject.components, "OnTriggerEnter", a);
                }
            }
        }
    }

    static void Broadcast(List<Component> components, string message, params object[] args) =>
        components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send(message, args));

    internal static void Broadcast(string message) => Broadcast(Live<Component>(), message);
}
