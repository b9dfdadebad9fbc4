/*
 * Runs one enemy that walks left while the shared Controller says the scene is moving, and stops
 * to fight once it gets close to the player. Its health and damage are set once in Awake from the
 * player's health, the hero's dungeon floor and BaseValue. While fighting, the enemy halts the
 * Controller's movement and spawning, hits the player on a timer, and takes damage from the
 * player's clicks. On death it gives experience and, after a delay, lets movement and spawning
 * resume.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class EnemyState : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Awake reads index 0 to scale health and index 1 as the damage divisor, so the array needs at
    /// least two entries.
    /// </summary>
    public float[] BaseValue;
    [Header("Movement")]
    public float Speed = 0.92f;


    [Header("Health")]
    public float Health;
    public Slider HealthBar;
    public bool isDead;
    bool hasDied;
    PlayerState Player;



    [Header("Attacking")]
    public float Damage;
    public float AttackRate;
    public float AnimAttackTime;
    float nextAttack;
    bool isAttacking;
    public AudioClip onHit;
    Animator anim;

    public float attackPosition;
    public float destroyPosition;
    
    // Use this for initialization
    void Awake()
    {
        Player = FindObjectOfType<PlayerState>();
        // With player health 100, the first factor is 100/50 = 2. With floor 3 and BaseValue[0] =
        // 8, health is 2*3*(1*5) = 30.
        Health = Player.Health / (Player.Health / 2) * Game.Current.myHero.DungeonFloor * ((BaseValue[0] / 8f)*5f);
        // With player health 100, BaseValue[1] = 20 and floor 3, damage is 200/20 + 3 = 13.
        Damage = (Player.Health * 2) / BaseValue[1] + Game.Current.myHero.DungeonFloor;
        HealthBar.maxValue = Health;
        HealthBar.value = Health;
        HealthBar.gameObject.SetActive(false);
        anim = GetComponent<Animator>();
        anim.SetFloat("Movement", 1);
    }

    // Update is called once per frame
    void Update()
    {
        // Removes the enemy once it has scrolled past a third of the screen width to the left.
        if (transform.position.x < -(Screen.width / 3))
        {
            Destroy(gameObject);
        }

        HealthBar.value = Health;
        if (FindObjectOfType<Controller>().isPaused)
        {
            anim.speed = 0;
        }

        if (!FindObjectOfType<Controller>().isPaused)
        {
            anim.speed = 1;
            if (FindObjectOfType<Controller>().isMoving)
            {
                transform.Translate(Vector3.left * Speed * (FindObjectOfType<Controller>().SpeedModifier * Time.deltaTime));
            }
            else
            {
                anim.SetFloat("Movement", 0);
            }

            // Engages when within a twentieth of the screen width; this freezes scene movement and
            // spawning until Die releases them.
            if (!isAttacking && !isDead && Vector3.Distance(Player.transform.position, transform.position) < (Screen.width / 20))
            {
                // The first hit waits a full interval, so an AttackRate of 2 gives 0.5 seconds.
                nextAttack = Time.time + 1f / AttackRate;
                anim.SetFloat("Movement", 0);
                FindObjectOfType<Controller>().isMoving = false;
                FindObjectOfType<Controller>().enableSpawning = false;
                isAttacking = true;
                HealthBar.gameObject.SetActive(true);
            }
            if (isAttacking && !isDead && !hasDied)
            {
                if (Time.time > nextAttack && !FindObjectOfType<Controller>().isPaused)
                {
                    nextAttack = Time.time + 1f / AttackRate;
                    StartCoroutine("AttackPlayer");
                }
                if (Health <= 0)
                {
                    StartCoroutine("Die");
                }
            }
        }
    }
    IEnumerator AttackPlayer()
    {
        anim.SetTrigger("Attack");
        // Damage lands after the attack animation delay and is skipped if the enemy died
        // meanwhile.
        yield return new WaitForSeconds(AnimAttackTime);
        if (!isDead)
        {
            Player.TakeDamage(Damage);
        }
    }
    IEnumerator Die()
    {
        Game.Current.AddExperience(Random.Range(15, 25) * Game.Current.myHero.DungeonFloor);
        HealthBar.gameObject.SetActive(false);
        isDead = true;
        GetComponent<Image>().raycastTarget = false;
        anim.SetTrigger("Die");
        Speed = 0.82f;

        // Movement and spawning stay halted for one more second while the death animation plays.
        yield return new WaitForSeconds(1f);

        FindObjectOfType<Controller>().enableSpawning = true;
        FindObjectOfType<Controller>().isMoving = true;
        Game.Current.myHero.Kills += 1;
        hasDied = true;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isAttacking && !isDead && !Player.isDead)
        {
            
            // The cooldown lives on the player, so clicks on any enemy share it.
            if (Time.time > Player.nextAttack)
            {
                Player.nextAttack = Time.time + 1f / Player.AttackRate;
                Player.GetComponent<Animator>().SetTrigger("Attack");
                GetComponent<AudioSource>().PlayOneShot(onHit);
                anim.SetTrigger("Hurt");
                Health -= Game.Current.GetDamage();
            }
        }
    }
}
