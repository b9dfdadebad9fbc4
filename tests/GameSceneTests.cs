/*
 * Drives the game scene by scene through the Play base and checks what a player would see: the
 * hand-off from the intro, scrolling, fights, death and reload, level-up, pausing, finishing a
 * floor, how often the advert shows, and audio that outlives scene loads. Most tests start with
 * StartGame, narrow spawning with SpawnOnly, advance time with Engine.Run, Engine.Frame or
 * RunUntil, and act through Do commands such as "tap Enemy" or "wait 0.5". Results are read from
 * live objects found with Find, from the hero's figures and, in two tests, from the save file.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GameSceneTests : Play
{
    [Fact]
    public void IntroLoadsTheGameSceneWithANewHeroAfterTwoSeconds()
    {
        Host.Start();
        // The scene is still Intro at 1.9 seconds and is Game once the full two seconds have
        // passed, which pins the switch between those two times.
        Engine.Run(1.9f);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        Engine.Run(0.1f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        // A fresh hero: level 1, no experience, 60 to the next level, floor 1 and 3 skill points.
        Assert.Equal((1, 0, 60, 1, 3), (Hero.Level, Hero.Experience, Hero.ExperienceToNext, Hero.DungeonFloor, Hero.SkillPoints));
        Assert.Equal(200f, Find<PlayerState>().Health);
        Assert.Equal(20, Find<Inventory>().slots.Count);
        Assert.DoesNotContain(Find<Inventory>().slots, slot => slot.GetComponentInChildren<ItemData>() != null);
    }

    [Fact]
    public void TheFloorScrollsWhileMovingAndPassedItemsRemoveThemselves()
    {
        StartGame();
        var controller = SpawnOnly(2);
        controller.SpawnInterval = 100;
        Engine.Run(3);
        var rock = Find<BackgroundItem>();
        float x = rock.transform.position.x;
        var offsets = Find<MoveWithScene>().GetComponent<Image>().material.textureOffsets;
        float offset = offsets["_MainTex"].x;
        Engine.Run(1);
        // Worked figures: in one second the rock should move 0.82 × 200 = 164 units to the left,
        // within 0.5. In the same second the floor texture offset should grow by 0.0005 × 200 =
        // 0.1, within 0.001.
        Assert.Equal(x - 0.82f * 200, rock.transform.position.x, 0.5f);
        Assert.Equal(offset + 0.0005f * 200, offsets["_MainTex"].x, 0.001f);
        // StartGame's two intro seconds are not counted. Only the 3 + 1 seconds run in the Game
        // scene are expected, giving a TimePlayed of about 4.
        Assert.Equal(4f, Hero.TimePlayed, 0.05f);
        Engine.Run(10);
        // This comparison uses Object's == operator, so it holds once the rock has been destroyed.
        Assert.True(rock == null);
    }

    [Fact]
    public void AnEnemyStopsTheWorldAttacksAndDiesToTaps()
    {
        StartGame();
        var controller = SpawnOnly(0);
        RunUntil(() => !controller.isMoving);
        var enemy = Find<EnemyState>();
        var player = Find<PlayerState>();
        Assert.InRange(Vector3.Distance(enemy.transform.position, player.transform.position), 0, Screen.width / 20);
        Assert.False(controller.enableSpawning);
        Engine.Run(2.5f);
        // Two and a half seconds of contact cost exactly 21 health, leaving 200 − 21 = 179. Once
        // Defense is set to 280, the next two seconds cost none.
        Assert.Equal(200f - 21f, player.Health);
        Hero.Defense = 280;
        Engine.Run(2);
        Assert.Equal(200f - 21f, player.Health);
        Do("tap Enemy", "tap Enemy");
        // Two quick taps leave the enemy at 10 health. A third tap, made after half a second,
        // kills it.
        Assert.Equal(10f, enemy.Health);
        Do("wait 0.5", "tap Enemy");
        Assert.True(enemy.isDead);
        Assert.InRange(Hero.Experience, 15, 24);
        Engine.Run(1);
        Assert.Equal(1, Hero.Kills);
        // One second after the kill, Kills reads 1 and both movement and spawning are back on.
        Assert.True(controller.isMoving && controller.enableSpawning);
    }

    [Fact]
    public void TheHeroDiesAndTheGameSceneReloadsFromTheSave()
    {
        StartGame();
        var controller = SpawnOnly(0);
        RunUntil(() => !controller.isMoving);
        Find<PlayerState>().Health = 1;
        RunUntil(() => Find<PlayerState>().isDead);
        Assert.Equal(1, Hero.Deaths);
        Engine.Run(1.1f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        // Reloading from the save keeps the single death counted and brings back a living hero at
        // full health.
        Assert.Equal(1, Hero.Deaths);
        Assert.False(Find<PlayerState>().isDead);
        Assert.Equal(200f, Find<PlayerState>().Health);
        // With the player marked dead, a tap on StatsButton must not pause the game.
        Find<PlayerState>().isDead = true;
        Do("tap StatsButton");
        Assert.False(Find<Controller>().isPaused);
    }

    [Fact]
    public void LevelUpRefillsHealthWithItsNotice()
    {
        StartGame();
        Find<PlayerState>().Health = 50;
        // 60 is exactly the fresh hero's ExperienceToNext, so this gives exactly one level-up.
        Game.Current.AddExperience(60);
        Engine.Frame();
        var notice = Find<LevelUp>();
        Assert.Equal(200f, Find<PlayerState>().Health);
        Assert.Contains(notice.Sfx, notice.GetComponent<AudioSource>().oneShots);
        Engine.Run(0.5f);
        Assert.Equal(1f, notice.GetComponent<Image>().color.a, 0.05f);
        // The notice is fully opaque at 0.5 s and has faded to an alpha of at most 0.05 by 1.5 s.
        Engine.Run(1);
        Assert.InRange(notice.GetComponent<Image>().color.a, 0f, 0.05f);
    }

    [Fact]
    public void StatsPausePlayAndRegenerationAndTheMenuShowsItsPanels()
    {
        StartGame();
        var controller = SpawnOnly(2);
        Engine.Run(3);
        var player = Find<PlayerState>();
        player.Health = 100;
        Hero.Recovery = 10;
        Do("tap StatsButton");
        Assert.True(controller.isPaused && player.Item.All(panel => panel.activeSelf));
        var rock = Find<BackgroundItem>().transform;
        // A snapshot of the rock's position, the play time, health and the number of items. Three
        // paused seconds must leave all four unchanged.
        var (x, time, health, rocks) = (rock.position.x, Hero.TimePlayed, player.Health, Object.FindObjectsOfType<BackgroundItem>().Length);
        Engine.Run(3);
        Assert.Equal((x, time, health, rocks), (rock.position.x, Hero.TimePlayed, player.Health, Object.FindObjectsOfType<BackgroundItem>().Length));
        Assert.Equal(0f, player.GetComponent<Animator>().speed);
        Do("tap StatsButton");
        Assert.True(!controller.isPaused && player.Item.All(panel => !panel.activeSelf));
        Engine.Run(1);
        // With Recovery set to 10, the one unpaused second is expected to restore 5 health, within
        // 0.2.
        Assert.Equal(health + 5f, player.Health, 0.2f);
        Assert.True(rock.position.x < x);

        var menu = Find<ImageButton>();
        Do("tap MenuButton");
        Assert.True(menu.Item.All(panel => panel.activeSelf));
        Do("tap MenuButton");
        Assert.True(menu.Item.All(panel => !panel.activeSelf));
        // The one-shots played by the two taps must equal the menu's sfx.
        Assert.Equal(menu.sfx, menu.GetComponent<AudioSource>().oneShots);
    }

    [Fact]
    public void TheAreasKillCountEndsTheFloorAndResultsContinueOnTheNext()
    {
        // Saved figures: level 3, 300 total experience, 10 kills, 3650.5 seconds played and floor
        // 1. The results below are measured against these.
        StartGame("{\"myHero\": {\"Level\": 3, \"ExperienceToNext\": 180, \"TotalExperience\": 300, \"Kills\": 10, \"TimePlayed\": 3650.5, \"DungeonFloor\": 1}}");
        Find<Controller>().EnemiesPerFloor = 1;
        var controller = SpawnOnly(0);
        RunUntil(() => !controller.isMoving);
        Do("tap Enemy", "wait 0.5", "tap Enemy");
        RunUntil(() => SceneManager.GetActiveScene().name == "Results", 2);
        Assert.Equal(2, Hero.DungeonFloor);
        Assert.Contains("\"DungeonFloor\":2", File.ReadAllText(SaveFile));
        var fields = Find<NextDungeon>().DataFields;
        Assert.Equal("Levels Gained\n<color=#5ECEEA>0</color>", fields[0].text);
        Assert.Equal($"Experience Gained\n<color=#5ECEEA>{Hero.TotalExperience - 300}</color>", fields[1].text);
        Assert.Equal("Enemies Defeated\n<color=#5ECEEA>1</color>", fields[2].text);
        // Area time is TimePlayed minus 3650, truncated to whole seconds. At 3654.8 seconds
        // played, for example, it reads 00:00:04.
        Assert.Equal($"Time in Area\n<color=#5ECEEA>00:00:{(int)(Hero.TimePlayed - 3650):00}</color>", fields[3].text);
        Do("tap ContinueButton");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        // oldValues is expected to hold level 3, the current total experience, 10 + 1 = 11 kills
        // and the whole seconds played.
        Assert.Equal(new[] { 3, Hero.TotalExperience, 11, (int)Hero.TimePlayed }, Game.Current.oldValues);
    }

    [Fact]
    public void TheAdvertShowsSixtyPercentOfTheTimeAndGivesOneAndAHalfTimesTheAreasExperience()
    {
        StartGame();
        Game.Current.AddExperience(40);
        int shown = 0;
        for (int i = 0; i < 200; i++)
        {
            Engine.Load(2);
            shown += Find<NextDungeon>().AdBtn.gameObject.activeSelf ? 1 : 0;
        }
        // 200 loads at a 60 % chance average 120 showings, and any count from 95 to 145 is
        // accepted. Play's seed of 7 makes the outcome repeat from run to run.
        Assert.InRange(shown, 95, 145);
        do
            Engine.Load(2);
        while (!Find<NextDungeon>().AdBtn.gameObject.activeSelf);
        Assert.Equal("Watch Advert\n<size=20><color=#5ECEEA>Free 60 XP!</color></size>", Find<NextDungeon>().AdBtn.GetComponentInChildren<Text>().text);
        Do("tap AdvertButton", "tap AdvertButton");
        // 40 × 1.5 = 60 experience is granted only once, for a total of 40 + 60 = 100. The second
        // tap adds nothing, and the button is left not interactable.
        Assert.Equal(100, Hero.TotalExperience);
        Assert.False(Find<NextDungeon>().AdBtn.interactable);
        Assert.Contains("\"TotalExperience\":100", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void OneAudioObjectKeepsPlayingAcrossScenesAndMovesToEachScenesSnapshot()
    {
        Host.Start();
        var audio = Find<DynamicAudio>();
        Assert.Equal(3, audio.transform.childCount);
        // Three child audio sources, all of them already playing during the intro.
        Assert.All(Enumerable.Range(0, 3), i => Assert.True(audio.transform.GetChild(i).GetComponent<AudioSource>().isPlaying));
        Assert.Equal("Intro", AudioMixerSnapshot.current.name);
        Engine.Run(2);
        // After the load into Game the audio object is the same instance, not a copy.
        Assert.Same(audio, Find<DynamicAudio>());
        Assert.Equal("Game", AudioMixerSnapshot.current.name);
        var music = Find<BackgroundMusicManager>();
        Engine.Run(1.1f);
        Assert.InRange(music.GetComponent<AudioSource>().volume, 0.65f, 0.7f);
        Find<Controller>().ReloadGame();
        Engine.Run(0.1f);
        // After ReloadGame exactly one BackgroundMusicManager remains, and it is the one from
        // before the reload.
        Assert.Equal(new[] { music }, Object.FindObjectsOfType<BackgroundMusicManager>());
        SceneManager.LoadScene(2);
        Engine.Frame();
        // LoadScene takes effect at the end of the frame, so a single Frame is enough to reach
        // Results and its snapshot.
        Assert.Equal("Results", AudioMixerSnapshot.current.name);
    }
}
