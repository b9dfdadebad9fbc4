/*
 * Defines the Item record and the Inventory component, which builds the item database, lays out 20
 * UI slots and keeps Game.Current.Inventory in step with them. Awake pads the saved inventory to
 * 20 entries and creates an ItemData view for each non-empty one. AddItem and UseItem then change
 * both the list entry and its view. Items are looked up in the database by ID, and their sprites
 * by Slug, which must match a sprite name under Resources/Sprites/Item_Set.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Item
{
    /// <summary>
    /// Game.EquipItem switches on the values Head through Weapon to pick an equipment slot.
    /// </summary>
    public enum ItemType { Consumable, Head, Torso, Gloves, Legs, Weapon };
    public string Name;
    public string Slug;
    public ItemType Type;
    public int TypeID;
    public int ID;
    public int Rarity;

    public int Vitality;
    public int Defense;
    public int Strength;
    public int Recovery;

    public bool isEquipped;

    public Item(string name, string slug, string type, int typeID, int id, int rarity, int vitality, int defense, int strength, int recovery)
    {
        Name = name;
        Slug = slug;
        TypeID = typeID;
        ID = id;
        Rarity = rarity;

        Vitality = vitality;
        Defense = defense;
        Strength = strength;
        Recovery = recovery;
        
        // An unrecognised type string leaves Type at its default, Consumable.
        switch (type)
        {
            case "consumable":
                Type = ItemType.Consumable;
                break;
            case "head":
                Type = ItemType.Head;
                break;
            case "torso":
                Type = ItemType.Torso;
                break;
            case "gloves":
                Type = ItemType.Gloves;
                break;
            case "legs":
                Type = ItemType.Legs;
                break;
            case "weapon":
                Type = ItemType.Weapon;
                break;
        }
    }

    public Item()
    {
        // ID -1 marks an empty inventory entry: Awake and AddItem test for it, and UseItem writes
        // it back.
        ID = -1;
    }
}

public class Inventory : MonoBehaviour
{
    public AudioClip Interact;

    [Header("Inventory")]
    public GameObject inventorySlot;
    public GameObject inventoryItem;
    public GameObject[] slotPanels;
    public List<GameObject> slots = new List<GameObject>();

    public List<Item> Database = new List<Item>();
    [Header("Database")]
    public Sprite[] Sprites;
    public Color[] RarityColor;
    public ItemPreview itemPreview;

    private void Awake()
    {
        Sprites = Resources.LoadAll<Sprite>("Sprites/Item_Set");

        ConstructDatabase();
        // Slots 0-4 go in the first panel, 5-9 the second, 10-14 the third and 15-19 the fourth.
        // For example, i = 7 lands in slotPanels[1].
        for (int i = 0; i < 20; i++)
        {
            GameObject panel = slotPanels[0];
            if (i >= 5 && i < 10)
                panel = slotPanels[1];
            if (i >= 10 && i < 15)
                panel = slotPanels[2];
            if (i >= 15 && i < 20)
                panel = slotPanels[3];

            // Pads a new or short saved inventory with empty entries so that index i exists below.
            // An inventory already at 20 or more is left as is.
            if (Game.Current.Inventory.Count < 20)
                Game.Current.Inventory.Add(new Item());

            slots.Add(Instantiate(inventorySlot, panel.transform));
            slots[i].GetComponent<Slot>().id = i;
            

            // Only occupied entries get an ItemData view, parented to their slot.
            if (Game.Current.Inventory[i].ID != -1)
            {
                GameObject item = Instantiate(inventoryItem, slots[i].transform);
                item.GetComponent<ItemData>().item = Game.Current.Inventory[i];
                item.GetComponent<ItemData>().Slot = i;
                item.GetComponent<UnityEngine.UI.Image>().sprite = GetSpriteBySlug(Game.Current.Inventory[i].Slug);
            }
        }

        slots[19].AddComponent<AudioSource>();
        slots[19].GetComponent<AudioSource>().playOnAwake = false;
    }

    public void UseItem(ItemData itemData)
    {
        switch(itemData.item.Type)
        {
            case Item.ItemType.Consumable:
                // Recovery divides max health, so a smaller value heals more. At 200 max health, a
                // Small Potion (8) restores 25 and an Extra Large Potion (2) restores 100.
                float Points = Game.Current.GetMaxHealth() / itemData.item.Recovery;
                FindObjectOfType<PlayerState>().AddHealth(Points);
                break;
        }
        // For every item type, the entry is replaced with an empty Item, then its view is
        // destroyed and the preview closed.
        Game.Current.Inventory[itemData.Slot] = new Item();
        Destroy(itemData.gameObject);
        itemPreview.DisablePreview();
    }

    public void AddItem(int id)
    {
        Item itemToAdd = FetchItemByID(id);
        for (int i = 0; i < Game.Current.Inventory.Count; i++)
        {
            // Fills the first empty entry but skips index 19. With no free entry, the item is not
            // stored and no notice is shown.
            if (Game.Current.Inventory[i].ID == -1 && i != 19)
            {
                Game.Current.Inventory[i] = itemToAdd;
                GameObject itemObj = Instantiate(inventoryItem, slots[i].transform);
                itemObj.GetComponent<ItemData>().item = itemToAdd;
                itemObj.GetComponent<ItemData>().Slot = i;
                itemObj.GetComponent<UnityEngine.UI.Image>().sprite = GetSpriteBySlug(itemToAdd.Slug);
                FindObjectOfType<ItemNotify>().Activate();
                break;
            }
        }
    }

    /// <summary>
    /// Linear search of the database that returns the first Item with that ID, or null.
    /// </summary>
    public Item FetchItemByID(int id)
    {
        for (int i = 0; i < Database.Count; i++)
        {
            if (Database[i].ID == id)
            {
                return Database[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on the sprite asset's name and returns null when no sprite is named slug.
    /// </summary>
    public Sprite GetSpriteBySlug(string slug)
    {
        for (int i = 0; i < Sprites.Length; i++)
        {
            if (Sprites[i].name == slug)
            {
                return Sprites[i];
            }
        }
        return null;
    }

    public void PlaySFX()
    {
        GetComponent<AudioSource>().PlayOneShot(Interact);
    }
    
    /// <summary>
    /// Potions have IDs 0-3. Armour IDs are tier times ten plus piece, from 11-14 up to 51-54, and
    /// swords are 201-205. For equipment, TypeID equals the Equipped index (head 0, torso 1, gloves
    /// 2, legs 3, weapon 4); potions use 100.
    /// </summary>
    private void ConstructDatabase()
    {
        #region CONSUMABLES
        // For potions only the last argument, Recovery, is set. It is the divisor UseItem applies
        // to max health.
        Database.Add(new Item("Small Potion", "Potion_Small", "consumable", 100, 0, 0, 0, 0, 0, 8));
        Database.Add(new Item("Medium Potion", "Potion_Medium", "consumable", 100, 1, 0, 0, 0, 0, 6));
        Database.Add(new Item("Large Potion", "Potion_Large", "consumable", 100, 2, 0, 0, 0, 0, 4));
        Database.Add(new Item("Extra Large Potion", "Potion_Extra_Large", "consumable", 100, 3, 0, 0, 0, 0, 2));
        #endregion

        #region EQUIPMENTS : BRONZE (1)

        // Armour pieces add Vitality and Defense, and chests also add Recovery. Rarity runs from 0
        // for bronze to 4 for mithril.
        Database.Add(new Item("Bronze Helmet", "Helmet_Bronze", "head", 0, 11, 0, 5, 5, 0, 0));
        Database.Add(new Item("Bronze Chest", "Chest_Bronze", "torso", 1, 12, 0, 10, 10, 0, 5));
        Database.Add(new Item("Bronze Legs", "Legs_Bronze", "legs", 3, 13, 0, 5, 5, 0, 0));
        Database.Add(new Item("Bronze Gloves", "Gloves_Bronze", "gloves", 2, 14, 0, 5, 5, 0, 0));
        #endregion

        #region EQUIPMENTS : IRON (2)
        Database.Add(new Item("Iron Helmet", "Helmet_Iron", "head", 0, 21, 1, 10, 10, 0, 0));
        Database.Add(new Item("Iron Chest", "Chest_Iron", "torso", 1, 22, 1, 10, 10, 0, 10));
        Database.Add(new Item("Iron Legs", "Legs_Iron", "legs", 3, 23, 1, 10, 10, 0, 0));
        Database.Add(new Item("Iron Gloves", "Gloves_Iron", "gloves", 2, 24, 1, 10, 10, 0, 0));
        #endregion

        #region EQUIPMENTS : STEEL (3)
        Database.Add(new Item("Steel Helmet", "Helmet_Steel", "head", 0, 31, 2, 20, 20, 0, 0));
        Database.Add(new Item("Steel Chest", "Chest_Steel", "torso", 1, 32, 2, 20, 20, 0, 15));
        Database.Add(new Item("Steel Legs", "Legs_Steel", "legs", 3, 33, 2, 20, 20, 0, 0));
        Database.Add(new Item("Steel Gloves", "Gloves_Steel", "gloves", 2, 34, 2, 20, 20, 0, 0));
        #endregion

        #region EQUIPMENTS: GOLD (4)
        Database.Add(new Item("Gold Helmet", "Helmet_Gold", "head", 0, 41, 3, 40, 40, 0, 0));
        Database.Add(new Item("Gold Chest", "Chest_Gold", "torso", 1, 42, 3, 40, 40, 0, 20));
        Database.Add(new Item("Gold Legs", "Legs_Gold", "legs", 3, 43, 3, 40, 40, 0, 0));
        Database.Add(new Item("Gold Gloves", "Gloves_Gold", "gloves", 2, 44, 3, 40, 40, 0, 0));
        #endregion

        #region EQUIPMENTS : MITHRIL (5)
        Database.Add(new Item("Mithril Helmet", "Helmet_Mithril", "head", 0, 51, 4, 70, 70, 0, 0));
        Database.Add(new Item("Mithril Chest", "Chest_Mithril", "torso", 1, 52, 4, 70, 70, 0, 40));
        Database.Add(new Item("Mithril Legs", "Legs_Mithril", "legs", 3, 53, 4, 70, 70, 0, 0));
        Database.Add(new Item("Mithril Gloves", "Gloves_Mithril", "gloves", 2, 54, 4, 70, 70, 0, 0));
        #endregion

        #region EQUIPMENTS : WEAPONS
        // Swords add only Strength, which raises Game.GetDamage by 7 per point: the Bronze Sword's
        // 5 adds 35.
        Database.Add(new Item("Bronze Sword", "Weapon_Bronze", "weapon", 4, 201, 0, 0, 0, 5, 0));
        Database.Add(new Item("Iron Sword", "Weapon_Iron", "weapon", 4, 202, 1, 0, 0, 10, 0));
        Database.Add(new Item("Steel Sword", "Weapon_Steel", "weapon", 4, 203, 2, 0, 0, 20, 0));
        Database.Add(new Item("Gold Sword", "Weapon_Gold", "weapon", 4, 204, 3, 0, 0, 40, 0));
        Database.Add(new Item("Mithril Sword", "Weapon_Mithril", "weapon", 4, 205, 4, 0, 0, 70, 0));
        #endregion
    }
}
