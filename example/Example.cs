// Plays the engine's other part, which Unity would take from the scene files and the keyboard: the
// build settings, each scene's objects, and a player's keys, one line of standard input a step.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

var objects = new List<GameObject>();
GameObject player = null, door = null;
Scene built = default;
int frames = 0;
// The array index is the build index that Build switches on: 0 builds the menu, 1 a level with
// Sequenza and three buttons, 2 a level with sequenzal2 and 3 a level with sequenzal3, these two
// with four buttons.
SceneManager.scenesInBuildSettings = new[] { "Mainmenu", "Livello2", "Livello3", "Livello4" };
// LoadScene only marks the scene pending, and the first Engine.Frame completes the load at its
// end, so Build runs after that frame; an argument that is not a number makes int.Parse throw.
SceneManager.LoadScene(args.Length > 0 ? int.Parse(args[0]) : 0);
Engine.Frame();
Build();
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] keys = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    int count = 1;
    // A trailing number repeats the line's keys for that many frames: "w space 10" holds w and
    // space for 10 frames, "5" holds nothing for 5 frames, and an empty line plays one frame.
    if (keys.Length > 0 && int.TryParse(keys[^1], out int n))
    {
        count = n;
        keys = keys[..^1];
    }
    for (int k = 0; k < count; k++)
    {
        Engine.Frame(keys);
        frames++;
        if (Application.quitRequested)
        {
            // Seconds are frames times the fixed 0.02 step, so 150 frames print 3.00s.
            Console.WriteLine($"{frames * Time.deltaTime:F2}s Application.Quit: the game quits");
            return;
        }
        // Each load gives the scene a new handle, so reloading the same level also counts as a
        // change and rebuilds it.
        if (!SceneManager.GetActiveScene().Equals(built))
            Build();
    }
    Print();
}

void Build()
{
    built = SceneManager.GetActiveScene();
    // The engine cleared its own list on load; this list only feeds the printing, and a null
    // player makes Print skip the level fields in the menu.
    objects.Clear();
    player = null;
    if (built.buildIndex == 0)
    {
        GameObject menu = Make("Menu", "Untagged", 0, 0, 0);
        menu.AddComponent<Mainmenu>();
        menu.AddComponent<exit>();
    }
    else
    {
        // Layer 8 is the only bit set in controller.Ground below, so this is the only box the
        // ground checker's sphere query can find.
        Box(Make("Ground", "Untagged", 0, -0.5f, 0), false, 40, 1, 40).layer = 8;
        GameObject camera = Make("Main Camera", "MainCamera", 0, 5, -8);
        camera.AddComponent<Camera>();
        camera.AddComponent<exit>();
        player = Box(Make("Player", "Player", 0, 1, 0), false);
        player.AddComponent<Rigidbody>();
        player.AddComponent<AudioSource>();
        PlayerController controller = player.AddComponent<PlayerController>();
        // As a child at local (0, -1, 0), the checker follows the player and starts at (0, 0, 0),
        // which is the top face of the ground box.
        controller.groundChecker = Make("GroundChecker", "Untagged", 0, -1, 0, player.transform).transform;
        controller.Ground = 1 << 8;
        int buttons = built.buildIndex == 1 ? 3 : 4;
        if (built.buildIndex == 1)
            player.AddComponent<Sequenza>();
        else if (built.buildIndex == 2)
            player.AddComponent<sequenzal2>();
        else
            player.AddComponent<sequenzal3>();
        GameObject doorButton = Box(Make("DoorButton", "porta", 0, 1, 3), true);
        doorButton.AddComponent<AudioSource>();
        doorButton.AddComponent<ButtonPorta>();
        for (int k = 1; k <= buttons; k++)
        {
            // Buttons are 3 apart and centred on x 0: with three buttons, k - 2 gives x -3, 0 and
            // 3; with four, k - 2.5 gives x -4.5, -1.5, 1.5 and 4.5.
            GameObject button = Box(Make("Button" + k, "pulsante" + k, (k - (buttons + 1) / 2f) * 3, 1, 6), true);
            button.AddComponent<AudioSource>();
            button.AddComponent<ButtonPress>();
        }
        door = Make("Door", "Untagged", 0, 1, 10);
        door.AddComponent<Rigidbody>();
        // As a child of the door, its world position is the door's plus (0, 0, -1), which is (0,
        // 1, 9).
        Box(Make("DoorTrigger", "portatrigger", 0, 0, -1, door.transform), true, 4, 2, 1);
        Box(Make("NextLevel", "nextlevel", 0, 1, 14), true, 4, 2, 1);
    }
    Console.WriteLine($"{frames * Time.deltaTime:F2}s scene {built.name}");
    foreach (GameObject o in objects)
        Console.WriteLine($"  {o.name} {o.transform.position}");
}

GameObject Make(string name, string tag, float x, float y, float z, Transform parent = null)
{
    GameObject made = new GameObject(name) { tag = tag };
    // The parent is set before localPosition, so the coordinates given are relative to that
    // parent.
    made.transform.parent = parent;
    made.transform.localPosition = new Vector3(x, y, z);
    objects.Add(made);
    return made;
}

GameObject Box(GameObject target, bool isTrigger, float x = 1, float y = 2, float z = 1)
{
    Collider box = target.AddComponent<Collider>();
    box.isTrigger = isTrigger;
    box.size = new Vector3(x, y, z);
    return target;
}

/// <summary>The time and scene; in a level the player, the door, the sounds played and what is inactive.</summary>
void Print()
{
    string status = $"{frames * Time.deltaTime:F2}s {built.name}";
    if (player != null)
    {
        status += $" player {player.transform.position} velocity {player.transform.GetComponent<Rigidbody>().velocity}"
            + $" controller {(player.transform.GetComponent<PlayerController>().enabled ? "on" : "off")}"
            + $" door {door.transform.GetComponent<Rigidbody>().velocity} sounds";
        foreach (GameObject o in objects.Where(o => o.transform.GetComponent<AudioSource>() != null))
            status += $" {o.name}:{o.transform.GetComponent<AudioSource>().playCount}";
        status += " inactive: " + string.Join(" ", objects.Where(o => !o.activeSelf).Select(o => o.name));
    }
    Console.WriteLine(status);
}
