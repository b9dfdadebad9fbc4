/*
 * Toggles two objects on or off with each click on its Image. It plays the first clip when showing
 * them and the second when hiding them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ImageButton : MonoBehaviour, IPointerClickHandler
{
    public GameObject[] Item;
    public AudioClip[] sfx;

    private bool state;

    public void OnPointerClick(PointerEventData eventData)
    {
        // From then on, clicks on pixels with alpha below 0.1 are ignored.
        GetComponent<Image>().alphaHitTestMinimumThreshold = 0.1f;
        state = !state;

        if (state)
        {
            Item[0].SetActive(true);
            Item[1].SetActive(true);
            GetComponent<AudioSource>().PlayOneShot(sfx[0]);
        }
        else
        {
            Item[0].SetActive(false);
            Item[1].SetActive(false);
            GetComponent<AudioSource>().PlayOneShot(sfx[1]);
        }
    }
}
