/*
 * Shows the selected item's sprite and one action button, labelled USE for consumables and EQUIP
 * otherwise. UseItem either consumes the item through Inventory or equips it through Game.Current.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemPreview : MonoBehaviour
{
    private Image img;
    private Button btn;
    [HideInInspector]
    public ItemData data;
    public AudioClip useItem;

    void Start()
    {
        // Child 0 must hold the Image and child 1 the Button.
        img = transform.GetChild(0).GetComponent<Image>();
        btn = transform.GetChild(1).GetComponent<Button>();
    }

    public void SetupPreview(ItemData itemData)
    {
        data = itemData;
        img.sprite = FindObjectOfType<Inventory>().GetSpriteBySlug(itemData.item.Slug);
        btn.onClick.RemoveAllListeners();

        // The button is shown before its label is looked up: GetComponentInChildren finds nothing
        // under an inactive object.
        img.gameObject.SetActive(true);
        btn.gameObject.SetActive(true);

        switch (itemData.item.Type)
        {
            case Item.ItemType.Consumable:
                btn.GetComponentInChildren<Text>().text = "USE";
                break;
            default:
                btn.GetComponentInChildren<Text>().text = "EQUIP";
                break;
        }

        // The button stays hidden when a consumable could heal nothing, or when this inventory
        // slot is already equipped.
        if (itemData.item.Type == Item.ItemType.Consumable && FindObjectOfType<PlayerState>().Health >= Game.Current.GetMaxHealth())
            btn.gameObject.SetActive(false);

        if (Game.Current.itemEquipped(itemData.Slot) == true)
            btn.gameObject.SetActive(false);
    }

    public void UseItem()
    {
        switch(data.item.Type)
        {
            case Item.ItemType.Consumable:
                FindObjectOfType<Inventory>().UseItem(data);
                break;
            default:
                Game.Current.EquipItem(data.Slot);
                btn.gameObject.SetActive(false);
                // Heals ten per Vitality point, while max health rises twenty per point. A Bronze
                // Helmet (5) heals 50 as max health grows by 100.
                FindObjectOfType<PlayerState>().AddHealth(data.item.Vitality * 10);
                break;
        }

        GetComponent<AudioSource>().PlayOneShot(useItem);
    }

    public void DisablePreview()
    {
        // Returns early if called before Start has found the image and button.
        if (img == null || btn == null)
            return;

        img.gameObject.SetActive(false);
        btn.gameObject.SetActive(false);
        data = null;
    }
}
