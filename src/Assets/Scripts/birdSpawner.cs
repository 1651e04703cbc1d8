/*
 * Spawns a random prefab from obj at this spawner's x and y with z set to -2, while a player
 * exists, the game is unpaused and the player rides the cloud. A timer grows by rate per second
 * and spawns once it reaches maxTime, then restarts at zero; e.g. rate 2 and maxTime 3 give one
 * spawn every 1.5 seconds.
 */
using UnityEngine;

public class birdSpawner : MonoBehaviour
{

    public GameObject[] obj;
    public platformGenerator platform;
    playerController player;
    gameMaster gm;
    followAI cam;
    public int randnum;

    public float time;
    public float rate;
    public float maxTime;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<playerController>();
        platform = FindObjectOfType<platformGenerator>();
        gm = FindObjectOfType<gameMaster>();
        cam = FindObjectOfType<followAI>();

    }

    // Update is called once per frame
    void Update()
    {
        Vector3 temp = new Vector3(transform.position.x, transform.position.y, -2);

        if (player && !gm.pause && gm.rideCloud) {
                // Spawning stops once the camera is within 30 units of the current level's end x,
                // gm.level[gm.levelNum].
                if (cam.transform.position.x < gm.level[gm.levelNum] -30)
                {
                    // temp was captured before this move, so a bird spawned this frame uses the
                    // random height picked on the previous frame.
                    transform.position = new Vector2(transform.position.x, Random.Range(-3.8f, 6));
                    time = time + rate * Time.deltaTime;
                    if (time >= maxTime)
                    {
                        randnum = Random.Range(0, obj.Length);
                        Instantiate(obj[randnum], temp, transform.rotation);
                        time = 0;
                    }
                }
            } 
        }
}
