/*
 * Turns text commands into game input and frames. Start seeds Unity's Random when given a seed,
 * resets time scale and the quit flag, registers the two scene builders by name and loads the main
 * menu. Run then splits each line into words, sends the matching message, click, slider change or
 * key press to the current scene, and runs one frame. Frame also watches RoomController.startRoom
 * and, when a new one appears, moves the player into it and fires its trigger. Buttons and sliders
 * from the scene builders are matched by name and by whether their panel is active.
 */
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Does the host's part that Unity and the player's devices do: loads the scenes, runs the frames,
/// and turns each typed command into input (see README).
/// </summary>
public static partial class Host
{
    /// <summary>
    /// The start room the player was last put into by Frame; a startRoom that differs from it is
    /// entered once, and later frames skip it.
    /// </summary>
    private static Room reportedRoom;

    public static void Start(int? seed)
    {
        if (seed != null)
        {
            // With a seed, the same seed gives the same Random sequence, so the dungeon's random
            // walk draws the same numbers each run.
            Random.InitState(seed.Value);
        }
        Time.timeScale = 1;
        // Program's read loop checks quitRequested before each line, so it must start false.
        Application.quitRequested = false;
        // The mixer must exist before any scene is built, since SettingsPanel hands it to each
        // SettingsScript; every settings panel shares this one.
        mixer = new AudioMixer();
        // Scenes are looked up by these names, so they must match the names passed to Engine.Load
        // and LoadSceneAsync.
        UnityEngine.SceneManagement.SceneManager.scenes["MainMenu"] = MainMenuScene;
        UnityEngine.SceneManagement.SceneManager.scenes["BasementMain"] = BasementScene;
        Engine.Load("MainMenu");
        // One frame runs at once, so the menu has had a frame before the first command is read.
        Frame();
    }

