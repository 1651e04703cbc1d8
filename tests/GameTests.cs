using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

// A run in Endless Mode, from the start cloud to the levels after the ninth.
public class GameTests
{
    /// <summary>
    /// A point offset from the player's current position; hazards and pickups are spawned here so
    /// the player meets them within a frame or two.
    /// </summary>
    static Vector3 At(gameMaster gm, float dx, float dy) => gm.player.transform.position + new Vector3(dx, dy, 0);
    /// <summary>Runs on without jumping: the player falls into the dead zone at the next gap.</summary>
    static void Fall(gameMaster gm) => Until(() => !gm.player.gameObject.activeSelf, 900);
    /// <summary>The level ends as platformGenerator leaves them: ten entries, 1000 apart.</summary>
    static List<float> TenLevels() => Enumerable.Range(1, 10).Select(i => i * 1000f).ToList();

    [Fact]
    public void StartCloudCarriesThePlayerInAndATapStartsTheRun()
    {
        gameMaster gm = Game(hints: true);
        Engine.Step(30);
        Assert.Equal("Tap Screen to Jump!\nHold Screen to Jump Higher!", gm.notification.text);
        Do("hold");
        Assert.False(gm.countDownDone);
        Do("release");
        Tap();
        Assert.True(gm.countDownDone && gm.followCam && !gm.notification.gameObject.activeSelf);
        Assert.True(gm.player.transform.parent == null);
        // Once the follow camera takes over, it sits 10 ahead of the player in x.
        Assert.Equal(gm.player.transform.position.x + 10, Camera.main.transform.position.x, 3);

        // Without hints the notification stays hidden for the first 100 frames and reads "Tap to
        // Start" by frame 130.
        gm = Game();
        Engine.Step(100);
        Assert.False(gm.notification.gameObject.activeSelf);
        Engine.Step(30);
        Assert.Equal("Tap to Start", gm.notification.text);
    }

    [Fact]
    public void PlayerRunsAndAHeldJumpLiftsItHigherUpToJumpTime()
    {
        var player = Run().player;
        var anim = player.GetComponent<Animator>();
        Engine.Step(30);
        Assert.True(player.grounded && anim.GetBool("isRunning"));
        float x = player.transform.position.x;
        Engine.Step(10);
        // Ten frames cover 1.5 in x, so the run starts at 0.15 per frame.
        Assert.Equal(x + 1.5f, player.transform.position.x, 3);

        // a platform 0.8 higher just ahead: the player stops at its side until a held jump takes it up
        var step = Find<platformGenerator>().theObjPools[2].GetPooledObject();
        // Placed 6 ahead of the player and 0.2 below its centre, so the player reaches the step's
        // side within 20 frames.
        step.transform.position = player.transform.position + new Vector3(6, -0.2f, 0);
        step.SetActive(true);
        Engine.Step(20);
        x = player.transform.position.x;
        Engine.Step(10);
        // Blocked at the side: no x progress over ten frames while still grounded.
        Assert.True(player.transform.position.x == x && x < step.transform.position.x - 4 && player.grounded);
        Do("hold");
        Engine.Step(12);
        Do("release");
        Engine.Step(40);
        // Landed on top, with the player's centre 1 above the step's position.
        Assert.Equal(step.transform.position.y + 1, player.transform.position.y, 3);
        Assert.True(player.transform.position.x > x + 2);

        // each jump from the same place on the start platform
        float Jump(int frames)
        {
            player = Run().player;
            Engine.Step(30);
            float ground = player.transform.position.y, top = ground;
            Do("hold");
            for (int i = 0; i < 120; i++)
            {
                // The release is sent in place of a step on frame `frames`. The i > frames guard
                // keeps the loop from ending at once while the player is still grounded early in
                // the hold.
                if (i == frames) Do("release"); else Engine.Step();
                top = System.Math.Max(top, player.transform.position.y);
                if (i > frames && player.grounded) break;
            }
            Assert.True(player.grounded && player.m_run && !player.m_jump);
            return top - ground;
        }
        float low = Jump(4), high = Jump(12), longest = Jump(40);
        // Each longer hold must rise more than 0.5 higher.
        Assert.True(low > 0.1f && high > low + 0.5f && longest > high + 0.5f);
        // A 40-frame hold rises within 0.3 of a 30-frame one, so the lift is capped at or before
        // 30 frames held.
        Assert.InRange(longest - Jump(30), -0.3f, 0.3f);
        Assert.Contains("jump", Sounds());
    }

