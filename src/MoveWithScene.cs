/*
 * Scrolls this Image's material texture sideways, by Speed times the Controller's speed modifier,
 * only while the Controller is moving and not paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveWithScene : MonoBehaviour {

    public float Speed;
    private Vector2 myOffset;

    void Update()
    {
        if (!(FindObjectOfType<Controller>().isMoving) || FindObjectOfType<Controller>().isPaused)
            return;

        myOffset.x += Speed * (FindObjectOfType<Controller>().SpeedModifier * Time.deltaTime);
        GetComponent<Image>().material.SetTextureOffset("_MainTex", myOffset);
    }
}
