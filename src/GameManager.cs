/*
 * Runs the two-phase hide-and-seek match. After the item picker calls StartGame, Player 1 hides
 * until the timer runs out, then SwitchPlayers hands over to Player 2, who seeks. Player 1 wins
 * when the second timer expires, and Player 2 wins once no Objective can be found. Each phase
 * waits with time frozen until space is pressed, and the public flags here are read by the menus,
 * audio manager and player scripts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class GameManager : MonoBehaviour
{
    public static GameManager Manager;

    private Slider timerSlider;
    private GameObject roundStartText;
    private GameObject winText;

    private GameObject player1;
    private GameObject player2;

    private Objective[] objectives;

    private float timerLength = 60;
    private float timer;
    public float roundStartDelay;

    public bool gameStarted;

    public bool roundStarted;
    public bool gameEnded;
    public bool isPaused;

    private void Awake()
    {
        if (Manager != null && Manager != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Manager = this;
        }

        roundStartText = GameObject.Find("Round Start Text");
        winText = GameObject.Find("Win Text");
        roundStartText.SetActive(false);
        timerSlider = GameObject.Find("Timer Slider").GetComponent<Slider>();

        player1 = GameObject.Find("Player 1");
        player2 = GameObject.Find("Player 2");
        objectives = FindObjectsOfType<Objective>();

        // Objectives stay disabled during the hiding phase; PlayerControl only destroys enabled
        // ones.
        foreach (var objective in objectives)
        {
            objective.enabled = false;
        }
    }

    private void Start()
    {
        SetTimer(timerLength);
        // Time.time is scaled, so with time frozen the countdown set above does not advance until
        // StartRound sets the scale to 1.
        Time.timeScale = 0;
        player1.SetActive(false);
        player2.SetActive(false);
    }

    private void Update()
    {
        if (!gameEnded)
        {
            roundStartText.SetActive(roundStarted == false && FindObjectOfType<ItemPicker>() == null && isPaused == false);
            // Fraction of the phase left, e.g. 45 of 60 seconds gives 0.75.
            timerSlider.value = (timer - Time.time) / timerLength;
        }

        if (Time.time >= timer && gameStarted)
        {
            // With Player 2 active the seeking phase has run out and the hider wins; otherwise the
            // hiding phase ends.
            if (player2.activeInHierarchy)
            {
                EndGame(player1);
            }
            else
            {
                SwitchPlayers();
            }
        }

        // Update still runs while time is frozen, so this space check can restart it.
        if (Time.timeScale == 0 && Input.GetKeyDown("space") && isPaused == false && FindObjectOfType<ItemPicker>() == null)
        {
            StartRound();
        }

        if (gameStarted && FindObjectsOfType<Objective>().Length == 0)
        {
            EndGame(player2);
        }
    }

    private void SetTimer(float _length)
    {
        timer = Time.time + _length;
    }

    private void SwitchPlayers()
    {
        roundStarted = false;
        SetTimer(timerLength);
        player1.SetActive(false);
        player2.SetActive(true);

        foreach (var objective in objectives)
        {
            objective.enabled = true;
        }

        Time.timeScale = 0;
        ItemHighlighter.Manager.ToggleHighlight(false);
        roundStartDelay = Time.unscaledTime + 1;
    }

    private void StartRound()
    {
        // Unscaled time is used because the scale is zero, so a space press within one second of a
        // switch is ignored; before the first switch the delay is 0 and the round starts at once.
        if (Time.unscaledTime >= roundStartDelay || roundStartDelay == 0)
        {
            roundStarted = true;
            AudioManager.Manager.Play("Round Music");
            Time.timeScale = 1;
        }
    }

    public void StartGame()
    {
        player1.SetActive(true);
        gameStarted = true;
    }

    public void EndGame(GameObject _winner)
    {
        // Update keeps calling EndGame every frame after the last timer ends, and this guard makes
        // the repeats do nothing.
        if (!gameEnded)
        {
            AudioManager.Manager.GetComponent<AudioSource>().Stop();
            AudioManager.Manager.Play("Impact");
            gameEnded = true;
            // A winner named Player 1 shows Hider Wins!, any other shows Seeker Wins!.
            winText.GetComponent<TextMeshProUGUI>().text = (_winner.name == "Player 1" ? "Hider" : "Seeker") + " Wins!";
            ItemHighlighter.Manager.ToggleHighlight(true);
        }
    }

    //Function added to disable camera movement when in pause menu.
    public void TogglePause(bool _active)
    {
        isPaused = _active;
        player1.GetComponent<CameraControl>().enabled = !_active;
        player2.GetComponent<CameraControl>().enabled = !_active;
    }
}
