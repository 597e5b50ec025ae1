/*
 * Checks the screens around the board through Game's helpers: each test launches with chosen saved
 * progress, opens the pause menu by click or Escape, clicks panel buttons by UI id and runs game
 * time so fades and animations end, then reads UI, camera size, PlayerPrefs and the music source.
 * Shown means an active UI object with that id exists, so hidden panels read as absent.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>The jobs around the board: pause menu, panels, tutorial, language, music and the last
/// scene, driven through the start program's scenes.</summary>
public class MenuTests
{
    /// <summary>
    /// The pause tests tell paused from playing by this camera size.
    /// </summary>
    static float CameraSize => Camera.main.orthographicSize;
    static string Sprite(string id) => Player.Find(id).GetComponent<Image>().sprite.name;

    [Fact]
    public void PauseFreezesTheBoardAndResumeBringsItBack()
    {
        Launch();
        Click("Pause");
        Player.Run(0.5f);
        Assert.False(Shown("Top Buttons") || Shown("NextBlock"));
        Assert.True(Shown("PauseMenu"));
        // Paused, the camera size reads 7 and a spawn attempt must leave the board empty.
        Assert.Equal(7, CameraSize, 3);
        Spawn("Colour#1", 0, 0);
        Assert.Empty(Cubes());

        Click("Resume");
        Player.Run(0.1f);
        // After Resume, NextBlock is still hidden at 0.1 s and shown by 0.3 s, with the camera
        // size back at 4.
        Assert.False(Shown("NextBlock"));
        Player.Run(0.2f);
        Assert.True(Shown("NextBlock") && Shown("Top Buttons"));
        Assert.False(Shown("PauseMenu"));
        Assert.Equal(4, CameraSize, 3);

        // Player.Key is a key release, which must reopen the pause menu.
        Player.Key(KeyCode.Escape);
        Player.Run(0.5f);
        Assert.True(Shown("PauseMenu"));
    }

    [Fact]
    public void EscapeWhilePausedClosesTheFirstOpenPanelElseOpensExit()
    {
        Launch();
        Player.Key(KeyCode.Escape);
        Click("HowToPlay");
        Click("SettingsButton");
        Click("CreditsButton");
        Player.Run(1);
        // Panels opened as Tutorial, Settings, Credits must close newest first, one per Escape.
        foreach (string panel in new[] { "Credits", "Settings", "Tutorial" })
        {
            Player.Key(KeyCode.Escape);
            Player.Run(1);
            Assert.False(Shown(panel));
        }
        // With no panel open, Escape shows ExitPanel; a second Escape fires its Opened trigger,
        // and the panel is still shown at 0.36 s but gone by 0.40 s.
        Player.Key(KeyCode.Escape);
        Assert.True(Shown("ExitPanel"));
        Player.Key(KeyCode.Escape);
        Assert.Equal("Opened", Player.Find("ExitPanel").GetComponent<Animator>().lastTrigger);
        Player.Run(0.36f);
        Assert.True(Shown("ExitPanel"));
        Player.Run(0.04f);
        Assert.False(Shown("ExitPanel"));
    }

    [Fact]
    public void PrevAndNextLevelStopAtTheBoundsAndOpenPaused()
    {
        Launch(("LastLevel", 2));
        Player.Key(KeyCode.Escape);
        // At level 2, NextLevel is disabled and fully transparent; PrevLevel opens level 1 already
        // paused, where PrevLevel in turn is disabled.
        Assert.False(Player.Find("NextLevel").GetComponent<Button>().interactable);
        Assert.Equal(0, Colour("NextLevel").a);
        Click("PrevLevel");
        Player.Run(0.5f);
        Assert.Equal(1, Scene);
        Assert.True(Shown("PauseMenu"));
        Assert.False(Shown("Top Buttons"));
        Assert.False(Player.Find("PrevLevel").GetComponent<Button>().interactable);
        Assert.Equal(0, Colour("PrevLevel").a);
        Click("NextLevel");
        Player.Run(0.5f);
        Assert.Equal(2, Scene);
        Assert.True(Shown("PauseMenu"));
        // The saved Pause int must read 0 after the level switch.
        Assert.Equal(0, PlayerPrefs.GetInt("Pause"));
    }

    [Fact]
    public void PauseMenuShowsTheSavedStars()
    {
        Launch(("Stars Level 1", 2));
        Player.Key(KeyCode.Escape);
        // Two saved stars show the Two stars sprite at full alpha; with none saved the image is
        // transparent.
        Assert.Equal("Two stars", Sprite("LevelStars"));
        Assert.Equal(1, Colour("LevelStars").a);
        Launch();
        Player.Key(KeyCode.Escape);
        Assert.Equal(0, Colour("LevelStars").a);
    }

    [Fact]
    public void TutorialStepsThroughItsClipsInTheCurrentLanguage()
    {
        Launch("FR");
        Player.Key(KeyCode.Escape);
        Click("HowToPlay");
        // Loading shows for under 0.7 s, then the tutorial is fully visible with its French
        // caption in the Extended font.
        Assert.True(Shown("Loading"));
        Player.Run(0.7f);
        Assert.False(Shown("Loading"));
        Assert.Equal(1, Player.Find("Tutorial").GetComponent<CanvasGroup>().alpha, 3);
        Assert.Equal("Choisissez une couleur, puis cliquez sur une entrée.", Text("Caption"));
        Assert.Equal("Extended", Player.Find("Caption").GetComponent<Text>().font.name);
        Assert.False(Player.Find("TutorPrev").GetComponent<Button>().interactable);

        // Two Next clicks reach the last clip, where Next is disabled; two Prev clicks go back to
        // the first, where only Prev is disabled.
        Click("TutorNext");
        Click("TutorNext");
        Assert.StartsWith("Les cubes", Text("Caption"));
        Assert.False(Player.Find("TutorNext").GetComponent<Button>().interactable);
        Click("TutorPrev");
        Click("TutorPrev");
        Assert.StartsWith("Choisissez", Text("Caption"));
        Assert.False(Player.Find("TutorPrev").GetComponent<Button>().interactable);
        Assert.True(Player.Find("TutorNext").GetComponent<Button>().interactable);

        Click("TutorClose");
        Player.Run(0.6f);
        Assert.False(Shown("Tutorial"));
    }

    [Fact]
    public void CreditsSettingsAndExitOpenAndClose()
    {
        Launch();
        Player.Key(KeyCode.Escape);
        Click("CreditsButton");
        Player.Run(0.1f);
        Assert.Equal("Credits", Text("CreditsText"));
        Click("CreditsClose");
        Player.Run(0.5f);
        Click("SettingsButton");
        // Opening Settings must hide Credits at once.
        Assert.False(Shown("Credits"));
        Click("SettingsClose");
        Player.Run(0.5f);
        Assert.False(Shown("Settings"));
        Player.Key(KeyCode.Escape);
        // No must close the exit panel without quitting; Yes must set Player.HasQuit.
        Click("No");
        Player.Run(0.5f);
        Assert.False(Shown("ExitPanel") || Player.HasQuit);
        Player.Key(KeyCode.Escape);
        Click("Yes");
        Assert.True(Player.HasQuit);
    }

    [Fact]
    public void LanguageArrowsCycleAndRetranslateAtOnce()
    {
        Launch();
        Player.Key(KeyCode.Escape);
        Click("SettingsButton");
        // LangLeft from EN wraps to DE, saves it and retranslates at once, with PauseTitle
        // switching to the Extended font.
        Click("LangLeft");
        Assert.Equal("DE", Text("Language"));
        Assert.Equal("DE", PlayerPrefs.GetString("GameLang"));
        Assert.Equal("Einstellungen", Text("SettingsText"));
        Assert.Equal("Extended", Player.Find("PauseTitle").GetComponent<Text>().font.name);
        // From DE two steps right reach PT, and one step left from PT gives English titles in the
        // Default font.
        Click("LangRight");
        Click("LangRight");
        Assert.Equal("PT", Text("Language"));
        Assert.Equal("Nível 1", Text("LevelTitle"));
        Click("LangLeft");
        Assert.Equal("Level 1", Text("LevelTitle"));
        Assert.Equal("Default", Player.Find("LevelTitle").GetComponent<Text>().font.name);
    }

    [Fact]
    public void MusicPlaysOnAcrossScenesAndLaunchesAndMuteIsSaved()
    {
        // The music source is found by name after every load, so the same lookup works across
        // scenes and boots.
        AudioSource Music() => GameObject.Find("MusicDJ").GetComponent<AudioSource>();
        Launch(("LastTrack", 7));
        // With LastTrack saved as 7 the first clip is Track 2; as time runs the asserts expect
        // Track 3 and then Track 1.
        Assert.Equal("Track 2", Music().clip.name);
        Player.Run(2);
        Assert.Equal("Track 3", Music().clip.name);
        Player.Run(3);
        Assert.Equal("Track 1", Music().clip.name);
        Player.Key(KeyCode.Escape);
        Click("Mute");
        Assert.True(Music().mute);
        Assert.Equal("Sound off", Sprite("Mute"));
        Assert.Equal(1, PlayerPrefs.GetInt("MusicMuted"));
        // The mute icon must be mid-turn right after the click and at 360 degrees within 0.3 s.
        Assert.NotEqual(0, Player.Find("Mute").transform.eulerAngles.z);
        Player.Run(0.3f);
        Assert.Equal(360, Player.Find("Mute").transform.eulerAngles.z);
        Click("NextLevel");
        Player.Run(1);
        Assert.True(Music().isPlaying);

        // Boots directly instead of through Launch, so PlayerPrefs are kept and the saved mute
        // must hold on the new start.
        Player.Boot(Scenes.BuildList);
        Assert.Equal("Track 2", Music().clip.name);
        Assert.True(Music().mute);
        Player.Run(1.2f);
        Player.Key(KeyCode.Escape);
        Assert.Equal("Sound off", Sprite("Mute"));
        Click("Mute");
        Assert.False(Music().mute);
        Assert.Equal("Sound on", Sprite("Mute"));
    }

    [Fact]
    public void LastSceneRunsTheTitleAnimationAndGoesBackPaused()
    {
        Launch(("LastLevel", 3));
        Assert.Equal(3, Scene);
        // LastLevel 3 opens scene 3, whose cubes are read before the animation runs.
        GameObject red = GameObject.Find("Cube(Clone)"), yellow = GameObject.Find("YellowCube"), purple = GameObject.Find("PurpleCube");
        Vector3 camera = Camera.main.transform.position;
        Player.Run(0.6f);
        // Within 0.6 s red and yellow turn orange; they then settle at (1,3) and (0,3), purple
        // reaches (-2,1), red converts to false and the camera has moved.
        Assert.Equal(Scenes.Orange, red.GetComponent<SpriteRenderer>().color);
        Assert.Equal(Scenes.Orange, yellow.GetComponent<SpriteRenderer>().color);
        Player.Run(1.2f);
        Assert.Equal(new Vector2(1, 3), (Vector2)red.transform.position);
        Assert.Equal(new Vector2(0, 3), (Vector2)yellow.transform.position);
        Player.Run(1.6f);
        Assert.Equal(new Vector2(-2, 1), (Vector2)purple.transform.position);
        Assert.False(red);
        Assert.NotEqual(camera, Camera.main.transform.position);

        // Escape from the last scene must return to scene 2 paused, as must the Back button after
        // a fresh launch.
        Player.Key(KeyCode.Escape);
        Player.Run(0.5f);
        Assert.Equal(2, Scene);
        Assert.True(Shown("PauseMenu"));
        Launch(("LastLevel", 3));
        Click("Back");
        Player.Run(0.5f);
        Assert.Equal(2, Scene);
    }
}
