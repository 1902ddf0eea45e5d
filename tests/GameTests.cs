/*
 * Runs the game's scripts on the engine stubs, one scenario to a test. The constructor's frame
 * completes the Livello3 load, and that load clears the objects, pending Invokes and trigger pairs
 * that an earlier test left in the engine. Helpers build only the objects a scenario needs. Make
 * records each tagged transform in at, so Press can teleport the player onto that transform. Waits
 * are counted in frames of 0.02 seconds. Results are read from play counts, velocities,
 * activeSelf, the active scene and the quit flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, as Unity's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in a freshly loaded "Livello3", builds its objects as a scene would, then plays
/// frames through the scripts.
/// </summary>
public class GameTests
{
    readonly Dictionary<string, Transform> at = new Dictionary<string, Transform>();
    readonly Vector3 start = new Vector3(0, 1, 0);
    Transform player;
    AudioSource errorSound;
    Rigidbody door;

    public GameTests()
    {
        SceneManager.scenesInBuildSettings = new[] { "Mainmenu", "Livello2", "Livello3", "Livello4" };
        // The quit flag is static and a scene load does not clear it, so a test that quits would
        // carry it into the next test.
        Application.quitRequested = false;
        SceneManager.LoadScene("Livello3");
        Engine.Frame();
    }

    /// <summary>An object tagged and named tag at (x, 1, z) with a box of (1, 2, 1).</summary>
    GameObject Make(string tag, float x, float z, bool isTrigger = true)
    {
        GameObject made = new GameObject(tag) { tag = tag };
        made.transform.position = new Vector3(x, 1, z);
        Collider box = made.AddComponent<Collider>();
        box.isTrigger = isTrigger;
        box.size = new Vector3(1, 2, 1);
        at[tag] = made.transform;
        return made;
    }

    PlayerController Player()
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        // Layer 8 matches Ground = 1 << 8 below, so this is the only box the controller's ground
        // query can find.
        GameObject ground = new GameObject("Ground") { layer = 8 };
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<Collider>().size = new Vector3(40, 1, 40);
        GameObject body = Make("Player", 0, 0, false);
        player = body.transform;
        body.AddComponent<Rigidbody>();
        errorSound = body.AddComponent<AudioSource>();
        PlayerController controller = body.AddComponent<PlayerController>();
        controller.groundChecker = new GameObject("GroundChecker").transform;
        controller.groundChecker.parent = player;
        // With the player at (0, 1, 0), this puts the checker at (0, 0, 0), the top face of the
        // ground box, which spans y -1 to 0.
        controller.groundChecker.localPosition = new Vector3(0, -1, 0);
        controller.Ground = 1 << 8;
        return controller;
    }

    /// <summary>The player with the level's script, the door button, the buttons and the door.</summary>
    PlayerController Level<T>(int buttons) where T : MonoBehaviour, new()
    {
        PlayerController controller = Player();
        player.gameObject.AddComponent<T>();
        Make("porta", 0, 3);
        for (int k = 1; k <= buttons; k++)
            Make("pulsante" + k, (k - (buttons + 1) / 2f) * 3, 6);
        door = new GameObject("door").AddComponent<Rigidbody>();
        door.transform.position = new Vector3(0, 1, 10);
        Make("portatrigger", 0, 0).transform.GetComponent<Collider>().size = new Vector3(4, 2, 1);
        at["portatrigger"].parent = door.transform;
        // Make placed it with no parent, so its localPosition was (0, 1, 0); once parented it is
        // reset, which puts it at world (0, 1, 9), 4 wide.
        at["portatrigger"].localPosition = new Vector3(0, 0, -1);
        return controller;
    }

    /// <summary>Steps back to the start, then onto each object in turn, a frame each.</summary>
    void Press(params string[] tags)
    {
        foreach (string tag in tags)
        {
            // At (0, 1, 0) the player's box overlaps no trigger, so after leaving and coming back,
            // the next frame sends OnTriggerEnter rather than OnTriggerStay.
            player.position = start;
            Engine.Frame();
            player.position = at[tag].position;
            Engine.Frame();
        }
    }

    [Fact]
    public void MainMenuLoadsLivello2OnReturn()
    {
        new GameObject("Menu").AddComponent<Mainmenu>();
        Engine.Frame("w");
        Assert.Equal("Livello3", SceneManager.GetActiveScene().name);
        // A load requested during a frame completes at that frame's end, so the new name shows as
        // soon as Frame returns.
        Engine.Frame("return");
        Assert.Equal("Livello2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EscapeQuits()
    {
        new GameObject("Main Camera").AddComponent<exit>();
        Engine.Frame("return");
        Assert.False(Application.quitRequested);
        Engine.Frame("escape");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void WalkFollowsTheKeysAsTheCameraSeesThem()
    {
        Player();
        Engine.Frame();
        Assert.Equal(start, player.position);
        Engine.Frame("w");
        // Moving 0.1 along z in one 0.02 s frame is 5 units a second.
        Assert.Equal(0.1f, player.position.z, 4);
        // Turning the camera 90 degrees about y turns its forward from +z to +x, so w leads the
        // player along x over the next 50 frames, which is one second.
        Camera.main.transform.rotation = Quaternion.Euler(0, 90, 0);
        for (int k = 0; k < 50; k++)
            Engine.Frame("w");
        Assert.Equal(90f, player.eulerAngles.y, 1);
        Assert.InRange(player.position.x, 4f, 5f);
        Assert.InRange(player.position.z, 0.1f, 1f);
    }

    [Fact]
    public void JumpOnlyFromTheGround()
    {
        PlayerController controller = Player();
        Rigidbody body = controller.GetComponent<Rigidbody>();
        Engine.Frame();
        // The press falls on a frame with no physics step, and the next full frame is expected to
        // apply it, giving an upward velocity of 6.
        Engine.Frame(false, "space");
        Engine.Frame();
        Assert.Equal(new Vector3(0, 6, 0), body.velocity);
        body.velocity = new Vector3(0, 0, 0);
        // Raised to world y 2, the checker sits 2 above the ground's top face, so the jump that
        // follows is expected to do nothing.
        controller.groundChecker.localPosition = new Vector3(0, 1, 0);
        Engine.Frame();
        Engine.Frame("space");
        Engine.Frame();
        Assert.Equal(new Vector3(0, 0, 0), body.velocity);
    }

    [Fact]
    public void NextLevelTriggerLoadsTheFollowingBuildIndex()
    {
        Player();
        Make("nextlevel", 0, 14);
        Press("nextlevel");
        // Livello3 is build index 2, so the following index is 3, which is Livello4.
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ButtonPlaysOnceWhenThePlayerEnters()
    {
        GameObject button = Make("pulsante1", 0, 6);
        AudioSource sound = button.AddComponent<AudioSource>();
        button.AddComponent<ButtonPress>();
        // A plain untagged box that overlaps the button from the first frame; its entry must not
        // play the sound.
        Make("Untagged", 0, 6, false);
        Player();
        Engine.Frame();
        Assert.Equal(0, sound.playCount);
        Press("pulsante1");
        // The player stays on the button, so this frame sends OnTriggerStay and the count must
        // stay at 1.
        Engine.Frame();
        Assert.Equal(1, sound.playCount);
    }

    [Fact]
    public void DoorButtonPlaysAndSwitchesOffSevenSecondsAfterTheSecondEntry()
    {
        GameObject button = Make("porta", 0, 3);
        AudioSource sound = button.AddComponent<AudioSource>();
        button.AddComponent<ButtonPorta>();
        Player();
        Press("porta");
        Assert.Equal(1, sound.playCount);
        Press("porta");
        Assert.Equal(3, sound.playCount);
        // Seven seconds are 350 frames of 0.02 s. An Invoke made on the entry frame falls due on
        // the 350th frame after it, so after 349 frames the button is still active.
        for (int k = 0; k < 349; k++)
            Engine.Frame();
        Assert.True(button.activeSelf);
        Engine.Frame();
        Assert.False(button.activeSelf);
    }

    [Fact]
    public void SequenzaOpensTheDoorAfterTheDoorButtonAnd123()
    {
        Level<Sequenza>(3);
        Press("pulsante1", "porta", "pulsante1", "pulsante2", "pulsante3", "portatrigger");
        Assert.Equal(new Vector3(0, 0, 0), door.velocity);
        player.rotation = Quaternion.Euler(0, 90, 0);
        // The player is still on portatrigger from the last frame of Press, so this frame sends
        // OnTriggerStay to the pair.
        Engine.Frame();
        Assert.Equal(0, errorSound.playCount);
        Assert.Equal(-3000, door.velocity.x, 0);
        Assert.Equal(0, door.velocity.z, 2);
    }

    [Fact]
    public void SequenzaRestartsLivello2FiveSecondsAfterTheSecondMistake()
    {
        PlayerController controller = Level<Sequenza>(3);
        Press("porta", "pulsante2");
        Assert.Equal(1, errorSound.playCount);
        Press("pulsante2", "pulsante1", "porta", "pulsante1");
        Assert.Equal(1, errorSound.playCount);
        Assert.True(controller.enabled);
        Press("pulsante3");
        Assert.Equal(2, errorSound.playCount);
        Assert.False(controller.enabled);
        // Five seconds are 250 frames, counted from the frame of the second mistake, so the 250th
        // frame completes the load.
        for (int k = 0; k < 249; k++)
            Engine.Frame();
        Assert.Equal("Livello3", SceneManager.GetActiveScene().name);
        Engine.Frame();
        Assert.Equal("Livello2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Sequenzal2OpensTheDoorOnlyAfter1234()
    {
        Level<sequenzal2>(4);
        Press("porta", "pulsante1", "pulsante2", "pulsante3", "portatrigger");
        // Another frame on portatrigger, so the level script gets OnTriggerStay with only buttons
        // 1, 2 and 3 pressed.
        Engine.Frame();
        Assert.Equal(new Vector3(0, 0, 0), door.velocity);
        Press("pulsante4", "portatrigger");
        Engine.Frame();
        Assert.True(door.velocity.x < -1000);
    }

    [Fact]
    public void Sequenzal3OpensAfter123421AndKeepsTheButtonsLiveAfterTheSecondTouch()
    {
        Level<sequenzal3>(4);
        Press("porta", "pulsante1", "pulsante2", "pulsante3", "pulsante4", "pulsante2", "pulsante1", "portatrigger");
        Engine.Frame();
        Assert.True(door.velocity.x < -1000);
        // Presses after the door opens are still checked, and this run is expected to end with
        // three error sounds.
        Press("pulsante3", "porta", "pulsante3", "pulsante3");
        Assert.Equal(3, errorSound.playCount);
    }
}
