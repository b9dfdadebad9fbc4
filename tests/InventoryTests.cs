/*
 * Exercises the inventory through the Play helpers. Chests and the F8 key fill slots, the preview
 * uses potions or equips pieces, the potion button counts potions and drinks one, and drags move,
 * swap or recycle items. Checks read both the data in Game.Current.Inventory and Equipped and the
 * item objects in the slot UI, which ItemIn finds. An ID of -1 marks an empty entry.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : Play
{
    [Fact]
    public void ATappedChestGivesOneItemOfTheFloorsTiersOnce()
    {
        StartGame();
        SpawnOnly(1);
        RunUntil(() => Find<Chest>() != null);
        var chest = Find<Chest>();
        Do("tap Chest", "wait 0.5");
        // Half a second after the tap, slot 0 is still empty. By 0.6 s the item is in the
        // inventory data, drawn from the chest's two tiers, and 10 experience has been given.
        Assert.Null(ItemIn(0));
        Engine.Run(0.1f);
        var item = Game.Current.Inventory[0];
        Assert.Contains(item, chest.TierOne.Concat(chest.TierTwo));
        Assert.Equal(10, Hero.Experience);
        Engine.Run(0.9f);
        // By 1.6 s the preview uses the item's Slug as its sprite name and is fully opaque.
        Assert.Equal(item.Slug, chest.Preview.sprite.name);
        Assert.Equal(1f, chest.Preview.color.a, 0.01f);
        Do("tap Chest", "wait 1");
        // A second tap on the chest gives neither a new item in slot 1 nor more experience.
        Assert.Null(ItemIn(1));
        Assert.Equal(10, Hero.Experience);
    }

    [Fact]
    public void F8AddsPotionsToTheFirstEmptySlotButTheBinWithANotice()
    {
        StartGame();
        var notice = Find<ItemNotify>();
        Do("key F8");
        Assert.Equal("Potion_Small", ItemIn(0).GetComponent<Image>().sprite.name);
        Assert.Equal("Small Potion", Game.Current.Inventory[0].Name);
        Assert.Equal(new[] { notice.Sfx }, notice.GetComponent<AudioSource>().oneShots);
        Engine.Run(1);
        Assert.Equal(1f, notice.GetComponent<Image>().color.a, 0.05f);
        for (int i = 0; i < 20; i++)
            Do("key F8");
        // Worked count: 1 + 20 = 21 presses fill only slots 0 to 18, which makes 19 potions. Slot
        // 19 stays empty with ID -1.
        Assert.Equal(19, Game.Current.Inventory.Count(item => item.ID == 0));
        Assert.Equal(-1, Game.Current.Inventory[19].ID);
        Assert.Null(ItemIn(19));
    }

    [Fact]
    public void PreviewUsesPotionsAndEquipsPiecesInPlaceOfTheOldOne()
    {
        StartGame();
        var inventory = Find<Inventory>();
        var player = Find<PlayerState>();
        Do("key F8");
        inventory.AddItem(11);
        inventory.AddItem(21);
        Do("item 0");
        // At full health the potion's preview hides the use button. At 100 health the same preview
        // shows USE.
        Assert.False(UseButton.activeSelf);
        player.Health = 100;
        Do("item 0");
        Assert.Equal("USE", UseButton.GetComponentInChildren<Text>().text);
        Do("tap UseButton");
        // The potion restores 25 health, 100 + 25 = 125, and empties slot 0.
        Assert.Equal(125f, player.Health);
        Assert.Equal(-1, Game.Current.Inventory[0].ID);
        Do("item 1");
        Assert.Equal("EQUIP", UseButton.GetComponentInChildren<Text>().text);
        Do("tap UseButton", "item 2", "tap UseButton");
        // Equipping the piece in slot 2 after the one in slot 1 leaves Equipped[0] pointing at
        // slot 2.
        Assert.Equal(2, Game.Current.Equipped[0]);
        Assert.Equal((10, 10), (Hero.Vitality, Hero.Defense));
        // The expected health is the sum 125 + 50 + 100 = 275.
        Assert.Equal(125f + 50f + 100f, player.Health);
        Do("item 2");
        Assert.False(UseButton.activeSelf);
    }

    [Fact]
    public void ThePotionButtonCountsAndUsesTheFirstPotionBelowFullHealth()
    {
        StartGame();
        var button = Find<PotionManager>();
        Assert.False(button.GetComponent<Button>().interactable);
        Do("key F8");
        Find<Inventory>().AddItem(3);
        Engine.Frame();
        Assert.Equal("2", button.amountLabel.text);
        Do("tap PotionButton");
        // At full health a tap uses nothing, so the count stays at 2.
        Assert.Equal("2", button.amountLabel.text);
        Find<PlayerState>().Health = 100;
        Do("tap PotionButton");
        // The first potion, in slot 0, is the one used; slot 1 keeps its item with ID 3.
        Assert.Equal((-1, 3), (Game.Current.Inventory[0].ID, Game.Current.Inventory[1].ID));
        Assert.Equal(125f, Find<PlayerState>().Health);
        Do("wait 0.1");
        Assert.Equal("1", button.amountLabel.text);
        Assert.Equal(button.graphicEnabled, button.graphicImage.color);
    }

    [Fact]
    public void DragsMoveSwapAndRecycleItemsWithTheirEquipment()
    {
        StartGame();
        var inventory = Find<Inventory>();
        inventory.AddItem(201);
        inventory.AddItem(11);
        inventory.AddItem(0);
        inventory.AddItem(21);
        Do("item 0", "tap UseButton", "drag 0 5");
        // The equipment entry follows its item from slot 0 to slot 5.
        Assert.Equal(5, Game.Current.Equipped[4]);
        Assert.Equal(5, ItemIn(5).GetComponent<ItemData>().Slot);
        Assert.Null(ItemIn(0));
        Do("drag 1 5");
        Assert.Equal(("Bronze Helmet", "Bronze Sword"), (Game.Current.Inventory[5].Name, Game.Current.Inventory[1].Name));
        // Dropping slot 1 onto slot 5 swaps the two items, and Equipped[4] follows the sword to
        // slot 1.
        Assert.Equal(1, Game.Current.Equipped[4]);
        Do("item 5", "tap UseButton", "drag 1 5");
        // Both equipment entries follow the swap back.
        Assert.Equal((1, 5), (Game.Current.Equipped[0], Game.Current.Equipped[4]));
        Assert.Equal("Weapon_Bronze", ItemIn(5).GetComponent<Image>().sprite.name);
        Do("drag 5 19", "drag 2 19");
        // Slot 19 is the bin. The equipped item in slot 5 stays when dragged there, while the
        // potion from slot 2 is removed.
        Assert.NotNull(ItemIn(5));
        Assert.Null(ItemIn(2));
        Assert.Equal(-1, Game.Current.Inventory[2].ID);
        Do("item 1");
        Slot[] slots = inventory.slots.Select(slot => slot.GetComponent<Slot>()).ToArray();
        // Slot colours: previewed slot 1 uses State[2], equipped slot 5 uses State[1], unequipped
        // slot 3 uses RarityColor[1] and empty slot 0 uses State[0]. The bin shows its
        // RecycleColor with the cross sprite.
        Assert.Equal(slots[1].State[2], slots[1].GetComponent<Image>().color);
        Assert.Equal(slots[5].State[1], slots[5].GetComponent<Image>().color);
        Assert.Equal(inventory.RarityColor[1], slots[3].GetComponent<Image>().color);
        Assert.Equal(slots[0].State[0], slots[0].GetComponent<Image>().color);
        Assert.Equal(slots[19].RecycleColor, slots[19].GetComponent<Image>().color);
        Assert.Equal("cross", slots[19].GetComponent<Image>().sprite.name);
    }
}
