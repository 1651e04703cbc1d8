// Drives the example's scenes as a player reaches them: a fresh start, the title, then the game.
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// These helpers share static engine, prefs and scene state, so the assembly runs its tests one at
/// a time.
/// </summary>
static class Play
{
    public static void Title()
    {
        // Every shared store is reset before scene 0 loads, so no test sees another's state.
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        // A fixed seed makes the platform layout repeat, which the position checks rely on.
        Random.InitState(3);
        AudioSource.played.Clear();
        Advertisement.shown.Clear();
        Advertisement.result = ShowResult.Finished;
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Step();
    }

    public static gameMaster Game(bool hints = false)
    {
        Title();
        // Set before play, so the game scene reads it when it loads.
        if (hints) PlayerPrefs.SetInt("Hints", 1);
        Do("play");
        return Find<gameMaster>();
    }

    /// <summary>The game, started: the start cloud has arrived and the screen is tapped.</summary>
    public static gameMaster Run(bool hints = false)
    {
        gameMaster gm = Game(hints);
        Tap();
        return gm;
    }

    /// <summary>Waits for the start cloud, then taps the screen.</summary>
    public static void Tap()
    {
        // 180 frames let the start cloud arrive before the tap.
        Engine.Step(180);
        Do("hold");
        Do("release");
    }

    /// <summary>A run whose first level ends at the given distance, stepped until the player rides the cloud.</summary>
    public static gameMaster Ride(float levelEnd = 545, int coins = 0)
    {
        return Board(Run(), levelEnd, coins);
    }

    public static gameMaster Board(gameMaster gm, float levelEnd = 545, int coins = 0)
    {
        // Set before boarding, so the cloud is reached at this distance.
        gm.level[0] = levelEnd;
        Find<scoreBehavior>().coincount = coins;
        Jumping(gm, () => gm.rideCloud && gm.player.transform.parent == Find<cloudMobileBehavior>().transform, 6000);
        return gm;
    }

    /// <summary>Like Until, playing as a player would: the screen is held at a platform's end or a step's side
    /// until the jump will carry the player onto the next one.</summary>
    public static void Jumping(gameMaster gm, System.Func<bool> done, int frames)
    {
        bool held = false;
        float nextLeft = 0, nextTop = 0;
        for (int i = 0; i < frames && !done(); i++)
        {
            Vector3 p = gm.player.transform.position;
            var ground = Scenes.Ground();
            // The platform stood on: within 0.5 past either edge, with the player's centre 0.5
            // above its top, give or take 0.05.
            int on = System.Array.FindIndex(ground, g => g.left - 0.5f < p.x && p.x < g.right + 0.5f && System.Math.Abs(g.top - p.y + 0.5f) < 0.05f);
            // The target is the first ground wholly past this one, or a higher step starting less
            // than 0.6 ahead.
            int next = on < 0 ? -1 : System.Array.FindIndex(ground, g => g.left > ground[on].right || (g.top > ground[on].top && g.left > p.x && g.left < p.x + 0.6f));
            Rigidbody2D rb = gm.player.GetComponent<Rigidbody2D>();
            // t = (v + sqrt(d)) / g is the time to fall to nextTop. With v 5, g 10 and no height
            // to lose, t is 1, and at 0.15 a frame times 60 the player covers 9.
            float v = rb.velocity.y, gravity = -Physics2D.gravity.y * rb.gravityScale, d = v * v + 2 * gravity * (p.y - 0.5f - nextTop);
            if (!held && next >= 0 && (ground[on].right - p.x < 0.5f || ground[next].left < p.x + 0.6f))
            {
                (nextLeft, nextTop, held) = (ground[next].left, ground[next].top, true);
                Do("hold");
            }
            // let go once, coming down from there, the player will land well onto the next platform
            else if (held && v > 0 && d > 0.1f && p.x + gm.player.speed * 60 * (v + System.MathF.Sqrt(d)) / gravity >= nextLeft + 1)
            {
                held = false;
                Do("release");
            }
            else Engine.Step();
        }
        // Released so a hold never carries into a test's next step.
        if (held) Do("release");
        Assert.True(done(), "not reached in " + frames + " frames");
    }

    public static void Until(System.Func<bool> done, int frames)
    {
        for (int i = 0; i < frames && !done(); i++) Engine.Step();
        Assert.True(done(), "not reached in " + frames + " frames");
    }

    /// <summary>
    /// Any non-null result from Program.Do fails the test.
    /// </summary>
    public static void Do(string command) => Assert.Null(Program.Do(command));
    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    public static GameObject Obj(string name) => GameObject.Find(name);
    public static string[] Sounds() => AudioSource.played.Select(p => p.clip).ToArray();
}
