/*
 * Each test starts from a fresh title, game or ride through Play, drives the scenes with
 * Program.Do commands (click, slide, key, frames) and then checks scene objects, PlayerPrefs or
 * the recorded sounds. Play.Title resets the engine, PlayerPrefs, random seed and the sound and ad
 * records first, and the assembly turns off parallel runs, so tests never see each other's state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

// The title's menus, the volumes and music, the sky, and the two helpers nothing calls.
public class TitleTests
{
    /// <summary>
    /// The object passed must carry an Image, whose colour is what the look checks compare.
    /// </summary>
    static Color ColorOf(GameObject go) => go.GetComponent<Image>().color;

    [Fact]
    public void CharacterCreationWrapsFacesAndSavesOrRestoresTheLook()
    {
        Title();
        Do("click Customize");
        var cc = Find<characterCreation>();
        // With fresh prefs the face starts at 1, so one step left wraps to the last face, 8, and
        // one step right wraps back to 1.
        Do("click FaceLeft");
        Assert.Equal("8", cc.faceNumbertext.text);
        Assert.Equal("face8", cc.faceImage.GetComponent<Image>().sprite.name);
        Do("click FaceRight");
        Assert.Equal("1", cc.faceNumbertext.text);
        // A second step right leaves face 2, which Save stores together with Swatch2's pure green.
        Do("click FaceRight");
        Do("click Swatch2");
        Assert.Equal(new Color(0, 1, 0), ColorOf(cc.pImage));
        Do("click Save");
        Assert.False(cc.gameObject.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("face"));
        Assert.Equal((0f, 1f, 0f), (PlayerPrefs.GetFloat("red"), PlayerPrefs.GetFloat("green"), PlayerPrefs.GetFloat("blue")));
        Assert.Equal(new Color(0, 1, 0), ColorOf(cc.colorlastSaved.gameObject));

        // Changes made after reopening are thrown away by Return, so the next opening still shows
        // face 2 and green.
        Do("click Customize");
        Do("click FaceRight");
        Do("click Swatch1");
        Do("click Return");
        Do("click Customize");
        Assert.Equal("2", cc.faceNumbertext.text);
        Assert.Equal(new Color(0, 1, 0), ColorOf(cc.pImage));
    }

    [Fact]
    public void HelpPagesWrapAndEveryWayBackEndsOnTheContents()
    {
        Title();
        Do("click Help");
        var help = Find<helpMenu>();
        Do("click HowBtn");
        // The how-to section has two pages: right from page 2 wraps to page 1, left from 1 wraps
        // to 2.
        Do("click HowRight");
        Assert.Equal("Page 2", help.HowToPage.text);
        Assert.True(help.Control.activeSelf && !help.Howto.activeSelf);
        Do("click HowRight");
        Assert.Equal("Page 1", help.HowToPage.text);
        Do("click HowLeft");
        Assert.Equal("Page 2", help.HowToPage.text);
        // Going back resets the page to 1 as well as showing the contents.
        Do("click HowBack");
        Assert.True(help.tableOfCon.activeSelf && !help.How.activeSelf);
        Assert.Equal("Page 1", help.HowToPage.text);

        Do("click ObstaclesBtn");
        Do("click RainCloud");
        // Obj finds only active objects, so opening a description shows up as the obstacle holder
        // returning null.
        Assert.True(Obj("RainDesc") != null && Obj("ObsHolder") == null);
        Do("click DescReturn");
        Assert.True(Obj("RainDesc") == null && Obj("ObsHolder") != null);
        // Exiting leaves the contents active and the obstacles hidden, so the next opening of Help
        // starts at the contents.
        Do("click HelpExit");
        Assert.False(help.gameObject.activeSelf);
        Assert.True(help.tableOfCon.activeSelf && !help.Obstacles.activeSelf);
    }

    [Fact]
    public void CloudControlSettingFlipsAndIsKept()
    {
        Title();
        Assert.Equal("Touch", PlayerPrefs.GetString("cloudinput"));
        Do("click CloudInput");
        Assert.Equal(("Tilt", "Tilt"), (Find<settingsMaster>().cloudtext.text, PlayerPrefs.GetString("cloudinput")));
        Do("click CloudInput");
        Assert.Equal("Touch", PlayerPrefs.GetString("cloudinput"));
    }

    [Fact]
    public void VolumesAreKeptAndApplied()
    {
        Title();
        Do("slide MusicSlider 0.4");
        Do("slide EffectSlider 0.3");
        // One frame lets the music source pick up the slider's volume.
        Do("frames 1");
        Assert.Equal(0.4f, Obj("Jump ahead").GetComponent<AudioSource>().volume);
        Assert.Equal((0.4f, 0.3f), (PlayerPrefs.GetFloat("MusicVolume"), PlayerPrefs.GetFloat("EffVolume")));

        Do("play");
        Tap();
        var gm = Find<gameMaster>();
        var music = Obj("Jump ahead").GetComponent<AudioSource>();
        Assert.Equal(0.4f, music.volume);
        // The coin is placed on the player, so it is collected within the next two frames and its
        // sound plays at the effect volume, 0.3.
        Find<CoinGenerator>().SpawnGoldCoinBetweenPlatforms(gm.player.transform.position);
        Do("frames 2");
        Assert.Contains(("coin", 0.3f), AudioSource.played);
        // After death the music drops to 0.1 even though the slider set 0.4.
        Until(() => gm.death, 900); // no jump: a fall at the next gap
        Do("frames 1");
        Assert.Equal(0.1f, music.volume);
    }

    [Fact]
    public void MusicSurvivesLoadsStopsInTheTitleAndPlaysInTheGame()
    {
        Title();
        var music = Obj("Jump ahead").GetComponent<AudioSource>();
        Assert.False(music.isPlaying);
        Do("play");
        Do("frames 2");
        // The very same music source carries over from the title into the game scene.
        Assert.Same(music, Obj("Jump ahead").GetComponent<AudioSource>());
        Assert.True(music.isPlaying);
        Tap();
        Do("key Escape");
        Do("click TitleMenu");
        Do("frames 2");
        // Back at the title the carried-over source is destroyed and the title's own copy stays
        // silent.
        Assert.True(music == null);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.False(Obj("Jump ahead").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SkyLayersWrapRightAndTurnRedFromLevelFourBackAtLevelTen()
    {
        Title();
        Engine.Step(600);
        // After 600 frames the sky layers have wrapped, putting Sky0 to the right of Sky2.
        Assert.True(Obj("Sky0").transform.position.x > Obj("Sky2").transform.position.x);

        gameMaster gm = Ride();
        // Evenly spaced thresholds give levelNum 3 (level four) and 9 (level ten) matching
        // distances.
        gm.level = new System.Collections.Generic.List<float> { 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 11000 };
        var sky = Obj("Sky0").GetComponent<SpriteRenderer>();
        gm.levelNum = 3;
        Engine.Step(60);
        // From level four the sky keeps full red and lowers green; at level ten green rises again.
        Assert.True(sky.color.r == 1 && sky.color.g < 1);
        float red = sky.color.g;
        gm.levelNum = 9;
        Engine.Step(60);
        Assert.True(sky.color.g > red);
    }

    [Fact]
    public void FollowCameraTracksThePlayerWithinItsBounds()
    {
        gameMaster gm = Run();
        var cam = Obj("Follow Camera").transform;
        Engine.Step(60);
        Vector3 p = gm.player.transform.position;
        // The camera trails the player by at most 0.2 in x and sits at y -2 near the ground.
        Assert.InRange(cam.position.x, p.x - 0.2f, p.x);
        Assert.Equal(-2, cam.position.y);
        gm.player.transform.position = new Vector3(p.x, 10, -2);
        Engine.Step(2);
        // With the player at y 10 the camera stops at its upper bound, 4.
        Assert.Equal(4, cam.position.y);
    }

    [Fact]
    public void CloudRowPlacesThreePooledClouds()
    {
        Game();
        Engine.Step(1);
        // A row at (50, 5) puts one cloud there and two more 3 to each side and 2 lower.
        Find<cloudGenerator>().SpawnClouds(new Vector3(50, 5, 0));
        var clouds = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(Engine.Objects, o => o.name == "SkyCloud(Clone)" && o.activeSelf));
        Assert.Equal(new[] { new Vector3(50, 5, 0), new Vector3(47, 3, 0), new Vector3(53, 3, 0) },
            clouds.ConvertAll(c => c.transform.position));
    }
}
