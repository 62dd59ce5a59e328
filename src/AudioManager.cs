/*
 * Keeps one shared AudioManager that plays named sounds, either on its own AudioSource or on a
 * source the caller passes in, picking a random clip from the matching Sound entry. It also pauses
 * and resumes every audio source for the pause menu. On each scene load it applies the static
 * footstep mute flag to the volume of the two player objects' sources.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
    private AudioSource source;

    public static AudioManager Manager;

    [SerializeField] private Sound[] sounds;

    /// <summary>
    /// Static, so the setting outlives scene loads; flipping it only changes volumes at the next
    /// scene load.
    /// </summary>
    public static bool muteFootsteps;

    private void Awake()
    {
        source = GetComponent<AudioSource>();
        // A second instance destroys its own object, so Manager keeps pointing at the first one.
        if (Manager != null && Manager != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Manager = this;        }
    }

    public void ToggleFootsteps () {
        muteFootsteps = !muteFootsteps;
    }

    private void OnEnable() {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable() {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("OnSceneLoaded: " + scene.name, this);

        // GameObject.Find returns only active objects, so a missing player is skipped; the volume
        // covers every sound played through that source, not only footsteps.
        if(GameObject.Find("Player 1")) {
            if(muteFootsteps) {
                GameObject.Find("Player 1").GetComponent<AudioSource>().volume = 0;
            }       
            else {
                GameObject.Find("Player 1").GetComponent<AudioSource>().volume = 1;
            }
        }
        if(GameObject.Find("Player 2")) {
           if(muteFootsteps) {
                GameObject.Find("Player 2").GetComponent<AudioSource>().volume = 0;
            }       
            else {
                GameObject.Find("Player 2").GetComponent<AudioSource>().volume = 1;
            } 
        }


        
    }

    public void Play(string _clipName, AudioSource _source = null)
    {
        if (_source == null)
        {
            _source = source;
        }

        // Round Music starts the clip assigned to the manager's own source and does not need an
        // entry in sounds.
        if (_clipName == "Round Music") {
            source.Play();
        }

        // Every entry with a matching name plays, so duplicate names play several clips at once;
        // integer Random.Range excludes its upper bound.
        foreach (var sound in sounds)
        {
            if (sound.name == _clipName)
            {
                _source.PlayOneShot(sound.clips[Random.Range(0, sound.clips.Length)]);
            }
        }
    }

    public void PauseAll() {
        AudioSource[] audios = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audio in audios)
        {
         audio.Pause();
        }
    }

     public void ResumeAll() {
        AudioSource[] audios = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audio in audios)
        {
        // The manager's source, which carries the round music, resumes only while time runs and
        // the game has not ended; all other paused sources always resume.
        if(audio != source || (Time.timeScale != 0) && GameManager.Manager.gameEnded == false) {
            audio.UnPause();
        }
        }
    }
}

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip[] clips;
}
