// Drives the example's scenes as a player reaches them: a fresh start, the title, then the game.
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static void Title()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Random.InitState(3);
        AudioSource.played.Clear();
        Advertisement.shown.Clear();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Step();
    }

    public static gameMaster Game(bool hints = false)
    {
        Title();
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
        gm.level[0] = levelEnd;
        Find<scoreBehavior>().coincount = coins;
        Until(() => gm.rideCloud && gm.player.transform.parent == Find<cloudMobileBehavior>().transform, 6000);
        return gm;
    }

    public static void Until(System.Func<bool> done, int frames)
    {
        for (int i = 0; i < frames && !done(); i++) Engine.Step();
        Assert.True(done(), "not reached in " + frames + " frames");
    }

    public static void Do(string command) => Assert.Null(Program.Do(command));
    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    public static GameObject Obj(string name) => GameObject.Find(name);
    public static string[] Sounds() => AudioSource.played.Select(p => p.clip).ToArray();
}
