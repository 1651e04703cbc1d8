/*
 * Moves a hazard each frame in the direction its flags pick, and removes it when it passes the
 * destruction point, when the camera nears the level end, when the player stops riding the cloud,
 * or when it touches the player; Start fetches the scene references that Update uses.
 */
using UnityEngine;

public class projectileBehavior : MonoBehaviour
{
    public float speed;

    public gameMaster gm;
    public cloudMobileBehavior cloud;
    public platformGenerator platform;

    public GameObject platformDestroyerPoint;

    public bool vert;
    public bool hor;
    public bool diagonal;
    public bool meteor;

    // Use this for initialization
    void Start()
    {
        platformDestroyerPoint = GameObject.Find("PlatformDestructionPoint");
        gm = FindObjectOfType<gameMaster>();
        platform = FindObjectOfType<platformGenerator>();
        cloud = FindObjectOfType<cloudMobileBehavior>();
    }

    void Update()
    {
        //if the projectile is out of range
        if (transform.position.x < platformDestroyerPoint.transform.position.x || Camera.main.transform.position.x > gm.level[gm.levelNum] - 50f)
        {
            gameObject.SetActive(false);
        }

        if (!gm.pause)
        {
            //if this projectile is the horizontal one
            if (hor)
            {
                // There is no Time.deltaTime, so speed is in units per frame; speed 0.1 moves 0.1
                // units left each frame.
                transform.Translate(Vector3.left * speed);
            }

            if (vert)
            {
                transform.Translate(Vector3.down * speed);
                Destroy(gameObject, 3f);
            }

            if (diagonal)
            {
                transform.Translate(Vector3.left * speed);
                // Both steps use the same speed, so the path runs at 45 degrees.
                transform.Translate(Vector3.down * speed);
            }

            if(meteor)
            {
                // The sideways drift stays at 0.02 per frame whatever speed is set.
                transform.Translate(Vector3.left * 0.02f);
                transform.Translate(Vector3.down * speed);
                Destroy(gameObject, 2f);
            }
        }

        //check if the player is not riding the cloud or
        if (!gm.rideCloud || platform.startCloud.gameObject.activeInHierarchy)
        {
            //blow this projectiles away
            gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter2D(Collider2D trigger)
    {
        // Hitting the player destroys the object, while the out-of-range checks only deactivate
        // it.
        if (trigger.tag == "Player")
            Destroy(gameObject);
    }


}
