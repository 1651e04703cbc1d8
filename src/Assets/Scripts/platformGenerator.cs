/*
 * Moves this object to the right as a cursor and spawns the endless course at its position. On
 * foot (rideDone true), whenever the cursor falls behind generationPoint it places a pooled
 * platform at a random gap and clamped height and may add coins. When the score distance comes
 * within 500 of the current level threshold gm.level[gm.levelNum], cloudMobile pauses platforms
 * and brings out the cloud. While the player rides, power-ups and coin patterns are spawned in the
 * air instead. Passing the threshold ends the ride, resumes platforms, raises gm.levelNum and
 * starts a one-frame speed increase.
 */
using UnityEngine;

public class platformGenerator: MonoBehaviour {

	private gameMaster gm;
	private followAI cam;
	public Transform generationPoint; // The point for platform to be generated further away from player
	public Transform coingenerationPoint;

	public float distanceBetween; // distance between platforms
	public Transform[] genPoint;
	public float distanceBetweenMin;
	public float distanceBetweenMax;

	private float platformWidth;
	private float[] platformWidths; //<-- For pooler
	private int platformSelector;
	public bool rideDone;

	public objectPooler[] theObjPools;
	private float minHeight;
	public Transform maxHeightPoint;
	public Transform minHeightPoint;
	private float maxHeight;
	public float maxHeightChange;
	private float heightChange;
	private playerController player;
	private CoinGenerator theCoinGenerator;
	private powerGenerator thePowerUpGenerator;
	private scoreBehavior score;
	public cloudMobileBehavior cloud;
	public float randomCoinThreshold;
	public float randomCoinThreshold2;
	public float randomCoinThreshold3;
	public GameObject startCloud;

	public birdSpawner cirro;
	public bool speedup;
	public bool speedupdone;
	public float tempLevNum;
	private int randNum;
	private int randNum2;

	// Use this for initialization
	void Awake () {
		cam = FindObjectOfType<followAI>();
		player = FindObjectOfType<playerController>();
		gm = FindObjectOfType<gameMaster>();
		score = FindObjectOfType<scoreBehavior>();
		cirro = FindObjectOfType<birdSpawner>();




		platformWidths = new float[theObjPools.Length];
		speedup = false;


		for (int i = 0; i < theObjPools.Length; i++) {
			// Widths come from each prefab's BoxCollider2D size plus a 0.2 margin. Example: a
			// collider 6 wide gives a width of 6.2.
			platformWidths [i] = theObjPools[i].pooledObject.GetComponent<BoxCollider2D> ().size.x + 0.2f;


		}

		minHeight = minHeightPoint.position.y;
		maxHeight = maxHeightPoint.position.y;

		theCoinGenerator = FindObjectOfType<CoinGenerator>();
		thePowerUpGenerator = FindObjectOfType<powerGenerator>();
		rideDone = true;
		speedupdone = false;

	}

