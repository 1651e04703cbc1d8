/*
 * Controls the cloud the player rides. While gm.rideCloud is set, the player sits exactly at the
 * cloud's position and the cloud is not docking, the cloud parents itself to the camera, moves by
 * the virtual joystick input scaled by player.cloudSpeed, and stays inside a box around the
 * camera. With the warp power-up, a cooldown refills over time; once it is full the warp and touch
 * objects appear, touchInput records a target and hides the cloud's sprites, and the warp
 * coroutine jumps the cloud there and empties the cooldown. Touching a DockPoint trigger sets
 * dock, after which the cloud glides to dockPoint and camera following resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension method used below so that only children that actually have a SpriteRenderer are shown
/// or hidden.
/// </summary>
public static class hasComponent {
    public static bool HasComponent<T>(this GameObject obj) where T : Component => obj.GetComponent<T>() != null;
}

public class cloudMobileBehavior : MonoBehaviour
{

    playerController player;
    followAI cam;

    public GameObject dockPoint;
    gameMaster gm;

    public Vector3 mousePos;

    public VJHandler jsMovement;
    public Vector3 direction;

    /// <summary>
    /// Warp charge: below 1 it grows by 1.2 per second, so an empty charge takes about 0.83 seconds
    /// to refill.
    /// </summary>
    public float cooldown;

    public bool touch;
    /// <summary>
    /// Bounds for the cloud's position; minY and maxY are fixed in Start, while minX and maxX
    /// follow the camera every frame.
    /// </summary>
    public float minX, maxX, minY, maxY;

    AudioManager aud;
    public GameObject warpobj;
    public GameObject touchobj;
    public Animator warpAnim;
    /// <summary>
    /// Set when a warp begins and fed to the warp animator's touch parameter; while it is true, a
    /// further touch does not replay the warp sound.
    /// </summary>
    public bool m_warp;

    public AudioClip warpSound;

    public Vector3 touchPos;

    public bool dock;

    public GameObject cloudSprite;
    public SpriteRenderer faceSprite;
    public Sprite[] face;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<playerController>();
        cam = FindObjectOfType<followAI>();
        gm = FindObjectOfType<gameMaster>();

        maxY = 6;
        minY = -3.8f;
        cooldown = 0;
        touch = false;

        faceSprite.sprite = face[0];

        aud = FindObjectOfType<AudioManager>();

        warpAnim = warpobj.GetComponent<Animator>();

    }

    // Update is called once per frame
    void Update()
    {

        //move the player to mobile
        if (gm.rideCloud && player.transform.position == transform.position && !dock)
        {
            // Riding is detected by the player's position matching the cloud's exactly; the
            // joystick is shown and gm.followCam is turned off.
            gm.notification.gameObject.SetActive(false);

            if (jsMovement.gameObject.activeInHierarchy == false)
            {
                jsMovement.gameObject.SetActive(true);
            }
            gm.followCam = false;
        }

        if (gm.pause == false)
        {

            if (!dock && gm.rideCloud && player.transform.position == transform.position)
            {
                // Parenting to the camera carries the cloud along with camera motion, on top of
                // joystick movement.
                transform.parent = cam.transform;

                if (!player.invince)
                {
                    faceSprite.sprite = face[1];
                }
                else if (player.invince)
                {
                    faceSprite.sprite = face[2];
                }

                // The horizontal limits run from 11.5 units left to 14 units right of the camera,
                // e.g. a camera at x 100 gives 88.5 to 114.
                minX = cam.transform.position.x - 11.5f;
                maxX = cam.transform.position.x + 14f;

                //stops player frm going off screen
                if (transform.position.x < minX)
                {
                    // The left edge is enforced every frame, even without joystick input; the
                    // right edge is only enforced when the cloud moves.
                    transform.position = new Vector3(minX, transform.position.y, transform.position.z);
                }

                direction = jsMovement.InputDirection;

                if (player.warpPup)
                {
                    if (warpobj.gameObject.activeInHierarchy)
                    {
                        warpAnim.SetBool("touch", m_warp);
                    }

                    // While the warp is charging, the warp state is cleared and every sprite
                    // hidden by touchInput is shown again.
                    if (cooldown < 1)
                    {

                        m_warp = false;
                        foreach (Transform children in transform)
                        {
                            if (children.gameObject.HasComponent<SpriteRenderer>())
                            {
                                children.GetComponent<SpriteRenderer>().enabled = true;
                            }
                        }

                        foreach (Transform children in cloudSprite.transform)
                        {
                            if (children.gameObject.HasComponent<SpriteRenderer>())
                            {
                                children.GetComponent<SpriteRenderer>().enabled = true;
                            }
                        }

                        player.GetComponent<SpriteRenderer>().enabled = true;
                        cooldown += 1.2f * Time.deltaTime;
                        touch = false;
                        warpobj.gameObject.SetActive(false);
                    }

                    // A full charge shows the warp and touch objects.
                    if (cooldown >= 1)
                    {
                        warpobj.gameObject.SetActive(true);
                        touchobj.SetActive(true);
                    }

                    if (touch == true)
                    {
                        StartCoroutine(warp());
                    }

                } else
                {
                    // Without the power-up, any pending touch is dropped and all sprites are made
                    // visible again.
                    touch = false;
                    foreach (Transform children in transform)
                    {
                        if (children.gameObject.HasComponent<SpriteRenderer>())
                        {
                            children.GetComponent<SpriteRenderer>().enabled = true;
                        }
                    }

                    foreach (Transform children in cloudSprite.transform)
                    {
                        if (children.gameObject.HasComponent<SpriteRenderer>())
                        {
                            children.GetComponent<SpriteRenderer>().enabled = true;
                        }
                    }

                    player.GetComponent<SpriteRenderer>().enabled = true;

                }
                //move the cloud with the player
                if (direction.magnitude != 0)
                {
                    // Movement is per frame, not scaled by Time.deltaTime, and is clamped
                    // afterwards to the box, so a large step stops at the edge.
                    transform.position += direction * player.cloudSpeed;

                    transform.position = new Vector3(Mathf.Clamp(transform.position.x, minX, maxX),
                    Mathf.Clamp(transform.position.y, minY, maxY),
                    transform.position.z);
                }
            }

            if (dock == true)
            {
                //dock the player
                jsMovement.InputDirection = Vector3.zero;

                // Docking overrides the face chosen above and clears joystick input, so the cloud
                // moves only toward dockPoint at half the riding speed per frame.
                faceSprite.sprite = face[2];

                transform.position = Vector3.MoveTowards(transform.position, dockPoint.transform.position, player.cloudSpeed * 0.5f);
                // Unparenting from the camera, together with followCam, hands camera control back
                // while the cloud glides in.
                transform.parent = null;

                gm.followCam = true;
            }

            if (gm.rideCloud == false)
            {
                // Leaving the cloud detaches both the cloud and the player, forces the player's z
                // to -2, and resets dock so the next ride starts undocked.
                transform.parent = null;

                jsMovement.InputDirection = Vector3.zero;
                jsMovement.gameObject.SetActive(false);

                player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -2);

                player.transform.parent = null;

                dock = false;
            }

        }


    }

    private void OnTriggerEnter2D(Collider2D trigger)
    {
        // Only the DockPoint tag matters here; dock stays set until rideCloud becomes false.
        if (trigger.tag == "DockPoint")
        {
            dock = true;

        }
    }

    //where a touch has been made
    public void touchInput()
    {
        if (!gm.pause)
        {
            touch = true;

            // With two or more touches, the second touch (index 1) sets the warp target; otherwise
            // Input.mousePosition is used.
            if (Input.touchCount > 1)
            {
                touchPos = Camera.main.ScreenToWorldPoint(new Vector2(Input.GetTouch(1).position.x,
                    Input.GetTouch(1).position.y));
            }
            else
            {
                touchPos = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            }


            // Hides the touch object and every SpriteRenderer on the cloud and on cloudSprite's
            // children, then re-enables the player and the warp marker so only they stay visible.
            touchobj.SetActive(false);

            foreach (Transform children in transform)
            {
                if (children.gameObject.HasComponent<SpriteRenderer>())
                {
                    children.GetComponent<SpriteRenderer>().enabled = false;
                }
            }

            foreach (Transform children in cloudSprite.transform)
            {
                if (children.gameObject.HasComponent<SpriteRenderer>())
                {
                    children.GetComponent<SpriteRenderer>().enabled = false;
                }
            }
            player.GetComponent<SpriteRenderer>().enabled = true;
            warpobj.GetComponent<SpriteRenderer>().enabled = true;

            if (!m_warp)
            {
                AudioSource.PlayClipAtPoint(warpSound, warpobj.transform.position, aud.soundEffVolume);
            }
        }
    }

    /// <summary>
    /// Marks the warp as started, waits 0.2 s, moves the cloud to the touched x and y while keeping
    /// its z, waits another 0.2 s, then empties the charge so Update restores visibility on the
    /// next frame.
    /// </summary>
    IEnumerator warp() {

        m_warp = true;
        yield return new WaitForSeconds(0.2f);
        // Vector3.Lerp clamps t to 1, so t = 2 lands exactly on the target.
        transform.position = Vector3.Lerp(transform.position, new Vector3(touchPos.x, touchPos.y, transform.position.z), 2f);
        yield return new WaitForSeconds(0.2f);
        cooldown = 0;
    }
}
