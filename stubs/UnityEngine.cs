// A plain stand-in for the Unity engine, written from the calls that src/ and example/ make: no
// rendering, sound, simulated gravity or collision. Contacts and input are handed in by the start,
// which plays frames through Engine.Frame. Sprites, clips and materials are blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    /// <summary>
    /// Destroying a component only sets a flag that nothing here reads, so the component stays on
    /// its object, unlike Unity, which removes it at the end of the frame.
    /// </summary>
    public static void Destroy(Object obj) => obj.destroyed = true;

    /// <summary>
    /// The copy gets only the name, tag, position and rotation: no components, and it is active
    /// even when the original is not, unlike Unity, which clones the components, children and
    /// active state.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    public static T[] FindObjectsOfType<T>() => Engine.scene.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<T>()).ToArray();

    /// <summary>
    /// Gives the bare name, unlike Unity, which adds the type in brackets.
    /// </summary>
    public override string ToString() => name;
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    public bool activeSelf { get; private set; } = true;
    List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.scene.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this, name = name };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    // Unlike Unity's, this finds inactive objects too, so that the start can show them.
    public static GameObject Find(string name) => Engine.scene.FirstOrDefault(o => o.name == name);

    /// <summary>
    /// A message that no behaviour receives is dropped silently here, unlike Unity, which by
    /// default logs an error.
    /// </summary>
    public void SendMessage(string methodName, object value)
    {
        foreach (var behaviour in GetComponents<MonoBehaviour>())
            Engine.Call(behaviour, methodName, value);
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class RequireComponent : Attribute
{
    /// <summary>
    /// The attribute does nothing here, unlike Unity, where AddComponent also adds the required
    /// component.
    /// </summary>
    public RequireComponent(Type type) { }
}

public static class Time
{
    public static float time, deltaTime, fixedDeltaTime = 0.02f;
}

public enum KeyCode { Escape, UpArrow, DownArrow, R, Space }

public static class Input
{
    internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
    internal static Dictionary<string, float> axes = new Dictionary<string, float>();

    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

    // Stand-in only: the start presses a key for the next frame, or holds an axis.
    public static void Press(KeyCode key) => pressed.Add(key);

    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
}

public static class Application
{
    // Stand-in only: the start stops once this is set.
    public static bool quitRequested;

    public static void Quit() => quitRequested = true;
}

/// <summary>
/// Stand-in only: the current scene, its coroutines and the frame loop that the start plays.
/// </summary>
public static class Engine
{
    public static List<GameObject> scene = new List<GameObject>();
    static List<(IEnumerator routine, double wake)> routines = new List<(IEnumerator, double)>();
    static double now;

    public static void Reset()
    {
        now = Time.time = 0;
        Input.pressed.Clear();
        Input.axes.Clear();
        Application.quitRequested = false;
    }

    // Destroys the current scene, with its coroutines, and builds the one of that build index.
    public static void Load(int index)
    {
        scene.Clear();
        routines.Clear();
        SceneManager.pending = -1;
        SceneManager.scenes[index]();
    }

    public static void Frame(float seconds)
    {
        now += seconds;
        Time.time = (float)now;
        Time.deltaTime = seconds;
        var behaviours = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
        foreach (var behaviour in behaviours.Where(b => !b.started))
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        foreach (var behaviour in behaviours)
            Call(behaviour, "Update");
        // A wait is over once its time has come, give or take a rounding error.
        foreach (var waiting in routines.ToArray())
            if (waiting.wake <= now + 1e-4)
            {
                routines.Remove(waiting);
                Resume(waiting.routine);
            }
        foreach (var body in Object.FindObjectsOfType<Rigidbody>())
            body.transform.position += body.velocity * seconds;
        scene.RemoveAll(o => o.destroyed);
        if (SceneManager.pending >= 0)
            Load(SceneManager.pending);
        Input.pressed.Clear();
    }

    // Runs a coroutine up to its next yield; a WaitForSeconds says when it goes on.
    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext())
            routines.Add((routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    internal static void Call(MonoBehaviour behaviour, string method, params object[] args)
    {
        var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        behaviour.GetType().GetMethod(method, flags)?.Invoke(behaviour, args);
    }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        var toTarget = target - current;
        float distance = MathF.Sqrt(toTarget.x * toTarget.x + toTarget.y * toTarget.y + toTarget.z * toTarget.z);
        return distance <= maxDistanceDelta ? target : current + toTarget * (maxDistanceDelta / distance);
    }

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

    public static Color red => new Color(1, 0, 0);
    public static Color yellow => new Color(1, 1, 0);
    public static Color green => new Color(0, 1, 0);

    public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
}

public static class Mathf
{
    public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);

    public static int RoundToInt(float f) => (int)Math.Round(f);

    // Climbs from 0 to length and back down, over and over, as t grows.
    public static float PingPong(float t, float length) => length - Math.Abs(t % (2 * length) - length);
}

public static class Random
{
    static System.Random source = new System.Random();

    public static int Range(int minInclusive, int maxExclusive) => source.Next(minInclusive, maxExclusive);
}

public class Rigidbody : Component
{
    public bool useGravity = true;
    public Vector3 velocity;
    public float mass = 1;

    // Each call pushes for one physics step, however many frames that step spans.
    public void AddForce(float x, float y, float z) => velocity += new Vector3(x, y, z) * (Time.fixedDeltaTime / mass);
}

public class Collider : Component { }

public class Collision
{
    public GameObject gameObject;

    public Collision(GameObject other) => gameObject = other;
}

public class Material
{
    public Color color;

    public override string ToString() => color.ToString();
}

public class Renderer : Component
{
    public bool enabled = true;
    public Material material = new Material();
}

public class MeshRenderer : Renderer { }

public class Light : Behaviour
{
    public float intensity = 1, range = 10;
    public Color color = new Color(1, 1, 1);
}

public class Animator : Behaviour
{
    public Dictionary<string, object> parameters = new Dictionary<string, object>();

    public void SetBool(string name, bool value) => parameters[name] = value;

    public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && (bool)value;

    public void SetInteger(string name, int value) => parameters[name] = value;
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool isPlaying;

    /// <summary>
    /// isPlaying stays true once set here, unlike Unity, where it turns false when the clip ends.
    /// </summary>
    public void Play() => isPlaying = true;
}

public class AudioClip : Object
{
    public AudioClip(string name) => this.name = name;
}

public class Sprite : Object
{
    public Sprite(string name) => this.name = name;
}
