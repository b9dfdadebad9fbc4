/*
 * Makes one inventory cell a drop target and colours it each frame. The id is both the cell's
 * index into Game.Current.Inventory and into Inventory.slots; id 19 is a recycle bin. OnDrop
 * either deletes the dropped item, moves it into an empty cell, or swaps it with the item already
 * here. The swap keeps Game.Current.Equipped, which maps an item TypeID to the slot index of the
 * equipped item, pointing at the right cells.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Slot : MonoBehaviour, IDropHandler {

    public int id;
    public Color[] State;
    public Color RecycleColor;
    private Inventory inv;

    private AudioClip SFX;

    void Start () {
        inv = FindObjectOfType<Inventory>();
        // Only the recycle bin loads its cross sprite and sound, so SFX stays null in every other
        // slot.
        if (id == 19)
        {
            GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/cross");
            SFX = Resources.Load<AudioClip>("RecycleBin");
        }
    }
    void Update()
    {
        // Colour priority is previewed item first, then equipped, then rarity above zero, then the
        // default; the bin always takes RecycleColor instead.
        if(FindObjectOfType<ItemPreview>().data != null && FindObjectOfType<ItemPreview>().data.Slot == id)
        {
            GetComponent<Image>().color = State[2];
        }
        else if (Game.Current.itemEquipped(id))
        {
            GetComponent<Image>().color = State[1];
        }
        else if(Game.Current.Inventory[id].Rarity > 0)
        {
            GetComponent<Image>().color = FindObjectOfType<Inventory>().RarityColor[Game.Current.Inventory[id].Rarity];
        }
        else
        {
            GetComponent<Image>().color = State[0];
        }

        if (id == 19)
            GetComponent<Image>().color = RecycleColor;
    }
    public void OnDrop(PointerEventData eventData)
    {
        ItemData ItemDropped = eventData.pointerDrag.GetComponent<ItemData>();
        // Dropping an item back on its own slot changes nothing.
        if (ItemDropped.Slot == id)
        {
            return;
        }
        if(id == 19) // Recycle bin
        {
            // A non-consumable that is currently equipped cannot be recycled.
            if (ItemDropped.item.Type != Item.ItemType.Consumable && Game.Current.Equipped[ItemDropped.item.TypeID] == ItemDropped.Slot)
                return;

            if (FindObjectOfType<ItemPreview>().data != null && FindObjectOfType<ItemPreview>().data.Slot == ItemDropped.Slot)
                FindObjectOfType<ItemPreview>().DisablePreview();

            // The cell is emptied by storing a new Item, which counts as empty where its ID is -1.
            Game.Current.Inventory[ItemDropped.Slot] = new Item();
            GameObject.Destroy(ItemDropped.gameObject);

            GetComponent<AudioSource>().PlayOneShot(SFX);
            return;
        }

        if (Game.Current.Inventory[id].ID == -1) // Object to item-slot
        {
            Game.Current.Inventory[ItemDropped.Slot] = new Item();
            Game.Current.Inventory[id] = ItemDropped.item;

            // If the moved item was equipped, its type now points to the new cell.
            if (Game.Current.itemEquipped(ItemDropped.Slot))
                Game.Current.Equipped[ItemDropped.item.TypeID] = id;

            ItemDropped.Slot = id;
        }
        else // Switch items
        {
            // This runs before the inventory entries are swapped, because SwapEquipment reads each
            // item's TypeID from the slot it still occupies.
            SwapEquipment(ItemDropped.Slot, id);

            // Child 0 is the item already in this cell; it moves to the dropped item's old slot.
            Transform child = transform.GetChild(0);
            child.GetComponent<ItemData>().Slot = ItemDropped.Slot;
            child.transform.SetParent(inv.slots[ItemDropped.Slot].transform);
            child.transform.position = inv.slots[ItemDropped.Slot].transform.position;

            Game.Current.Inventory[ItemDropped.Slot] = child.GetComponent<ItemData>().item;
            Game.Current.Inventory[id] = ItemDropped.item;

            ItemDropped.Slot = id;
        }
        FindObjectOfType<ItemPreview>().DisablePreview();
    }
    /// <summary>
    /// Swaps equipped pointers between cells A and B; with Equipped[2] = 5, A = 5 and B = 8
    /// unequipped, Equipped[2] becomes 8. When neither cell is equipped, nothing changes.
    /// </summary>
    private void SwapEquipment(int A, int B)
    {
        if (Game.Current.itemEquipped(A) && Game.Current.itemEquipped(B) == false)
        {
            Game.Current.Equipped[Game.Current.Inventory[A].TypeID] = B;
        }
        else if (Game.Current.itemEquipped(A) == false && Game.Current.itemEquipped(B))
        {
            Game.Current.Equipped[Game.Current.Inventory[B].TypeID] = A;
        }
        else if (Game.Current.itemEquipped(A) && Game.Current.itemEquipped(B))
        {
            // Both TypeIDs are read from the inventory, which neither write changes, so the two
            // equipped indices trade places.
            Game.Current.Equipped[Game.Current.Inventory[A].TypeID] = B;
            Game.Current.Equipped[Game.Current.Inventory[B].TypeID] = A;
        }

    }
}
