// A plain stand-in for the Unity engine, which can't be had here. It draws nothing: it holds the
// scene's objects, only the members that the game's scripts and example/ call, and a frame loop
// (Engine.Frame) that the host runs, one physics step a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Engine {
    // The active scene. Prefabs are kept out of it: they are only copied by Instantiate.
    public static List<GameObject> objects = new List<GameObject>();
    internal static List<Routine> routines = new List<Routine>();
    internal static List<KeyValuePair<GameObject, float>> destroys = new List<KeyValuePair<GameObject, float>>();
    static int frame;

    public static void Reset()
    {
        objects.Clear();
        routines.Clear();
        destroys.Clear();
        frame = 0;
        Time.time = 0f;
        Input.held = Input.wasHeld = false;
    }

    public static GameObject MakePrefab(GameObject prefab)
    {
        foreach (GameObject o in prefab.Tree())
            objects.Remove(o);
        return prefab;
    }

    /// <summary>
    /// Each frame runs Start, FixedUpdate and Update once and sends no other message. Unity also
    /// sends Awake, OnEnable and more, and may run several FixedUpdate steps in a frame, or none.
    /// </summary>
    public static void Frame()
    {
        Run("Start");
        Run("FixedUpdate");
        Run("Update");
        // Waits are compared with a margin, as the clock moves in float steps of 0.02.
        foreach (Routine r in routines.ToList())
            if (r.at <= Time.time + 0.001f)
                r.Step();
        foreach (var d in destroys.Where(d => d.Value <= Time.time + 0.001f).ToList())
        {
            destroys.Remove(d);
            foreach (GameObject o in d.Key.Tree())
            {
                o.destroyed = true;
                objects.Remove(o);
            }
        }
        routines.RemoveAll(r => !r.owner);
        Input.wasHeld = Input.held;
        frame++;
        Time.time = frame * Time.deltaTime;
    }

    static void Run(string method)
    {
        var behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        foreach (MonoBehaviour b in behaviours)
        {
            if (!b.gameObject.activeInHierarchy)
                continue;
            if (method == "Start")
            {
                if (b.started)
                    continue;
                b.started = true;
            }
            b.Call(method);
        }
    }
}

internal class Routine {
    public MonoBehaviour owner;
    public string name;
    public IEnumerator body;
    public float at;

    public void Step()
    {
        // Every yield must be a WaitForSeconds here, and any other value fails this cast. Unity
        // also accepts null, which waits one frame, and other yield values.
        if (body.MoveNext())
            at = Time.time + ((WaitForSeconds)body.Current).seconds;
        else
            Engine.routines.Remove(this);
    }
}

public class Object {
    public string name;
    internal bool destroyed;

    // A destroyed object tests false, as in the engine.
    public static implicit operator bool(Object o) { return o != null && !o.Gone(); }
    internal virtual bool Gone() { return destroyed; }
    internal Object Clone() { return (Object)MemberwiseClone(); }

    public static void Destroy(GameObject obj, float t = 0f)
    {
        Engine.destroys.Add(new KeyValuePair<GameObject, float>(obj, Time.time + t));
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        Component component = original as Component;
        GameObject source = component != null ? component.gameObject : original as GameObject;
        GameObject copy = source.Copy(null);
        copy.transform.position = position;
        if (component != null)
            return (T)(Object)copy.components[source.components.IndexOf(component)];
        return (T)(Object)copy;
    }
}

public class GameObject : Object {
    public string tag = "Untagged";
    public Transform transform;
    internal List<Component> components = new List<Component>();
    bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool activeSelf { get { return active; } }
    internal bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

    public void SetActive(bool value)
    {
        active = value;
        // Deactivating ends the coroutines of the object and of its children.
        if (!value)
            Engine.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
    }

    public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
    public static GameObject FindWithTag(string tag) { return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy); }
    public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

    internal IEnumerable<GameObject> Tree() { return transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this); }

    // A copy in the scene with the same field values and children. Transform is always first.
    internal GameObject Copy(Transform parent)
    {
        // The copy keeps the original's name, where Unity's Instantiate appends "(Clone)".
        GameObject copy = new GameObject(name) { tag = tag, active = active };
        copy.transform.parent = parent;
        copy.transform.position = transform.position;
        copy.transform.localScale = transform.localScale;
        foreach (Component c in components.Skip(1))
        {
            Component clone = (Component)c.Clone();
            clone.gameObject = copy;
            if (clone is MonoBehaviour b)
                b.started = false;
            copy.components.Add(clone);
        }
        foreach (Transform child in transform.children)
            child.gameObject.Copy(copy.transform);
        return copy;
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    internal override bool Gone() { return gameObject.destroyed; }
}

public class MonoBehaviour : Component {
    internal bool started;

    // Calls a method by name, private ones too. An exception is logged and the frame goes on.
    internal object Call(string method)
    {
        MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try { return m?.Invoke(this, null); }
        catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); return null; }
    }

    public void StartCoroutine(string methodName)
    {
        Routine r = new Routine { owner = this, name = methodName, body = (IEnumerator)Call(methodName) };
        Engine.routines.Add(r);
        r.Step();
    }

    public void StopCoroutine(string methodName)
    {
        Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
    }
}

public class Transform : Component {
    /// <summary>
    /// position is a plain field, so moving a parent leaves its children where they are, unlike
    /// Unity's transform hierarchy.
    /// </summary>
    public Vector3 position;
    public Vector3 localScale = new Vector3(1f, 1f, 1f);
    internal List<Transform> children = new List<Transform>();
    Transform parentTransform;

    public Transform parent
    {
        get { return parentTransform; }
        set { parentTransform = value; value?.children.Add(this); }
    }

    public Transform GetChild(int index) { return children[index]; }
    public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }
}

public class SpriteRenderer : Component {
    public Color color;
}

public class Camera : Component {
    public float orthographicSize;
    public static Camera main { get { return GameObject.FindWithTag("MainCamera").GetComponent<Camera>(); } }
}

public static class Screen {
    public static int width;
}

public static class Time {
    public const float deltaTime = 0.02f;
    public static float time { get; internal set; }
}

// The host sets where the finger is and whether it is down.
public static class Input {
    public static Vector3 mousePosition;
    public static bool held;
    internal static bool wasHeld;

    /// <summary>
    /// The button number is ignored, and one held flag stands for every button.
    /// </summary>
    public static bool GetMouseButtonDown(int button) { return held && !wasHeld; }
    public static bool GetMouseButton(int button) { return held; }
    public static bool GetMouseButtonUp(int button) { return !held && wasHeld; }
}

public static class Random {
    static System.Random random = new System.Random();
    public static int Range(int min, int max) { return random.Next(min, max); }
}

public class WaitForSeconds {
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
    public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
}

public struct Quaternion {
    /// <summary>
    /// identity is the all-zero default here, not (0, 0, 0, 1) as in Unity. Instantiate ignores the
    /// rotation anyway.
    /// </summary>
    public static Quaternion identity { get { return new Quaternion(); } }
}

public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public override string ToString() { return string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
}
}

namespace UnityEngine.UI {
public class Text : Component {
    public string text;
}
}
