/*
 * Shows the active power-up on a UI Image: icon 2 for warp, icon 1 for magnet, icon 0 for none.
 * Warp is checked first, so it wins if both flags are set. Start shows icon 0 before the first
 * Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class powerUp : MonoBehaviour {

	private Image image;
	private playerController player;

	public Sprite[] powerUpIcon;
	// Use this for initialization
	void Start () {
		image = GetComponent<Image> ();
		player = FindObjectOfType<playerController> ();
		image.sprite = powerUpIcon[0];
	
	}
	
	// Update is called once per frame
	void Update () {
		if (player.warpPup) {
			image.sprite = powerUpIcon [2];

		} else if (player.magnetPup) {
			image.sprite = powerUpIcon [1];

		}else if (!player.magnetPup && !player.warpPup) {
			image.sprite = powerUpIcon [0];

		}
	}
}
