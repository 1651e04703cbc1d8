/*
 * Grants a power-up when the player enters this object's trigger. mag starts the magnet and spd
 * starts the warp; each sets the player's shared countdown to 15 seconds and clears the other
 * power-up. If both flags are set, the warp wins because it is applied last. The pickup then plays
 * its sound and deactivates itself, which returns it to its pool.
 */
using UnityEngine;

public class powerUpBehavior : MonoBehaviour {
	private playerController player;
	private AudioManager aud;

	public AudioClip powerUpSound;
	public bool mag;
	public bool spd;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	private void OnTriggerEnter2D(Collider2D trigger){
		if (trigger.tag == "Player") {
			player = FindObjectOfType<playerController> ();
			aud = FindObjectOfType<AudioManager> ();
			if (mag) {
				player.countdown = 15;
				player.warpPup = false;
				player.magnetPup = true;
			}
			if (spd) {
				player.countdown = 15;
				player.magnetPup = false;
				player.warpPup = true;
			}
				AudioSource.PlayClipAtPoint (powerUpSound, transform.position, aud.soundEffVolume);
			gameObject.SetActive (false);

		}
	}
}
