/*
 * Runs xunit checks of game rules on top of the Play base class: a save read back after restart,
 * multi-level experience gain, tier choice by chests and on-screen tests for rects. The tests
 * share static state through Game.Current and Hero, so each test sets that state itself before
 * acting.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : Play
{
    [Fact]
    public void ASaveIsReadBackWholeAndAMalformedOneGivesANewGame()
    {
        Game.Current = new Game();
        Hero.Level = 4;
        Hero.TotalExperience = 500;
        Hero.Kills = 7;
        Hero.TimePlayed = 90.7f;
        Game.Current.Inventory.Add(new Item());
        Game.Current.Inventory.Add(new Item("Bronze Sword", "Weapon_Bronze", "weapon", 4, 201, 0, 0, 0, 5, 0));
        Game.Current.Equipped[4] = 1;
        SaveLoad.Save();
        StartGame();
        Assert.Equal((4, 500, 7), (Hero.Level, Hero.TotalExperience, Hero.Kills));
        // The time played of 90.7 is expected back as 90 among the stored old values.
        Assert.Equal(new[] { 4, 500, 7, 90 }, Game.Current.oldValues);
        Assert.Equal((Item.ItemType.Weapon, 5), (Game.Current.Inventory[1].Type, Game.Current.Inventory[1].Strength));
        // Only slot 4 is equipped, pointing at inventory index 1; every other slot holds -1.
        Assert.Equal(new[] { -1, -1, -1, -1, 1 }, Game.Current.Equipped);
        Assert.Equal("Weapon_Bronze", ItemIn(1).GetComponent<Image>().sprite.name);
        // The default-constructed item at index 0 is expected to show nothing in its slot.
        Assert.Null(ItemIn(0));

        // Truncated JSON must fall back to a new game: level 1 and no item whose ID differs from
        // -1.
        StartGame("{\"myHero\": {\"Level\": 4");
        Assert.Equal((1, 0), (Hero.Level, Game.Current.Inventory.Count(item => item.ID != -1)));
    }

    [Fact]
    public void ExperienceRaisesSeveralLevelsAndCarriesTheRestOver()
    {
        Game.Current = new Game();
        Game.Current.AddExperience(200);
        // These values fix the leveling rule: 200 experience reaches level 3 with 20 carried over
        // and 180 still needed.
        Assert.Equal((3, 20, 180, 5, 200), (Hero.Level, Hero.Experience, Hero.ExperienceToNext, Hero.SkillPoints, Hero.TotalExperience));
    }

    [Fact]
    public void ChestsChooseFromTheTiersOfTheirFloorsBand()
    {
        StartGame();
        var chest = Object.Instantiate(Find<Controller>().Spawnables[1], null).GetComponent<Chest>();
        // ChooseItem is non-public, so it is reached by reflection.
        var choose = typeof(Chest).GetMethod("ChooseItem", BindingFlags.Instance | BindingFlags.NonPublic);
        var tiers = new[] { chest.TierOne, chest.TierTwo, chest.TierThree, chest.TierFour, chest.TierFive };
        // Floors 4 and 5, and 14 and 15, sit on either side of a band boundary.
        foreach (var (floor, band) in new[] { (4, 0), (5, 1), (14, 2), (15, 3), (20, 4) })
        {
            var items = Enumerable.Range(0, 300).Select(i => (Item)choose.Invoke(chest, new object[] { floor })).ToList();
            var lower = items.Count(item => tiers[band].Contains(item));
            Assert.All(items, item => Assert.Contains(item, tiers[band].Concat(tiers[System.Math.Min(band + 1, 4)])));
            // Band 4 has no higher tier, since Min clamps it to itself, so all 300 picks count;
            // lower bands must draw 220 to 290 picks from their own tier.
            Assert.InRange(lower, band == 4 ? 300 : 220, band == 4 ? 300 : 290);
        }
    }

    [Fact]
    public void ARectIsVisibleWhenAnyCornerIsOnScreenAndFullyWhenAllAre()
    {
        Engine.Reset();
        var camera = new GameObject("Camera").AddComponent<Camera>();
        var rect = (RectTransform)new GameObject("Rect", typeof(RectTransform)).transform;
        rect.sizeDelta = new Vector2(100, 100);
        Assert.True(rect.IsFullyVisibleFrom(camera));
        rect.position = new Vector3(620, 0, 0);
        // At x 620 the 100-wide rect straddles the screen edge, and at 700 it lies wholly past it.
        Assert.True(rect.IsVisibleFrom(camera) && !rect.IsFullyVisibleFrom(camera));
        rect.position = new Vector3(700, 0, 0);
        Assert.False(rect.IsVisibleFrom(camera));
    }
}
