/*
 * Lets an inventory item view be clicked to open the preview. It can also be dragged with the
 * pointer, after which it snaps back to the slot it belongs to.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemData : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    public Item item;
    public int Slot;
    private Vector2 Offset;
    private Inventory inv;

    void Start()
    {
        inv = FindObjectOfType<Inventory>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        FindObjectOfType<ItemPreview>().SetupPreview(this);
        FindObjectOfType<Inventory>().PlaySFX();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if(item != null)
        {
            // Keeps the point where the item was grabbed under the pointer while it moves.
            Offset = eventData.position - new Vector2(this.transform.position.x, this.transform.position.y);
            this.transform.SetParent(this.transform.parent.parent.parent.parent);
            // Lets pointer raycasts reach whatever lies beneath the dragged item until the drag
            // ends.
            GetComponent<CanvasGroup>().blocksRaycasts = false;
        } 
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (item != null)
            this.transform.position = eventData.position - Offset;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Always returns to inv.slots[Slot], so a drag never moves the item to another slot.
        this.transform.SetParent(inv.slots[Slot].transform);
        this.transform.SetPositionAndRotation(inv.slots[Slot].transform.position, inv.slots[Slot].transform.rotation);
        GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
}
