// The host's part, which the engine does in Unity by loading the scene: builds in code, as plain boxes
// with no art, the objects that the scripts find by name or are handed in the inspector, then runs
// frames on typed keys and prints the screen.
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public static void Build()
    {
        Engine.Reset();
        Box(Make("Ground", 5, -1, 42.5f), 70, 1, 105);
        var player = Make("Player", 0, 0, -2.5f);
        player.AddComponent<PlayerController>();
        player.AddComponent<CharacterController>();
        player.AddComponent<Animator>();
        var barrier = Make("Barrier", 0, 0.2f, -3.5f);
        barrier.AddComponent<BarrierController>().player = player;
        Box(barrier, 3, 1, 0.5f).isTrigger = true;
        Make("ControlSpace", 0, 0, 0).AddComponent<ControlSpace>().material = new Material();
        var gameManager = Make("GameManager", 0, 0, 0).AddComponent<GameManager>();
        gameManager.childNumberText = Text("ChildNumberText", "");
        gameManager.hitedChildText = Text("HitedChildText", "");
        gameManager.enterText = Text("EnterText", "PRESS ENTER TO START");
        gameManager.gameOverText = Text("GameOverText", "");
        gameManager.levelText = Text("LevelText", "");
        gameManager.guideScrollView = Text("Guide", "GUIDE: arrows walk, Q stops the kids in the zone, W lets them go, "
            + "Space lifts or sets down the barrier, Enter starts, Escape quits").gameObject.AddComponent<ScrollRect>();
        var spawnManager = Make("SpawnManager", 0, 0, 0).AddComponent<SpawnManager>();
        spawnManager.carPrefabs = new[] { Prefab<carController>("Car", "Car", 1000, 2, 1.5f, 4, 180) };
        spawnManager.kidPrefabs = new[] { Prefab<KidController>("Kid", "kid", 500, 1, 2, 1, -90) };
    }

    static GameObject Make(string name, float x, float y, float z)
    {
        var made = new GameObject(name);
        made.transform.position = new Vector3(x, y, z);
        return made;
    }

    /// <summary>A box standing on its object's position: its center is half its height up.</summary>
    static BoxCollider Box(GameObject owner, float width, float height, float depth)
    {
        var box = owner.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, depth);
        box.center = new Vector3(0, height / 2, 0);
        return box;
    }

    static TextMeshProUGUI Text(string name, string text)
    {
        var shown = Make(name, 0, 0, 0).AddComponent<TextMeshProUGUI>();
        shown.SetText(text);
        return shown;
    }

    /// <summary>Prefabs are kept as inactive objects, turned about y to face the way they go.</summary>
    static GameObject Prefab<T>(string name, string tag, float mass, float width, float height, float depth, float turn)
        where T : MonoBehaviour, new()
    {
        var prefab = Make(name, 0, 0, 0);
        prefab.tag = tag;
        prefab.transform.rotation = Quaternion.Euler(0, turn, 0);
        prefab.AddComponent<T>();
        prefab.AddComponent<Rigidbody>().mass = mass;
        Box(prefab, width, height, depth);
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>
    /// One input line: key names held for a number of frames (1 if none is given), then one frame with
    /// them released; a bare number waits that many frames; show prints the screen.
    /// </summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words is ["show"])
            Console.WriteLine(Show());
        if (words is [] or ["show"])
            return;
        var keys = new List<KeyCode>();
        var frames = 1;
        foreach (var word in words)
            if (int.TryParse(word, out var count))
                frames = count;
            else if (Enum.TryParse(word, out KeyCode key))
                keys.Add(key);
            else
            {
                Console.Error.WriteLine($"unknown word '{word}': line skipped");
                return;
            }
        for (var i = 0; i < frames && !Engine.Quit; i++)
            Engine.Frame(keys.ToArray());
        if (keys.Count > 0)
            Engine.Frame();
    }

    /// <summary>The time, each active object's name and position, each shown text and the zone's colour.</summary>
    public static string Show()
    {
        var screen = new StringBuilder($"time {Engine.Now:0.00} s\n");
        foreach (var shown in Engine.Objects)
        {
            var text = shown.GetComponent<TextMeshProUGUI>();
            if (text is null)
                screen.AppendLine($"{shown.name} {shown.transform.position}");
            else if (text.text != "")
                screen.AppendLine(text.text);
        }
        return screen.Append($"zone {UnityEngine.Object.FindObjectOfType<ControlSpace>().material.color}").ToString();
    }
}

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        for (string line; !Engine.Quit && (line = Console.ReadLine()) != null;)
            Scene.Run(line);
        Console.WriteLine(Scene.Show());
    }
}