    [Fact]
    public void PlatformsKeepComingWithinTheirBoundsAndGoBackToThePool()
    {
        gameMaster gm = Run();
        Jumping(gm, () => gm.player.transform.position.x > 130, 900);
        var platforms = Engine.Objects.Where(o => o.name.StartsWith("Platform") && o.name.EndsWith("(Clone)")).ToList();
        var shown = platforms.Where(o => o.activeSelf).OrderBy(o => o.transform.position.x).ToList();
        float destruction = Obj("PlatformDestructionPoint").transform.position.x;
        // Platforms are laid more than 20 ahead of the player.
        Assert.True(shown.Last().transform.position.x > gm.player.transform.position.x + 20);
        // Some clones sit inactive and there are fewer than 20, so the generator reuses pooled
        // platforms rather than instantiating more.
        Assert.Contains(platforms, o => !o.activeSelf);
        Assert.True(platforms.Count < 20);
        for (int i = 0; i < shown.Count; i++)
        {
            var box = shown[i].GetComponent<BoxCollider2D>();
            Assert.Contains(box.size.x, new[] { 4f, 6f, 8f });
            Assert.InRange(shown[i].transform.position.y, -4f, -1f);
            // Shown platforms never lie more than 4 behind the destruction point.
            Assert.True(shown[i].transform.position.x > destruction - 4);
            if (i == 0) continue;
            var prev = shown[i - 1].transform.position;
            // Edge-to-edge gap, taking each position as the box's centre: centres 10 and 18 with
            // widths 4 and 6 give 18 - 3 - 10 - 2 = 3.
            float gap = shown[i].transform.position.x - box.size.x / 2 - prev.x - shown[i - 1].GetComponent<BoxCollider2D>().size.x / 2;
            // Gaps of 1.2 to 3.2 and height changes of at most 0.8, each with 0.01 slack for float
            // error.
            Assert.InRange(gap, 1.19f, 3.21f);
            Assert.InRange(shown[i].transform.position.y - prev.y, -0.81f, 0.81f);
        }
        Assert.Contains(Engine.Objects, o => o.name.StartsWith("Coin") && o.activeInHierarchy);
    }

    [Fact]
    public void CoinsCountAndANewBestDistanceIsSavedAndShown()
    {
        gameMaster gm = Run();
        var score = Find<scoreBehavior>();
        Engine.Step(5);
        // Zeroed so the gold coin shows alone: one coin adds 5.
        score.coincount = 0;
        // Half a unit ahead, so the running player takes it within two frames.
        Find<CoinGenerator>().SpawnGoldCoinBetweenPlatforms(At(gm, 0.5f, 0));
        Engine.Step(2);
        Assert.Equal((5, "5"), (score.coincount, score.coinCountText.text));
        Assert.Equal(Mathf.Round(gm.player.transform.position.x) + "m", score.distanceText.text);

        Fall(gm);
        Engine.Step(3);
        float distance = gm.player.transform.position.x;
        // The saved best is the exact x, while both texts show it rounded.
        Assert.Equal(distance, PlayerPrefs.GetFloat("hiDistance"));
        Assert.True(score.newDistanceText.gameObject.activeInHierarchy);
        Assert.Equal(Mathf.Round(distance) + "m", gm.bestdis.text);
        Assert.Contains("congrat", Sounds());
    }

