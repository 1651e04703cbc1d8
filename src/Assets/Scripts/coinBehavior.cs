/*
 * Handles one coin: on contact with a Player-tagged collider it plays coinsound at AudioManager's
 * sound-effect volume, adds amount to scoreBehavior.coincount and deactivates itself so the pool
 * can reuse it. Entering a Magnet-tagged trigger sets enterTrigger, and while the game is unpaused
 * and the player rides the cloud, the coin then moves toward the player.
 */
using UnityEngine;

public class coinBehavior : MonoBehaviour
{
    public AudioManager aud;
    public scoreBehavior score;
    gameMaster gm;
    public AudioClip coinsound;
    // Start is called before the first frame update
    public int amount;

    public playerController player;

    public bool enterTrigger;
    void Start()
    {
        if (gm == null)
        {
            gm = FindObjectOfType<gameMaster>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!gm.pause && gm.rideCloud) {
            if (enterTrigger)
            {
                // Moves a fixed 0.3 units per frame, not scaled by frame time.
                transform.position = Vector3.MoveTowards(transform.position, player.transform.position, 0.3f);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D trigger)
    {
        if (trigger.tag == "Player")
        {

            if (aud == null)
            {
                aud = FindObjectOfType<AudioManager>();

            }

            if (score == null)
            {
                score = FindObjectOfType<scoreBehavior>();
            }


            AudioSource.PlayClipAtPoint(coinsound, transform.position, aud.soundEffVolume);
            score.coincount += amount;

            gameObject.SetActive(false);
        }

        if (trigger.tag == "Magnet")
        {
            if (player == null) {
                player = FindObjectOfType<playerController>();
            }

            enterTrigger = true;
        }
    }

    private void OnTriggerExit2D(Collider2D trigger)
    {
        // Leaving any trigger, not only the magnet, clears the target and stops the pull.
        player = null;
        enterTrigger = false;
    }
}
