/*
 * Holds the saved game state: a Hero's level and stats, a 20-slot inventory list and the equipped
 * slots, and saves and loads it as JSON through Game.Current. Equipping an item adds its stats to
 * the Hero and removes the stats of the item it replaces. Health and damage are derived from those
 * stats. Load rebuilds Game.Current from the save file or starts fresh, then records a snapshot of
 * a few hero values in oldValues.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Game
{
    public int[] oldValues;
    public Hero myHero;
    public List<Item> Inventory;
    /// <summary>
    /// One entry per equipment slot, indexed Head 0, Torso 1, Gloves 2, Legs 3, Weapon 4. Each
    /// entry holds an Inventory index, and -1 means the slot is empty.
    /// </summary>
    public int[] Equipped;

    public static Game Current;

    public int CheckpointLastUsed;
    public float CheckpointProgress;
    public int CheckpointsCreated;
    public bool isCheckpoint;

    public Game()
    {
        myHero = new Hero();
        Inventory = new List<Item>();
        Equipped = new int[] { -1, -1, -1, -1, -1 };
        oldValues = new int[4];

        isCheckpoint = false;
        CheckpointProgress = 0.0f;
        CheckpointsCreated = 0;
        CheckpointLastUsed = 3600;
    }

    public float GetMaxHealth()
    {
        // Example: Vitality 10 gives 200 + 200 = 400.
        return 200.0f + (myHero.Vitality * 20.0f);
    }

    public float GetDamage()
    {
        // Example: Strength 5 gives 10 + 35 = 45.
        return 10.0f + (myHero.Strength * 7.0f);
    }

    public void AddExperience(int Experience)
    {
        myHero.Experience += Experience;
        myHero.TotalExperience += Experience;

        if (myHero.Experience < myHero.ExperienceToNext)
            return;

        // One call can grant several levels. From level 1 with 60 needed, adding 200 reaches level
        // 2 with 140 left and 120 needed, then level 3 with 20 left and 180 needed.
        while (myHero.Experience >= myHero.ExperienceToNext)
        {
            myHero.Level++;
            myHero.SkillPoints++;
            int remainingExperience = myHero.Experience - myHero.ExperienceToNext;

            // Uses integer arithmetic with the new level. Level 2: 50/4=12, so 120. Level 5:
            // 125/4=31, so 310.
            myHero.ExperienceToNext = 10 * (25 * myHero.Level / 4);
            myHero.Experience = remainingExperience;
        }
    }

    public void EquipItem(int SlotID)
    {
        // Consumables match no case, so calling this on one changes nothing.
        Item itemToEquip = this.Inventory[SlotID];

        switch (itemToEquip.Type)
        {
            case Item.ItemType.Head:
                // The old item's stats are taken off before the new index is stored, so they are
                // read through the index still recorded in Equipped.
                if (this.Equipped[0] != -1)
                    RemoveStats(Equipped[0]);

                this.Equipped[0] = SlotID;
                AddStats(Equipped[0]);
                break;
            case Item.ItemType.Torso:
                if (this.Equipped[1] != -1)
                    RemoveStats(Equipped[1]);

                this.Equipped[1] = SlotID;
                AddStats(Equipped[1]);
                break;
            case Item.ItemType.Gloves:
                if (this.Equipped[2] != -1)
                    RemoveStats(Equipped[2]);

                this.Equipped[2] = SlotID;
                AddStats(Equipped[2]);
                break;
            case Item.ItemType.Legs:
                if (this.Equipped[3] != -1)
                    RemoveStats(Equipped[3]);

                this.Equipped[3] = SlotID;
                AddStats(Equipped[3]);
                break;
            case Item.ItemType.Weapon:
                if (this.Equipped[4] != -1)
                    RemoveStats(Equipped[4]);

                this.Equipped[4] = SlotID;
                AddStats(Equipped[4]);
                break;
        }
    }

    private void AddStats(int SlotID)
    {
        myHero.Vitality += this.Inventory[SlotID].Vitality;
        myHero.Defense += this.Inventory[SlotID].Defense;
        myHero.Strength += this.Inventory[SlotID].Strength;
        myHero.Recovery += this.Inventory[SlotID].Recovery;
    }

    private void RemoveStats(int SlotID)
    {
        myHero.Vitality -= this.Inventory[SlotID].Vitality;
        myHero.Defense -= this.Inventory[SlotID].Defense;
        myHero.Strength -= this.Inventory[SlotID].Strength;
        myHero.Recovery -= this.Inventory[SlotID].Recovery;
    }

    public bool itemEquipped(int SlotID)
    {
        bool isEquipped = false;

        for (int i = 0; i < 5; i++)
        {
            // SlotID is an Inventory index, so this is true when any equipment slot points at it.
            if (Game.Current.Equipped[i] == SlotID)
                isEquipped = true;
        }

        return isEquipped;
    }
};

[System.Serializable]
public class Hero
{
    public int Level;
    public int Experience;
    public int ExperienceToNext;
    public int TotalExperience;
    public float TimePlayed;
    public int DungeonFloor;
    public int SkillPoints;

    public int Vitality;
    public int Defense;
    public int Strength;
    public int Recovery;

    public int Kills;
    public int Deaths;

    /// <summary>
    /// A new hero starts at level 1, needing 60 experience, with 3 skill points and all stats at
    /// zero.
    /// </summary>
    public Hero()
    {
        Level = 1;
        Experience = 0;
        ExperienceToNext = 60;
        TimePlayed = 0.0f;
        DungeonFloor = 1;
        SkillPoints = 3;

        Vitality = 0;
        Defense = 0;
        Strength = 0;
        Recovery = 0;

        Kills = 0;
        Deaths = 0;
    }
};

public static class SaveLoad
{
    public static void Save()
    {
        var json = JsonUtility.ToJson(Game.Current);
        System.IO.File.WriteAllText(Application.persistentDataPath + "/saveFile.tiny", json);
    }

    public static void Load()
    {
        if (System.IO.File.Exists(Application.persistentDataPath + "/saveFile.tiny"))
        {
            var json = System.IO.File.ReadAllText(Application.persistentDataPath + "/saveFile.tiny");

            // Load the game
            try
            {
                // A malformed file that makes JsonUtility throw ArgumentException falls through to
                // a fresh Game below.
                Game.Current = JsonUtility.FromJson<Game>(json);
            }
            catch (System.ArgumentException)
            {
                Game.Current = null;
            }
            if (Game.Current == null)
                Game.Current = new Game();

            // With no checkpoints created, the last-used checkpoint is reset to the same 3600 a
            // new Game starts with.
            if (Game.Current.CheckpointsCreated == 0)
            {
                Game.Current.CheckpointLastUsed = 3600;
            }

            // Snapshot of level, total experience, kills and whole seconds played, taken right
            // after loading.
            Game.Current.oldValues[0] = Game.Current.myHero.Level;
            Game.Current.oldValues[1] = Game.Current.myHero.TotalExperience;
            Game.Current.oldValues[2] = Game.Current.myHero.Kills;
            Game.Current.oldValues[3] = (int)Game.Current.myHero.TimePlayed;
        }
        else
        {
            Game.Current = new Game();
        }
    }
}