    [Fact]
    public void CloudRideEndsAtTheLevelWhereItDocksAndTheRunGoesOnFaster()
    {
        gameMaster gm = Run(hints: true);
        // Enough coins that every fall on the way is paid for instead of ending the run.
        Find<scoreBehavior>().coincount = 100000;
        Jumping(gm, () => gm.player.transform.position.x > 505, 4000);
        Assert.Equal("Ride the Cloud!", gm.cloudNotification.text);
        var cloud = Find<cloudMobileBehavior>();
        Jumping(gm, () => gm.player.transform.parent == cloud.transform, 1000);
        Engine.Step(2);
        Assert.True(cloud.jsMovement.gameObject.activeInHierarchy && !gm.followCam);
        float y = cloud.transform.position.y;
        Do("stick 0 1");
        Engine.Step(9);
        Do("stick 0 0");
        // Held up, the cloud rises 2.5 over this span but never above 6.
        Assert.Equal(System.Math.Min(y + 2.5f, 6), cloud.transform.position.y, 3);

        Until(() => cloud.dock, 4000);
        Until(() => gm.levelNum == 1, 300);
        Engine.Step(60);
        Assert.True(gm.levelNotification.gameObject.activeSelf && gm.levelNotification.text == "Level 2");
        // Level 2 runs at 0.16 per frame, up from 0.15.
        Assert.Equal(0.16f, gm.player.speed, 4);
        Assert.True(gm.player.grounded && !gm.rideCloud && !gm.death);
        Assert.Equal(4000, gm.level.Last());
    }

    [Fact]
    public void TiltOrJoystickMovesTheCloudInsideTheScreen()
    {
        Title();
        // The setting flips from Touch to Tilt before the game loads.
        Do("click CloudInput");
        Do("play");
        Tap();
        Board(Find<gameMaster>());
        var cloud = Find<cloudMobileBehavior>().transform;
        float Moved(string command)
        {
            float before = cloud.position.y;
            Do(command);
            Engine.Step(10);
            return cloud.position.y - before;
        }
        // Under Tilt the stick is ignored: the earlier tilt keeps lifting the cloud though the
        // stick points down.
        Assert.InRange(Moved("tilt 0 0.8"), 2f, 2.21f);
        Assert.InRange(Moved("stick 0 -1"), 2f, 2.21f);
        PlayerPrefs.SetString("cloudinput", "Touch");
        // The setting is read while riding: switched to Touch, the stick still held down now
        // drives the cloud.
        Assert.InRange(Moved("tilt 0 0"), -2.51f, -2.2f);
        // A sideways stick barely moves the cloud in y.
        Assert.InRange(Moved("stick 2 0"), -0.26f, 0);
        Do("stick 0 -0.5");
        Engine.Step(60);
        // Held down for 60 frames, the cloud stops at -3.8, its floor.
        Assert.Equal(-3.8f, cloud.position.y, 3);
    }

    [Fact]
    public void EachLevelSendsItsEnemyCloudsAndTheyFire()
    {
        gameMaster gm = Ride();
        Until(() => Obj("Bird(Clone)") != null, 700);
        var bird = Obj("Bird(Clone)").transform;
        float x = bird.position.x;
        Engine.Step();
        // Birds fly left 0.1 per frame.
        Assert.Equal(x - 0.1f, bird.position.x, 3);
        // With birds off, only the level's own clouds are spawned. Clearing done makes the level
        // setup run again on the next frame.
        Obj("Bird Spawner").SetActive(false);
        gm.levelNum = 1;
        gm.done = false;
        Engine.Step();
        Assert.Equal("Dodge the clouds by following their pattern.", gm.gameOverHint.text);
        var lightning = Obj("LightningCloud(Clone)");
        // Lightning clouds move with the camera.
        Assert.Same(Camera.main.transform, lightning.transform.parent);
        Until(() => Obj("Lightning(Clone)") != null, 400);

        // Ten level ends, so level indexes up to 9 stay within the list.
        gm.level = TenLevels();
        gm.levelNum = 7;
        gm.done = false;
        Engine.Step();
        Assert.True(gm.track.gameObject.activeSelf);
        var clouds = Engine.Objects.Select(o => o.GetComponent<enemyCloudBehavior>()).Where(c => c != null && c.gameObject.activeSelf).ToList();
        // Flags are changed on the spawned copies only.
        Assert.Contains(clouds, c => c.trackHor && !c.hor);
        Assert.Contains(clouds, c => c.diag);
        Assert.Contains(clouds, c => c.gameObject.name == "DarkRainCloud(Clone)");
        Assert.True(gm.enemyCloud[4].GetComponent<enemyCloudBehavior>() is { hor: true, trackHor: false }); // the prefab as it was
        gm.track.transform.position = new Vector3(0, 5, 0);
        Engine.Step();
        // The track sinks 0.05 per frame.
        Assert.Equal(4.95f, gm.track.transform.position.y, 3);

        gm.levelNum = 6;
        gm.done = false;
        Engine.Step();
        Assert.True(gm.tornadoSpawner.activeSelf);
    }

