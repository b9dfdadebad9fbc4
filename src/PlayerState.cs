/*
 * Holds the hero's in-scene health and death state and ties them to the Animator, sound and pause
 * state. Update mirrors the Controller's pause into the animation speed and, while alive,
 * regenerates health and syncs the moving flag. TakeDamage applies scaled damage and starts the
 * Die coroutine, which stops movement, counts the death and reloads the game after a second.
 * ToggleStats flips the Controller's pause along with two UI objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerState : MonoBehaviour {

    [Header("Settings")]
    public GameObject[] Item;

    public AudioClip[] sfx;

    private bool state;
    public float AttackRate;
    [HideInInspector] 
    public float nextAttack;

    [Header("Health")]
    public float Health;
    public bool isDead;

    public AudioClip onHit;

    private Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
        Health = Game.Current.GetMaxHealth();
        anim.SetBool("isMoving", true);
    }

    void Update()
    {
        // Health is floored at zero so overkill damage never leaves a negative value.
        if (Health <= 0)
            Health = 0;

        if(FindObjectOfType<Controller>().isPaused)
        {
            // An animator speed of zero freezes the current pose while paused.
            anim.speed = 0;
            return;
        }

        anim.speed = 1;

        if (!isDead)
        {
            if (Health < Game.Current.GetMaxHealth())
                Health += 0.5f * Game.Current.myHero.Recovery * Time.deltaTime;

            anim.SetBool("isMoving", FindObjectOfType<Controller>().isMoving);
        }
    }

    public void TakeDamage(float dmg)
    {
        if (isDead)
            return;

        // Damage scales with the dungeon floor and is reduced by a quarter of Defense; for example
        // 10 damage on floor 3 with Defense 8 removes 28. A high Defense brings it down to zero.
        Health -= Mathf.Max(0, (dmg * Game.Current.myHero.DungeonFloor) - (Game.Current.myHero.Defense * 0.25f));
        anim.SetTrigger("Hit");
        GetComponent<AudioSource>().PlayOneShot(onHit);

        // Die sets isDead at once, so hits arriving during its one-second wait return early and
        // cannot start it again.
        if (Health <= 0 && !isDead)
            StartCoroutine("Die");
    }
    public void AddHealth(float h)
    {
        Health += h;

        if (Health > Game.Current.GetMaxHealth())
            Health = Game.Current.GetMaxHealth();
    }

    private IEnumerator Die()
    {
        isDead = true;
        FindObjectOfType<Controller>().isMoving = false;
        anim.SetTrigger("Die");

        Game.Current.myHero.Deaths += 1;

        yield return new WaitForSeconds(1);
        FindObjectOfType<Controller>().ReloadGame();
    }

    public void ToggleStats()
    {
        if (isDead) return;

        // The same toggle both pauses the game and shows Item[0] and Item[1]; sfx[0] plays on
        // opening and sfx[1] on closing.
        state = !state;
        FindObjectOfType<Controller>().isPaused = state;

        if (state)
        {
            Item[0].SetActive(true);
            Item[1].SetActive(true);
            GetComponent<AudioSource>().PlayOneShot(sfx[0]);
        }
        else if(!state)
        {
            Item[0].SetActive(false);
            Item[1].SetActive(false);
            GetComponent<AudioSource>().PlayOneShot(sfx[1]);
        }
    }
}
