// Stand-in for the Unity engine (not Unity): scene loading, the frame loop, time, input, cursor and output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

// What the host calls: register and load scenes, run frames, print.
public static class Engine
{
    internal static List<GameObject> objects = new();
    internal static readonly List<GameObject> doomed = new();
    private static readonly Dictionary<string, Action> scenes = new();
    internal static string pending;

    public static string scene { get; private set; }
    public static bool quit { get; internal set; }
    public static IEnumerable<GameObject> Objects => objects;

    public static void Register(string _name, Action _build) => scenes[_name] = _build;

    // Destroys the old scene, builds the new one, wakes its active objects, then tells sceneLoaded.
    public static void Load(string _name)
    {
        foreach (var root in objects.Where(o => o.transform.parent is null).ToArray())
        {
            root.Kill();
        }
        objects = new();
        scene = _name;
        scenes[_name]();
        foreach (var root in objects.Where(o => o.transform.parent is null).ToArray())
        {
            Activate(root);
        }
        SceneManager.Loaded(_name);
    }

    public static void Frame()
    {
        // Every frame is exactly 1/60 s, and physics steps once after all Updates. No FixedUpdate
        // or LateUpdate is ever sent, unlike Unity, which steps physics on its own fixed timestep
        // with FixedUpdate.
        Time.Advance(1.0 / 60);
        foreach (var behaviour in Starts())
        {
            if (behaviour.started && Runs(behaviour))
            {
                Send(behaviour, "Update");
            }
        }
        Physics.Step();
        doomed.ForEach(o => o.Kill());
        doomed.Clear();
        Input.EndFrame();
        if (pending != null)
        {
            var next = pending;
            pending = null;
            Load(next);
            Starts();
        }
    }

    // Start for each behaviour that runs and has not started; gives every behaviour of the scene.
    private static MonoBehaviour[] Starts()
    {
        var behaviours = objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        foreach (var behaviour in behaviours.Where(b => !b.started && Runs(b)))
        {
            behaviour.started = true;
            Send(behaviour, "Start");
        }
        return behaviours;
    }

    internal static bool Runs(MonoBehaviour _behaviour) => _behaviour && _behaviour.enabled && _behaviour.gameObject.activeInHierarchy;

    // Awake (once) and OnEnable for each behaviour of an object that became active, children included.
    internal static void Activate(GameObject _object)
    {
        foreach (var behaviour in _object.Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()))
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled)
            {
                Send(behaviour, "OnEnable");
            }
        }
    }

    internal static void Message(GameObject _object, string _method, object _argument)
    {
        foreach (var behaviour in _object.components.OfType<MonoBehaviour>().ToArray())
        {
            Send(behaviour, _method, _argument);
        }
    }

    internal static void Send(MonoBehaviour _target, string _method, object _argument = null)
    {
        var method = _target.GetType().GetMethod(_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method != null)
        {
            var arguments = method.GetParameters().Length > 0 ? new[] { _argument } : null;
            Try(() => method.Invoke(_target, BindingFlags.DoNotWrapExceptions, null, arguments, null));
        }
    }

    // A script's exception is printed and the frames go on.
    public static void Try(Action _action)
    {
        try
        {
            _action();
        }
        catch (Exception exception)
        {
            Print($"exception {exception.GetType().Name}: {exception.Message}");
        }
    }

    public static void Print(string _line) => Console.WriteLine(_line);
}

public static class Time
{
    private static double now, unscaled;

    public static float timeScale = 1;
    public static float time => (float)now;
    public static float unscaledTime => (float)unscaled;
    public static float deltaTime { get; private set; }

    internal static void Advance(double _step)
    {
        unscaled += _step;
        deltaTime = (float)(_step * timeScale);
        now += deltaTime;
    }
}

public enum KeyCode
{
    Escape
}

public static class Input
{
    private static readonly HashSet<string> held = new(), down = new();
    private static float mouseX, mouseY;

    /// <summary>
    /// Always zero in this stub, unlike Unity, where it gives the pointer's screen position.
    /// </summary>
    public static Vector3 mousePosition => Vector3.zero;

    public static bool GetKey(string _name) => held.Contains(_name);
    public static bool GetKeyDown(string _name) => down.Contains(_name);
    public static bool GetKeyDown(KeyCode _key) => GetKeyDown(_key.ToString().ToLowerInvariant());
    public static bool GetButton(string _name) => GetKey(Key(_name));
    public static bool GetButtonDown(string _name) => GetKeyDown(Key(_name));
    public static bool GetMouseButtonDown(int _button) => GetKeyDown("mouse " + _button);
    public static float GetAxisRaw(string _name) => GetAxis(_name);
    private static string Key(string _button) => _button == "Jump" ? "space" : _button;

    /// <summary>
    /// Returns raw values with no smoothing, so GetAxis equals GetAxisRaw here; in Unity, GetAxis
    /// smooths keyboard axes over time.
    /// </summary>
    public static float GetAxis(string _name) => _name switch
    {
        "Mouse X" => mouseX,
        "Mouse Y" => mouseY,
        "Horizontal" => (GetKey("d") ? 1 : 0) - (GetKey("a") ? 1 : 0),
        "Vertical" => (GetKey("w") ? 1 : 0) - (GetKey("s") ? 1 : 0),
        _ => 0,
    };

    public static void Hold(string _key)
    {
        if (held.Add(_key))
        {
            down.Add(_key);
        }
    }

    public static void Release(string _key) => held.Remove(_key);

    public static void MoveMouse(float _x, float _y)
    {
        mouseX = _x;
        mouseY = _y;
    }

    internal static void EndFrame()
    {
        down.Clear();
        mouseX = mouseY = 0;
    }
}

public enum CursorLockMode
{
    None,
    Locked
}

public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible = true;
}

public static class Application
{
    public static void Quit()
    {
        Engine.quit = true;
        Engine.Print("quit");
    }
}

public static class Debug
{
    public static void Log(object _message, Object _context = null) => Engine.Print(_message?.ToString());
}
