// Stand-in for the Unity engine (not Unity): scenes and the sceneLoaded event.
using System;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name { get; internal set; }
}

public enum LoadSceneMode
{
    Single
}

public static class SceneManager
{
    public static event Action<Scene, LoadSceneMode> sceneLoaded;

    // The load happens at the end of the frame.
    public static void LoadScene(string _name) => Engine.pending = _name;

    // Each handler in its own try, so one that throws doesn't stop the others.
    internal static void Loaded(string _name)
    {
        foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? Array.Empty<Delegate>())
        {
            Engine.Try(() => handler(new Scene { name = _name }, LoadSceneMode.Single));
        }
    }
}
