/*
 * xUnit tests that load game scenes on the stubbed engine, drive the player with Put, key presses
 * and Play steps, then assert on velocities, life, animator flags, colours, camera positions,
 * audio settings and the active scene. Each test begins with Open or Engine.Reset, sometimes after
 * presetting a value it then checks. The engine lists, input sets, PlayerPrefs and the scripts'
 * static instances are shared, which is why the assembly attribute turns off parallel runs.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Read on each access, so after a scene load it is the new player, as ObjectsKeptAcrossScenes
    /// checks with NotSame.
    /// </summary>
    static movement_player p => movement_player.instance;

    [Fact]
    public void Run()
    {
        Open("StartScene");
        Engine.Press(KeyCode.LeftArrow);
        Play(1);
        // Holding left gives -5, flips the sprite and puts the HitBox on the player's left.
        Assert.Equal(-5f, p.rb.velocity.x);
        Assert.True(p.sprite_player.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(new Vector3(-0.5f, 0.5f, 0f), GameObject.Find("HitBox").transform.position);
        Assert.True(p.animator.GetBool("run"));
        Engine.Release(KeyCode.LeftArrow);
        // After release the speed eases off: -4 after Play(4), then 0 with run cleared after
        // Play(20).
        Play(4);
        Assert.Equal(-4f, p.rb.velocity.x);
        Play(20);
        Assert.Equal(0f, p.rb.velocity.x);
        Assert.False(p.animator.GetBool("run"));

        // From (0, 5) a right tap moves the HitBox to the right side, and the released speed falls
        // only from 5 to 4.8 over Play(10).
        Put(0, 5);
        Engine.Press(KeyCode.RightArrow);
        Play(1);
        Engine.Release(KeyCode.RightArrow);
        Assert.False(p.sprite_player.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(new Vector3(1.5f, 5.5f, 0f), GameObject.Find("HitBox").transform.position);
        Play(10);
        Assert.Equal(4.8f, p.rb.velocity.x, 4);
    }

    [Fact]
    public void JumpAndDoubleJump()
    {
        Open("StartScene");
        // Space from the start jumps with 10; at (0, 5) with no double jump collected it does
        // nothing.
        Tap(KeyCode.Space);
        Assert.Equal(10f, p.rb.velocity.y);
        p.rb.velocity = new Vector2(0f, 0f);
        Put(0, 5);
        Tap(KeyCode.Space);
        Assert.Equal(0f, p.rb.velocity.y);

        // x = 14 holds the double-jump pickup, after which one air jump gives 10 and a second
        // gives nothing.
        Put(14, 0);
        Play(1);
        Put(14, 5);
        Tap(KeyCode.Space);
        Assert.Equal(10f, p.rb.velocity.y);
        p.rb.velocity = new Vector2(0f, 0f);
        Tap(KeyCode.Space);
        Assert.Equal(0f, p.rb.velocity.y);

        // One Play(1) takes a fall of -1 to -1.07.
        p.rb.velocity = new Vector2(0f, -1f);
        Play(1);
        Assert.Equal(-1.07f, p.rb.velocity.y, 4);
    }

    [Fact]
    public void Pickups()
    {
        Open("StartScene");
        // The dash pickup sits at x = 10 and the double jump at 14, each with its own AudioSource.
        Assert.Equal(0, p.dash);
        Put(10, 0);
        Play(1);
        Assert.Equal(1, p.dash);
        Assert.True(Get<AudioSource>("Dash_Object").isPlaying);
        Assert.False(Get<AudioSource>("DoubleJump").isPlaying);
        Put(14, 0);
        Play(1);
        Assert.Equal(1, p.number_double_jumps);
        Assert.True(Get<AudioSource>("DoubleJump").isPlaying);
    }

    [Fact]
    public void Attack()
    {
        Open("StartScene");
        BoxCollider2D hitBox = Get<BoxCollider2D>("HitBox");
        AudioSource sound = p.GetComponent<AudioSource>();
        SpriteRenderer slime = Get<SpriteRenderer>("Slime");
        // 1.5 left of the slime is within reach of the HitBox; green starts at 1, so 0 later shows
        // the hit tint.
        Put(slime.transform.position.x - 1.5f, 0);
        Play(1);
        Assert.Equal(1f, slime.color.g);

        Tap(KeyCode.X);
        Assert.True(hitBox.enabled);
        Assert.True(p.animator.GetBool("attack"));
        Assert.False(p.animator.GetBool("run"));
        Assert.True(sound.isPlaying);
        Play(1);
        Assert.False(p.animator.GetBool("attack"));
        Assert.Equal(0f, slime.color.g);
        // Moved away, the HitBox stays enabled through 28 steps after the tap and is off 3 later.
        Put(0, 0);
        Play(27);
        Assert.True(hitBox.enabled);
        Play(3);
        Assert.False(hitBox.enabled);

        // The stub never clears isPlaying, so it is reset here; a tap right as the HitBox turns
        // off is ignored, and after Play(30) one works again, with no sound this time.
        sound.isPlaying = false;
        Tap(KeyCode.X);
        Assert.False(hitBox.enabled);
        Play(30);
        Tap(KeyCode.X);
        Assert.True(hitBox.enabled);
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void Dash()
    {
        Open("StartScene");
        // Without the dash pickup, C does nothing.
        Tap(KeyCode.C);
        Play(1);
        Assert.Equal(0f, p.rb.velocity.x);
        Assert.False(p.animator.GetBool("dash"));

        Put(10, 0);
        Play(1);
        // With it the dash flag lasts one step and vx becomes 15; an immediate second C is
        // refused.
        Tap(KeyCode.C);
        Assert.True(p.animator.GetBool("dash"));
        Play(1);
        Assert.False(p.animator.GetBool("dash"));
        Assert.Equal(15f, p.rb.velocity.x);
        Tap(KeyCode.C);
        Assert.False(p.animator.GetBool("dash"));

        // After Play(95) a dash from vx -1 goes left, to -15.5.
        Play(95);
        p.rb.velocity = new Vector2(-1f, 0f);
        Tap(KeyCode.C);
        Play(1);
        Assert.Equal(-15.5f, p.rb.velocity.x);
    }

    [Fact]
    public void DamageDeathRespawnAndRegeneration()
    {
        Open("StartScene");
        // One life comes back per 100 steps: none after 99, one after the 100th, shown as Vie :
        // 51.
        p.life = 50;
        Play(99);
        Assert.Equal(50, p.life);
        Play(1);
        Assert.Equal(51, p.life);
        Assert.Equal("Vie : 51", Get<Text>("Life").text);

        // x = 30 hurts on contact: 51 drops to 44, the player is knocked to (0, 10), tinted red,
        // made invincible and sprite_player deactivated.
        SpriteRenderer square = p.sprite_player.GetComponent<SpriteRenderer>();
        Put(30, 0);
        Engine.Press(KeyCode.RightArrow);
        Play(1);
        Assert.Equal(44, p.life);
        Assert.Equal(new Vector2(0f, 10f), p.rb.velocity);
        Assert.Equal(new Color(1f, 0f, 0f, 1f), square.color);
        Assert.True(p.invincible);
        Assert.False(p.sprite_player.activeSelf);
        // After Play(30) colour returns and the held arrow gives vx 5; invincibility ends within
        // the next 45 steps.
        Play(30);
        Assert.Equal(new Color(1f, 1f, 1f, 1f), square.color);
        Assert.Equal(5f, p.rb.velocity.x);
        Assert.True(p.invincible);
        Play(45);
        Assert.False(p.invincible);
        Engine.Release(KeyCode.RightArrow);

        // x = 34 resets life to 100 at Spawnpoint with zero velocity; cam_stop's death flag
        // outlasts the 35 steps before the sprite returns.
        Put(34, 0);
        Play(1);
        Assert.Equal(100, p.life);
        Assert.Equal(GameObject.Find("Spawnpoint").transform.position, p.transform.position);
        Assert.Equal(new Vector2(0f, 0f), p.rb.velocity);
        Assert.False(p.sprite_player.activeSelf);
        Assert.True(cam_stop.instance.death);
        Play(35);
        Assert.True(p.sprite_player.activeSelf);
        Assert.True(cam_stop.instance.death);
        Play(70);
        Assert.False(cam_stop.instance.death);
    }

    [Fact]
    public void Rooms()
    {
        Open("StartScene");
        cam_stop camera = cam_stop.instance;
        // Disabled so cam_stop cannot move the camera while room jumps are checked.
        camera.enabled = false;
        // x = 40 sends the player to (45, 1) and the camera to x 25; x = 43 sends them to (38, 1)
        // and x 0.
        Put(40, 0);
        Play(1);
        Assert.Equal(new Vector3(45f, 1f, 0f), p.transform.position);
        Assert.Equal(new Vector3(25f, 0f, -10f), camera.transform.position);
        Put(43, 0);
        Play(1);
        Assert.Equal(new Vector3(38f, 1f, 0f), p.transform.position);
        Assert.Equal(new Vector3(0f, 0f, -10f), camera.transform.position);

        // With the player at 45, stop_right holds the camera at 40; at 38 it clears and the camera
        // moves left.
        camera.enabled = true;
        camera.transform.position = new Vector3(40f, 0f, -10f);
        Put(45, 0);
        Play(10);
        Assert.True(camera.stop_right);
        Assert.Equal(40f, camera.transform.position.x);
        Put(38, 0);
        Play(1);
        Assert.False(camera.stop_right);
        Assert.True(camera.transform.position.x < 40f);
    }

    [Fact]
    public void CameraFollow()
    {
        Open("StartScene");
        Transform cam = cam_stop.instance.transform;
        Put(3, 2);
        Engine.Frame(0.2f);
        Assert.Equal(3f, cam.position.x, 4);
        Assert.Equal(2f, cam.position.y, 4);
        Assert.Equal(-10f, cam.position.z, 4);
        Engine.Press(KeyCode.DownArrow);
        Engine.Frame(0.2f);
        Assert.Equal(-2f, cam.position.y, 4);

        // A bare CameraMovement rests at (4, 2), the target's y 1 plus y_offset 1; Up lifts it to
        // 4, Down lowers it to -2.
        Engine.Reset();
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(4f, 1f, 0f);
        CameraMovement follow = new GameObject("Camera").AddComponent<CameraMovement>();
        follow.target = target.transform;
        follow.follow_speed = 60f;
        follow.y_offset = 1f;
        Play(1);
        Assert.Equal(2f, follow.transform.position.y, 4);
        Assert.Equal(4f, follow.transform.position.x, 4);
        Engine.Press(KeyCode.UpArrow);
        Play(1);
        Assert.Equal(4f, follow.transform.position.y, 4);
        Engine.Release(KeyCode.UpArrow);
        Engine.Press(KeyCode.DownArrow);
        Play(1);
        Assert.Equal(-2f, follow.transform.position.y, 4);
    }

    [Fact]
    public void Slime()
    {
        Open("StartScene");
        GameObject slime = GameObject.Find("Slime");
        SpriteRenderer sprite = slime.GetComponent<SpriteRenderer>();
        float x = slime.transform.position.x;
        Play(1);
        // Each Play(1) moves the slime by 2 * dt, leftward with flipX set; placed at 17.2 it goes
        // right.
        Assert.Equal(x - 2 * dt, slime.transform.position.x, 4);
        Assert.True(sprite.flipX);
        slime.transform.position = new Vector3(17.2f, 0f, 0f);
        Play(1);
        Assert.Equal(17.2f + 2 * dt, slime.transform.position.x, 4);
        Assert.False(sprite.flipX);

        // A touch from the left costs 9 and knocks to (-0.75, 10), away from the slime; the next
        // step deals nothing, and after Play(75) a touch from the right knocks to (0.75, 10).
        Put(slime.transform.position.x - 0.9f, 0);
        Play(1);
        Assert.Equal(91, p.life);
        Assert.Equal(new Vector2(-0.75f, 10f), p.rb.velocity);
        Assert.True(p.invincible);
        Play(1);
        Assert.Equal(91, p.life);
        Put(0, 0);
        Play(75);
        Put(slime.transform.position.x + 0.9f, 0);
        Play(1);
        Assert.Equal(new Vector2(0.75f, 10f), p.rb.velocity);

        // A strike turns the slime red, white again by Play(15); a second after Play(50) destroys
        // it.
        Put(slime.transform.position.x - 1.5f, 0);
        Tap(KeyCode.X);
        Play(1);
        Assert.Equal(new Color(1f, 0f, 0f, 1f), sprite.color);
        Put(0, 0);
        Play(15);
        Assert.Equal(new Color(1f, 1f, 1f, 1f), sprite.color);
        Play(50);
        Put(slime.transform.position.x - 1.5f, 0);
        Tap(KeyCode.X);
        Play(1);
        Assert.Null(GameObject.Find("Slime"));
    }

    [Fact]
    public void Boss()
    {
        Open("StartScene");
        Boss boss = global::Boss.instance;
        Animator anim = Get<Animator>("Boss");
        // At x = 79 the boss's AttackBoss costs 17, knocks up and sets invincible; life is 66
        // after Play(22).
        Put(79, 0);
        Play(1);
        Assert.Equal(83, p.life);
        Assert.Equal(new Vector2(0f, 10f), p.rb.velocity);
        Assert.True(anim.GetBool("AttackBoss"));
        Assert.True(p.invincible);
        Play(22);
        Assert.Equal(66, p.life);

        // Seen from x = 60 the boss stays at 80; from 70 it walks to 78.5 with Move on, facing
        // left.
        Put(60, 0);
        Play(60);
        Assert.Equal(80f, boss.transform.position.x, 3);
        Assert.False(anim.GetBool("Move"));
        Put(70, 0);
        Play(60);
        Assert.Equal(78.5f, boss.transform.position.x, 3);
        Assert.True(anim.GetBool("Move"));
        Assert.True(boss.GetComponent<SpriteRenderer>().flipX);

        // Each strike takes 2 life (5, 3, 1, -1) and sets blessure to 1; the third plays Death,
        // deactivates the boss and loads SampleScene.
        for (int hit = 1; hit <= 3; hit++)
        {
            Put(boss.transform.position.x - 2.5f, 0);
            Tap(KeyCode.X);
            Play(1);
            Assert.Equal(5 - 2 * hit, boss.life);
            Assert.Equal(1, boss.blessure);
            Assert.True(anim.GetBool(hit < 3 ? "Damage" : "Death"));
            Put(60, 0);
            Play(60);
        }
        Assert.False(boss.gameObject.activeSelf);
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LeaveTheLevel()
    {
        Open("StartScene");
        Tap(KeyCode.Escape);
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Menu()
    {
        Open("SampleScene");
        // Menu scene changes appear only after Play(1).
        Get<button>("Menu").change();
        Play(1);
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
        Open("SampleScene");
        Get<button>("Menu").load_settings();
        Play(1);
        Assert.Equal("SettingsScene", SceneManager.GetActiveScene().name);

        Open("SampleScene");
        int quits = 0;
        Action quit = () => quits++;
        // The stub's Debug.Log writes to Console, so output is captured; handler and writer are
        // restored before asserting so later tests see neither.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Application.quitting += quit;
        Get<button>("Menu").QuitGame();
        Get<SceneLoader>("Menu").QuitGame();
        Application.quitting -= quit;
        Console.SetOut(console);
        Assert.Equal(2, quits);
        Assert.Equal("Quit !\nQuit !\n", log.ToString().Replace("\r", ""));
    }

    [Fact]
    public void MusicVolume()
    {
        // Zeroing the listener first shows the scene sets it: with no saved value the volume is 1
        // and stored.
        AudioListener.volume = 0f;
        Open("SettingsScene");
        Slider music = Get<Slider>("Music");
        Assert.Equal(1f, PlayerPrefs.GetFloat("musicVolume"));
        Assert.Equal(1f, music.value);
        Assert.Equal(1f, AudioListener.volume);
        music.value = 0.3f;
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("musicVolume"));

        // Back to 1, so the reload must read the saved 0.3 into slider and listener.
        AudioListener.volume = 1f;
        SceneManager.LoadScene("SettingsScene");
        Play(2);
        Assert.Equal(0.3f, Get<Slider>("Music").value);
        Assert.Equal(0.3f, AudioListener.volume);
    }

    [Fact]
    public void VolumeWithAMixer()
    {
        mixer.SetFloat("Volume", 0f);
        Open("SettingsScene");
        LogSoundManager log = Get<LogSoundManager>("Volume");
        Assert.False(PlayerPrefs.HasKey("Volume"));
        Assert.Null(Get<TextMeshProUGUI>("Volume").text);

        // The starting mode is logarithmic: 20 × log10(0.1) = -20 dB, label 10.
        Get<Slider>("Volume").value = 0.1f;
        Assert.Equal("10", Get<TextMeshProUGUI>("Volume").text);
        mixer.GetFloat("Volume", out float volume);
        Assert.Equal(-20f, volume, 3);
        // In LinearMixerVolume 0.5 gives -30, not the log mode's -6.02; in LinearAudioSourceVolume
        // 0.25 sets the source volume and is saved.
        Engine.Set(log, "MixMode", LogSoundManager.AudioMixMode.LinearMixerVolume);
        log.OnChangeSlider(0.5f);
        mixer.GetFloat("Volume", out volume);
        Assert.Equal(-30f, volume, 3);
        Engine.Set(log, "MixMode", LogSoundManager.AudioMixMode.LinearAudioSourceVolume);
        log.OnChangeSlider(0.25f);
        Assert.Equal(0.25f, Get<AudioSource>("Volume").volume);
        Assert.Equal("25", Get<TextMeshProUGUI>("Volume").text);
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("Volume"));

        // The reloaded manager is in log mode again: 20 × log10(0.25) ≈ -12.041.
        SceneManager.LoadScene("SettingsScene");
        Play(2);
        Assert.Equal(0.25f, Get<Slider>("Volume").value);
        mixer.GetFloat("Volume", out volume);
        Assert.Equal(-12.041f, volume, 3);
    }

    [Fact]
    public void Brambles()
    {
        Open("StartScene");
        door brambles = Get<door>("Brambles");
        brambles.hit_root();
        Assert.Null(GameObject.Find("ronce"));
        brambles.reset();
        Assert.NotNull(GameObject.Find("ronce"));
    }

    [Fact]
    public void ObjectsKeptAcrossScenes()
    {
        // A second SampleScene load keeps the same Instance; once inactive, Find skips it.
        Open("SampleScene");
        Instance kept = Instance.instance;
        SceneManager.LoadScene("StartScene");
        Play(2);
        Assert.True(kept.gameObject.activeSelf);
        movement_player first = p;
        SceneManager.LoadScene("SampleScene");
        Play(1);
        Assert.Same(kept, Instance.instance);
        kept.gameObject.SetActive(false);
        Assert.Null(GameObject.Find("Instance"));

        SceneManager.LoadScene("StartScene");
        Play(2);
        Assert.NotSame(first, p);
        Assert.Same(GameObject.Find("Player"), p.gameObject);
        Assert.Same(GameObject.Find("Boss"), global::Boss.instance.gameObject);
        Assert.Same(GameObject.Find("Main Camera"), cam_stop.instance.gameObject);
    }

    [Fact]
    public void SecondController()
    {
        // Ground 10 by 1 on layer 8 has its top at y 0.5; the 1 by 1 capsule at 1.9 sits with its
        // bottom at 1.4.
        Engine.Reset();
        GameObject ground = new GameObject("Ground") { layer = 8 };
        ground.AddComponent<BoxCollider2D>().size = new Vector2(10f, 1f);
        GameObject body = new GameObject("Body");
        body.AddComponent<CapsuleCollider2D>();
        Movement m = body.AddComponent<Movement>();
        m.rb = body.AddComponent<Rigidbody2D>();
        m.animator = body.AddComponent<Animator>();
        m.layer = 1 << 8;
        body.transform.position = new Vector3(0f, 1.9f, 0f);
        Engine.Press(KeyCode.RightArrow);
        Play(1);
        Engine.Release(KeyCode.RightArrow);
        Assert.Equal(5f, m.rb.velocity.x);

        // At y 1.9 Space jumps with 10; at 5 one air jump works, a second does not, until a jump
        // from 1.9 restores it.
        Tap(KeyCode.Space);
        Assert.Equal(new Vector2(0f, 10f), m.rb.velocity);
        body.transform.position = new Vector3(0f, 5f, 0f);
        m.rb.velocity = new Vector2(0f, 0f);
        Tap(KeyCode.Space);
        Assert.Equal(new Vector2(0f, 10f), m.rb.velocity);
        m.rb.velocity = new Vector2(0f, 0f);
        Tap(KeyCode.Space);
        Assert.Equal(new Vector2(0f, 0f), m.rb.velocity);
        body.transform.position = new Vector3(0f, 1.9f, 0f);
        Tap(KeyCode.Space);
        body.transform.position = new Vector3(0f, 5f, 0f);
        m.rb.velocity = new Vector2(0f, 0f);
        Tap(KeyCode.Space);
        Assert.Equal(new Vector2(0f, 10f), m.rb.velocity);

        // Animation copies move_direction into Horizontal and Vertical and move_speed into Speed.
        m.move_direction = new Vector2(1f, 2f);
        m.move_speed = 3f;
        m.Animation();
        Assert.Equal(1f, m.animator.GetFloat("Horizontal"));
        Assert.Equal(2f, m.animator.GetFloat("Vertical"));
        Assert.Equal(3f, m.animator.GetFloat("Speed"));
    }
}