    [Fact]
    public void HazardsCostCoinsAndInvincibilityOrKnockThePlayerOffAndRainSlows()
    {
        // With 150 coins, the first bird costs 100 and leaves 50 for the rest.
        gameMaster gm = Ride(coins: 150);
        GameObject bird = Obj("Bird Spawner").GetComponent<birdSpawner>().obj[0];
        Obj("Bird Spawner").SetActive(false);
        var score = Find<scoreBehavior>();
        int coins = score.coincount;
        // Spawned right on the player so the hit lands within two frames.
        Object.Instantiate(bird, At(gm, 0, 0), Quaternion.identity);
        Engine.Step(2);
        Assert.True(score.coincount == coins - 100 && gm.player.invince && !gm.player.hit);
        Assert.Contains("hit", Sounds());
        Object.Instantiate(bird, At(gm, 0, 0), Quaternion.identity);
        // A second bird during invincibility costs nothing. Invincibility outlasts 100 frames and
        // ends within 130.
        Engine.Step(100);
        Assert.True(score.coincount == coins - 100 && gm.player.invince);
        Engine.Step(30);
        Assert.False(gm.player.invince);

        Object.Instantiate(gm.enemyCloud[0].GetComponent<enemyCloudBehavior>().projectile, At(gm, 0, 0), Quaternion.identity);
        Engine.Step(2);
        // Rain slows the cloud from 0.25 to 0.2 for under 182 frames.
        Assert.True(gm.player.slow && gm.player.cloudSpeed == 0.2f);
        Engine.Step(180);
        Assert.True(!gm.player.slow && gm.player.cloudSpeed == 0.25f);

        Object.Instantiate(bird, At(gm, 0, 0), Quaternion.identity);
        Engine.Step(2);
        // With 50 coins left this bird knocks the player off, and no cloud remains.
        Assert.True(gm.player.hit && !gm.rideCloud && gm.player.transform.parent == null);
        Assert.False(Find<cloudMobileBehavior>());
    }

    [Fact]
    public void MagnetDrawsCoinsFor15SecondsAndWarpMovesTheCloudToATap()
    {
        gameMaster gm = Ride();
        Obj("Bird Spawner").SetActive(false);
        var icon = Find<powerUp>().GetComponent<Image>();
        var score = Find<scoreBehavior>();
        Find<powerGenerator>().SpawnMagnetpowerUp(At(gm, 0, 0));
        Engine.Step(2);
        Assert.True(gm.player.magnetPup && gm.player.magnetobj.activeSelf);
        Assert.Equal("magnet", icon.sprite.name);
        // Other collectables are cleared so the count below reflects only the spawned coin.
        foreach (GameObject coin in Engine.Objects.Where(o => o.tag == "Collectable")) coin.SetActive(false);
        int coins = score.coincount;
        Find<CoinGenerator>().SpawnGoldCoinBetweenPlatforms(At(gm, 3, 0));
        // The magnet pulls in a coin placed 3 ahead within 20 frames.
        Engine.Step(20);
        Assert.Equal(coins + 5, score.coincount);
        // Fifteen seconds at 60 frames a second.
        Engine.Step(15 * 60);
        Assert.True(!gm.player.magnetPup && !gm.player.magnetobj.activeSelf);
        Assert.Equal("none", icon.sprite.name);

        Find<powerGenerator>().SpawnSpeedpowerUp(At(gm, 0, 0));
        Engine.Step(60);
        Assert.Equal("warp", icon.sprite.name);
        Assert.True(gm.player.warpobj.activeSelf && gm.touchArea.activeSelf);
        var cam = Camera.main.transform.position;
        // The tap moves the cloud to 12 to 12.5 right of the camera and about 6 above it.
        Do("touch 1620 810");
        Engine.Step(15);
        Assert.InRange(Find<cloudMobileBehavior>().transform.position.x - cam.x, 12, 12.5f);
        Assert.Equal(cam.y + 6, Find<cloudMobileBehavior>().transform.position.y, 1);
        Assert.Contains("warp", Sounds());
    }

