/*
 * Drives a clickable chest that scrolls left past the player and removes itself once it has gone
 * by. A click opens it once: it plays an animation, draws a random item from tiered lists
 * according to the hero's dungeon floor, adds that item to the Inventory, grants experience and
 * fades the item's icon in and out over the chest. Awake must run before any click, because it
 * fills the tier lists that ChooseItem indexes into.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Chest : MonoBehaviour, IPointerClickHandler
{

    public bool beenOpened;

    public Image Preview;

    /// <summary>
    /// Base scroll rate, multiplied each frame by the Controller's SpeedModifier and deltaTime.
    /// </summary>
    float Speed = 1.25f;

    Transform Player;

    /// <summary>
    /// passedPlayer and isOffScreen are set in that order by Update, and the chest is destroyed
    /// only once both are true.
    /// </summary>
    bool passedPlayer;
    bool isOffScreen;

    string slug;

    public AudioClip sfx;

    Item itemData;

    /// <summary>
    /// These lists can hold entries set in the Inspector; BuildTiers appends to them rather than
    /// replacing them.
    /// </summary>
    [Header("Tier List")]
    public List<Item> TierOne;
    public List<Item> TierTwo;
    public List<Item> TierThree;
    public List<Item> TierFour;
    public List<Item> TierFive;

    private void Awake()
    {
        Preview.color = Color.clear;
        Player = GameObject.Find("Player").transform;
        BuildTiers();
    }

    /// <summary>
    /// Looks up each item by ID in the Inventory; IDs 2 and 3 are placed in more than one tier, so
    /// they can drop on more floor ranges.
    /// </summary>
    private void BuildTiers()
    {
        TierOne.Add(FindObjectOfType<Inventory>().FetchItemByID(0));
        TierOne.Add(FindObjectOfType<Inventory>().FetchItemByID(1));
        TierOne.Add(FindObjectOfType<Inventory>().FetchItemByID(11));
        TierOne.Add(FindObjectOfType<Inventory>().FetchItemByID(12));
        TierOne.Add(FindObjectOfType<Inventory>().FetchItemByID(13));
        TierOne.Add(FindObjectOfType<Inventory>().FetchItemByID(14));
        TierOne.Add(FindObjectOfType<Inventory>().FetchItemByID(201));

        TierTwo.Add(FindObjectOfType<Inventory>().FetchItemByID(2));
        TierTwo.Add(FindObjectOfType<Inventory>().FetchItemByID(3));
        TierTwo.Add(FindObjectOfType<Inventory>().FetchItemByID(21));
        TierTwo.Add(FindObjectOfType<Inventory>().FetchItemByID(22));
        TierTwo.Add(FindObjectOfType<Inventory>().FetchItemByID(23));
        TierTwo.Add(FindObjectOfType<Inventory>().FetchItemByID(24));
        TierTwo.Add(FindObjectOfType<Inventory>().FetchItemByID(202));

        TierThree.Add(FindObjectOfType<Inventory>().FetchItemByID(2));
        TierThree.Add(FindObjectOfType<Inventory>().FetchItemByID(3));
        TierThree.Add(FindObjectOfType<Inventory>().FetchItemByID(31));
        TierThree.Add(FindObjectOfType<Inventory>().FetchItemByID(32));
        TierThree.Add(FindObjectOfType<Inventory>().FetchItemByID(33));
        TierThree.Add(FindObjectOfType<Inventory>().FetchItemByID(34));
        TierThree.Add(FindObjectOfType<Inventory>().FetchItemByID(203));

        TierFour.Add(FindObjectOfType<Inventory>().FetchItemByID(3));
        TierFour.Add(FindObjectOfType<Inventory>().FetchItemByID(41));
        TierFour.Add(FindObjectOfType<Inventory>().FetchItemByID(42));
        TierFour.Add(FindObjectOfType<Inventory>().FetchItemByID(43));
        TierFour.Add(FindObjectOfType<Inventory>().FetchItemByID(44));
        TierFour.Add(FindObjectOfType<Inventory>().FetchItemByID(204));

        TierFive.Add(FindObjectOfType<Inventory>().FetchItemByID(3));
        TierFive.Add(FindObjectOfType<Inventory>().FetchItemByID(51));
        TierFive.Add(FindObjectOfType<Inventory>().FetchItemByID(52));
        TierFive.Add(FindObjectOfType<Inventory>().FetchItemByID(53));
        TierFive.Add(FindObjectOfType<Inventory>().FetchItemByID(54));
        TierFive.Add(FindObjectOfType<Inventory>().FetchItemByID(205));
    }

    void Update()
    {
        // While paused the chest neither moves nor checks whether to despawn.
        if (FindObjectOfType<Controller>().isPaused)
        {
            return;
        }

        if (FindObjectOfType<Controller>().isMoving)
        {
            // Moving left at Speed 1.25 with SpeedModifier 2 covers 2.5 units per second.
            transform.Translate(Vector3.left * Speed * (FindObjectOfType<Controller>().SpeedModifier * Time.deltaTime));
        }

        // Passing within 160 units of the player counts as having reached it.
        if (!passedPlayer && Vector3.Distance(Player.position, transform.position) < 160)
        {
            passedPlayer = true;
        }

        // Screen.width / 2 is integer division, so on a 1920-pixel screen the chest must end up
        // more than 960 units from the player.
        if (passedPlayer && !isOffScreen && Vector3.Distance(Player.position, transform.position) > Screen.width / 2)
        {
            isOffScreen = true;
        }

        if (passedPlayer && isOffScreen)
        {
            Destroy(gameObject);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Opening sets beenOpened immediately, so clicks made during the opening delay do nothing.
        if (beenOpened) { return; }
        StartCoroutine("OpenChest");
    }

    /// <summary>
    /// Each floor band gives the lower tier or, with 14% chance, the next tier up; floors 20 and
    /// above always use TierFive.
    /// </summary>
    private Item ChooseItem(int Floor)
    {
        Item itemData = new Item();
        if (Floor < 5)
        {
            // Random.Range with ints returns 0 to 99, so only 86 through 99 pass: 14 of 100 rolls.
            if (Random.Range(0, 100) > 85)
            {
                itemData = TierTwo[Random.Range(0, TierTwo.Count)];
            }
            else
            {
                itemData = TierOne[Random.Range(0, TierOne.Count)];
            }
        }
        else if (Floor >= 5 && Floor < 10)
        {
            if (Random.Range(0, 100) > 85)
            {
                itemData = TierThree[Random.Range(0, TierThree.Count)];
            }
            else
            {
                itemData = TierTwo[Random.Range(0, TierTwo.Count)];
            }
        }
        else if(Floor >= 10 && Floor < 15)
        {
            if (Random.Range(0, 100) > 85)
            {
                itemData = TierFour[Random.Range(0, TierFour.Count)];
            }
            else
            {
                itemData = TierThree[Random.Range(0, TierThree.Count)];
            }
        }
        else if (Floor >= 15 && Floor < 20)
        {
            if (Random.Range(0, 100) > 85)
            {
                itemData = TierFive[Random.Range(0, TierFive.Count)];
            }
            else
            {
                itemData = TierFour[Random.Range(0, TierFour.Count)];
            }
        }
        else
        {
            itemData = TierFive[Random.Range(0, TierFive.Count)];
        }

        return itemData;
    }

    IEnumerator OpenChest()
    {
        beenOpened = true;
        GetComponentInChildren<Animator>().SetTrigger("Open");
        yield return new WaitForSeconds(0.6f);
        
        // The field is set here because ShowItemPreview reads itemData.Slug after this coroutine
        // starts it.
        itemData = ChooseItem(Game.Current.myHero.DungeonFloor);

        // The Inventory is given only the item's ID, not the Item object.
        FindObjectOfType<Inventory>().AddItem(itemData.ID);

        GetComponent<AudioSource>().PlayOneShot(sfx);

        StartCoroutine("ShowItemPreview");

        // Every opened chest grants a flat 10 experience whichever item it gave.
        Game.Current.AddExperience(10);
    }

    /// <summary>
    /// Runs about one second of fade-in, a half-second hold, then about one second of fade-out;
    /// Awake made the image clear, so it starts invisible.
    /// </summary>
    IEnumerator ShowItemPreview()
    {
        //fade the item image in over the chest
        float timeToWait = 1.0f;
        float timeElapsed = 0f;

        Preview.sprite = FindObjectOfType<Inventory>().GetSpriteBySlug(itemData.Slug);

        while (timeElapsed < timeToWait)
        {
            // Lerping from the current colour instead of a fixed start makes the fade ease out,
            // moving faster early and slower near white.
            Preview.color = Color.Lerp(Preview.color, Color.white, timeElapsed / timeToWait);

            timeElapsed += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        //Preview shows the item icon on the chest for half a second, now we fade it out
        yield return new WaitForSeconds(0.5f);

        timeElapsed = 0f;

        while (timeElapsed < timeToWait)
        {
            // Same easing toward clear.
            Preview.color = Color.Lerp(Preview.color, Color.clear, timeElapsed / timeToWait);

            timeElapsed += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
}
