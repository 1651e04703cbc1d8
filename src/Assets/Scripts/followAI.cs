/*
 * Moves the camera each LateUpdate: it locks onto the player's x plus an offset while
 * gameMaster.followCam is set, and otherwise scrolls right at a fixed rate while play is running.
 */
using UnityEngine;

public class followAI : MonoBehaviour
{
    private playerController player;
    private gameMaster gm;
    public Vector3 offset;
    public float speed;

    void Start()
    {
        player = FindObjectOfType<playerController>();
        gm = FindObjectOfType<gameMaster>();
    }

    void LateUpdate()
    {
        // Reset every frame, so any value set in the inspector is overwritten.
        speed = 0.25f;
        if (player && gm.followCam == true)
        {
            // The camera's height is fixed at offset.y and its z at -10, so only x follows the
            // player.
            transform.position = new Vector3(player.transform.position.x + offset.x, offset.y, -10);
        }
        else if (player && gm.followCam == false && gm.countDownDone == true && gm.pause == false && player.hit == false)
        {
            // Moves 0.125 units per frame, so scroll speed depends on frame rate; it stops while
            // paused or after the player is hit.
            transform.Translate(speed * 0.5f, 0, 0);
        }
    }

}
