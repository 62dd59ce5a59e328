// Stand-in for the Unity engine (not Unity): camera and sound, printed one line each.
namespace UnityEngine;

public class Camera : Behaviour
{
    // The ray leaves the camera along its forward, whatever the screen point.
    public Ray ScreenPointToRay(Vector3 _position) => new Ray(transform.position, transform.forward);
}

// A named blank placeholder.
public class AudioClip : Object
{
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1;
    private bool playing;
    private bool paused;

    public void PlayOneShot(AudioClip _clip) => Engine.Print($"audio {name}: {_clip.name} at volume {volume}");

    public void Play()
    {
        playing = true;
        paused = false;
        Say("play");
    }

    public void Pause()
    {
        paused = playing;
        Say("pause");
    }

    public void Stop()
    {
        playing = paused = false;
        Say("stop");
    }

    // Plays again only a source that a Pause stopped mid-play.
    public void UnPause()
    {
        if (paused)
        {
            Play();
        }
    }

    private void Say(string _what)
    {
        if (clip)
        {
            Engine.Print($"audio {name}: {_what} {clip.name}");
        }
    }
}
