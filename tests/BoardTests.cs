/*
 * Drives the game as a player would through Game's helpers: each test launches the build list with
 * chosen saved progress, acts by clicking UI ids or board points, runs game time so blends and
 * slides finish, then reads cube positions and colours, UI text and the saved PlayerPrefs. Launch
 * clears PlayerPrefs and reboots, so each test, and each relaunch inside a test, starts from a
 * known state. Ids such as Colour#1 follow Player.Interface's numbering and name the n-th active
 * object that shares that name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>The level jobs: start, spawn, paging, selecting and sliding, mixing, picking up, undo,
/// restart and winning, each driven through the start program's scenes.</summary>
public class BoardTests
{
    /// <summary>
    /// Yellow and Blue come from the start program's Scenes, so the asserts compare against the
    /// exact colours the panel uses.
    /// </summary>
    static readonly Color Red = Color.red, Yellow = Scenes.Yellow, Blue = Scenes.Blue;

    [Fact]
    public void FirstLaunchTakesTheSystemLanguageAndOpensLevelOne()
    {
        // LANG is changed only around the launch and restored in finally, so later tests see the
        // machine's own value even if Launch throws.
        string lang = Environment.GetEnvironmentVariable("LANG");
        Environment.SetEnvironmentVariable("LANG", "pt_PT.UTF-8");
        // A null language saves no GameLang, so the game must fall back to LANG; the asserts then
        // expect pt_PT to choose PT and save it.
        try { Launch((string)null); }
        finally { Environment.SetEnvironmentVariable("LANG", lang); }
        Assert.Equal("PT", PlayerPrefs.GetString("GameLang"));
        Assert.Equal(1, Scene);
        Assert.Equal("Nível 1", Text("LevelTitle"));
    }

    [Fact]
    public void SavedLastLevelChoosesTheLevelOpened()
    {
        Launch(("LastLevel", 2));
        Assert.Equal(2, Scene);
        // LastLevel 9 has no level in this build list; the test expects level 1 to open and
        // LastLevel to be written back as 1.
        Launch(("LastLevel", 9));
        Assert.Equal(1, Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("LastLevel"));
    }

    [Fact]
    public void ChosenColourSpawnsOnAnEntryTileAndLeavesThePanelAtZero()
    {
        Launch();
        // Clicking an entry tile before any colour is chosen must spawn nothing.
        Click(0, 0);
        Player.Run(0.5f);
        Assert.Empty(Cubes());

        Click("Colour#1");
        // The count text is white for the chosen entry and black for the others, so choosing the
        // second entry moves the highlight.
        Assert.Equal(Color.white, Colour("Count#1"));
        Click("Colour#2");
        Assert.Equal(Color.black, Colour("Count#1"));
        Assert.Equal(Color.white, Colour("Count#2"));
        Spawn("Colour#1", 0, 0);
        Assert.Equal(Red, Cubes()[new Vector2(0, 0)]);
        Assert.Equal("x1", Text("Count#1"));

        // After spawning from the second page, the asserts expect both page arrows hidden and the
        // first page's red and yellow entries shown again.
        Click("NextBlock");
        Spawn("Colour", 1, 0);
        Assert.Equal(2, Cubes().Count);
        Assert.False(Shown("NextBlock") || Shown("PrevBlock"));
        Assert.Equal(Red, Colour("Colour#1"));
        Assert.Equal(Yellow, Colour("Colour#2"));
    }

    [Fact]
    public void PageArrowsShowPagesOfTwoAndHideAtEitherEnd()
    {
        Launch();
        Assert.False(Shown("PrevBlock"));
        Click("NextBlock");
        // Pages hold two entries, and the second page holds only blue, so its single Colour object
        // carries no #n suffix.
        Assert.Equal(Blue, Colour("Colour"));
        Assert.True(Shown("PrevBlock"));
        Assert.False(Shown("NextBlock"));
        Click("PrevBlock");
        Assert.Equal(Red, Colour("Colour#1"));
        Assert.Equal(Yellow, Colour("Colour#2"));
        Assert.False(Shown("PrevBlock"));
    }

    [Fact]
    public void SelectedCubeSlidesAroundWallsWithItsTrail()
    {
        Launch();
        Spawn("Colour#1", 0, 0);
        Slide(new Vector2(0, 0), new Vector2(0, 1));
        Click(0, 1);
        Assert.NotNull(GameObject.Find("Marker(Clone)"));
        // A second click on a selected cube deselects it, so the Marker clone is gone after a
        // short run.
        Click(0, 1);
        Player.Run(0.1f);
        Assert.Null(GameObject.Find("Marker(Clone)"));

        Click(0, 1);
        Click(2, 3);
        // Checks every 0.02 s for 2 s in all, so a cube drawn inside the wall band (x 0.5 to 2.5,
        // y 1.5 to 2.5) in any frame fails; the path from (0,1) to (2,3) must go around it.
        for (int i = 0; i < 100; i++)
        {
            Player.Run(0.02f);
            foreach (Vector2 at in Cubes().Keys)
                Assert.False(at.x >= 0.5f && at.x <= 2.5f && at.y > 1.5f && at.y < 2.5f, "a cube went through the wall at " + at);
        }
        Assert.Equal(new[] { new Vector2(2, 3) }, Cubes().Keys);
        Assert.Null(GameObject.Find("Marker(Clone)"));

        Spawn("Colour#2", 0, 0);
        Spawn("Colour#1", 1, 0);
        Slide(new Vector2(1, 0), new Vector2(3, 0));
        // After the slide, exactly one cube other than those at (2,3) and (3,0) must remain, and
        // it must sit at (2,0).
        Assert.Equal(new Vector2(2, 0), Assert.Single(Cubes(), c => c.Key != new Vector2(2, 3) && c.Key != new Vector2(3, 0)).Key);
        Slide(new Vector2(2, 0), new Vector2(4, 0));
        Assert.Equal(new HashSet<Vector2> { new Vector2(2, 3), new Vector2(3, 0), new Vector2(4, 0) }, new HashSet<Vector2>(Cubes().Keys));
        Click(4, 0);
        // Whatever the click at (6,1) does, the cube selected at (4,0) must end at (4,1) after a
        // second.
        Click(6, 1);
        Click(4, 1);
        Player.Run(1);
        Assert.Contains(new Vector2(4, 1), Cubes().Keys);

        // A click off the board at (-1,2) must clear the marker.
        Click(-1, 2);
        Player.Run(0.5f);
        Assert.Null(GameObject.Find("Marker(Clone)"));
    }

    [Fact]
    public void CubeUnderGlassCannotBeSelected()
    {
        Launch(("LastLevel", 2));
        Spawn("Colour#1", 0, 0);
        // Level 2's cube slid to (1,1) keeps its red colour, yet clicking it must show no Marker.
        Slide(new Vector2(0, 0), new Vector2(1, 1));
        Assert.Equal(Red, Cubes()[new Vector2(1, 1)]);
        Click(1, 1);
        Assert.Null(GameObject.Find("Marker(Clone)"));
    }

    [Fact]
    public void TouchingCubesTakeTheCmykBlend()
    {
        Launch();
        Spawn("Colour#1", 1, 0);
        // Red rests at (2,0); blue spawned beside it at (1,0) makes both cubes take the same
        // blend, (0.5, 0, 0.5).
        Slide(new Vector2(1, 0), new Vector2(2, 0));
        Click("NextBlock");
        Spawn("Colour", 1, 0);
        Assert.Equal(new Color(0.5f, 0, 0.5f), Cubes()[new Vector2(1, 0)]);
        Assert.Equal(Cubes()[new Vector2(1, 0)], Cubes()[new Vector2(2, 0)]);

        // Relaunches for a fresh board: red at (0,1) with yellow at (1,0) and (0,0) touch as one
        // group, and every cube must read (2/3, 1/3, 1/3) to four decimal places.
        Launch();
        Spawn("Colour#1", 0, 0);
        Slide(new Vector2(0, 0), new Vector2(0, 1));
        Spawn("Colour#2", 1, 0);
        Spawn("Colour#2", 0, 0);
        foreach (Color c in Cubes().Values)
        {
            Assert.Equal(2f / 3, c.r, 4);
            Assert.Equal(1f / 3, c.g, 4);
            Assert.Equal(1f / 3, c.b, 4);
        }

    }

    [Fact]
    public void SecondClickOnACubeOnAnEntryTilePicksItUp()
    {
        Launch();
        Spawn("Colour#2", 0, 0);
        // Clicking the same cube twice on its entry tile returns it: the board empties and the
        // yellow entry's count reads x1.
        Click(0, 0);
        Click(0, 0);
        Player.Run(0.1f);
        Assert.Empty(Cubes());
        Assert.Equal(Yellow, Colour("Colour#2"));
        Assert.Equal("x1", Text("Count#2"));
    }

    [Fact]
    public void UndoStepsBackOneMovePerPress()
    {
        Launch();
        // Undo with nothing done must leave the red count at its starting x2.
        Click("Undo");
        Assert.Equal("x2", Text("Count#1"));
        Spawn("Colour#1", 0, 0);
        Slide(new Vector2(0, 0), new Vector2(3, 0));
        // Each press reverses one move: first the slide, then the spawn, which gives the cube back
        // to the panel.
        Click("Undo");
        Player.Run(0.1f);
        Assert.Equal(new[] { new Vector2(0, 0) }, Cubes().Keys);
        Assert.Equal("x1", Text("Count#1"));
        Click("Undo");
        Player.Run(0.1f);
        Assert.Empty(Cubes());
        Assert.Equal("x2", Text("Count#1"));
        Spawn("Colour#2", 0, 0);
        Spawn("Colour#1", 1, 0);
        Slide(new Vector2(0, 0), new Vector2(4, 3));
        // Two spawns and one slide count as three moves.
        Assert.Equal("Moves - 3", Text("Moves"));
    }

    [Fact]
    public void RestartReloadsTheLevelAsItStarted()
    {
        Launch();
        Spawn("Colour#1", 0, 0);
        Click("Restart");
        Player.Run(0.5f);
        Assert.Empty(Cubes());
        Assert.Equal("x2", Text("Count#1"));
    }

    [Fact]
    public void WinningSavesStarsUnlocksAndOpensTheNextScene()
    {
        Launch();
        // The click at (1,0) before any colour is chosen must not count, since the win below
        // expects Moves - 3.
        Click(1, 0);
        Spawn("Colour#1", 0, 0);
        Spawn("Colour#2", 1, 0);
        Slide(new Vector2(0, 0), new Vector2(4, 3));
        // A three-move win saves 3 stars and LastLevel 2, hides the top buttons and panel, and
        // after 3 s opens scene 2.
        Assert.Equal(3, PlayerPrefs.GetInt("Stars Level 1"));
        Assert.Equal(2, PlayerPrefs.GetInt("LastLevel"));
        Assert.False(Shown("Top Buttons") || Shown("Colour#1"));
        Assert.Equal("Moves - 3", Text("Moves"));
        Assert.Equal("Three stars", Player.Find("Stars").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Player.Run(3);
        Assert.Equal(2, Scene);
        Assert.True(Shown("Top Buttons"));

        Spawn("Colour#1", 0, 2);
        Spawn("Colour", 0, 0);
        Slide(new Vector2(0, 0), new Vector2(0, 1));
        Slide(new Vector2(0, 2), new Vector2(3, 2));
        // Two spawns and two slides, four moves, earn two stars on level 2.
        Assert.Equal(2, PlayerPrefs.GetInt("Stars Level 2"));
        Player.Run(3);
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void StarsFollowTheMoveCountAndNeverDrop()
    {
        // Two spawns and four slides make six moves, which earn one star.
        void WinInSixMoves()
        {
            Spawn("Colour#1", 0, 0);
            Spawn("Colour#2", 1, 0);
            Slide(new Vector2(0, 0), new Vector2(0, 1));
            Slide(new Vector2(0, 1), new Vector2(0, 2));
            Slide(new Vector2(0, 2), new Vector2(0, 3));
            Slide(new Vector2(0, 3), new Vector2(4, 3));
        }
        Launch();
        WinInSixMoves();
        Assert.Equal(1, PlayerPrefs.GetInt("Stars Level 1"));
        // With two stars already saved, a later one-star win must leave the stored count at 2.
        Launch(("Stars Level 1", 2));
        WinInSixMoves();
        Assert.Equal(2, PlayerPrefs.GetInt("Stars Level 1"));
    }
}
