// The start: does the engine's part on the stand-in engine. Builds MainMenu and Level1 in code, loads
// MainMenu, then reads typed commands, one a line, and runs frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The press and hold commands run one frame after Input.Hold, so GetKeyDown is true during that
/// frame's Updates. Press then releases the key, while hold leaves it down until a release command.
/// Every command that changes input or clicks runs frames itself.
/// </summary>
public static class Program
{
    /// <summary>
    /// Maps a label to its button object and the action a click runs. Each scene builder clears it
    /// first, so "Quit" in both scenes never points at the other scene's Menus. A later entry under
    /// the same label replaces the earlier one.
    /// </summary>
    private static readonly Dictionary<string, (GameObject button, Action action)> buttons = new();

    public static void Main()
    {
        // Set before any parsing so that float.Parse of typed numbers and the "0.00" formats in
        // show use '.' whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Register("MainMenu", BuildMainMenu);
        Engine.Register("Level1", BuildLevel1);
        Engine.Load("MainMenu");
        string line;
        // Stops when a script calls Application.Quit, which sets Engine.quit, or when input ends
        // and ReadLine gives null.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line.Trim());
        }
    }

    private static void Command(string _line)
    {
        // Splits only at the first space, so "mouse 3 -2" gives the command "mouse" and the rest
        // "3 -2", which the mouse case splits again.
        var words = _line.Split(' ', 2);
        var rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "press":
            case "hold":
                Input.Hold(rest);
                Engine.Frame();
                if (words[0] == "press")
                {
                    Input.Release(rest);
                }
                break;
            case "release":
                Input.Release(rest);
                Engine.Frame();
                break;
            case "mouse":
                var move = rest.Split(' ');
                Input.MoveMouse(float.Parse(move[0]), float.Parse(move[1]));
                Engine.Frame();
                break;
            case "click":
                Click(rest);
                break;
            case "wait":
                // Converts seconds to frames at 60 a second; "wait 0.5" gives Round(30) = 30
                // frames. A value of zero or less runs no frame.
                for (int frame = (int)Math.Round(float.Parse(rest) * 60); frame > 0; frame--)
                {
                    Engine.Frame();
                }
                break;
            case "show":
                Console.WriteLine(rest == "" ? $"{Engine.scene} time {Time.time:0.00} timeScale {Time.timeScale} cursor {Cursor.lockState} visible {Cursor.visible} gravity {Physics.gravity}" : Show(rest));
                break;
            default:
                Console.WriteLine("unknown command: " + _line);
                break;
        }
    }

    private static void Click(string _label)
    {
        // A button whose object or any parent is inactive counts as missing. Resume, for example,
        // only clicks while the Pause Menu is shown.
        if (buttons.TryGetValue(_label, out var button) && button.button.activeInHierarchy)
        {
            // The action goes through Engine.Try, so a script exception prints a line instead of
            // ending the host; one frame then lets the click take effect.
            Engine.Try(button.action);
            Engine.Frame();
        }
        else
        {
            Console.WriteLine("no button " + _label);
        }
    }

    private static string Show(string _name)
    {
        // When several objects share a name, an active one wins because false sorts before true.
        // Typing "Mug" shows the picker option, not the prefab under the inactive Prefabs.
        // Instantiated copies are named "Mug(Clone)" and need that full name.
        var found = Engine.Objects.Where(o => o.name == _name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
        return found is null ? "no object " + _name : $"{_name} {(found.activeInHierarchy ? "active" : "inactive")} at {found.transform.position} facing {found.transform.forward}"
            + (found.GetComponent<Slider>() is Slider slider ? $" value {slider.value:0.00}" : "")
            + (found.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text ? " text " + text.text : "")
            + (found.GetComponent<AudioSource>() is AudioSource source ? $" volume {source.volume:0.00}" : "");
    }

    /// <summary>
    /// The GameObject constructor adds the object to Engine.objects, and the coordinates are local
    /// to the parent when one is given.
    /// </summary>
    private static GameObject Make(string _name, GameObject _parent = null, float _x = 0, float _y = 0, float _z = 0)
    {
        var made = new GameObject(_name);
        made.transform.parent = _parent?.transform;
        made.transform.localPosition = new Vector3(_x, _y, _z);
        return made;
    }

    private static void Button(string _label, GameObject _parent, Action _action) => buttons[_label] = (Make(_label, _parent), _action);

    // Sets a serialized field the way the engine's loader does; a string names an enum value.
    private static void Set(object _target, string _field, object _value)
    {
        // An unknown field name gives null from GetField, and SetValue then throws. An enum field
        // takes its value by name, as "Mug" for the type field of AudioObject.
        var field = _target.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        field.SetValue(_target, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, (string)_value) : _value);
    }

    /// <summary>
    /// With no clip names the sound gets one clip named after itself: Sound("Slap") has the clip
    /// "Slap", while Footstep has two clips.
    /// </summary>
    private static Sound Sound(string _name, params string[] _clips) => new Sound
    {
        name = _name,
        clips = (_clips.Length > 0 ? _clips : new[] { _name }).Select(c => new AudioClip { name = c }).ToArray(),
    };

    private static void BuildMainMenu()
    {
        buttons.Clear();
        // Awake runs only after the whole builder returns, because Engine.Load activates the roots
        // afterwards. Components can therefore find each other whatever order they are added in.
        Make("Audio Manager").AddComponent<AudioSource>().gameObject.AddComponent<AudioManager>();
        var menus = Make("Menus").AddComponent<Menus>();
        menus.mainmenu = Make("Main Menu", menus.gameObject);
        Button("Play", menus.mainmenu, menus.PlayGame);
        Button("Footsteps", menus.mainmenu, menus.FootstepToggle);
        Button("Gravity", menus.mainmenu, menus.GravityToggle);
        Button("Quit", menus.mainmenu, menus.Quitgame);
    }

    private static void BuildLevel1()
    {
        buttons.Clear();
        Make("Game Manager").AddComponent<GameManager>();
        var audio = Make("Audio Manager");
        // The clip is named because AudioSource prints play, pause and stop lines only when it has
        // a clip.
        audio.AddComponent<AudioSource>().clip = new AudioClip { name = "Round Music" };
        Set(audio.AddComponent<AudioManager>(), "sounds", new[] { Sound("Footstep", "Footstep 1", "Footstep 2"), Sound("Slap"), Sound("Impact"), Sound("Mug"), Sound("Plant") });
        Make("Item Highlighter").AddComponent<ItemHighlighter>();
        Make("Highlight Post Processing");
        Make("Highlight Camera 1");
        Make("Highlight Camera 2");
        Make("Round Start Text").AddComponent<TextMeshProUGUI>();
        Make("Win Text").AddComponent<TextMeshProUGUI>();
        Make("Timer Slider").AddComponent<Slider>();
        var menus = Make("Menus").AddComponent<Menus>();
        menus.PauseMenuUI = Make("Pause Menu", menus.gameObject);
        Button("Resume", menus.PauseMenuUI, menus.Resume);
        Button("Main Menu", menus.PauseMenuUI, menus.BacktoMain);
        Button("Quit", menus.PauseMenuUI, menus.Quitgame);
        // Hidden before the scene activates, so its buttons report missing until a script shows
        // the menu.
        menus.PauseMenuUI.SetActive(false);
        Make("Item Picker Camera");
        var picker = Make("Item Picker").AddComponent<ItemPicker>();
        var prefabs = Make("Prefabs");
        // An inactive parent keeps the prefabs' behaviours from waking and keeps physics and
        // FindObjectsOfType from seeing them. Instantiate copies only the prefab itself, whose own
        // activeSelf is true, with no parent, so spawned copies are live.
        prefabs.SetActive(false);
        foreach (var item in new[] { "Mug", "Plant" })
        {
            var prefab = Make(item, prefabs);
            prefab.AddComponent<Rigidbody>();
            prefab.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
            prefab.AddComponent<AudioSource>();
            Set(prefab.AddComponent<AudioObject>(), "type", item);
            prefab.AddComponent<Objective>();
            var option = Make(item, picker.gameObject).AddComponent<ItemPicker_Option>();
            Set(option, "prefab", prefab);
            // Each foreach pass has its own option variable, so the Mug and Plant entries each
            // spawn their own prefab.
            buttons[item] = (option.gameObject, () => picker.SpawnObject(option));
        }
        Make("Item Spawn 0", null, 0, 0.5f, 3);
        Make("Item Spawn 1", null, 2, 0.5f, 3);
        Player("Player 1", 0);
        Player("Player 2", -1);
        var glue = Make("Glue Trap", null, 0, 0.5f, -4);
        glue.tag = "Glue Trap";
        var trap = glue.AddComponent<BoxCollider>();
        // As a trigger it never blocks movement; a player overlapping it gets OnTriggerStay each
        // frame and OnTriggerExit on leaving.
        trap.isTrigger = true;
        trap.size = new Vector3(2, 1, 2);
        var floor = Make("Floor", null, 0, -0.5f, 0);
        // Layer 8 is the bit 1 << 8 = 256 passed below as each player's groundLayers mask.
        floor.layer = 8;
        // The centre at -0.5 with height 1 puts the floor's top at y 0.
        floor.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
    }

    private static void Player(string _name, float _z)
    {
        // At y 0.5 with controller height 1, the player's bottom is exactly at y 0. Physics
        // overlap is strict, so touching the floor does not block movement along the other axes.
        var player = Make(_name, null, 0, 0.5f, _z);
        var controller = player.AddComponent<CharacterController>();
        controller.height = 1;
        controller.radius = 0.3f;
        player.AddComponent<AudioSource>();
        Set(player.AddComponent<PlayerMovement>(), "groundLayers", (LayerMask)(1 << 8));
        player.AddComponent<CameraControl>();
        player.AddComponent<PlayerControl>();
        // The rig sits 0.4 above the player's origin, and the Pick Up Target lies 2 units ahead
        // along the camera's forward axis.
        var camera = Make("Camera", Make("Camera Rig", player, 0, 0.4f, 0));
        camera.AddComponent<Camera>();
        Make("Pick Up Target", camera, 0, 0, 2);
    }
}
