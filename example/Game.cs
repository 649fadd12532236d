// The host's part, which Unity plays: builds in code the scenes that the scripts name, wired as their scene files
// would be, and plays one session at 60 frames a second, moving the player where Unity's physics would.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Each Engine.Frame advances Time.time by this step, so Play(60) is one second of game time
    /// and Play(120) is two.
    /// </summary>
    public const float dt = 1f / 60f;
    /// <summary>
    /// One mixer lives for the whole run: every build of SettingsScene hands this same object to
    /// LogSoundManager, so Main can read back at the end what the slider wrote into it.
    /// </summary>
    public static AudioMixer mixer = new AudioMixer();

    public static void Main()
    {
        Application.quitting += () => Console.WriteLine("quit: Application.quitting, the program ends");
        // Open clears the engine and then plays two frames: the first swaps in and builds the
        // scene at its end, and the second runs Start and Update of the new scripts.
        Open("SampleScene");
        Get<button>("Menu").change();
        // LoadScene only queues a name, so two frames are needed again: one for the swap and
        // build, one for Start.
        Play(2);
        Console.WriteLine($"menu: start -> {SceneManager.GetActiveScene().name}");
        movement_player p = movement_player.instance;
        Animator square = Get<Animator>("Square");

        // Press marks the key both held and just-down; Engine.Frame clears just-down after the
        // first frame, while held stays set across all ten frames until Release.
        Engine.Press(KeyCode.RightArrow);
        Play(10);
        Console.WriteLine($"run: right held, velocity.x {p.rb.velocity.x}, run {square.GetBool("run")}, HitBox x {GameObject.Find("HitBox").transform.position.x}");
        Engine.Release(KeyCode.RightArrow);
        Play(4);
        Console.WriteLine($"run: released on the ground, velocity.x {p.rb.velocity.x}");
        // Tap keeps a key down for exactly one frame, so its just-down state is seen once.
        Tap(KeyCode.Space);
        Console.WriteLine($"jump: velocity.y {p.rb.velocity.y}");

        // Put only teleports; the next frame's Contacts finds the overlap with the trigger at x 10
        // and sends OnTriggerEnter2D.
        Put(10, 0);
        Play(1);
        Console.WriteLine($"pickup Dash: dash {p.dash}, its sound plays {Get<AudioSource>("Dash_Object").isPlaying}");
        Put(14, 0);
        Play(1);
        Console.WriteLine($"pickup DoubleJump: number_double_jumps {p.number_double_jumps}, its sound plays {Get<AudioSource>("DoubleJump").isPlaying}");
        // Going up to y 3 and back, one frame each way, moves the player out of and into the low
        // triggers at x 14, so exit and then enter messages are sent before the player is left in
        // the air.
        Put(14, 3);
        Play(1);
        Put(14, 0);
        Play(1);
        Put(14, 3);
        // Velocity is cleared so the printed velocity.y comes only from the jump pressed in the
        // air.
        p.rb.velocity = new Vector2(0f, 0f);
        Tap(KeyCode.Space);
        Console.WriteLine($"double jump: in the air, velocity.y {p.rb.velocity.y}");
        Put(14, 0);
        Tap(KeyCode.C);
        Play(1);
        Console.WriteLine($"dash: velocity.x {p.rb.velocity.x}");

        // The slime is found once; the local reference stays usable after the object is removed,
        // when Find by name returns null.
        GameObject slime = GameObject.Find("Slime");
        for (int hit = 1; hit <= 2; hit++)
        {
            // 1.5 left of the slime is the offset at which the HitBox was placed from the player
            // when the scene was built.
            Put(slime.transform.position.x - 1.5f, 0);
            Tap(KeyCode.X);
            Play(1);
            Console.WriteLine($"attack {hit}: slime red {slime.GetComponent<SpriteRenderer>().color.g == 0}, destroyed {GameObject.Find("Slime") == null}");
            // Moving away and waiting 60 frames lets one second of Time.time pass, so routines
            // waiting with WaitForSeconds can resume before the next hit.
            Put(5, 0);
            Play(60);
        }

        // The Thorns trigger is at x 30 and KillThorns at x 34, as built in Build.
        Put(30, 0);
        Play(1);
        Console.WriteLine($"thorns: life {p.life}, invincible {p.invincible}, velocity.y {p.rb.velocity.y}");
        Put(34, 0);
        Play(1);
        Console.WriteLine($"kill thorns: life {p.life}, player x {p.transform.position.x} (Spawnpoint), camera death {cam_stop.instance.death}");
        // Two seconds pass before the door checks.
        Play(120);

        Transform cam = GameObject.Find("Main Camera").transform;
        // Door is at x 40 and Exit at x 43; position and camera x are printed after one frame of
        // contacts.
        Put(40, 0);
        Play(1);
        Console.WriteLine($"door: player ({p.transform.position.x}, {p.transform.position.y}), camera x {cam.position.x:0.00}");
        Put(43, 0);
        Play(1);
        Console.WriteLine($"exit: player ({p.transform.position.x}, {p.transform.position.y}), camera x {cam.position.x:0.00}");

        Boss boss = Boss.instance;
        // The boss trigger is at x 80, so x 70 is ten units away; 30 frames is half a second.
        Put(70, 0);
        Play(30);
        Console.WriteLine($"boss: player 10 away, boss x {boss.transform.position.x:0.00}, Move {Get<Animator>("Boss").GetBool("Move")}");
        // One unit left of the boss centre is inside its 2 by 2 box, so a contact is reported on
        // the next frame.
        Put(boss.transform.position.x - 1f, 0);
        Play(1);
        Console.WriteLine($"boss: contact, player life {p.life}, AttackBoss {Get<Animator>("Boss").GetBool("AttackBoss")}");
        for (int hit = 1; hit <= 3; hit++)
        {
            Put(boss.transform.position.x - 2.5f, 0);
            Tap(KeyCode.X);
            Play(1);
            Console.WriteLine($"boss hit {hit}: boss life {boss.life}, blessure {boss.blessure}");
            Put(60, 0);
            Play(60);
        }
        // Every scene swap in Engine.Frame removes all objects not marked kept, so Instance from
        // SampleScene is still found only if it was kept.
        Console.WriteLine($"boss dead: Boss active {boss.gameObject.activeSelf}, scene {SceneManager.GetActiveScene().name}, Instance kept {GameObject.Find("Instance") == Instance.instance.gameObject}");

        Get<button>("Menu").load_settings();
        Play(2);
        // Reset cleared PlayerPrefs and a new Slider starts at 0.
        Console.WriteLine($"settings: music slider {Get<Slider>("Music").value} on first start");
        // Setting a new value fires onValueChanged, which Build wired to
        // SoundManager.Change_volume; setting the same value again would fire nothing.
        Get<Slider>("Music").value = 0.5f;
        Console.WriteLine($"music volume: AudioListener.volume {AudioListener.volume}, saved {PlayerPrefs.GetFloat("musicVolume")}");
        Get<Slider>("Volume").value = 0.25f;
        // GetFloat leaves volume at 0 if the mixer never received a Volume value.
        mixer.GetFloat("Volume", out float volume);
        Console.WriteLine($"mixer volume: text {Get<TextMeshProUGUI>("Volume").text}, mixer Volume {volume:0.00} dB");
        SceneManager.LoadScene("SampleScene");
        Play(2);
        Get<button>("Menu").QuitGame();
    }

    public static void Open(string scene)
    {
        // Reset removes every object, including kept ones, and clears PlayerPrefs, so each Open
        // starts from nothing.
        Engine.Reset();
        // Build must be installed before the scene loads, since Engine.Frame calls it with the new
        // scene name right after the swap.
        Engine.BuildScene = Build;
        SceneManager.LoadScene(scene);
        Play(2);
    }

    public static void Play(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.Frame(dt);
    }

    public static void Tap(KeyCode key)
    {
        Engine.Press(key);
        Play(1);
        Engine.Release(key);
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Only the transform moves; the Rigidbody2D's velocity is left as it was.
    /// </summary>
    public static void Put(float x, float y) => movement_player.instance.transform.position = new Vector3(x, y, 0f);

    static GameObject Make(string name, float x, float y, string tag = "Untagged")
    {
        GameObject o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, 0f);
        return o;
    }

    /// <summary>
    /// The box is centred on the object's position and is 1 by 1 unless a size is given.
    /// </summary>
    static GameObject Trigger(string name, float x, float y, string tag, float width = 1f, float height = 1f)
    {
        GameObject o = Make(name, x, y, tag);
        BoxCollider2D c = o.AddComponent<BoxCollider2D>();
        c.isTrigger = true;
        c.size = new Vector2(width, height);
        return o;
    }

    /// <summary>
    /// Called after each scene swap; a name other than the three below builds nothing.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "SampleScene")
        {
            GameObject menu = Make("Menu", 0, 0);
            // The button script's start field gets the Button on the same object.
            menu.AddComponent<button>().start = menu.AddComponent<Button>();
            menu.AddComponent<SceneLoader>();
            Make("Instance", 0, 0).AddComponent<Instance>();
        }
        else if (scene == "SettingsScene")
        {
            Slider music = Make("Music", 0, 0).AddComponent<Slider>();
            SoundManager sound = music.gameObject.AddComponent<SoundManager>();
            // Engine.Set writes the named field through reflection, public or not, as the
            // inspector would fill a serialized field.
            Engine.Set(sound, "volumeSlider", music);
            // The listener ignores the slider value; Change_volume is left to read the slider
            // itself.
            music.onValueChanged.AddListener(v => sound.Change_volume());
            Slider volume = Make("Volume", 0, 0).AddComponent<Slider>();
            LogSoundManager log = volume.gameObject.AddComponent<LogSoundManager>();
            Engine.Set(log, "Mixer", mixer);
            Engine.Set(log, "AudioSource", volume.gameObject.AddComponent<AudioSource>());
            Engine.Set(log, "ValueText", volume.gameObject.AddComponent<TextMeshProUGUI>());
            Engine.Set(log, "MixMode", LogSoundManager.AudioMixMode.LogrithmicMixerVolume);
            Engine.Set(log, "VolumeSlider", volume);
            volume.onValueChanged.AddListener(log.OnChangeSlider);
        }
        else if (scene == "StartScene")
        {
            GameObject player = Make("Player", 0, 0, "Player");
            player.AddComponent<BoxCollider2D>();
            player.AddComponent<AudioSource>();
            GameObject square = Make("Square", 0, 0);
            square.AddComponent<Animator>();
            square.AddComponent<SpriteRenderer>();
            square.transform.parent = player.transform;
            Trigger("HitBox", 1.5f, 0.5f, "Attack").transform.parent = player.transform;
            Make("Spawnpoint", 0, 0);
            Trigger("Dash_Object", 10, 0, "Dash").AddComponent<AudioSource>();
            Trigger("DoubleJump", 14, 0, "double_jump").AddComponent<AudioSource>();
            // This 200-wide box spans x from -100 to 100 and y from -1.6 to -0.4, under the whole
            // level.
            Trigger("Ground", 0, -1, "Ground", 200, 1.2f);
            // The two Turn triggers flank the slime built at x 20.
            Trigger("Turn", 17, 0, "Turn");
            Trigger("Turn", 23, 0, "Turn");
            Trigger("Thorns", 30, 0, "Thorns");
            Trigger("KillThorns", 34, 0, "KillThorns");
            Trigger("Door", 40, 0, "Door");
            Trigger("Exit", 43, 0, "Exit");
            Make("ronce", 60, 0);
            Make("Brambles", 60, 0).AddComponent<door>();
            movement_player mp = player.AddComponent<movement_player>();
            // rb is set here in code rather than left for movement_player to find.
            mp.rb = player.AddComponent<Rigidbody2D>();
            mp.lifetxt = Make("Life", 0, 0).AddComponent<Text>();
            player.AddComponent<attack_player>();
            player.AddComponent<Dash>();
            GameObject cam = Trigger("Main Camera", 0, 0, "MainCamera");
            // The camera is moved back to z -10 after Trigger placed it at z 0.
            cam.transform.position = new Vector3(0f, 0f, -10f);
            cam.AddComponent<cam_stop>().target = player.transform;
            GameObject slime = Make("Slime", 20, 0);
            slime.AddComponent<BoxCollider2D>();
            slime.AddComponent<SpriteRenderer>();
            slime s = slime.AddComponent<slime>();
            s.player = player;
            s.speed = 1f;
            // The boss is a 2 by 2 trigger, wider than the default box.
            GameObject bossObject = Trigger("Boss", 80, 0, "Boss", 2, 2);
            bossObject.AddComponent<Animator>();
            bossObject.AddComponent<SpriteRenderer>();
            Boss boss = bossObject.AddComponent<Boss>();
            boss.boss = bossObject;
            boss.player = player;
        }
    }
}
