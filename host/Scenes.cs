/*
 * Builds each scene's objects as the editor would hold them. Make creates a RectTransform object
 * with the listed components at a local position. Each scene method then fills Inspector fields,
 * names placeholder assets and adds button listeners. Enemy, chest, rock, slot and item
 * hierarchies are passed to Engine.Prefab, so they stay out of play and serve only as originals
 * for Instantiate. Engine.Load calls these methods as its build step, before its Awake pass.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The editor's part: the three scenes of the build list with the objects, components and
/// Inspector values the scripts look up. World units are pixels, the screen's centre at 0, 0.
/// </summary>
public static class Scenes
{
    static readonly Color Shown = Color.white, Hidden = Color.clear;

    public static void Intro()
    {
        Make("Intro", null, 0, 0, typeof(IntroScene));
        // This order differs from the build list. Each name gives a Sound whose clip is that name
        // plus "Music" and whose mixer group and snapshot share the name, so i = 1 gives clip
        // "ResultsMusic".
        string[] names = { "Intro", "Results", "Game" };
        var sounds = new Sound[3];
        for (int i = 0; i < sounds.Length; i++)
        {
            sounds[i] = new Sound
            {
                ClipName = names[i], Clip = Asset<AudioClip>(names[i] + "Music"), Group = Asset<AudioMixerGroup>(names[i]),
                Snapshot = Asset<AudioMixerSnapshot>(names[i]), Volume = 1f, Pitch = 1f, Loop = true, PlayOnAwake = true
            };
        }
        var audio = Make("DynamicAudio", null, 0, 0).AddComponent<DynamicAudio>();
        // Sounds is a non-public instance field, so it can only be filled through reflection.
        typeof(DynamicAudio).GetField("Sounds", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(audio, sounds);
        audio.Speed = 0.5f;
    }

    public static void Game()
    {
        Make("MainCamera", null, 0, 0, typeof(Camera));
        var background = Make("Background", null, 0, 0, typeof(Image), typeof(MoveWithScene));
        // The Image gets a Material of its own, the object on which texture offsets can be set.
        background.GetComponent<Image>().material = new Material();
        background.GetComponent<MoveWithScene>().Speed = 0.0005f;
        var world = Make("World", null, 0, 0).transform;

        var statsPanels = new[] { Make("StatsPanel", null, -200, 150), Make("SkillsPanel", null, 0, 150) };
        // The player stands at y -100 like SpawnPoint, so spawns appear at its height, 1000 pixels
        // to its right (700 minus -300).
        var player = Make("Player", world, -300, -100, typeof(Animator), typeof(AudioSource), typeof(PlayerState)).GetComponent<PlayerState>();
        player.Item = statsPanels;
        player.sfx = new[] { Asset<AudioClip>("PanelOpen"), Asset<AudioClip>("PanelClose") };
        player.onHit = Asset<AudioClip>("PlayerHit");
        player.AttackRate = 2f;

        var controller = Make("Controller", null, 0, 0, typeof(Controller)).GetComponent<Controller>();
        // Controller draws one of these three uniformly with Random.Range(0, 3) every
        // SpawnInterval. After EnemiesPerFloor (5) kills since the area began, it raises the floor
        // and loads scene 2, Results.
        controller.Spawnables = new[] { EnemyPrefab(), ChestPrefab(), Engine.Prefab(Make("Rock", null, 0, 0, typeof(Image), typeof(BackgroundItem))) };
        controller.SpawnPoint = Make("SpawnPoint", world, 700, -100).transform;
        controller.SpawnParent = world;
        controller.SpeedModifier = 200f;
        controller.SpawnInterval = 2.5f;
        controller.EnemiesPerFloor = 5;

        var preview = Make("ItemPreview", null, 400, -250, typeof(AudioSource), typeof(ItemPreview)).GetComponent<ItemPreview>();
        preview.useItem = Asset<AudioClip>("UseItem");
        // Both the preview image and the use button below start inactive.
        Make("PreviewImage", preview.transform, 0, 0, typeof(Image)).SetActive(false);
        var useButton = Make("UseButton", preview.transform, 0, -60, typeof(Image), typeof(Button));
        Make("UseLabel", useButton.transform, 0, 0, typeof(Text));
        useButton.GetComponent<Button>().onClick.AddPersistentListener(preview.UseItem);
        useButton.SetActive(false);

        var window = Make("Inventory", null, 400, 100, typeof(AudioSource), typeof(Inventory));
        var inventory = window.GetComponent<Inventory>();
        var grid = Make("Grid", window.transform, 0, 0).transform;
        inventory.slotPanels = new GameObject[4];
        for (int i = 0; i < 4; i++)
            inventory.slotPanels[i] = Make("Panel" + i, grid, 0, 90 - 60 * i);
        // Slot is a prefab with three state colours and a red recycle colour; the Inventory gets
        // only this original.
        var slot = Engine.Prefab(Make("Slot", null, 0, 0, typeof(Image), typeof(Slot))).GetComponent<Slot>();
        slot.State = new[] { new Color(0.3f, 0.3f, 0.3f), new Color(0.2f, 0.8f, 0.2f), new Color(1f, 0.9f, 0.3f) };
        slot.RecycleColor = new Color(0.8f, 0.2f, 0.2f);
        inventory.inventorySlot = slot.gameObject;
        inventory.inventoryItem = Engine.Prefab(Make("Item", null, 0, 0, typeof(ItemData), typeof(Image), typeof(CanvasGroup)));
        // Five rarity colours, indices 0 to 4, from white to orange.
        inventory.RarityColor = new[] { Color.white, new Color(0.4f, 0.8f, 0.4f), new Color(0.3f, 0.5f, 1f), new Color(0.7f, 0.3f, 0.9f), new Color(1f, 0.6f, 0.1f) };
        inventory.itemPreview = preview;
        inventory.Interact = Asset<AudioClip>("Interact");

        var potions = Make("PotionButton", null, -500, -300, typeof(Image), typeof(Button), typeof(AudioSource), typeof(PotionManager)).GetComponent<PotionManager>();
        potions.graphicImage = potions.GetComponent<Image>();
        potions.amountLabel = Make("PotionCount", potions.transform, 0, 0, typeof(Text)).GetComponent<Text>();
        potions.graphicEnabled = Color.white;
        potions.graphicDisabled = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        potions.useItemSFX = Asset<AudioClip>("Drink");
        potions.GetComponent<Button>().onClick.AddPersistentListener(potions.UsePotion);

        // The StatsButton has no script of its own: its click goes straight to
        // PlayerState.ToggleStats.
        Make("StatsButton", null, -400, -300, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddPersistentListener(player.ToggleStats);
        var menu = Make("MenuButton", null, -300, -300, typeof(Image), typeof(AudioSource), typeof(ImageButton)).GetComponent<ImageButton>();
        menu.Item = new[] { Make("MenuPanel", null, 0, 0), Make("MenuShade", null, 0, 0) };
        menu.sfx = new[] { Asset<AudioClip>("MenuOpen"), Asset<AudioClip>("MenuClose") };
        // Panels are hidden only after they are handed over, so the scripts hold them while they
        // start inactive.
        foreach (var panel in statsPanels)
            panel.SetActive(false);
        foreach (var panel in menu.Item)
            panel.SetActive(false);

        // LevelUp and ItemNotify each get the colour pair Shown, Hidden in that order, with their
        // own sound.
        var levelUp = Make("LevelUp", null, 0, 200, typeof(Image), typeof(AudioSource), typeof(LevelUp)).GetComponent<LevelUp>();
        levelUp.Colors = new[] { Shown, Hidden };
        levelUp.Sfx = Asset<AudioClip>("LevelUp");
        var notify = Make("ItemNotify", null, 560, -300, typeof(Image), typeof(AudioSource), typeof(ItemNotify)).GetComponent<ItemNotify>();
        notify.Colors = new[] { Shown, Hidden };
        notify.Sfx = Asset<AudioClip>("NewItem");
        Make("Music", null, 0, 0, typeof(AudioSource), typeof(BackgroundMusicManager));
    }

    public static void Results()
    {
        var results = Make("Results", null, 0, 0, typeof(NextDungeon)).GetComponent<NextDungeon>();
        // The four texts are stacked at y 200, 120, 40 and -40, in the order of these names.
        string[] fields = { "LevelsText", "ExperienceText", "EnemiesText", "TimeText" };
        results.DataFields = new Text[4];
        for (int i = 0; i < 4; i++)
            results.DataFields[i] = Make(fields[i], results.transform, 0, 200 - 80 * i, typeof(Text)).GetComponent<Text>();
        results.AreaTime = Make("AreaTime", results.transform, 200, 0, typeof(Image)).GetComponent<Image>();
        // The advert button calls WatchAdvert and the continue button calls Continue; both sit 250
        // below the centre.
        results.AdBtn = Make("AdvertButton", results.transform, -150, -250, typeof(Image), typeof(Button)).GetComponent<Button>();
        Make("AdvertLabel", results.AdBtn.transform, 0, 0, typeof(Text));
        results.AdBtn.onClick.AddPersistentListener(results.WatchAdvert);
        Make("ContinueButton", results.transform, 150, -250, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddPersistentListener(results.Continue);
    }

    static GameObject EnemyPrefab()
    {
        var enemy = Make("Enemy", null, 0, 0, typeof(Animator), typeof(AudioSource), typeof(Image));
        ((RectTransform)enemy.transform).sizeDelta = new Vector2(100, 100);
        var state = enemy.AddComponent<EnemyState>();
        state.BaseValue = new[] { 16f, 20f };
        state.AttackRate = 0.5f;
        state.AnimAttackTime = 0.4f;
        state.onHit = Asset<AudioClip>("EnemyHit");
        state.HealthBar = Make("HealthBar", enemy.transform, 0, 70, typeof(Slider)).GetComponent<Slider>();
        return Engine.Prefab(enemy);
    }

    static GameObject ChestPrefab()
    {
        var chest = Make("Chest", null, 0, 0, typeof(Image), typeof(AudioSource));
        ((RectTransform)chest.transform).sizeDelta = new Vector2(80, 60);
        var script = chest.AddComponent<Chest>();
        Make("ChestLid", chest.transform, 0, 0, typeof(Animator));
        script.Preview = Make("Preview", chest.transform, 0, 80, typeof(Image)).GetComponent<Image>();
        script.sfx = Asset<AudioClip>("ChestOpen");
        return Engine.Prefab(chest);
    }

    /// <summary>A UI object at that local position under its parent.</summary>
    static GameObject Make(string name, Transform parent, float x, float y, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        // A null parent leaves the object at the root, where a scene load destroys it.
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        // Components are added in the order listed, and the engine visits scripts of equal
        // execution order in that order.
        foreach (var type in components)
            go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// No file is loaded: the asset is an empty object carrying only its name.
    /// </summary>
    static T Asset<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };
}
