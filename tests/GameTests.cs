/*
 * xUnit tests that play the scenes through the host's commands and check both the printed screen
 * and the state of tiles read back with Host.Tile. Each test opens its scene with Host.Start. The
 * static mute and pause flags outlive scenes and are reset in the constructor. Board writes a
 * chosen layout into the tiles and, by reflection, into PlayMainScripts' private cell array, so
 * both agree before pairs are clicked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scenes are built by the host exactly as the program builds them, and played through its commands.
public class GameTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this runs before every one. Host.Start resets
    /// quit and timeScale but not these flags.
    /// </summary>
    public GameTests()
    {
        Settingsound.isMute = false;
        PauseScript.ispause = false;
    }

    static int Value(int row, int col)
    {
        // A value below 1 means the cell is empty.
        return Host.Tile(row.ToString(), col.ToString()).GetComponent<ConPikachuScripts>().GiaTri;
    }

    static bool Selected(int row, int col)
    {
        return Host.Tile(row.ToString(), col.ToString()).GetComponent<Animator>().GetInteger("Chon") == 1;
    }

    /// <summary>
    /// Row-major, 112 values in the same order as Tile's child index.
    /// </summary>
    static List<int> Values()
    {
        List<int> values = new List<int>();
        for (int r = 0; r < 7; r++)
            for (int c = 0; c < 16; c++) values.Add(Value(r, c));
        return values;
    }

    // Lays out the board of the running level: '.' an empty cell, a digit a picture.
    static void Board(params string[] rows)
    {
        int[,] cells = new int[7, 16];
        for (int r = 0; r < 7; r++)
            for (int c = 0; c < 16; c++)
            {
                // '.' becomes -2 and a digit becomes its value, so '4' - '0' is 4. Each of the 7
                // rows needs at least 16 characters.
                cells[r, c] = rows[r][c] == '.' ? -2 : rows[r][c] - '0';
                Host.Tile(r.ToString(), c.ToString()).GetComponent<ConPikachuScripts>().KhoiTao(cells[r, c], r, c);
            }
        // Depends on the private field name and its [7, 16] shape. Without this step,
        // PlayMainScripts would still search the board it dealt itself.
        typeof(PlayMainScripts).GetField("_mangConPikachus", BindingFlags.NonPublic | BindingFlags.Instance)
                               .SetValue(PlayMainScripts.PlayScripts, cells);
    }

    /// <summary>
    /// Returns only the second click's screen, which is the one that reports any path drawn.
    /// </summary>
    static string Pair(int row1, int col1, int row2, int col2)
    {
        Host.Run("tile " + row1 + " " + col1);
        return Host.Run("tile " + row2 + " " + col2);
    }

    [Fact]
    public void MenuPlaysQuitsThroughTheDialogAndYes()
    {
        Host.Start("Menu");
        Host.Run("click Quit");
        Assert.NotNull(GameObject.Find("Yes"));
        // While the quit dialog is up, Play leaves the scene on Menu. Yes then quits.
        Host.Run("click Play");
        Assert.Equal("Menu", Host.Scene);
        Assert.Contains("the game has quit", Host.Run("click Yes"));

        Host.Start("Menu");
        Assert.Contains("== Man1 ==", Host.Run("click Play"));
    }

    [Fact]
    public void TutorialPagesGoRoundAndBackToTheMenu()
    {
        // Next cycles through pages 1 → 2 → 3 → 1. Back and Escape both lead to the menu.
        Host.Start("Huongdan1");
        Assert.Contains("== Huongdan2 ==", Host.Run("click Next"));
        Assert.Contains("== Huongdan3 ==", Host.Run("click Next"));
        Assert.Contains("== Huongdan1 ==", Host.Run("click Next"));
        Assert.Contains("== Menu ==", Host.Run("click Back"));
        Host.Start("Huongdan3");
        Assert.Contains("== Menu ==", Host.Run("key Escape"));
    }

    [Fact]
    public void ALevelStartsWithAFullBoardInsideAnEmptyRing()
    {
        Host.Start("Man1");
        List<int> values = Values();
        for (int r = 0; r < 7; r++)
            for (int c = 0; c < 16; c++)
                Assert.Equal(r == 0 || c == 0 || r == 6 || c == 15, Value(r, c) < 1);
        Assert.All(values.Where(v => v > 0).GroupBy(v => v), g => Assert.Equal(0, g.Count() % 2));
        // Start runs 25 frames of 0.02 s, so 0.5 s has been counted off.
        Assert.Equal(149.5f, Countime.time, 2);
    }

    [Fact]
    public void PathsOfAtMostTwoTurnsJoinAPairAndNothingElseDoes()
    {
        Host.Start("Man1");
        Board("................",
              "..4554..........",
              "..7887....6.....",
              ".1.1.....939....",
              ".....2....6.....",
              ".......2.....3..",
              "................");
        // Enclosed, so no path joins it.
        Pair(3, 10, 5, 13);
        Assert.Equal(3, Value(3, 10));
        Assert.False(Selected(3, 10) || Selected(5, 13));
        // Different pictures, and the same tile twice.
        Pair(3, 1, 4, 5);
        Assert.Equal(1, Value(3, 1));
        Assert.False(Selected(3, 1) || Selected(4, 5));
        // A second click on the same tile is ignored, so (3, 1) stays selected as the first pick.
        Pair(3, 1, 3, 1);
        Assert.Equal(1, Value(3, 1));

        // (3, 1) is still the first pick, so one click on (3, 3) completes the pair straight
        // across the empty (3, 2).
        Assert.Contains("path: row 3, cols 1-3", Host.Run("tile 3 3"));
        Assert.Equal(new[] { -2, -2 }, new[] { Value(3, 1), Value(3, 3) });

        // One turn: along row 4 to column 7, then down to row 5.
        string turn = Pair(4, 5, 5, 7);
        Assert.Contains("path: row 4, cols 5-7", turn);
        Assert.Contains("path: col 7, rows 4-5", turn);
        Assert.Equal(-2, Value(5, 7));

        // The 5s between them and the pictures below block every route except through the empty
        // ring row 0, which makes two turns.
        string border = Pair(1, 2, 1, 5);
        Assert.Contains("path: col 2, rows 0-1", border);
        Assert.Contains("path: row 0, cols 2-5", border);
        Assert.Contains("path: col 5, rows 0-1", border);
        Assert.Equal(new[] { -2, -2 }, new[] { Value(1, 2), Value(1, 5) });
    }

    [Fact]
    public void AfterARemovalTheLevelSlidesTheRestAndAStuckBoardIsReshuffled()
    {
        Host.Start("Man1");
        // Level 3 pulls each column up into the emptied cells.
        PlayMainScripts.PlayScripts.level = 3;
        Board("................",
              "................",
              "..1.1...........",
              "..5.............",
              "..6.......77....",
              "................",
              "................");
        Pair(2, 2, 2, 4);
        // Column 2's 5 and 6 each move up one cell, leaving (4, 2) empty. Nothing sits below (2,
        // 4), so it stays empty.
        Assert.Equal(new[] { 5, 6, -2, -2 }, new[] { Value(2, 2), Value(3, 2), Value(4, 2), Value(2, 4) });

        // Once 3 and 3 go, 1 2 / 2 1 can't be joined, so it is dealt again until it can.
        PlayMainScripts.PlayScripts.level = 1;
        Board("................",
              ".12.............",
              ".21.............",
              "................",
              "..........33....",
              "................",
              "................");
        Pair(4, 10, 4, 11);
        // After the redeal, one picture at (1, 1) has an equal neighbour, and the four values are
        // still 1, 1, 2, 2.
        Assert.True(Value(1, 1) == Value(1, 2) || Value(1, 1) == Value(2, 1));
        Assert.Equal(new[] { 1, 1, 2, 2 }, new[] { Value(1, 1), Value(1, 2), Value(2, 1), Value(2, 2) }.OrderBy(v => v));
    }

    [Fact]
    public void HintMarksAJoinablePairForFiveSeconds()
    {
        Host.Start("Man1");
        Host.Run("click GoiY");
        // 149.5 s after Start, less the 0.5 s of the click's frames, is 149. The remaining 5 s
        // were taken by the hint.
        Assert.Equal(144f, Countime.time, 2);
        List<GameObject> marked = new List<GameObject>();
        for (int r = 0; r < 7; r++)
            for (int c = 0; c < 16; c++)
                if (Selected(r, c)) marked.Add(Host.Tile(r.ToString(), c.ToString()));
        Assert.Equal(2, marked.Count);
        ConPikachuScripts a = marked[0].GetComponent<ConPikachuScripts>(), b = marked[1].GetComponent<ConPikachuScripts>();
        Pair(a.ChiSoHang, a.ChiSoCot, b.ChiSoHang, b.ChiSoCot);
        Assert.Equal(-2, a.GiaTri);
        Assert.Equal(-2, b.GiaTri);
    }

    [Fact]
    public void ReshuffleMovesThePicturesWithinTheOccupiedCellsForSevenSeconds()
    {
        Host.Start("Man1");
        List<int> before = Values();
        Host.Run("click ReRandom");
        List<int> after = Values();
        // 149.5 - 0.5 - 7 gives 142. The occupied cells and the multiset of pictures stay the
        // same, but the order changes.
        Assert.Equal(144f - 2, Countime.time, 2);
        Assert.Equal(before.Select(v => v > 0), after.Select(v => v > 0));
        Assert.Equal(before.OrderBy(v => v), after.OrderBy(v => v));
        Assert.NotEqual(before, after);
    }

    [Fact]
    public void ClearingTheBoardWinsAndStartsTheNextLevel()
    {
        Host.Start("Man1");
        Board("................",
              ".11.............",
              "................",
              "................",
              "................",
              "................",
              "................");
        string won = Pair(1, 1, 1, 2);
        // Clearing the last pair shows the banner, requests an interstitial ad and deals level 2
        // with 70 tiles.
        Assert.Contains("*** YOU WIN ***", won);
        Assert.Contains("said: ad: AdmobInterstitialAd", won);
        Assert.Equal(2, PlayMainScripts.PlayScripts.level);
        Assert.Equal(70, Values().Count(v => v > 0));
        // The banner is still up about 2 s of game time after the winning click and gone by 2.5 s.
        Assert.Contains("YOU WIN", Host.Run("wait 1"));
        Assert.DoesNotContain("YOU WIN", Host.Run("wait 0"));
    }

    [Fact]
    public void PauseStopsTimeAndTheBoardUntilResumed()
    {
        Host.Start("Man1");
        Assert.Contains("pause menu shown", Host.Run("click Pause"));
        List<int> before = Values();
        Host.Run("click GoiY");
        Host.Run("click ReRandom");
        Host.Run("tile 1 1");
        Host.Run("wait 3");
        // timeScale is 0, so neither the clicks nor "wait 3" take time off, and the hint,
        // reshuffle and tile click change nothing.
        Assert.Equal(149.5f, Countime.time, 2);
        Assert.Equal(before, Values());
        Assert.False(Selected(1, 1));
        Assert.DoesNotContain("pause menu shown", Host.Run("click Play"));
        // Resuming runs 0.5 s of frames, taking 149.5 down to 149.
        Assert.Equal(149f, Countime.time, 2);
    }

    [Fact]
    public void TheMenuMuteSilencesTheBoard()
    {
        Host.Start("Menu");
        // Each click toggles the icon.
        Assert.Contains("Sound [SoundOff]", Host.Run("click Sound"));
        Assert.Contains("Sound [SoundOn]", Host.Run("click Sound"));
        Host.Run("click Play");
        string sounds = Host.Run("click GoiY") + Host.Run("click ReRandom");
        Assert.Contains("said: sound: goiy", sounds);
        Assert.Contains("said: sound: rerandom", sounds);

        Host.Start("Menu");
        // The mute set in the menu is static, so it carries into Man1 and silences the hint and
        // reshuffle sounds.
        Host.Run("click Sound");
        Host.Run("click Play");
        Assert.DoesNotContain("sound:", Host.Run("click GoiY") + Host.Run("click ReRandom"));
    }
}
