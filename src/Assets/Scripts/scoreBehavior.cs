/*
 * Tracks the run's distance and coins and keeps the best distance. While play runs, distance
 * follows the player's x position and the label is updated only when it changes. After death, a
 * distance above hiDistance plays a sound once, shows the new-record label and saves the value to
 * PlayerPrefs. The coin label is refreshed whenever coincount differs from the last shown value.
 */
using UnityEngine;
using UnityEngine.UI;

public class scoreBehavior : MonoBehaviour {

	public float distance;
	public Text distanceText;
	public int coincount;
	public int oldCoinCount;
	public Text coinCountText;
	public float hiDistance;
	public Text newDistanceText;
	public AudioClip congratSound;
	private bool congratDone;
	private AudioManager aud;
	private playerController player;
	private gameMaster gm;
	// Use this for initialization
	void Start () {
		distance = 0f;
		oldCoinCount = 0;
		coincount = 0;
		congratDone = false;
		player = FindObjectOfType<playerController> ();
		gm = FindObjectOfType<gameMaster> ();
		aud = FindObjectOfType<AudioManager> ();
		//hi score
		hiDistance = PlayerPrefs.GetFloat("hiDistance", hiDistance);	
	}
	
	// Update is called once per frame
	void Update () {


		// The branch order means the death check runs only once play is paused, not counted in, or
		// the player reference is null.
		if ( player != null && gm.pause == false && gm.countDownDone) {
			disScore ();

		}else if (gm.death == true) {
			if (distance > hiDistance) {
				if (!congratDone) {
					AudioSource.PlayClipAtPoint(congratSound, transform.position, aud.soundEffVolume);
					congratDone = true;
				}

				newDistanceText.gameObject.SetActive (true);
				hiDistance = distance;
				PlayerPrefs.SetFloat("hiDistance",hiDistance);
			}
		}else{
			// Resetting congratDone here lets the sound play again after a later death.
			congratDone = false;
			newDistanceText.gameObject.SetActive (false);
		}
		if (oldCoinCount != coincount) {
			oldCoinCount = coincount;
			coinCountText.text = coincount.ToString ();

		}

	} 
	void disScore()
	{
		if (distance != player.transform.position.x) {
			distance = player.transform.position.x;
			// Example: a distance of 123.6 is shown as "124m".
			distanceText.text = Mathf.Round (distance) + "m";
		}

	}


}