    [Fact]
    public void FallingCosts100CoinsOrEndsTheGameAndAnAdRevivesUpAStep()
    {
        gameMaster gm = Run();
        var score = Find<scoreBehavior>();
        var player = gm.player.transform;
        Jumping(gm, () => player.position.x > 100, 900);
        Until(() => player.position.y < -5, 200); // no jump: down the next gap
        // Set after the fall, so the fall's 100-coin cost brings it to 50.
        score.coincount = 150;
        Until(() => score.coincount == 50, 60);
        Assert.False(gm.death);
        // The player is put back 997.5 to 998 short of the first level's end.
        Assert.InRange(player.position.x, gm.level[0] - 998, gm.level[0] - 997.5f);

        // the stage starts again; no jump at its first gap: game over
        Until(() => gm.death, 300);
        Engine.Step(3);
        Assert.True(gm.GameoverMenu.activeSelf && gm.Admenu.activeSelf && Time.timeScale == 0);
        Assert.Equal("You can jump higher by holding the screen.", gm.gameOverHint.text);
        // Revive does nothing before a finished ad.
        Do("click Revive");
        Assert.True(gm.death);
        Advertisement.result = ShowResult.Skipped; // a skipped video earns no revive
        Do("click WatchAd");
        Do("click Revive");
        Assert.True(gm.death && gm.GameoverMenu.activeSelf);
        Advertisement.result = ShowResult.Finished;
        Do("click WatchAd");
        Do("click Revive");
        // Both videos, skipped and finished, are shown as rewardedVideo.
        Assert.Equal(new[] { "rewardedVideo", "rewardedVideo" }, Advertisement.shown);
        Assert.True(!gm.death && !gm.GameoverMenu.activeSelf && gm.player.gameObject.activeSelf && Time.timeScale == 1);

        // the first platform after a revive is 2 higher: a held jump at the start platform's end lands on it
        var step = Scenes.Ground().First(g => g.left > 20);
        // Ground index 0 is the start platform; the step is the first ground starting past x 20.
        Assert.Equal(2, step.top - Scenes.Ground()[0].top, 3);
        // Landed on the step, with the player's centre 0.5 above its top.
        Jumping(gm, () => player.position.x > step.left && System.Math.Abs(player.position.y - 0.5f - step.top) < 0.01f, 200);
        Jumping(gm, () => player.position.x > 100, 900);
    }

    [Fact]
    public void NoAdMenuOfflineOrAtLevelTenAndNoCoinReviveOnTheCloud()
    {
        gameMaster gm = Run();
        // Offline, no ad menu is offered.
        Do("offline");
        Fall(gm);
        Engine.Step(3);
        Assert.True(gm.GameoverMenu.activeSelf && !gm.Admenu.activeSelf);

        gm = Run();
        gm.level = TenLevels();
        // Index 9 is the tenth level, where no ad menu is offered.
        gm.levelNum = 9;
        Fall(gm);
        Engine.Step(3);
        Assert.True(gm.GameoverMenu.activeSelf && !gm.Admenu.activeSelf, gm.death + " " + gm.GameoverMenu.activeSelf + gm.Admenu.activeSelf + Engine.errors);

        gm = Ride(coins: 150);
        int coins = Find<scoreBehavior>().coincount;
        // Sets y to -11 whatever the current y: from y 3 the offset is -14.
        gm.player.transform.position = At(gm, 0, -11 - gm.player.transform.position.y);
        Engine.Step(3);
        // A fall from the cloud ends the game without taking coins, even with 150 on hand.
        Assert.True(gm.GameoverMenu.activeSelf && Find<scoreBehavior>().coincount == coins);
    }