	// Update is called once per frame
	void Update () {

		if (player.transform.position.x > transform.position.x) {

			transform.position = new Vector3 (transform.position.x + 30, 0f, transform.position.z);
		}
		// Air spawning runs only while riding and while the camera is more than 70 units short of
		// the current level threshold.
		if (cam.transform.position.x < (gm.level[gm.levelNum] - 70) && gm.rideCloud) {

			if (transform.position.x < coingenerationPoint.position.x) {
				// Random.Range with ints excludes the maximum, so randNum is 0 to 99 and randNum2
				// is 0 or 1, which picks one of two genPoint entries.
				randNum = Random.Range (0, 100);
				transform.position = new Vector3 (transform.position.x + 30, 0, transform.position.z);
				randNum2 = Random.Range (0, 2);
				// Power-up chance: below 20 gives a magnet, 21 to 39 gives a speed power-up, and
				// exactly 20 or 40 and above gives none.
				if (randNum < 20) {
					thePowerUpGenerator.SpawnMagnetpowerUp (new Vector3 (genPoint [randNum2].position.x + Random.Range (5, 10), 
						genPoint [randNum2].position.y, transform.position.z));
				}else if(randNum > 20 && randNum < 40){
					thePowerUpGenerator.SpawnSpeedpowerUp (new Vector3 (genPoint [randNum2].position.x + Random.Range (5, 10), 
						genPoint [randNum2].position.y, transform.position.z));
				}

				// Coin pattern: below 15 gives coins in the air. The N shape, although its range
				// starts at 11, is only reached from 15 to 54 because lower values took the first
				// branch. Above 55 gives a V shape, and exactly 55 gives nothing.
				if (randNum < 15) {
					theCoinGenerator.SpawnCoinsinAir(new Vector3 (coingenerationPoint.position.x + Random.Range(10, 20),
						Random.Range(-3.8f, 6f), transform.position.z));
				} else if (randNum > 10 && randNum < 55) {
					theCoinGenerator.SpawnCoinsNshape(new Vector3 (transform.position.x,
						Random.Range(-0.7f, 2f), transform.position.z));
				} else if (randNum > 55) {
					theCoinGenerator.SpawnCoinsvshape(new Vector3 (transform.position.x,
						Random.Range(-0.7f, 2f), transform.position.z));
				}
			}
		}


		if (rideDone) {
			if (transform.position.x < generationPoint.position.x) {
				randNum = Random.Range(0,100);
					distanceBetween = Random.Range (distanceBetweenMin, distanceBetweenMax);
					platformSelector = Random.Range (0, theObjPools.Length); //<-- it should less than the platform number

					// The new height is the current height plus or minus up to maxHeightChange,
					// then clamped between the min and max height points.
					heightChange = transform.position.y + Random.Range (maxHeightChange, -maxHeightChange);

					if (heightChange > maxHeight) {
						heightChange = maxHeight;
					} else if (heightChange < minHeight) {
						heightChange = minHeight;
					}

					transform.position = new Vector3 (transform.position.x + (platformWidths[platformSelector] / 2) + distanceBetween, heightChange, transform.position.z);

					GameObject newPlatform = theObjPools [platformSelector].GetPooledObject ();
					newPlatform.transform.position = transform.position;
					newPlatform.transform.rotation = transform.rotation;
					newPlatform.SetActive (true);

					// Platform coins are added only when the chosen platform's width differs from
					// pool 0's width.
					if (platformWidths [platformSelector] != platformWidths[0]) {
						if (randNum < randomCoinThreshold) {
							theCoinGenerator.SpawnCoinsnshape (new Vector3 (transform.position.x, transform.position.y + 3f, -2f));
						} else if (randNum > randomCoinThreshold2) {
							theCoinGenerator.SpawnCoins (new Vector3 (transform.position.x, transform.position.y + 1.5f, -2f));
						}
					}

					transform.position = new Vector3 (transform.position.x + (platformWidths [platformSelector] / 2), transform.position.y, transform.position.z);

					 // Between platforms, randNum below 10 spawns a gold coin, 11 up to
					 // randomCoinThreshold3 spawns a normal coin, and exactly 10 spawns nothing.
					 if (randNum < 10) {
					 	theCoinGenerator.SpawnGoldCoinBetweenPlatforms (new Vector3 (transform.position.x + 1f, transform.position.y + 2f, transform.position.z));
					}else if (randNum < randomCoinThreshold3 && randNum > 10){
					 	theCoinGenerator.SpawnCoinBetweenPlatforms (new Vector3 (transform.position.x + 1f, transform.position.y + 2f, transform.position.z));
				}
			}
			// Inside the window (threshold − 500, threshold), cloudMobile sets rideDone to false,
			// so this block runs once per window. tempLevNum keeps the threshold for the
			// start-cloud check below.
			if (gm.levelNum < 9) {
				if (
					(score.distance > (gm.level [gm.levelNum] - 500)) && (score.distance < gm.level [gm.levelNum])
				) {
					cloudMobile ();
					tempLevNum = gm.level [gm.levelNum];
				}
			}
					
		}

		if (speedupdone) {
			speedup = false;
		}
		if (speedup) {
			player.speed += 0.01f; 
			if (cirro.rate < 0.7f) {
				cirro.rate += 0.05f;
			}
			speedupdone = true;
		}
		if(gm.levelNum < 9) {
			// Once the distance is within 20 of the passed threshold and the player is still
			// parented to the cloud, the start cloud is placed 10 past the current threshold and
			// the cursor 6 beyond it. This repeats every frame while the condition holds.
			if ((score.distance > (tempLevNum - 20)) && (score.distance < (gm.level [gm.levelNum + 1] - 500)) && gm.rideCloud && player.transform.parent == cloud.transform) {
			startCloud.gameObject.SetActive (true);
			startCloud.transform.position = new Vector3 (gm.level[gm.levelNum] + 10, transform.position.y, -1);
			transform.position = new Vector3 (startCloud.transform.position.x + 6, transform.position.y, -1f);
			}
		}
			
		// Crossing the threshold ends the ride, re-enables platforms and advances the level.
		if (gm.levelNum < 9 && score.distance > gm.level[gm.levelNum]) {
			gm.rideCloud = false;
			gm.done = false;
			rideDone = true;
			speedup = true;
			if (gm.levelNum < 10) {
				if (gm.level.Count < 10) {
					// While fewer than 10 thresholds exist, one is added 1000 beyond the entry two
					// ahead of the current level, so the list needs at least levelNum + 3 entries.
					// Example: thresholds [a, b, c] at level 0 gain c + 1000.
					gm.level.Add(gm.level[gm.levelNum+2] + 1000);
				}
				gm.levelNum++;
			}
			speedupdone = false;
		}
	}

	/// <summary>
	/// Stops platform generation and shows the cloud 3 units ahead of the cursor, at its height,
	/// with its first face sprite.
	/// </summary>
	public void cloudMobile(){
		rideDone = false;
		cloud.transform.position = new Vector3 (transform.position.x + 3, transform.position.y, -1);
		cloud.gameObject.SetActive(true);
		cloud.faceSprite.sprite = cloud.face [0];
	}
}