    /// <summary>
    /// Applies one command's input, then runs one frame (wait runs its seconds of frames; show prints
    /// the screen after its frame).
    /// </summary>
    public static void Run(string line)
    {
        // RemoveEmptyEntries collapses repeated spaces: "move  1   0" gives move, 1 and 0, and a
        // blank line gives no words and returns below without a frame.
        string[] word = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        // Looked up once per command; it is null while the main menu is loaded.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        try
        {
            if (word.Length == 0)
            {
                return;
            }
            // Each of these commands uses player, so rejecting them here keeps a null player from
            // reaching the switch.
            if (player == null && "move dash attack stats enter touch leave hit hover unhover".Split(' ').Contains(word[0]))
            {
                Say("no player in this scene");
                return;
            }
            switch (word[0])
            {
                case "click":
                    // FirstOrDefault on a tuple list gives a tuple of nulls when nothing matches,
                    // so click is null. Several panels hold buttons of the same name, such as back
                    // and settings, and the active panel decides which one is found.
                    System.Action click = buttons.FirstOrDefault(b => b.name == word[1] && b.panel.activeInHierarchy).click;
                    if (click == null)
                    {
                        Say("no button " + word[1] + " shown");
                        return;
                    }
                    click();
                    break;
                case "slider":
                    var slider = sliders.FirstOrDefault(s => s.name == word[1] && s.panel.activeInHierarchy);
                    // As with click, no match leaves slider.slider null rather than the tuple
                    // itself.
                    if (slider.slider == null)
                    {
                        Say("no slider " + word[1] + " shown");
                        return;
                    }
                    // The value is written before change runs, because change takes no argument.
                    slider.slider.value = Number(word[2]);
                    slider.change();
                    break;
                case "move":
                    // move 1 -1 sends OnMove with an InputValue holding (1, -1), as PlayerInput's
                    // Send Messages would.
                    player.SendMessage("OnMove", new InputValue(new Vector2(Number(word[1]), Number(word[2]))));
                    break;
                case "dash":
                case "attack":
                case "stats":
                    // stats sends OnShowStats, dash OnDash and attack OnAttack, each with no
                    // argument.
                    player.SendMessage(word[0] == "stats" ? "OnShowStats" : word[0] == "dash" ? "OnDash" : "OnAttack");
                    break;
                case "key":
                    // Enum.Parse is case-sensitive: key Escape works, while key escape throws
                    // ArgumentException and is reported by the catch below.
                    Input.Press(System.Enum.Parse<KeyCode>(word[1]));
                    break;
                case "mouse":
                    // mouse presses KeyCode.Mouse0, the left button.
                    Input.Press(KeyCode.Mouse0);
                    break;
                case "enter":
                    // Coordinates are cast to int, which truncates, so enter 1.7 -0.5 looks for
                    // room (1, 0).
                    Room room = RoomController.instance.rooms.Find(r => r.X == (int)Number(word[1]) && r.Y == (int)Number(word[2]));
                    if (room == null)
                    {
                        Say("no room at " + word[1] + " " + word[2]);
                        return;
                    }
                    Enter(room);
                    break;
                case "touch":
                case "leave":
                case "hit":
                    // hit reports the player's attack hitbox, the PolygonCollider2D on a child;
                    // touch and leave report the player's own collider.
                    Collider2D by = word[0] == "hit" ? player.transform.GetComponentInChildren<PolygonCollider2D>() : player.GetComponent<Collider2D>();
                    // Only objects in the current room count. Ones without a Collider2D are taken
                    // as enabled, and ones with a disabled collider are skipped, so the first
                    // enabled object of that name is the target.
                    GameObject target = RoomObjects().FirstOrDefault(g => g.name == word[1] && (g.GetComponent<Collider2D>()?.enabled ?? true));
                    if (target == null)
                    {
                        Say("nothing named " + word[1] + " here");
                        return;
                    }
                    // A disabled collider sends nothing, but the frame below still runs.
                    if (by.enabled)
                    {
                        target.SendMessage(word[0] == "leave" ? "OnTriggerExit2D" : "OnTriggerEnter2D", by);
                        if (word[0] == "touch")
                        {
                            // touch also sends a collision whose gameObject is the player, for
                            // scripts that listen for collisions instead of triggers.
                            target.SendMessage("OnCollisionEnter2D", new Collision2D(player));
                        }
                    }
                    break;
                case "hover":
                case "unhover":
                    EventTriggerType pointer = word[0] == "hover" ? EventTriggerType.PointerEnter : EventTriggerType.PointerExit;
                    // The basement has eight slots, so the index runs from 0 to 7; any other index
                    // throws IndexOutOfRangeException, which the catch reports.
                    EventTrigger trigger = Object.FindObjectOfType<InventoryUI>().itemSlots[(int)Number(word[1])].GetComponent<EventTrigger>();
                    // Entries are invoked with null event data, and a slot without an EventTrigger
                    // does nothing.
                    trigger?.triggers.FindAll(e => e.eventID == pointer).ForEach(e => e.callback.Invoke(null));
                    break;
                case "wait":
                    // Treats each frame as 0.02 seconds: wait 1 runs 50 frames and wait 0.1 runs
                    // 5.
                    for (int i = 0; i < System.Math.Round(Number(word[1]) / 0.02); i++)
                    {
                        Frame();
                    }
                    // Returning skips the extra frame every other command gets, so wait 0 runs no
                    // frame at all.
                    return;
                case "show":
                    // show does nothing here; it prints after its frame below.
                    break;
                default:
                    Say("unknown command: " + word[0]);
                    return;
            }
        }
        catch (System.Exception e) when (e is System.FormatException || e is System.IndexOutOfRangeException || e is System.ArgumentException)
        {
            // Only parse, index and argument errors are reported as unreadable; any other
            // exception leaves Run.
            Say("can't read: " + line);
            return;
        }
        // Reached only by commands that were understood; a command that printed an error has
        // already returned without a frame.
        Frame();
        if (word[0] == "show")
        {
            Show();
        }
    }

    private static void Frame()
    {
        Engine.Frame();
        // A new game builds its floor in its first frames; then the player stands in the start room.
        RoomController roomController = Object.FindObjectOfType<RoomController>();
        // Until DungeonGenerator has placed the start room, more frames run inside this one. With
        // no RoomController, as in the main menu, both the loop and the entry below are skipped.
        while (roomController != null && roomController.startRoom == null)
        {
            Engine.Frame();
        }
        // Compared by reference, so each start room is entered once; reportedRoom is set before
        // Enter runs.
        if (roomController != null && roomController.startRoom != reportedRoom)
        {
            Engine.Frame();
            reportedRoom = roomController.startRoom;
            Enter(reportedRoom);
        }
    }

