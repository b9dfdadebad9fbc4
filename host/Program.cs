/*
 * Runs the game from text commands. Start builds the three-scene build list, loads scene 0 and
 * runs one frame. Each input line then goes to Execute, which turns its first word into engine
 * calls (frames of time, taps, drags, key presses) or into Show's printout of the game's state. An
 * unknown word, or a target that cannot be found, falls through to the default message.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The host's part: loads scene 0 of the build list, then reads one command a line until end of input.
Host.Start();
for (string line; (line = Console.ReadLine()) != null;)
    Host.Execute(line, Console.Out);

public static class Host
{
    /// <summary>Registers the build list (0 Intro, 1 Game, 2 Results), loads scene 0 and runs its first frame.</summary>
    public static void Start()
    {
        Engine.Reset();
        Engine.AddScene("Intro", Scenes.Intro);
        Engine.AddScene("Game", Scenes.Game);
        Engine.AddScene("Results", Scenes.Results);
        Engine.Load(0);
        Engine.Frame();
    }

    /// <summary>wait SECONDS, tap NAME, item N, drag A B, key KEY or show.</summary>
    public static void Execute(string line, TextWriter output)
    {
        // Dropping empty entries means a blank line gives no words, so FirstOrDefault is null and
        // nothing happens.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameObject target;
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                // Invariant culture reads "0.5" whatever the locale; Engine.Run runs rounded
                // 60-per-second frames, so "wait 1.5" runs 90.
                Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            // Picks the first active object in play whose name starts with the word; with no match
            // the guard fails and default runs.
            case "tap" when (target = Engine.Objects.FirstOrDefault(go => go.name.StartsWith(words[1]))) != null:
                Engine.Tap(target);
                break;
            case "item" when (target = ItemIn(int.Parse(words[1]))) != null:
                Engine.Tap(target);
                break;
            case "drag" when (target = ItemIn(int.Parse(words[1]))) != null:
                Engine.Drag(target, Object.FindObjectOfType<Inventory>().slots[int.Parse(words[2])]);
                break;
            case "key":
                // Enum.Parse is case-sensitive, so the key must be spelled as its KeyCode name.
                Engine.Key(Enum.Parse<KeyCode>(words[1]));
                break;
            case "show":
                Show(output);
                break;
            default:
                output.WriteLine("nothing to do: " + line);
                break;
        }
    }

    /// <summary>
    /// Null when no Inventory is in play or the slot has no ItemData child, which sends the item
    /// and drag cases to default.
    /// </summary>
    static GameObject ItemIn(int slot) => Object.FindObjectOfType<Inventory>()?.slots[slot].GetComponentInChildren<ItemData>()?.gameObject;

    static void Show(TextWriter output)
    {
        output.WriteLine("scene " + SceneManager.GetActiveScene().name);
        var controller = Object.FindObjectOfType<Controller>();
        var player = Object.FindObjectOfType<PlayerState>();
        if (Game.Current != null)
        {
            var hero = Game.Current.myHero;
            // "0.#" keeps at most one decimal: 12.34 prints 12.3 and 12 prints 12; with no
            // PlayerState the health prints empty.
            output.WriteLine($"hero level {hero.Level}, XP {hero.Experience}/{hero.ExperienceToNext}, total XP {hero.TotalExperience}, " +
                $"health {player?.Health:0.#}/{Game.Current.GetMaxHealth():0.#}, floor {hero.DungeonFloor}, kills {hero.Kills}, deaths {hero.Deaths}, skill points {hero.SkillPoints}");
            output.WriteLine($"Vitality {hero.Vitality}, Defense {hero.Defense}, Strength {hero.Strength}, Recovery {hero.Recovery}");
        }
        if (controller != null)
            output.WriteLine($"paused {controller.isPaused}, moving {controller.isMoving}");
        var camera = Object.FindObjectOfType<Camera>();
        foreach (var enemy in Object.FindObjectsOfType<EnemyState>().Where(e => ((RectTransform)e.transform).IsVisibleFrom(camera)))
            output.WriteLine($"{enemy.name} at x {enemy.transform.position.x:0}, health {enemy.Health:0.#}{(enemy.isDead ? ", dead" : "")}");
        foreach (var chest in Object.FindObjectsOfType<Chest>().Where(c => ((RectTransform)c.transform).IsVisibleFrom(camera)))
            output.WriteLine($"{chest.name} at x {chest.transform.position.x:0}{(chest.beenOpened ? ", opened" : "")}");
        var inventory = Object.FindObjectOfType<Inventory>();
        // Entries with ID -1 count as empty and are skipped.
        for (int i = 0; inventory != null && i < Game.Current.Inventory.Count; i++)
            if (Game.Current.Inventory[i].ID != -1)
                output.WriteLine($"slot {i}: {Game.Current.Inventory[i].Name}{(Game.Current.itemEquipped(i) ? " (equipped)" : "")}");
        // Line breaks become spaces so each Text stays on one output line.
        foreach (var text in Object.FindObjectsOfType<Text>())
            output.WriteLine($"{text.name}: {text.text.Replace("\n", " ")}");
    }
}
