/*
 * Places groups of pooled coin objects around a given position: each spawn method takes an object
 * from one of the coinPool entries, moves it, then activates it. Index 0 supplies the ordinary
 * coins used in every group pattern, while indices 1 and 2 supply single coins, and index 1 also
 * heads the V-shaped patterns. Horizontal spacing comes from distanceBetweenCoins, and rows step
 * by one world unit in y. The last three methods read platformGenerator.startCloud and spawn
 * nothing while that object is active in the hierarchy.
 */
using UnityEngine;

public class CoinGenerator : MonoBehaviour
{

    platformGenerator platform;
    /// <summary>
    /// Must hold at least three poolers, since the methods index 0, 1 and 2; each GetPooledObject
    /// result is used without a null check.
    /// </summary>
    public objectPooler[] coinPool;  
    /// <summary>
    /// Horizontal gap between neighbouring coins; the row k coins of a pattern sit k times this far
    /// left and right of the start.
    /// </summary>
    public float distanceBetweenCoins;



    public void Start()
    {
        platform = FindObjectOfType<platformGenerator>();
    }


    /// <summary>
    /// Three coins in a horizontal row centred on StartPosition, e.g. start (10, 2) with gap 1.5
    /// gives x = 8.5, 10 and 11.5, all at y 2.
    /// </summary>
    public void SpawnCoins(Vector3 StartPosition)
    {
        GameObject coin0 = coinPool[0].GetPooledObject();
        coin0.transform.position = StartPosition;
        coin0.SetActive(true);

        GameObject coin1 = coinPool[0].GetPooledObject();
        coin1.transform.position = new Vector3(StartPosition.x - distanceBetweenCoins, StartPosition.y, StartPosition.z);
        coin1.SetActive(true);

        GameObject coin2 = coinPool[0].GetPooledObject();
        coin2.transform.position = new Vector3(StartPosition.x + distanceBetweenCoins, StartPosition.y, StartPosition.z);
        coin2.SetActive(true);
        
    }

    /// <summary>
    /// A single coin from pool 1 at the exact position.
    /// </summary>
    public void SpawnCoinBetweenPlatforms(Vector3 StartPosition)
    {
        GameObject coin0 = coinPool[1].GetPooledObject();
        coin0.transform.position = StartPosition;
        coin0.SetActive(true);
    }

    /// <summary>
    /// Same as SpawnCoinBetweenPlatforms, but drawn from pool 2.
    /// </summary>
    public void SpawnGoldCoinBetweenPlatforms(Vector3 StartPosition)
    {

        GameObject coin0 = coinPool[2].GetPooledObject();
        coin0.transform.position = StartPosition;
        coin0.SetActive(true);
    }

    /// <summary>
    /// Five coins in an inverted V: the apex at the start, then pairs one and two rows lower and
    /// one and two gaps out to each side.
    /// </summary>
    public void SpawnCoinsnshape(Vector3 StartPosition)
    {
        GameObject coin0 = coinPool[0].GetPooledObject();
        coin0.transform.position = StartPosition;
        coin0.SetActive(true);

        // coin0 and coin1 are not given an enterTrigger value here, so they keep whatever the
        // pooled object last held.
        GameObject coin1 = coinPool[0].GetPooledObject();
        coin1.transform.position = new Vector3(StartPosition.x - distanceBetweenCoins, StartPosition.y -1, StartPosition.z);
        coin1.SetActive(true);

        GameObject coin2 = coinPool[0].GetPooledObject();
        coin2.transform.position = new Vector3(StartPosition.x + distanceBetweenCoins, StartPosition.y - 1, StartPosition.z);
        // Clearing enterTrigger before activation matters because coinBehavior.Update moves a coin
        // toward the player while the flag is set.
        coin2.GetComponent<coinBehavior>().enterTrigger = false;
        coin2.SetActive(true);

        GameObject coin3 = coinPool[0].GetPooledObject();
        coin3.transform.position = new Vector3(StartPosition.x - (distanceBetweenCoins * 2), StartPosition.y - 2, StartPosition.z);
        coin3.GetComponent<coinBehavior>().enterTrigger = false;
        coin3.SetActive(true);

        GameObject coin4 = coinPool[0].GetPooledObject();
        coin4.transform.position = new Vector3(StartPosition.x + (distanceBetweenCoins * 2), StartPosition.y - 2, StartPosition.z);
        coin4.GetComponent<coinBehavior>().enterTrigger = false;
        coin4.SetActive(true);

    }

    /// <summary>
    /// One coin from pool 2, skipped while startCloud is active.
    /// </summary>
    public void SpawnCoinsinAir(Vector3 StartPosition)
    {
        if (!platform.startCloud.activeInHierarchy) {
            GameObject coin0 = coinPool[2].GetPooledObject();
            coin0.transform.position = StartPosition;
            coin0.GetComponent<coinBehavior>().enterTrigger = false;
            coin0.SetActive(true);
        }
    }

