/*
 * Builds the main menu and basement scenes in code. Each builder creates GameObjects, adds the
 * game's components and fills their fields through Set, which writes fields by name with
 * reflection, as the inspector would. Every button and slider is recorded with the panel that must
 * be active for Run to reach it, and Audio, which both builders call first, clears those lists.
 * The basement holds the player with its attack hitbox, a HUD with hearts, inventory and pause
 * menu, the crossfade, two cameras, and a dungeon given five room prefabs to place.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The two scenes that the Unity editor would hold, built from the project's classes with their
/// inspector values, and the animation events of their clips.
/// </summary>
public static partial class Host
{
    /// <summary>
    /// Matches DungeonGenerator's default. The basement passes it in, and RoomObjects uses half of
    /// it, 10 by 6, as a room's bounds.
    /// </summary>
    public static readonly Vector2 RoomSize = new Vector2(20, 12);
    /// <summary>
    /// Button names repeat across panels; Run takes the first whose panel is active.
    /// </summary>
    private static readonly List<(string name, GameObject panel, System.Action click)> buttons = new();
    /// <summary>
    /// change is called after Run writes the slider's value.
    /// </summary>
    private static readonly List<(string name, GameObject panel, Slider slider, System.Action change)> sliders = new();
    /// <summary>
    /// Created by Start before any scene is built, and shared by every settings panel.
    /// </summary>
    private static AudioMixer mixer;

    private static void MainMenuScene()
    {
        // Audio comes first, since it clears the lists that the buttons below are added to.
        Audio();
        GameObject canvas = new GameObject("Canvas");
        GameObject main = Child("Main", canvas);
        GameObject settings = SettingsPanel(canvas);
        MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        Set(menu, "main", main, "settings", settings, "scoreText", Child("Score", main).AddComponent<TextMeshProUGUI>());
        // Play, settings and quit sit on Main, while back sits on the settings panel. That panel
        // starts inactive, so click back is refused until settings is shown.
        Button("play", main, menu.PlayGame);
        Button("settings", main, menu.ShowSettings);
        Button("quit", main, menu.CloseGame);
        Button("back", settings, menu.HideSettings);
    }

    private static void BasementScene()
    {
        Audio();
        // Host finds the player by the Player tag, and Room recognises it by the same tag.
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.transform.localScale = new Vector3(5, 5, 5);
        // The Attack child carries the only PolygonCollider2D, which Run's hit command passes as
        // the collider.
        GameObject hitbox = Child("Attack", player);
        hitbox.tag = "Attack";
        hitbox.AddComponent<PolygonCollider2D>();
        player.AddComponent<Rigidbody2D>();
        // This collider sits on the player itself, and touch, leave and Enter pass it.
        player.AddComponent<Collider2D>();
        player.AddComponent<SpriteRenderer>();
        // Triples read as parameter, seconds and function. isDashing sends DashCd after 0.2 s;
        // isAttacking sends DisableAttackCollider at 0.2 s and EndOfAttack at 0.3 s; Death sends
        // Dying at once and Died after 1 s.
        Animate(player, "isDashing", 0.2f, "DashCd", "isAttacking", 0.2f, "DisableAttackCollider", "isAttacking", 0.3f, "EndOfAttack",
            "Death", 0f, "Dying", "Death", 1f, "Died");
        // Set reaches DaxMov's private serialized fields too.
        Set(player.AddComponent<DaxMov>(), "AttackObject", hitbox, "_dashSpeedMultiplier", 3f, "_dashCooldown", 1f);

        GameObject hud = new GameObject("HUD");
        new GameObject("GameController").AddComponent<GameController>().statsText = Child("Stats", hud).AddComponent<Text>();
        Health health = hud.AddComponent<Health>();
        // Six heart images are created, Heart0 to Heart5.
        health.hearts = new Image[6];
        for (int i = 0; i < health.hearts.Length; i++)
        {
            health.hearts[i] = Child("Heart" + i, hud).AddComponent<Image>();
        }
        foreach (string heart in new[] { "fullHeart", "heart3", "heart2", "heart1", "emptyHeart" })
        {
            // Each heart sprite is named after its field, so Show prints which one an Image holds.
            Set(health, heart, new Sprite { name = heart });
        }

        GameObject slots = Child("Slots", hud);
        InventoryUI inventoryUI = hud.AddComponent<InventoryUI>();
        // Eight slots give hover and unhover the indices 0 to 7.
        inventoryUI.itemSlots = new GameObject[8];
        for (int i = 0; i < inventoryUI.itemSlots.Length; i++)
        {
            (inventoryUI.itemSlots[i] = Child("Slot" + i, slots)).AddComponent<Image>();
        }
        inventoryUI.tooltip = Child("Tooltip", slots);
        inventoryUI.tooltipText = inventoryUI.tooltip.AddComponent<TextMeshProUGUI>();
        // Inventory's own inventoryUI stays unset: Chest and the cheats refresh the slots.
        Set(hud.AddComponent<Inventory>(), "slots", slots);
        hud.AddComponent<ItemDatabase>();

        // The pause panel holds a resume panel and its own settings panel. Their buttons reuse the
        // names settings, quit and back, so only the button on the active panel is clicked.
        GameObject pause = Child("Pause", hud);
        GameObject resume = Child("Resume", pause);
        GameObject pauseSettings = SettingsPanel(pause);
        PauseMenu pauseMenu = new GameObject("PauseMenu").AddComponent<PauseMenu>();
        Set(pauseMenu, "pauseMenuUI", pause, "resumeMenu", resume, "settingsMenu", pauseSettings);
        Button("resume", resume, pauseMenu.Resume);
        Button("settings", resume, pauseMenu.Settings);
        Button("quit", resume, pauseMenu.Quit);
        Button("back", pauseSettings, pauseMenu.HideSettings);

        GameObject crossfade = new GameObject("Crossfade");
        // Setting Fade true sends EndFadeOut one second later.
        Animate(crossfade, "Fade", 1f, "EndFadeOut");
        // The floor label sits under Crossfade, so ShowText finds this Animator through
        // GetComponentInParent.
        GameObject floor = Child("Floor", crossfade);
        floor.AddComponent<TextMeshProUGUI>();
        crossfade.AddComponent<Crossfade>().floorText = floor;
        // The camera starts at z -10, where CameraController keeps it.
        new GameObject("Main Camera").AddComponent<CameraController>().transform.position = new Vector3(0, 0, -10);
        new GameObject("Minimap Camera").AddComponent<MinimapCamera>();

        GameObject dungeon = new GameObject("Dungeon");
        // DungeonGenerator's Start takes RoomController from its own object, so both components go
        // on Dungeon.
        dungeon.AddComponent<RoomController>();
        // The five room prefabs are built inside Engine.Asset, as Resources builds its loaded
        // assets, and DungeonGenerator instantiates them.
        Room[] prefabs = Engine.Asset(() => new[] { NewRoom("start"), EnemyRoom(), ChestRoom(), TrapRoom(), BossRoom() });
        // prefabs[1..4] covers indices 1 to 3: enemies, chest and traps. With roomCount at 5,
        // GenerateFloor adds two random picks to these three, then the boss room, giving six rooms
        // beyond the start.
        Set(dungeon.AddComponent<DungeonGenerator>(), "startRoom", prefabs[0], "roomPrefabs", prefabs[1..4], "bossRoom", prefabs[4], "roomSize", RoomSize);
    }

    private static void Audio()
    {
        // Both scenes start with their AudioManager; the unloaded scene's buttons go.
        buttons.Clear();
        sliders.Clear();
        // Room.CloseDoors finds the AudioManager by the Audio tag.
        GameObject audio = new GameObject("AudioManager") { tag = "Audio" };
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        // Music and effects get separate AudioSources on the same object.
        Set(audioManager, "musicSource", audio.AddComponent<AudioSource>(), "SFXSource", audio.AddComponent<AudioSource>());
        // Every public AudioClip field gets a clip named after the field, so printed sounds read
        // as field names.
        foreach (FieldInfo clip in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            clip.SetValue(audioManager, new AudioClip { name = clip.Name });
        }
    }

    private static GameObject SettingsPanel(GameObject parent)
    {
        GameObject panel = Child("Settings", parent);
        // Starts inactive, so its buttons and sliders are refused until the panel is shown.
        panel.SetActive(false);
        GameObject audio = Child("AudioTab", panel);
        GameObject controls = Child("ControlsTab", panel);
        Child("Controls", controls).AddComponent<TextMeshProUGUI>().text = "Move: WASD, Dash: Space, Attack: Click, Stats: Tab, Pause: Esc";
        Slider sfx = Child("SFX", audio).AddComponent<Slider>();
        Slider music = Child("Music", audio).AddComponent<Slider>();
        SettingsScript settings = panel.AddComponent<SettingsScript>();
        // Set hands the settings script its two tabs, the shared mixer and both sliders.
        Set(settings, "audioSettings", audio, "controlsSettings", controls, "audioMixer", mixer, "sfxSlider", sfx, "musicSlider", music);
        Button("audio", panel, settings.AudioSettings);
        Button("controls", panel, settings.ControlsSettings);
        Button("close", panel, settings.CloseSettings);
        // The sliders count as shown only while the audio tab is active within a shown panel.
        sliders.Add(("sfx", audio, sfx, settings.SetSFXVolume));
        sliders.Add(("music", audio, music, settings.SetMusicVolume));
        return panel;
    }

    private static Room NewRoom(string kind)
    {
        GameObject room = new GameObject(kind);
        room.AddComponent<Collider2D>();
        // Each room gets a Collider2D for its trigger, and the Room component is returned for
        // DungeonGenerator.
        return room.AddComponent<Room>();
    }

    private static Room EnemyRoom()
    {
        Room room = NewRoom("enemies");
        // The Grid child fills its spawn points in Awake, centred on the room.
        Child("Grid", room.gameObject).AddComponent<GridController>();
        // Slimes have hp 3 and speed 2, and mushrooms have hp 2 and speed 3.
        room.gameObject.AddComponent<RoomSpawner>().spawnerData = new[] { Spawner("slime", 3, 2), Spawner("mushroom", 2, 3) };
        return room;
    }

    private static RoomSpawner.RandomSpawner Spawner(string name, float hp, float speed)
    {
        GameObject enemy = new GameObject(name);
        Sprite(enemy, name);
        enemy.AddComponent<Collider2D>();
        // Attack sends StopAttacking after 0.5 s, Damage sends EndDamage after 0.3 s, and Death
        // sends Destroy after 0.5 s.
        Animate(enemy, "Attack", 0.5f, "StopAttacking", "Damage", 0.3f, "EndDamage", "Death", 0.5f, "Destroy");
        EnemyController controller = enemy.AddComponent<EnemyController>();
        controller.hp = hp;
        controller.speed = speed;
        controller.range = 6;
        controller.attackRange = 1;
        controller.attackFinishRange = 0.5f;
        // The death sound is named after the enemy, such as slimeDeath.
        controller.deathClip = new AudioClip { name = name + "Death" };
        // The SpawnerData holds this enemy as the object to spawn, with its minimum and maximum
        // counts.
        SpawnerData data = new SpawnerData { itemToSpawn = enemy, minSpawn = 1, maxSpawn = 2 };
        return new RoomSpawner.RandomSpawner { name = name, spawnerData = data };
    }

    private static Room ChestRoom()
    {
        Room room = NewRoom("chest");
        // The chest sits 2 units above the room's centre, inside RoomObjects' bounds.
        GameObject chest = Child("chest", room.gameObject, 0, 2);
        chest.AddComponent<Collider2D>();
        GameObject prompt = Child("Prompt", chest);
        prompt.AddComponent<TextMeshProUGUI>();
        // The chest gets the renderer of its closed sprite, the opened sprite and its prompt.
        Set(chest.AddComponent<Chest>(), "spriteRenderer", Sprite(chest, "chest"), "chestOpenedSprite", new Sprite { name = "chestOpened" }, "canvas", prompt);
        return room;
    }

    private static Room TrapRoom()
    {
        Room room = NewRoom("traps");
        foreach (float x in new[] { -3f, 3f })
        {
            // Both traps share the name trap, at x -3 and 3, so touch by name reaches only the
            // first enabled one.
            GameObject trap = Child("trap", room.gameObject, x, 0);
            Sprite(trap, "spikes");
            trap.AddComponent<Collider2D>();
            trap.AddComponent<Collision>();
        }
        return room;
    }

    private static Room BossRoom()
    {
        Room room = NewRoom("boss");
        GameObject[] doors = new GameObject[4];
        // Doors go left, right, bottom and top, at (-9, 0), (9, 0), (0, -5) and (0, 5), within the
        // 10 by 6 half-size.
        float[] doorX = { -9, 9, 0, 0 };
        float[] doorY = { 0, 0, -5, 5 };
        for (int i = 0; i < doors.Length; i++)
        {
            doors[i] = Child("door", room.gameObject, doorX[i], doorY[i]);
            Sprite(doors[i], "door");
            // The doors start inactive, and Room.CloseDoors activates all of them.
            doors[i].SetActive(false);
        }
        Set(room, "doors", doors);
        // The boss stands 3 above the centre, and the trapdoor 3 below.
        GameObject boss = Child("boss", room.gameObject, 0, 3);
        Sprite(boss, "slimeBoss");
        boss.AddComponent<Collider2D>();
        boss.AddComponent<Rigidbody2D>();
        // Jump sends Jump at 0.2 s and FinishJump at 0.35 s; Damaged sends FinishDamage at 0.3 s;
        // Death sends Destroy at 0.5 s.
        Animate(boss, "Jump", 0.2f, "Jump", "Jump", 0.35f, "FinishJump", "Damaged", 0.3f, "FinishDamage", "Death", 0.5f, "Destroy");
        boss.AddComponent<SlimeBoss>();
        GameObject trapdoor = Child("trapdoor", room.gameObject, 0, -3);
        trapdoor.AddComponent<Collider2D>();
        // TransitionController gets the trapdoor's closed sprite renderer and the opened sprite.
        Set(trapdoor.AddComponent<TransitionController>(), "spriteRenderer", Sprite(trapdoor, "trapdoor"), "openedTrapdoor", new Sprite { name = "trapdoorOpened" });
        return room;
    }

    private static GameObject Child(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject child = new GameObject(name);
        // The position is the parent's world position plus the offset, set before parenting: a
        // child at (0, 2) of a room at the origin stands at (0, 2).
        child.transform.position = parent.transform.position + new Vector3(x, y);
        child.transform.parent = parent.transform;
        return child;
    }

    private static SpriteRenderer Sprite(GameObject g, string sprite)
    {
        SpriteRenderer renderer = g.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite { name = sprite };
        return renderer;
    }

    private static void Animate(GameObject g, params object[] events)
    {
        Animator animator = g.AddComponent<Animator>();
        // Arguments must come as string, float, string triples. A double such as 0.2 instead of
        // 0.2f fails the (float) unboxing cast with InvalidCastException.
        for (int i = 0; i < events.Length; i += 3)
        {
            animator.AddEvent((string)events[i], (float)events[i + 1], (string)events[i + 2]);
        }
    }

    /// <summary>
    /// Only records the callback; Run calls it on click.
    /// </summary>
    private static void Button(string name, GameObject panel, System.Action click) => buttons.Add((name, panel, click));

    /// <summary>
    /// Sets fields by name, private [SerializeField] ones too, as Unity's serialization does.
    /// </summary>
    private static void Set(object target, params object[] values)
    {
        // Arguments come in name, value pairs. GetField finds fields declared on the target's own
        // type, or public ones in a base type, and a name it can't find gives null, so SetValue
        // throws NullReferenceException.
        for (int i = 0; i < values.Length; i += 2)
        {
            target.GetType().GetField((string)values[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, values[i + 1]);
        }
    }
}
