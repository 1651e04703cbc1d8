/*
 * Central game state for the play scene. Awake finds the other managers and wires the menu
 * buttons. Update then runs the start countdown, spawns the enemy clouds for the current level
 * once per cloud ride, shows hints and level banners, toggles pause, and handles death by spending
 * 100 coins to restart the stage or by showing the game-over and ad menus. Its public flags
 * (pause, rideCloud, followCam, countDownDone, death, levelNum and the level list) are read each
 * frame by enemyCloudBehavior and followAI, so changing their meaning affects those scripts too.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class gameMaster : MonoBehaviour
{
    public GameObject pauseMenu, settingsMenu, GameoverMenu, Admenu;
    public Text bestdis;
    private ScrollingBg bg;
    public playerController player;
    public platformGenerator platform;
    private scoreBehavior score;
    private followAI cam;
    public int hint;
    public Toggle hintToggle;
    public Text gameOverHint;
    public Button reviveBtn;
    public bool watchAd, exitAdMenu;
    public bool pause;
    public bool rideCloud;
    /// <summary>
    /// Index into level; each entry is the x coordinate where that level's cloud stage ends, and
    /// distances such as level - 1000 are measured back from it.
    /// </summary>
    public int levelNum;
    public bool death;
    public bool followCam;
    /// <summary>
    /// Set after the level's enemy clouds have been spawned, so they spawn once; revivePlayer
    /// clears it.
    /// </summary>
    public bool done;
    public float countDown;
    public bool countDownDone;
    public AudioClip pauseSound;

    //game over menu buttons
    public Button Restart, Return;

    //pause menu buttons
    public Button titlemenu;

    //settings menu buttons
    public Button Settings, SettingsReturn;

    public Text notification, cloudNotification, levelNotification;
    private AudioManager aud;
    /// <summary>
    /// Indexed by levelNum, so it needs at least levelNum + 1 entries or reads here and in
    /// enemyCloudBehavior go out of range.
    /// </summary>
    public List<float> level = new List<float>();
    public Transform horCloudPos, vertCloudPos, diagCloudPos;
    public GameObject[] enemyCloud;
    public GameObject touchArea;
    public GameObject startCloudSprite, cloudface;
    public Sprite cloudsprite;
    public GameObject tornadoSpawner;
    public Transform startPos;
    public tracker track;
    private string url;
    private WWW www;

    /// <summary>
    /// Runs before other scripts' Start, so the state that followAI and enemyCloudBehavior read is
    /// ready on their first frame.
    /// </summary>
    void Awake()
    {
        levelNum = 0;
        aud = FindObjectOfType<AudioManager>();
        bg = FindObjectOfType<ScrollingBg>();
        platform = FindObjectOfType<platformGenerator>();
        cam = FindObjectOfType<followAI>();
        score = FindObjectOfType<scoreBehavior>();
        // PlayerPrefs.GetInt returns 0 when the key is missing, so hints are off on a first run.
        hint = PlayerPrefs.GetInt("Hints");
        countDownDone = false;
        countDown = 3;
        player = FindObjectOfType<playerController>();

        Return.GetComponent<Button>();
        Return.onClick.AddListener(returnBtn);

        Restart.GetComponent<Button>();
        Restart.onClick.AddListener(restartBtn);

        titlemenu.GetComponent<Button>();
        titlemenu.onClick.AddListener(titleMenuBtn);

        Settings.GetComponent<Button>();
        Settings.onClick.AddListener(settingsBtn);

        SettingsReturn.GetComponent<Button>();
        SettingsReturn.onClick.AddListener(settingsReturnBtn);

        // Time.timeScale persists across scene loads, so a run restarted from a paused state needs
        // it set back to 1 here.
        Time.timeScale = 1f;
        watchAd = false;

        if (hint == 1)
        {
            hintToggle.isOn = true;
        }
        else if (hint == 0)
        {
            hintToggle.isOn = false;
        }

        url = "http://google.com";
        www = new WWW(url);
        // The ad service is initialised only when the request reports no error; otherwise the
        // StartingCoins preference is set to 0.
        if (www.error == null)
        {
            Advertisement.Initialize("YOUR_GAME_ID");
        }
        else
        {
            PlayerPrefs.SetInt("StartingCoins", 0);
        }

    }

    void Update()
    {
        // Moves the start cloud toward startPos at 5 units per second.
        startCloudSprite.transform.position = Vector3.MoveTowards(startCloudSprite.transform.position, startPos.position, 5 * Time.deltaTime);
        if (countDownDone == false)
        {
            if (countDown > 0)
            {
                countDown -= Time.deltaTime;
            }

            // With hints on, the jump tip shows as soon as the countdown drops below 3, on its
            // first frame; without hints, "Tap to Start" shows after about 2 seconds.
            if (countDown < 3 && hint == 1)
            {
                notification.gameObject.SetActive(true);
                notification.text = "Tap Screen to Jump!\nHold Screen to Jump Higher!";
            }
            if (hint == 0 && countDown < 1)
            {
                notification.gameObject.SetActive(true);
                notification.text = "Tap to Start";
            }

            //if the start cloud has arrived and the screen is tapped, allow to move
            if (startCloudSprite.transform.position.x >= startPos.position.x && Input.GetKey(KeyCode.Mouse0))
            {
               
                // Unparenting frees the player from whatever object carried it during the intro; z
                // -2 keeps it in front of clouds spawned at z -1.
                player.transform.parent = null;
                player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -2);
                cloudface.GetComponent<SpriteRenderer>().sprite = cloudsprite;
                followCam = true;
                countDownDone = true;
                notification.gameObject.SetActive(false);
            }
        }

        if (done == false)
        {
            // Level setup waits until the player is riding and the platform's start cloud has been
            // switched off.
            if (rideCloud == true && platform.startCloud.activeInHierarchy == false)
            {
                // Clouds are spawned as children of the camera so they scroll with it; levelNum 9
                // and above falls to default and spawns nothing here.
                switch (levelNum)
                {
                    default:
                        break;
                    case 0:
                        track.gameObject.SetActive(false);
                        gameOverHint.text = "100 Coins = 1 Life.\nBe sure to collect magnet and warp powerups.";
                        done = true;
                        break;
                    case 1:
                        gameOverHint.text = "Dodge the clouds by following their pattern.";
                        Instantiate(enemyCloud[4], horCloudPos.position, transform.rotation, cam.transform);
                        done = true;
                        break;
                    case 2:
                        gameOverHint.text = "Rain slows down the player for 3 seconds.";
                        Instantiate(enemyCloud[4], horCloudPos.position, transform.rotation, cam.transform);
                        Instantiate(enemyCloud[0], vertCloudPos.position, transform.rotation, cam.transform);
                        done = true;
                        break;
                    case 3:
                        gameOverHint.text = "Should have collected more coins...";
                        Instantiate(enemyCloud[5], horCloudPos.position, transform.rotation, cam.transform);
                        Instantiate(enemyCloud[0], vertCloudPos.position, transform.rotation, cam.transform);
                        done = true;
                        break;
                    case 4:
                        gameOverHint.text = "Should have collected more coins...";
                        bg.done = false;
                        // The integer overload of Random.Range excludes its upper bound, so this
                        // picks enemyCloud[4] or [5].
                        Instantiate(enemyCloud[Random.Range(4, 6)], horCloudPos.position, transform.rotation, cam.transform);
                        Instantiate(enemyCloud[0], vertCloudPos.position, transform.rotation, cam.transform);
                        Instantiate(enemyCloud[2], diagCloudPos.position, transform.rotation, cam.transform);
                        done = true;
                        break;
                    case 5:
                        gameOverHint.text = "As the sky becomes darker, so does the rain.";
                        bg.done = false;
                        Instantiate(enemyCloud[Random.Range(4, 6)], horCloudPos.position, transform.rotation, cam.transform);
                        Instantiate(enemyCloud[1], vertCloudPos.position, transform.rotation, cam.transform);
                        Instantiate(enemyCloud[2], diagCloudPos.position, transform.rotation, cam.transform);
                        done = true;
                        break;
                    case 6:
                        gameOverHint.text = "Tornadoes suck the player in.";
                        tornadoSpawner.SetActive(true);
                        bg.done = false;
                        Instantiate(enemyCloud[5], horCloudPos.position, transform.rotation, cam.transform);
                        Instantiate(enemyCloud[1], vertCloudPos.position, transform.rotation, cam.transform);
                        Instantiate(enemyCloud[2], diagCloudPos.position, transform.rotation, cam.transform);
                        done = true;
                        break;
                    case 7:
                        gameOverHint.text = "Lightning bought wind along for the ride!";
                        bg.done = false;
                        track.gameObject.SetActive(true);
                        // The flags are changed on the prefab, the instance copies them when
                        // Instantiate runs, and the prefab is restored afterwards so that later
                        // spawns of enemyCloud[4] are plain horizontal clouds again.
                        enemyCloud[4].GetComponent<enemyCloudBehavior>().hor = false;
                        enemyCloud[4].GetComponent<enemyCloudBehavior>().trackHor = true;
                        Instantiate(enemyCloud[4], horCloudPos.position, transform.rotation, cam.transform);
                        enemyCloud[4].GetComponent<enemyCloudBehavior>().trackHor = false;
                        enemyCloud[4].GetComponent<enemyCloudBehavior>().hor = true;
                        Instantiate(enemyCloud[5], horCloudPos.position, transform.rotation, cam.transform);
                        Instantiate(enemyCloud[1], vertCloudPos.position, transform.rotation, cam.transform);
                        Instantiate(enemyCloud[2], diagCloudPos.position, transform.rotation, cam.transform);
                        done = true;
                        break;
                    case 8:
                        gameOverHint.text = "Be wary of the meteor!";
                        bg.done = false;
                        enemyCloud[4].GetComponent<enemyCloudBehavior>().hor = false;
                        enemyCloud[4].GetComponent<enemyCloudBehavior>().trackHor = true;
                        Instantiate(enemyCloud[4], horCloudPos.position, transform.rotation, cam.transform);
                        enemyCloud[4].GetComponent<enemyCloudBehavior>().trackHor = false;
                        enemyCloud[4].GetComponent<enemyCloudBehavior>().hor = true;
                        Instantiate(enemyCloud[5], horCloudPos.position, transform.rotation, cam.transform);
                        Instantiate(enemyCloud[1], vertCloudPos.position, transform.rotation, cam.transform);
                        Instantiate(enemyCloud[2], diagCloudPos.position, transform.rotation, cam.transform);
                        Instantiate(enemyCloud[3], vertCloudPos.position, transform.rotation, cam.transform);
                        

                        done = true;
                        break;
                }
            }
        }



        if (rideCloud == false)
        {
            if(touchArea.activeInHierarchy == true)
            {
                touchArea.SetActive(false);
            }
        }



        if (death == false)
        {

            if(countDownDone == true)
            {
                // Example: if level[levelNum] were 1500, the banner shows while the player's x is
                // between 500 and 515, just after the stage starts at level - 1000.
                if (player.transform.position.x > level[levelNum] - 1000 && player.transform.position.x < level[levelNum] - 985)
                {
                    levelNotification.gameObject.SetActive(true);
                    levelNotification.text = "Level " + (levelNum + 1);
                }
                else
                {
                    if(levelNotification.gameObject.activeInHierarchy == true)
                    {
                        levelNotification.gameObject.SetActive(false);
                    }
                }
            }


            if (levelNum == 9)
            {
                bg.done = false;
                gameOverHint.text = "Seems like this goes on forever...";
                // On the last level the player speeds up by 0.0001 per frame until speed reaches
                // 0.4.
                if (player.speed < 0.4f)
                {
                    player.speed = player.speed + 0.0001f;
                }
            }
                if (hint == 1 )
                {
                if(player.transform.position.x > 500)
                {
                    if(player.transform.position.x < 530)
                    {
                        cloudNotification.gameObject.SetActive(true);
                        cloudNotification.text = "Ride the Cloud!";
                    }
                }
                // Between 530 and 550 the same label is reused with new text; at exactly 530
                // neither branch runs, so the text is left as it was.
                if (player.transform.position.x > 530)
                {
                    if (player.transform.position.x < 550)
                    {
                        cloudNotification.text = "Use the Joystick to Move and Dodge!";
                    }
                }

                    if(player.transform.position.x > 550 || player.transform.position.x < 500)
                    {
                        cloudNotification.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if(cloudNotification.gameObject.activeInHierarchy == true)
                    {
                        cloudNotification.gameObject.SetActive(false);
                    }
                   
                }
   
        }
        else
        {
            if (cloudNotification.gameObject.activeInHierarchy == true)
            {
                cloudNotification.gameObject.SetActive(false);
            }
        }


 
       if(countDownDone == true)
       {
            if (death == false)
            {
                if (rideCloud == true)
                {
                    // The parallax background stops while the player rides the cloud and scrolls
                    // at 0.5 otherwise.
                    bg.parallaxSpeed = 0;
                }
                else if (rideCloud == false)
                {
                    bg.parallaxSpeed = 0.5f;
                }

                // The Escape key is ignored while settings or game-over are open; because this
                // check runs before the settings close further down, one Escape press cannot both
                // close settings and pause.
                if (Input.GetKeyDown(KeyCode.Escape) && !settingsMenu.activeInHierarchy && !GameoverMenu.activeInHierarchy)
                {
                    if (pause == false)
                    {
                        Time.timeScale = 0f;
                        pause = true;
                        AudioSource.PlayClipAtPoint(pauseSound, transform.position, aud.soundEffVolume);
                        pauseMenu.SetActive(true);
                    }
                    else if (pause == true)
                    {
                        Time.timeScale = 1f;
                        pause = false;
                        AudioSource.PlayClipAtPoint(pauseSound, transform.position, aud.soundEffVolume);
                        pauseMenu.SetActive(false);
                    }
                }

                // Within 25 units of the level's end the player's countdown is zeroed.
                if (cam.transform.position.x > level[levelNum] - 25)
                {
                    player.countdown = 0;
                
                }


            }
            else if (death == true)
            {
                // A death with at least 100 coins, while not on the cloud, restarts the stage: the
                // three background images are placed 32 units apart, ending at level - 1000, and
                // clearStage takes the coins.
                if (score.coincount >= 100 && rideCloud == false)
                {
                    bg.bgimages[0].transform.position = new Vector3(level[levelNum] - 1064, 0, -10);
                    bg.bgimages[1].transform.position = new Vector3(level[levelNum] - 1032, 0, -10);
                    bg.bgimages[2].transform.position = new Vector3(level[levelNum] - 1000, 0, -10);
                    StartCoroutine(clearStage());
                    score.newDistanceText.gameObject.SetActive(false);
                    death = false;
                }
                else
                {
                    // Freezing timeScale stops the game, but this block keeps running each frame
                    // while death is set.
                    Time.timeScale = 0f;
                    pause = true;
                    //if early game, display a certain hint for that stage or a general hint.

                    if (cam.transform.position.x < 530)
                    {
                        gameOverHint.text = "You can jump higher by holding the screen.";
                    }

                    GameoverMenu.SetActive(true);
                    // The ad menu appears only when the ad service was reachable, the player has
                    // not dismissed it, and the game is before level 9.
                    if(www.error == null)
                    {
                        if (exitAdMenu == false)
                        {
                            if (levelNum < 9)
                            {
                                Admenu.SetActive(true);
                            }

                        }
                    }
                    // The best distance shows rounded to whole metres, read from the hiDistance
                    // preference.
                    bestdis.text = Mathf.Round(PlayerPrefs.GetFloat("hiDistance")) + "m";
                }

            }
        }


        // Escape with settings open only closes settings.
        if (Input.GetKeyDown(KeyCode.Escape) && settingsMenu.activeInHierarchy)
       {
            settingsMenu.SetActive(false);
       }
        
    }

    /// <summary>
    /// Button version of the Escape toggle; when settings or game-over is open it closes settings
    /// instead.
    /// </summary>
    public void pauseBtn()
    {
        if (!settingsMenu.activeInHierarchy && !GameoverMenu.activeInHierarchy)
        {
            if (pause == false)
            {
                Time.timeScale = 0f;
                pause = true;
                AudioSource.PlayClipAtPoint(pauseSound, transform.position, aud.soundEffVolume);
                pauseMenu.SetActive(true);
            }
            else if (pause == true)
            {
                Time.timeScale = 1f;
                pause = false;
                AudioSource.PlayClipAtPoint(pauseSound, transform.position, aud.soundEffVolume);
                pauseMenu.SetActive(false);
            }
        }
        else
        {
            settingsMenu.SetActive(false);
        }
    }

    void returnBtn()
    {
        Time.timeScale = 1f;
        pause = false;
        pauseMenu.SetActive(false);
        AudioSource.PlayClipAtPoint(pauseSound, transform.position, aud.soundEffVolume);
    }

    /// <summary>
    /// Resets timeScale because the game-over screen leaves it at 0 and the value carries over to
    /// the reloaded scene.
    /// </summary>
    public void restartBtn()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(1);
    }

    public void titleMenuBtn()
    {
        Time.timeScale = 1f;
        // Destroys the object holding aud.music before going back to scene 0.
        Destroy(aud.music.gameObject);
        SceneManager.LoadScene(0);
    }

    public void settingsBtn()
    {
        settingsMenu.SetActive(true);
    }

    void settingsReturnBtn()
    {
        settingsMenu.SetActive(false);
    }

    /// <summary>
    /// Saves the toggle to the Hints preference, which Awake reads on the next scene load.
    /// </summary>
    public void hints()
    {
        if (hintToggle.isOn == false)
        {
            hint = 0;
            PlayerPrefs.SetInt("Hints", 0);
        }
        else if (hintToggle.isOn == true)
        {
            hint = 1;
            PlayerPrefs.SetInt("Hints", 1);
        }
    }



    /// <summary>
    /// Works only when the ad callback has reported a finished video. It puts the player and
    /// platform back at the stage start, turns the cloud ride off and clears done so the level's
    /// clouds spawn again. The revive button is disabled afterwards either way, so each shown ad
    /// allows one attempt.
    /// </summary>
    public void revivePlayer()
    {
        if (watchAd == true)
        {
            pause = false;
            Admenu.SetActive(false);
            GameoverMenu.SetActive(false);
            bg.bgimages[0].transform.position = new Vector3(level[levelNum] - 1064, 0, bg.bgimages[0].transform.position.z);
            bg.bgimages[1].transform.position = new Vector3(level[levelNum] - 1032, 0, bg.bgimages[1].transform.position.z);
            bg.bgimages[2].transform.position = new Vector3(level[levelNum] - 1000, 0, bg.bgimages[2].transform.position.z);
            Time.timeScale = 1f;
            rideCloud = false;
            done = false;
            platform.rideDone = true;
            platform.gameObject.transform.position = new Vector3(level[levelNum] - 980, 0, -1);
            player.gameObject.transform.position = new Vector3(level[levelNum] - 998, 1, -2);
            player.gameObject.SetActive(true);
            player.hit = false;
            followCam = true;
            platform.startCloud.SetActive(true);
            score.newDistanceText.gameObject.SetActive(false);
            death = false;
            watchAd = false;
        }

        reviveBtn.interactable = false;
    }

    public void watchedAd()
    {
        // The result callback sets watchAd to true only for ShowResult.Finished; a skipped or
        // failed ad leaves revivePlayer doing nothing.
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = result => watchAd = result == ShowResult.Finished });
        platform.gameObject.transform.position = new Vector3(level[levelNum] - 1000, 0, -1);
        platform.gameObject.transform.position = new Vector3(level[levelNum] + 1000, 0, -1);
        // The button is enabled at once, before the ad reports a result, so a press comes to
        // nothing until the callback has set watchAd.
        reviveBtn.interactable = true;
    }

    public void exitAd()
    {
        // exitAdMenu stays true for the rest of the scene, so the ad menu does not come back after
        // later deaths.
        exitAdMenu = true;
        Admenu.SetActive(false);
    }

    /// <summary>
    /// Runs over several frames. It puts the player back at the stage start, moves the platform to
    /// level - 1000, then level + 1000, then level - 980 with short waits between, re-enables the
    /// start cloud and the player, then drops a fallenCoin and takes 100 coins.
    /// </summary>
    IEnumerator clearStage()
    {
        player.gameObject.transform.position = new Vector3(level[levelNum] - 998, 1, -2);
        yield return new WaitForSeconds(0.001f);
        platform.gameObject.transform.position = new Vector3(level[levelNum] - 1000, 0, -1);
        yield return new WaitForSeconds(0.001f);
        platform.gameObject.transform.position = new Vector3(level[levelNum] + 1000, 0, -1);
        yield return new WaitForSeconds(0.001f);
        platform.gameObject.transform.position = new Vector3(level[levelNum] - 980, 0, -1);
        yield return new WaitForSeconds(0.1f);
        platform.startCloud.SetActive(true);
        player.gameObject.SetActive(true);
        platform.rideDone = true;
        yield return new WaitForSeconds(0.001f);

        Instantiate(player.fallenCoin, new Vector3(player.transform.position.x - 1.0f, player.transform.position.y + 1.0f, -2),
                transform.rotation);
        // The coins are removed only after the waits, so the count still reads the old value for a
        // few frames.
        score.coincount =  score.coincount - 100;
    }

}