    [Fact]
    public void PauseMenusHintsRestartAndTitle()
    {
        gameMaster gm = Run();
        Do("key Escape");
        // Escape pauses with time scale 0; pressed again, it restores 1.
        Assert.True(gm.pause && Time.timeScale == 0 && gm.pauseMenu.activeSelf);
        Assert.Contains("pause", Sounds());
        Do("key Escape");
        Assert.True(!gm.pause && Time.timeScale == 1 && !gm.pauseMenu.activeSelf);
        Do("click PauseButton");
        Do("click Return");
        Assert.True(!gm.pause && Time.timeScale == 1 && !gm.pauseMenu.activeSelf);

        Do("click PauseButton");
        Do("click Settings");
        Do("toggle Hints");
        // The toggle sets the field and the saved pref together.
        Assert.Equal((1, 1), (gm.hint, PlayerPrefs.GetInt("Hints")));
        Do("key Escape");
        Assert.False(gm.settingsMenu.activeSelf);
        Do("click Settings");
        Do("click SettingsReturn");
        Assert.False(gm.settingsMenu.activeSelf);
        Do("click PauseButton");

        Fall(gm);
        Engine.Step(3);
        Do("click Restart");
        var again = Find<gameMaster>();
        // Restart reloads the scene: the old gameMaster is destroyed and compares equal to null,
        // and the new one waits for the start cloud again.
        Assert.True(again != gm && gm == null && !again.countDownDone && Time.timeScale == 1);
        // The hint setting survives the reload.
        Assert.True(again.hintToggle.isOn);

        Tap();
        Do("click PauseButton");
        Do("click TitleMenu");
        // Going to the title resets the time scale from the paused 0 to 1.
        Assert.Equal(("Title", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
    }

    [Fact]
    public void AfterLevelNineItGoesOnForeverAndSpeedCreepsUpTo04()
    {
        gameMaster gm = Run();
        gm.level = TenLevels();
        gm.level[9] = 100; // the tenth level's end within reach: the run goes on past it, on foot
        gm.levelNum = 9;
        int errors = Engine.errors;
        // The run passes the last level end without new errors, staying at index 9 on foot.
        Engine.Step(100);
        Assert.Equal("Seems like this goes on forever...", gm.gameOverHint.text);
        Assert.Equal(0.16f, gm.player.speed, 4);
        Jumping(gm, () => gm.player.transform.position.x > 130, 1500);
        Assert.True(gm.levelNum == 9 && !gm.rideCloud && gm.player.speed < 0.4f && Engine.errors == errors);
        // Just below the cap: 100 frames take it to 0.4 but not past, within 0.00011.
        gm.player.speed = 0.3995f;
        Engine.Step(100);
        Assert.InRange(gm.player.speed, 0.4f, 0.40011f);
    }

    [Fact]
    public void PoolReusesAFreeObjectAndGrowsWhenNoneIsFree()
    {
        Game();
        Engine.Step();
        var pool = Obj("Coin Pool 2").GetComponent<objectPooler>();
        var taken = new List<GameObject>();
        for (int i = 0; i < 5; i++)
        {
            taken.Add(pool.GetPooledObject());
            taken[i].SetActive(true);
        }
        // The pool holds at least five objects, each handed out once while active.
        Assert.Equal(5, taken.Distinct().Count());
        GameObject grown = pool.GetPooledObject();
        Assert.DoesNotContain(grown, taken);
        // An object counts as free only while inactive, so the grown one comes back until it is
        // activated.
        Assert.Same(grown, pool.GetPooledObject());
        taken[2].SetActive(false);
        grown.SetActive(true);
        // Once taken[2] is the only inactive object, it is the one returned.
        Assert.Same(taken[2], pool.GetPooledObject());
    }
}
