/*
 * Handles the main and pause menu buttons: loading scenes, quitting, and toggling footstep sounds
 * and gravity. Escape pauses or resumes the match, freezing time, pausing all audio and freeing
 * the cursor, but only once the item picker is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menus : MonoBehaviour {

    public GameObject mainmenu;
    public bool Footsteps = true;
    public bool Gravity = true;
    public static bool GameIsPaused;
    public GameObject PauseMenuUI;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void PlayGame() {
        SceneManager.LoadScene("Level1");
    }

    public void BacktoMain() {
        // Time scale and the static pause flag outlive scene loads, so both are reset before
        // leaving.
        Time.timeScale = 1f;
        GameManager.Manager.TogglePause(false);
        GameIsPaused = false;
        SceneManager.LoadScene("MainMenu");
    }

    public void Quitgame() {
        Application.Quit();
    }
    
    public void FootstepToggle() {
        AudioManager.Manager.ToggleFootsteps();
    }

    public void GravityToggle() {
        // Toggling restores the engine's default gravity.
        if(Gravity == false) {
            Physics.gravity = new Vector3(0, -9.81f, 0); 
            Gravity = true; 
        }
        else if(Gravity == true) {
            // Physics.gravity is global, so every rigidbody floats until this is toggled back.
            Physics.gravity = new Vector3(0, 0, 0);
            Gravity = false;
        }
    }
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape) && FindObjectOfType<ItemPicker>() == null) {
            if(GameIsPaused) {
                Resume();
            }
            else {
                Pause();
            }
        }
    }

    public void Resume() 
    {
        GameManager.Manager.TogglePause(false);
        PauseMenuUI.SetActive(false);
        // Before a round has started, time stays frozen and waits for space in GameManager.
        if (GameManager.Manager.roundStarted)
        {
            Time.timeScale = 1f;
        }
        GameIsPaused = false;
        // Runs after the time scale is set, because ResumeAll only resumes the round music while
        // time runs.
        AudioManager.Manager.ResumeAll();
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        
    }

    void Pause() 
    {
        GameManager.Manager.TogglePause(true);
        PauseMenuUI.SetActive(true);
        Time.timeScale = 0f;
        GameIsPaused = true;
        AudioManager.Manager.PauseAll();
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        
       
    }
}
