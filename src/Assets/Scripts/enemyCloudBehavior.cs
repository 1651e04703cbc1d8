/*
 * Drives an enemy cloud that rides along with the camera while the player is on the cloud stage,
 * then attacks on a timer. In each frame of the active phase it slides into place, tracks the
 * player or the tracker on one axis, and adds to a timer. When the timer nears its limit a warning
 * animation plays, and when it reaches the limit the cloud fires its projectile and the timer
 * restarts. It reads shared state from gameMaster (rideCloud, pause, level, levelNum) and the
 * camera position. Once the camera passes the current level's end it flies off screen and destroys
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemyCloudBehavior : MonoBehaviour
{

    private playerController player;
    public platformGenerator platform;
    private gameMaster gm;
    /// <summary>
    /// Looked up only when trackHor is set and null otherwise; it is read only on the trackHor
    /// path.
    /// </summary>
    private tracker track;
    private followAI cam;
    /// <summary>
    /// time rises by rate per second until it reaches maxTime, which fires an attack and resets it
    /// to 0; rate also sets how fast the warning window passes.
    /// </summary>
    public float time, rate, maxTime;
    public Animation anim;
    public GameObject projectile;
    /// <summary>
    /// These flags choose the movement and attack pattern and are checked independently, so one
    /// cloud could match several branches; gameMaster flips hor and trackHor on a prefab to change
    /// what a new instance gets.
    /// </summary>
    public bool hor = false, vert = false, diag = false, trackHor = false;
    public bool meteorcloud = false;
    void Start()
    {
        player = FindObjectOfType<playerController>();
        platform = FindObjectOfType<platformGenerator>();
        gm = FindObjectOfType<gameMaster>();
        cam = FindObjectOfType<followAI>();
        anim = GetComponent<Animation>();
        if(trackHor == true)
        {
            track = FindObjectOfType<tracker>();
        }
        else
        {
            track = null;
        }
    }

    void Update()
    {
       // The active phase lasts while the camera is more than 50 units short of the current
       // level's end value in gameMaster.level.
       if (cam.transform.position.x < gm.level[gm.levelNum] - 50)
       {
            if(gm.rideCloud == true)
            {
                if (player && !gm.pause)
                {
                    if (hor == true || trackHor == true)
                    {
                        // localPosition is relative to the camera, because gameMaster spawns these
                        // clouds as its children; the cloud slides left until x reaches 21.5, by
                        // player.speed * 0.1 per frame.
                        if (this.transform.localPosition.x > 21.5f)
                        {
                            this.transform.Translate(Vector3.left * player.speed * 0.1f);
                        }

                    }

                    if (vert == true || diag == true)
                    {
                        // Vertical and diagonal clouds drop in from above until their local y
                        // reaches 8.
                        if (this.transform.localPosition.y > 8)
                        {
                            this.transform.Translate(Vector3.down * player.speed * 0.1f);
                        }
                    }
                    if (time < maxTime)
                    {
                        if (hor == true)
                        {
                            // Tracking holds still while the warning animation plays, so the cloud
                            // keeps its aim just before firing.
                            if(!anim.IsPlaying("cloudanim"))
                            {
                                Vector3 v = this.transform.position;
                                // Mathf.Lerp clamps t to 0..1, so at player.speed 0.25 the cloud
                                // closes 2.5% of the vertical gap each frame.
                                v.y = Mathf.Lerp(v.y, player.transform.position.y, player.speed * 0.1f);
                                this.transform.position = v;
                            }

                            time = time + (rate * Time.deltaTime);
                        }

                        if (trackHor == true )
                        {
                            if (!anim.IsPlaying("cloudanim"))
                            {
                                Vector3 v = this.transform.position;
                                v.y = Mathf.Lerp(v.y, track.transform.position.y, player.speed * 0.1f);
                                this.transform.position = v;
                            }

                            time = time + (rate * Time.deltaTime);
                        }

                        // Rain drops are spawned as children of this cloud, so horizontal tracking
                        // and the timer pause until every drop has gone.
                        if (vert == true && this.transform.childCount < 1)
                        {
                            Vector3 v = this.transform.position;
                            v.x = Mathf.Lerp(v.x, player.transform.position.x, player.speed * 0.1f);
                            this.transform.position = v;
                            time = time + (rate * Time.deltaTime);
                        }

                        // The meteor is also parented to the cloud, so the next cycle cannot start
                        // while it exists; the target sits 2 units ahead of the player.
                        if(meteorcloud == true && this.transform.childCount < 1)
                        {
                            Vector3 v = this.transform.position;
                            v.x = Mathf.Lerp(v.x, player.transform.position.x + 2, player.speed * 0.1f);
                            this.transform.position = v;
                            time = time + (rate * Time.deltaTime);
                        }

                        // Diagonal clouds do not track; they only count down.
                        if (diag == true)
                        {
                            time = time + (rate * Time.deltaTime);
                        }
                        // Example: with maxTime 3 the animation starts once time reaches 2.7, that
                        // is 0.3 / rate seconds before firing; this check sits inside time <
                        // maxTime, so it stops updating once the attack fires.
                        if (time >= (maxTime - 0.3))
                        {
                            anim.Play();
                        }
                        else
                        {
                            anim.Stop();
                        }

                    }
                    if (time >= maxTime)
                    {
                        if (projectile.activeInHierarchy == false)
                        {
                            if (hor == true || trackHor == true)
                            {
                                // z of -1 places the shot in front of the background; horizontal
                                // shots are not parented, so they do not move with the camera.
                                Instantiate(projectile, new Vector3(transform.position.x, transform.position.y, -1), transform.rotation);
                                time = 0;
                            }

                            if (vert == true)
                            {
                                //rain
                                StartCoroutine(rainCycle());
                                time = 0;
                            }

                            if (diag == true)
                            {
                                Instantiate(projectile, new Vector3(transform.position.x, transform.position.y, -1), transform.rotation);
                                time = 0;
                            }

                            if (meteorcloud == true)
                            {
                                //meteor
                                Instantiate(projectile, new Vector3(transform.position.x, transform.position.y, -1), transform.rotation, transform);
                                time = 0;
                            }
                        }

                    }

                }
            }
            else
            {
                // A cloud that is still present after rideCloud turns off removes itself
                // immediately.
                Destroy(gameObject);
            }
          
        }
       else if (cam.transform.position.x > gm.level[gm.levelNum] - 50)
        {
            // Exit phase: if the camera x equals the threshold exactly, neither branch runs that
            // frame.
            if(hor == true || trackHor == true)
            {
                if (this.transform.localPosition.x < 30)
                {
                    // The cloud moves back out to local x 30, five times faster than it came in.
                    this.transform.Translate(Vector3.right * player.speed * 0.5f);
                }

                // Destruction is scheduled 3 seconds later, which leaves time for the exit slide.
                Destroy(gameObject, 3);
            }

            if(vert == true ||  diag == true || meteorcloud == true)
            {
                if (this.transform.localPosition.y < 13)
                {
                    this.transform.Translate(Vector3.up * player.speed * 0.5f);
                }

                Destroy(gameObject, 3);
            }
 
        }
    }

    IEnumerator rainCycle()
    {
        // Ten drops 0.2 s apart make a burst of about 2 seconds, each placed up to 1.1 units left
        // or right of the cloud's centre.
        for (int i = 0; i < 10; i++)
        {
            Instantiate(projectile, new Vector3(transform.position.x + Random.Range(-1.1f, 1.1f), transform.position.y, -1), 
                transform.rotation, transform);
            yield return new WaitForSeconds(0.2f);
        }
    }
}