    /// <summary>
    /// Nine coins in a V opening upward: the pool 1 coin at the bottom, then four pairs rising one
    /// unit per row and spreading one gap further each row, e.g. the row-3 pair sits at x ± 3 ×
    /// gap, y + 3.
    /// </summary>
    public void SpawnCoinsvshape(Vector3 StartPosition)
    {
        // While startCloud is active the whole pattern is skipped, not just some coins.
        if (!platform.startCloud.activeInHierarchy) {
            GameObject coin0 = coinPool[1].GetPooledObject();
            coin0.transform.position = StartPosition;
            coin0.GetComponent<coinBehavior>().enterTrigger = false;
            coin0.SetActive(true);

            GameObject coin1 = coinPool[0].GetPooledObject();
            coin1.transform.position = new Vector3(StartPosition.x - distanceBetweenCoins, StartPosition.y + 1, StartPosition.z);
            coin1.GetComponent<coinBehavior>().enterTrigger = false;
            coin1.SetActive(true);

            GameObject coin2 = coinPool[0].GetPooledObject();
            coin2.transform.position = new Vector3(StartPosition.x + distanceBetweenCoins, StartPosition.y + 1, StartPosition.z);
            coin2.GetComponent<coinBehavior>().enterTrigger = false;
            coin2.SetActive(true);

            GameObject coin3 = coinPool[0].GetPooledObject();
            coin3.transform.position = new Vector3(StartPosition.x - (distanceBetweenCoins * 2), StartPosition.y + 2, StartPosition.z);
            coin3.GetComponent<coinBehavior>().enterTrigger = false;
            coin3.SetActive(true);

            GameObject coin4 = coinPool[0].GetPooledObject();
            coin4.transform.position = new Vector3(StartPosition.x + (distanceBetweenCoins * 2), StartPosition.y + 2, StartPosition.z);
            coin4.GetComponent<coinBehavior>().enterTrigger = false;
            coin4.SetActive(true);

            GameObject coin5 = coinPool[0].GetPooledObject();
            coin5.transform.position = new Vector3(StartPosition.x - (distanceBetweenCoins * 3), StartPosition.y + 3, StartPosition.z);
            coin5.GetComponent<coinBehavior>().enterTrigger = false;
            coin5.SetActive(true);

            GameObject coin6 = coinPool[0].GetPooledObject();
            coin6.transform.position = new Vector3(StartPosition.x + (distanceBetweenCoins * 3), StartPosition.y + 3, StartPosition.z);
            coin6.GetComponent<coinBehavior>().enterTrigger = false;
            coin6.SetActive(true);

            GameObject coin7 = coinPool[0].GetPooledObject();
            coin7.transform.position = new Vector3(StartPosition.x - (distanceBetweenCoins * 4), StartPosition.y + 4, StartPosition.z);
            coin7.GetComponent<coinBehavior>().enterTrigger = false;
            coin7.SetActive(true);

            GameObject coin8 = coinPool[0].GetPooledObject();
            coin8.transform.position = new Vector3(StartPosition.x + (distanceBetweenCoins * 4), StartPosition.y + 4, StartPosition.z);
            coin8.GetComponent<coinBehavior>().enterTrigger = false;
            coin8.SetActive(true);
        }
    }

    /// <summary>
    /// The same nine coins as SpawnCoinsvshape, but each row steps down one unit, giving an
    /// inverted V with the pool 1 coin on top.
    /// </summary>
    public void SpawnCoinsNshape(Vector3 StartPosition)
    {

        if (!platform.startCloud.activeInHierarchy)
        {
            GameObject coin0 = coinPool[1].GetPooledObject();
            coin0.transform.position = StartPosition;
            coin0.GetComponent<coinBehavior>().enterTrigger = false;
            coin0.SetActive(true);

            GameObject coin1 = coinPool[0].GetPooledObject();
            coin1.transform.position = new Vector3(StartPosition.x - distanceBetweenCoins, StartPosition.y - 1, StartPosition.z);
            coin1.GetComponent<coinBehavior>().enterTrigger = false;
            coin1.SetActive(true);

            GameObject coin2 = coinPool[0].GetPooledObject();
            coin2.transform.position = new Vector3(StartPosition.x + distanceBetweenCoins, StartPosition.y - 1, StartPosition.z);
            coin2.GetComponent<coinBehavior>().enterTrigger = false;
            coin2.SetActive(true);

            GameObject coin3 = coinPool[0].GetPooledObject();
            coin3.transform.position = new Vector3(StartPosition.x - (distanceBetweenCoins * 2), StartPosition.y - 2, StartPosition.z);
            coin3.GetComponent<coinBehavior>().enterTrigger = false;
            coin3.SetActive(true);

            GameObject coin4 = coinPool[0].GetPooledObject();
            coin4.transform.position = new Vector3(StartPosition.x + (distanceBetweenCoins * 2), StartPosition.y - 2, StartPosition.z);
           coin4.GetComponent<coinBehavior>().enterTrigger = false;
            coin4.SetActive(true);


            GameObject coin5 = coinPool[0].GetPooledObject();
            coin5.transform.position = new Vector3(StartPosition.x - (distanceBetweenCoins * 3), StartPosition.y - 3, StartPosition.z);
            coin5.GetComponent<coinBehavior>().enterTrigger = false;
            coin5.SetActive(true);

            GameObject coin6 = coinPool[0].GetPooledObject();
            coin6.transform.position = new Vector3(StartPosition.x + (distanceBetweenCoins * 3), StartPosition.y - 3, StartPosition.z);
            coin6.GetComponent<coinBehavior>().enterTrigger = false;
            coin6.SetActive(true);

            GameObject coin7 = coinPool[0].GetPooledObject();
            coin7.transform.position = new Vector3(StartPosition.x - (distanceBetweenCoins * 4), StartPosition.y - 4, StartPosition.z);
            coin7.GetComponent<coinBehavior>().enterTrigger = false;
            coin7.SetActive(true);

            GameObject coin8 = coinPool[0].GetPooledObject();
            coin8.transform.position = new Vector3(StartPosition.x + (distanceBetweenCoins * 4), StartPosition.y - 4, StartPosition.z);
            coin8.GetComponent<coinBehavior>().enterTrigger = false;
            coin8.SetActive(true);
        }
    }
}
