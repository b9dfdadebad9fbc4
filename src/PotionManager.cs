/*
 * Drives the potion button from the inventory. Each frame Update collects the inventory indices
 * that hold a consumable, enables the button and shows the count only when there is at least one,
 * and tints the graphic to match. UsePotion then spends the first collected entry through the
 * Inventory.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PotionManager : MonoBehaviour {

    public AudioClip useItemSFX;
    [Header("Graphic Settings")]
    public Image graphicImage;
    public Color graphicEnabled;
    public Color graphicDisabled;

    [Header("Text Settings")]
    public Text amountLabel;

    private Button _Btn;

    private List<int> Potions = new List<int>();

    void Start()
    {
        _Btn = GetComponent<Button>();
    }

	void Update ()
    {
        // The F8 key adds item 0 to the inventory.
        if (Input.GetKeyDown(KeyCode.F8))
            FindObjectOfType<Inventory>().AddItem(0);

        if (_Btn.interactable)
        {
            graphicImage.color = graphicEnabled;
            amountLabel.color = graphicEnabled;
        }
        else
        {
            graphicImage.color = graphicDisabled;
            amountLabel.color = graphicDisabled;
        }

        // The list is rebuilt every frame, so its indices always match the current inventory.
        Potions.Clear();

        for (int i = 0; i < Game.Current.Inventory.Count; i++)
        {
            if(Game.Current.Inventory[i].ID != -1 && Game.Current.Inventory[i].Type == Item.ItemType.Consumable)
            {
                Potions.Add(i);
            }
        }

        if (Potions.Count > 0)
            _Btn.interactable = true;
        else
            _Btn.interactable = false;
        
        amountLabel.text = Potions.Count.ToString();
    }

    public void UsePotion()
    {
        // At full health no potion is spent.
        if (FindObjectOfType<PlayerState>().Health >= Game.Current.GetMaxHealth())
            return;

        // Potions[0] is the lowest inventory index holding a consumable, and that index also picks
        // the matching slot object.
        ItemData holder = FindObjectOfType<Inventory>().slots[Potions[0]].GetComponentInChildren<ItemData>();

        FindObjectOfType<Inventory>().UseItem(holder);
        GetComponent<AudioSource>().PlayOneShot(useItemSFX);
    }
}
