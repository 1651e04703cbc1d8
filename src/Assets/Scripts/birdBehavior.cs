/*
 * Moves a bird left by speed units every frame while the game is not paused, and deactivates it
 * when the player stops riding the cloud, when startCloud is active, or when it touches a
 * Player-tagged collider. The step is per frame and not scaled by Time.deltaTime, so the bird's
 * on-screen speed depends on the frame rate.
 */
using UnityEngine;

public class birdBehavior : MonoBehaviour
{


    public float speed;

    public gameMaster gm;
    public cloudMobileBehavior cloud;
    public platformGenerator platform;
    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<gameMaster>();
        platform = FindObjectOfType<platformGenerator>();
        cloud = FindObjectOfType<cloudMobileBehavior>();

        speed = 0.1f;
    }

    // Update is called once per frame
    void Update()
    {

        if (!gm.pause) {
            transform.Translate(Vector3.left * speed);
        }

        if (gm.rideCloud == false || platform.startCloud.gameObject.activeInHierarchy == true)
        {
            gameObject.SetActive(false);
        }

    }
    private void OnTriggerEnter2D(Collider2D trigger)
     {
         if (trigger.tag == "Player")
         {
             GetComponent<BoxCollider2D>().enabled = false;
             gameObject.SetActive(false);
         }
     }
}