    private static void Enter(Room room)
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Moves the player to the room's centre, then sends the room the player's trigger.
        // RoomController then makes it the camera's room and spawns its enemies on a first visit,
        // as walking in would.
        player.transform.position = room.transform.position;
        room.gameObject.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
    }

    /// <summary>
    /// What stands inside the current room, but the player.
    /// </summary>
    private static GameObject[] RoomObjects()
    {
        // Only objects with a SpriteRenderer are considered. The test uses half of RoomSize, 10 by
        // 6 around the centre, with <=, so an object exactly on the border between two rooms 20
        // apart counts in both.
        Vector3 centre = CameraController.instance.currRoom.transform.position;
        return Object.FindObjectsOfType<SpriteRenderer>().Select(s => s.gameObject).Where(g => g.tag != "Player"
            && System.Math.Abs(g.transform.position.x - centre.x) <= RoomSize.x / 2
            && System.Math.Abs(g.transform.position.y - centre.y) <= RoomSize.y / 2).ToArray();
    }

    private static void Show()
    {
        // Prints enabled texts, then visible images, then the player's state, the cursor and the
        // volumes, all after the command's frame.
        foreach (TextMeshProUGUI text in Object.FindObjectsOfType<TextMeshProUGUI>())
        {
            ShowText(text, text.text);
        }
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            ShowText(text, text.text);
        }
        // Images that are disabled or fully transparent are left out.
        foreach (Image image in Object.FindObjectsOfType<Image>().Where(i => i.enabled && i.color.a > 0))
        {
            Say(image.gameObject.name + ": " + image.sprite?.name);
        }
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            // With no current room, room?.X prints nothing, giving "in room (, )".
            Room room = CameraController.instance.currRoom;
            Say($"player at {player.transform.position} in room ({room?.X}, {room?.Y})");
            Say("rooms: " + string.Join(", ", RoomController.instance.rooms.Select(r => $"({r.X}, {r.Y}) {r.gameObject.name}")));
            foreach (GameObject g in RoomObjects())
            {
                // hp comes from EnemyController, otherwise from SlimeBoss; objects with neither
                // get no hp suffix.
                float? hp = g.GetComponent<EnemyController>()?.hp ?? g.GetComponent<SlimeBoss>()?.hp;
                Say($"  {g.name} ({g.GetComponent<SpriteRenderer>().sprite?.name}) at {g.transform.position}{(hp != null ? " hp " + hp : "")}");
            }
            Say("paused: " + (PauseMenu.GameIsPaused ? "yes" : "no"));
        }
        Say($"cursor: {(Cursor.visible ? "visible" : "hidden")}, {Cursor.lockState}");
        // Until a slider has set a volume, GetFloat finds no entry and leaves 0, printed as "0
        // dB"; a value of -12.34 prints as -12.3.
        mixer.GetFloat("volumeSFX", out float sfx);
        mixer.GetFloat("volumeMusic", out float music);
        Say($"volume: sfx {sfx:0.#} dB, music {music:0.#} dB");
    }

    private static void ShowText(Behaviour text, string value)
    {
        // The floor label is seen only while its crossfade plays.
        Animator fade = text.GetComponentInParent<Animator>();
        // Text with no Animator above it prints whenever it is enabled.
        if (text.enabled && (fade == null || fade.GetBool("Fade")))
        {
            // Newlines become " / " so each text stays on one line; a null text prints nothing
            // after the colon.
            Say(text.gameObject.name + ": " + value?.Replace("\n", " / "));
        }
    }

    /// <summary>
    /// Invariant culture makes 1.5 parse the same under any machine locale.
    /// </summary>
    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// Everything the host reports goes to standard output, one line per call.
    /// </summary>
    private static void Say(string text) => System.Console.WriteLine(text);
}
