/*
 * Scrolls a background object left while the Controller reports movement. Once it has come within
 * 160 units of the Player and then moved more than half the screen width away from it, the object
 * is destroyed.
 */
using UnityEngine;

public class BackgroundItem : MonoBehaviour
{
    private float Speed = 0.82f;
    bool passedPlayer;
    bool isOffScreen;
    Transform Player;

    void Awake()
    {
        Player = GameObject.Find("Player").transform;
    }

    void Update()
    {
        // While paused, nothing moves and neither distance check runs.
        if (FindObjectOfType<Controller>().isPaused)
            return;

        if (FindObjectOfType<Controller>().isMoving)
            transform.Translate(Vector3.left * Speed * (FindObjectOfType<Controller>().SpeedModifier * Time.deltaTime));

        if (!passedPlayer)
        {
            if (Vector3.Distance(Player.position, transform.position) < 160.0f)
                passedPlayer = true;
        }

        if (passedPlayer && !isOffScreen)
        {
            if (Vector3.Distance(Player.position, transform.position) > (Screen.width / 2))
                isOffScreen = true;
        }

        if (passedPlayer && isOffScreen)
        {
            Destroy(gameObject);
        }
    }
}
