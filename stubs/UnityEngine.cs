// Stand-in for the Unity engine, which can't be had here: only the members that src/ calls, plus
// the host's part in Host (the scene, the frame loop, mouse and key delivery, scene loading).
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
    internal const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // a destroyed object compares equal to null
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !alive(a) && !alive(b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    static bool alive(Object o) => o is not null && !o.destroyed;

    // copies the original's object with all its components into the running scene: fields that
    // point at a part of the original point at the copy's, lists are copied, other values shared
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        var from = original as GameObject ?? (original as Component).gameObject;
        var copy = new GameObject(from.name + "(Clone)");
        var parts = new Dictionary<Object, Object> { [from] = copy, [from.transform] = copy.transform };
        foreach (var part in from.components.Skip(1))
        {
            parts[part] = copy.add((Component)Activator.CreateInstance(part.GetType()));
        }
        foreach (var part in from.components.Skip(1))
        {
            for (var type = part.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(members | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(parts[part], copied(field.GetValue(part), parts));
                }
            }
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        Host.join(copy);
        return (T)parts[original];
    }

    static object copied(object value, Dictionary<Object, Object> parts) =>
        value is Object o && parts.TryGetValue(o, out var part) ? part
        : value is Array array ? array.Clone()
        : value is IList list ? Activator.CreateInstance(list.GetType(), list)
        : value;

    // takes the object out of the scene at once
    public static void Destroy(Object o)
    {
        o.destroyed = true;
        if (o is GameObject gameObject)
        {
            gameObject.components.ForEach(c => c.destroyed = true);
            Host.scene.Remove(gameObject);
        }
    }

    public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object =>
        Host.scene.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();

    public static T FindFirstObjectByType<T>() where T : Object => FindObjectsByType<T>(FindObjectsSortMode.None).FirstOrDefault();

    public static T FindAnyObjectByType<T>() where T : Object => FindFirstObjectByType<T>();
}

public enum FindObjectsSortMode { None }

public class GameObject : Object
{
    public readonly List<Component> components = new List<Component>();
    public readonly Transform transform;
    public bool activeSelf = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    public T AddComponent<T>() where T : Component, new() => (T)add(new T());

    internal Component add(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public void SetActive(bool value) => activeSelf = value;
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

public class MonoBehaviour : Component
{
    internal bool started;
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;
}

public struct Quaternion { }

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    // vectors within 1e-5 of each other are equal
    public static bool operator ==(Vector3 a, Vector3 b) => Vector2.Distance(a, b) < 1e-5f && MathF.Abs(a.z - b.z) < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
}

public struct Vector2
{
    public float x, y;

    public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    public static implicit operator Vector2(Vector3 v) => new Vector2 { x = v.x, y = v.y };
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
}

public enum KeyCode { Space }

public static class Input
{
    public static Vector3 mousePosition;
    internal static KeyCode? keyDown;

    public static bool GetKeyDown(KeyCode key) => keyDown == key;
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public class Camera : Component
{
    // the screen maps 1:1 onto world units around the camera; a point's z is its distance from it
    public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;
}

public class SpriteRenderer : Component { }

public class LineRenderer : Component
{
    public Vector3[] positions = new Vector3[2];

    public void SetPosition(int index, Vector3 position) => positions[index] = position;
}

public class AudioSource : Component
{
    public void Play() => Host.told.Add(gameObject.name + " played its sound");
}

public class Animator : Component
{
    public void SetTrigger(string name) => Host.told.Add(gameObject.name + " animator trigger " + name);
}

// the host's part, as Unity's player does it: the running scene, the scenes in the build, the
// frames with their input, and what the stand-ins were told in the current frame
public static class Host
{
    public static readonly Dictionary<string, Action> build = new Dictionary<string, Action>();
    public static readonly List<GameObject> scene = new List<GameObject>();
    public static readonly List<string> told = new List<string>();
    public static string sceneName;
    internal static string next;

    // ends the running scene, has the named one built into scene, then wakes its objects
    public static void load(string name)
    {
        scene.ToList().ForEach(Object.Destroy);
        sceneName = name;
        build[name]();
        components().ForEach(c => send(c, "Awake"));
    }

    // an object made while the scene runs joins it and wakes at once
    internal static void join(GameObject gameObject)
    {
        scene.Add(gameObject);
        gameObject.components.ForEach(c => send(c, "Awake"));
    }

    // one frame: the scene asked for in the last frame is loaded, new scripts start, the input
    // is delivered, then every started script updates
    public static void frame(Action input = null)
    {
        told.Clear();
        var asked = next;
        next = null;
        if (asked != null)
        {
            load(asked);
        }
        foreach (var script in components().OfType<MonoBehaviour>().Where(b => !b.started))
        {
            script.started = true;
            send(script, "Start");
        }
        input?.Invoke();
        components().OfType<MonoBehaviour>().Where(b => b.started).ToList().ForEach(b => send(b, "Update"));
        Input.keyDown = null;
    }

    public static void press(KeyCode key) => Input.keyDown = key;

    // a press at one point and a release at another (the same for a click), both sent to the
    // most recently created object with a mouse handler within 1 unit of the press
    public static void mouse(Vector3 down, Vector3 up)
    {
        var target = components().LastOrDefault(c => Vector2.Distance(c.transform.position, down) <= 1
            && new[] { "OnMouseDown", "OnMouseDrag", "OnMouseUp" }.Any(m => c.GetType().GetMethod(m, Object.members) != null));
        if (target == null)
        {
            return;
        }
        Input.mousePosition = down;
        send(target, "OnMouseDown");
        Input.mousePosition = up;
        if (up != down)
        {
            send(target, "OnMouseDrag");
        }
        send(target, "OnMouseUp");
    }

    static List<Component> components() => scene.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();

    // the engine finds a script's messages by name, private ones too
    static void send(Component c, string message)
    {
        if (c != null && c.gameObject.activeSelf)
        {
            c.GetType().GetMethod(message, Object.members)?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
