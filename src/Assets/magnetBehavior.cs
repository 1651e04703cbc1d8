/*
 * Pulls coins toward this object while play is unpaused and the player rides the cloud. When
 * follow is true, every entry in coins moves up to 0.25 units per frame toward this object's
 * position, so it never overshoots. Separately, any Collectable entering or leaving this trigger
 * has its coinBehavior enterTrigger set to true or false.
 */
using UnityEngine;
using UnityEngine.UI;

public class magnetBehavior : MonoBehaviour
{
    private gameMaster gm;

    public cloudMobileBehavior cloud;
    public GameObject[] coins;
    public bool follow;
    // Use this for initialization
    void Start()
    {
        follow = false;
        gm = FindObjectOfType<gameMaster>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!gm.pause)
        {
            if (gm.rideCloud)
            {
                if (follow)
                {
                    foreach (GameObject coin in coins)
                    {
                        coin.transform.position = Vector3.MoveTowards(coin.transform.position, gameObject.transform.position, 0.25f);
                    }
                }
                else
                {
                    follow = false;
                }
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D trigger)
    {

        if (trigger.tag == "Collectable")
        {
            // The collider must have a coinBehavior, because GetComponent's result is used
            // directly.
            trigger.gameObject.GetComponent<coinBehavior>().enterTrigger = true;
        }

    }
    private void OnTriggerExit2D(Collider2D trigger)
    {

        if (trigger.tag == "Collectable")
        {
            trigger.gameObject.GetComponent<coinBehavior>().enterTrigger = false;
        }

    }

}
