/*
 * Drives the player each frame once the game is unpaused and the start countdown is done. On foot,
 * the rigidbody is dynamic and the player moves speed units right every frame. Holding the input
 * while jumping is allowed adds upward force until a jumpTime budget runs out. While gm.rideCloud
 * is true, the jump button is hidden and the player moves to the cloud, then becomes its kinematic
 * child. Trigger contacts set the flags these branches read: ground, boarding, hazards, rain
 * slowdown and the death zone. The magnet and warp power-ups share one countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class playerController : MonoBehaviour {

	public static bool firstTimer = true;

	public float jumpTakeOffSpeed = 100;
	public float speed;
	public float cloudSpeed;
	public Button jumpBtn;
	public bool jumping;

	public float jumpTime;
	private float jumpTimeCounter;

	public AudioClip jumpSound;
	public AudioClip hitSound;

	public bool grounded;
	public bool m_jump, m_run, m_fall;

	private Animator anim;
	private Rigidbody2D rb2D;
	private BoxCollider2D boxCol2d;

	public GameObject groundChecker;

	private gameMaster gm;
	private float jumpsoundtime;
	private AudioManager aud;
	private cloudMobileBehavior cloud;
	private scoreBehavior score;
	public GameObject fallenCoin;
	public bool hit;
	public bool slow;
	public bool invince;
	public bool magnetPup;
	public bool warpPup;

	public GameObject magnetobj;
	public GameObject warpobj;

	public float slowcountdown;
	public float countdown;
	public float invinceCountdown;

	// Use this for initialization
	void Start () {
		aud = FindObjectOfType<AudioManager> ();
		jumpTimeCounter = jumpTime;
		rb2D = GetComponent<Rigidbody2D> ();
		anim = GetComponentInChildren<Animator> ();
		gm = FindObjectOfType<gameMaster>();
		score = FindObjectOfType<scoreBehavior>();
		m_fall = false;
		m_jump = false;
		m_run = false;
		hit = false;
		invince = false;
		magnetPup = false;
		warpPup = false;
	}
	
	// Update is called once per frame
	void Update () {
		anim.SetBool ("isRunning", m_run);
		anim.SetBool ("isJumping", m_jump);
		anim.SetBool ("isFalling", m_fall);
		// The animator's isHit follows invince, and isDead follows hit.
		anim.SetBool ("isHit", invince);
		anim.SetBool ("isDead", hit);

		if(!gm.pause && gm.countDownDone){
			if (!gm.rideCloud) {
				

				if (!jumpBtn.gameObject.activeInHierarchy) {
					jumpBtn.gameObject.SetActive (true);
				}

				if (rb2D.bodyType != RigidbodyType2D.Dynamic) {
					rb2D.bodyType = RigidbodyType2D.Dynamic;
				}

				if(hit == false)
					transform.Translate (speed,0f,0f);
				// jumping is set by jumpOn and jumpOff. The jump sound plays once per takeoff,
				// because jumpsoundtime is set to the clip length here and reset to 0 only on
				// ground contact.
				if (Input.GetKey (KeyCode.Mouse0) && jumping == true && grounded) {
					m_run = false;
					m_jump = true;

					if (jumpsoundtime < jumpSound.length) {
						AudioSource.PlayClipAtPoint (jumpSound, transform.position, aud.soundEffVolume);
						jumpsoundtime = jumpSound.length;
					}
				}
				// Force is added every frame the input is held until the budget reaches 0. It is
				// clamped to exactly 0 so the check below fires. Example: jumpTime 0.3 at 60 fps
				// gives about 18 frames of lift.
				if (Input.GetKey (KeyCode.Mouse0) && jumping == true && jumpTimeCounter > 0) {

					m_jump = true;

					rb2D.AddForce (Vector3.up * jumpTakeOffSpeed);
					jumpTimeCounter -= Time.deltaTime;


					if(jumpTimeCounter < 0)
						jumpTimeCounter = 0;
					
				}
				if (jumpTimeCounter == 0) {
					m_jump = false;
					m_fall = true;
				}
				if (grounded) {
					jumpTimeCounter = jumpTime;

					m_jump = false;
					m_run = true;
					m_fall = false;
				}

				// Releasing the input empties the budget, so a short tap gives a short jump.
				if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Mouse0)) {
					jumpTimeCounter = 0;
				}

			}
			if (gm.rideCloud) {
				
				if (jumpBtn.gameObject.activeInHierarchy) {
					jumpBtn.gameObject.SetActive (false);
				}
				jumpTimeCounter = 0;
				// Moves toward the cloud by at most cloudSpeed units per frame until the positions
				// are exactly equal. Then the player is parented to the cloud and made kinematic.
				if (transform.position != cloud.transform.position && transform.parent != cloud.transform) {
					transform.position = Vector3.MoveTowards (transform.position, cloud.transform.position, cloudSpeed);



				}

				if (transform.position == cloud.transform.position) {
					m_run = false;
					jumpTimeCounter = jumpTime;
					m_jump = false;
					m_fall = false;
					transform.parent = cloud.transform;
				}
				if (transform.parent == cloud.transform) {
					rb2D.bodyType = RigidbodyType2D.Kinematic;
				}
			}

			// A hit drops the player off the cloud and deactivates the cloud.
			if (hit) {
				transform.parent = null;
				gm.rideCloud = false;
				cloud.transform.parent = null;
				cloud.transform.gameObject.SetActive (false);
			} 
				
			if (invince == true) {
				if (invinceCountdown > 0) {
					invinceCountdown -= Time.deltaTime;

				} else {
					invince = false;
				}
			}



			// Warp and magnet share countdown, which is set to 15 by powerUpBehavior when one is
			// picked up. Each flag clears when countdown reaches 0.
			if(warpPup){
				if (countdown > 0) {
					countdown -= Time.deltaTime;
				} else {
					warpPup = false;
				}
			}else{
				warpobj.gameObject.SetActive (false);
				warpPup = false;
			}

			if(magnetPup){
				if (countdown > 0) {
					countdown -= Time.deltaTime;
					magnetobj.gameObject.SetActive (true);
				} else {
					magnetPup = false;
				}
			}else{
				magnetobj.gameObject.SetActive (false);
				magnetPup = false;
			}

			// Power-ups do not carry over to walking; both are cleared whenever the player is not
			// riding.
			if (!gm.rideCloud) {
				magnetPup = false;
				warpPup = false;
			}

			// Rain tints the player blue and slows the cloud approach to 0.2 for slowcountdown
			// seconds. Otherwise the color is white and the speed is 0.25.
			if (slow) {
				if (slowcountdown > 0) {
					GetComponent<SpriteRenderer> ().color = new Color (150f / 255f, 225f / 255f, 1f);
					slowcountdown -= Time.deltaTime;
					cloudSpeed = 0.2f;
				} else {
					GetComponent<SpriteRenderer> ().color = new Color(1f, 1f, 1f);
					cloudSpeed = 0.25f;
					slow = false;
				}
			} else {
				GetComponent<SpriteRenderer> ().color = new Color(1f, 1f, 1f);
				cloudSpeed = 0.25f;
			}
		}
		// This runs outside the pause check, so a parented player stays snapped to the cloud even
		// while paused.
		if (gm.rideCloud && transform.position != cloud.transform.position && transform.parent == cloud.transform) {
			transform.position = cloud.transform.position;
		}
		}
		
	void death(){
		gm.death = true;
		gameObject.SetActive (false);
	}
	public void jumpOn()
	{
		jumping = true;
	}
	public void jumpOff()
	{
		jumping = false;
	}
	private void OnTriggerEnter2D(Collider2D trigger) {

		if (gm.countDownDone && trigger.tag == "Ground") {
			jumpTimeCounter = jumpTime;
			grounded = true;
			m_jump = false;
			m_run = true;
			jumpsoundtime = 0;

		}
		// cloud is assigned only here, when the player touches the cloud. The ride branches in
		// Update read it afterwards.
		if (trigger.tag == "CloudMobile") {
			cloud = FindObjectOfType<cloudMobileBehavior> ();
			gm.rideCloud = true;

		}


		// A hazard ends any power-up. With 100 or more coins it costs 100 coins, drops a
		// fallenCoin and gives 2 seconds of invincibility; otherwise it sets hit.
		if (invince == false) {
			if (trigger.tag == "Hazard") {
				countdown = 0;
				if (score.coincount >= 100) {
					if (!invince) {
						AudioSource.PlayClipAtPoint(hitSound, transform.position, aud.soundEffVolume);
					}
					score.coincount -= 100;
					Instantiate(fallenCoin, new Vector3(transform.position.x-1, transform.position.y+1, -2), transform.rotation);
					invinceCountdown = 2f;
					invince = true;
				}else{
					if (!hit) {
						AudioSource.PlayClipAtPoint(hitSound, transform.position, aud.soundEffVolume);
					}
					hit = true;

				}
			}
		}
		if (trigger.tag == "PowerUp") {
			// Touching a power-up sets the cloud's cooldown to 0.
			cloud.cooldown = 0;
		}
		if (trigger.tag == "Rain") {
			slowcountdown = 3f;
			slow = true;
		}
		if (trigger.tag == "Deadzone") {
			death();
		}

	}
	private void OnTriggerExit2D(Collider2D trigger) {
		if (trigger.tag == "Ground") {
			grounded = false;
			m_run = false;
		}
	}
}
