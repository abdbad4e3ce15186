/*
 * Checks the game end to end through the commands of Program's console, asserting on the printed
 * screens and on fields of the GameController and the Scene. Lines are matched by the formats Show
 * writes, such as a space cell " 1 you" or a text line "label [fontSize]: text". The "> (the game
 * goes on)" line splits one command's output into the screen before and the screen after the
 * computer's turn or the end fade. The scene, game and helper members used here come from
 * SceneTest.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each job of shared/JOBS.md.
public class JobTests : SceneTest
{
    /// <summary>
    /// The script is on Easy, a semicolon-separated list of console commands. The test below
    /// asserts that it ends with the computer's counter trapped.
    /// </summary>
    public const string WinningGame = "difficulty 0;play;click 4;mode;click 7;mode;click 8;click 11;mode;click 9;mode;click 8;mode;click 15;click 12;click 11";
    /// <summary>
    /// The test below asserts that this script ends with the player's counter trapped.
    /// </summary>
    public const string LosingGame = "difficulty 0;play;mode;click 16;click 0;click 2;click 5;click 8";

    [Fact]
    public void PlayStartsAFreshGameWithTheChosenDifficultyAndColours()
    {
        string screen = Do("difficulty 0;colours 1;play");
        Assert.Equal("PlayerCounter", At(1));
        Assert.Equal("ComputerCounter", At(15));
        // " 1 you" is Show's cell for space 1: the number padded to two characters, a blank
        // because the space is not clickable, then the owner.
        Assert.Contains(" 1 you", screen);
        Assert.Contains("15 cpu", screen);
        Assert.Contains("mode [36]: You are in Counter Move mode", screen);
        Assert.Contains("mode button [36]: Change to Block Place mode", screen);
        // The bracketed numbers are font sizes. The status lines are expected at 28 while goes are
        // counted, and at 37 once only blocks are, as the next tests show.
        Assert.Contains("you [28]: You have 4 goes before placing a block and 4 blocks.", screen);
        Assert.Contains("computer [28]: Computer has 4 goes before placing a block and 4 blocks.", screen);
        // Difficulty 0, 1 and 2 are expected to give depths 2, 5 and 7, which this test checks
        // across three fresh games.
        Assert.Equal(2, game.depthSearch);
        Assert.Equal(game.PlayerColours[1], game.PlayerColor);
        Assert.Equal(game.ComputerColours[1], game.ComputerColor);

        // After a move and a change of difficulty, "play" must put the counter back on space 1 and
        // reset the count of goes.
        screen = Do("click 0;difficulty 2;play");
        Assert.Equal("PlayerCounter", At(1));
        Assert.Equal("", At(0));
        Assert.Contains("you [28]: You have 4 goes before placing a block and 4 blocks.", screen);
        Assert.Equal(7, game.depthSearch);
        Do("difficulty 1;play");
        Assert.Equal(5, game.depthSearch);
    }

    [Fact]
    public void ClickMovesYourCounterToAnAdjacentEmptySpaceOnly()
    {
        Do("play");
        // At the start, exactly these spaces take clicks: the empty neighbours of the player's
        // counter on space 1.
        Assert.Equal(new[] { 0, 2, 4, 5 }, Enumerable.Range(0, 17).Where(space => scene.Spaces[space].interactable));

        // Space 8 is not clickable, so Button.Click ignores it: nothing moves and the computer
        // does not start thinking.
        string screen = Do("click 8");
        Assert.Equal("", At(8));
        Assert.Equal("PlayerCounter", At(1));
        Assert.DoesNotContain("thinking", screen);

        screen = Do("click 0");
        Assert.Equal("PlayerCounter", At(0));
        Assert.Equal("", At(1));
        Assert.Contains("you [28]: You have 3 goes before placing a block and 4 blocks.", screen);
    }

    [Fact]
    public void ModeThenClickPlacesABlockOnAnyEmptySpace()
    {
        Do("play");
        string screen = Do("mode");
        Assert.Contains("mode [36]: You are in Block Place mode", screen);
        Assert.Contains("mode button [36]: Change to Counter Move mode", screen);
        Assert.True(scene.Spaces[16].interactable);

        screen = Do("click 16");
        Assert.Equal("PlayerBlock", At(16));
        Assert.Contains("16 #you", screen);
        Assert.Contains("you [37]: You have 3 blocks.", screen);
    }

    [Fact]
    public void ComputerRepliesToEachClickAtTheChosenDepth()
    {
        Do("difficulty 2;play");
        string screen = Do("click 0");
        // The thinking text must appear only on the screen before the computer's reply.
        int after = screen.IndexOf("> (the game goes on)");
        Assert.Contains("thinking [36]: Computer Thinking", screen.Substring(0, after));
        Assert.DoesNotContain("thinking", screen.Substring(after));
        Assert.Equal("ComputerCounter", At(11));
        Assert.Contains("computer [28]: Computer has 3 goes before placing a block and 4 blocks.", screen);

        screen = Do("click 3");
        Assert.Equal(3, game.maxDepth); // Hard's 7, less 4 while the computer has made few moves
        Assert.Equal("ComputerBlock", At(4));
        Assert.Contains("computer [37]: Computer has 3 blocks.", screen);
    }

    [Fact]
    public void NoGoesLeftForcesBlockPlaceModeFor1Point3Seconds()
    {
        // Two moves there and back use up the player's goes, which forces Block Place mode.
        string screen = Do("difficulty 0;play;click 0;click 3;click 0;click 3");
        Assert.Contains("forced switch [36]: You must now place a block", screen);
        Assert.Contains("mode [36]: You are in Block Place mode", screen);
        // The forced-switch message is still shown after 1.2 s, and gone once another 0.2 s has
        // passed.
        Assert.Contains("forced switch", Do("wait 1.2"));
        Assert.DoesNotContain("forced switch", Do("wait 0.2"));
    }

    [Fact]
    public void TrappingACounterWithNoBlocksLeftShowsWinOrLose()
    {
        string screen = Do(WinningGame);
        int after = screen.IndexOf("> (the game goes on)");
        Assert.Contains("mist shows", screen.Substring(0, after));
        Assert.Contains("win panel", screen.Substring(after));
        Assert.DoesNotContain("lose panel", screen);
        Assert.True(game.IsSurrounded("ComputerCounter", game.boardCounters));

        Start();
        screen = Do(LosingGame);
        Assert.Contains("lose panel", screen);
        Assert.DoesNotContain("win panel", screen);
        Assert.True(game.IsSurrounded("PlayerCounter", game.boardCounters));
    }

    [Fact]
    public void StatusLinesCountGoesAndBlocks()
    {
        string screen = Do("difficulty 0;play;click 0;click 3;click 7");
        Assert.Contains("you [28]: You have 1 go before placing a block and 4 blocks.", screen);
        Assert.Contains("computer [28]: Computer has 1 go before placing a block and 4 blocks.", screen);

        screen = Do("click 10;click 16");
        Assert.Contains("you [37]: You have 3 blocks.", screen);
        Assert.Contains("computer [37]: Computer has 3 blocks.", screen);
    }

    [Fact]
    public void HintsFollowTheComputersMovesInTheFirstGameOnly()
    {
        Do("difficulty 0;play");
        Assert.Equal(new[] { true, true, false, false }, HintsShown());
        Do("click 0;wait 0.1");
        Assert.Equal(new[] { false, false, true, false }, HintsShown());
        Do("click 3;wait 0.1");
        Assert.Equal(new[] { false, false, false, true }, HintsShown());
        Do("mode;wait 0.1");
        Assert.Equal(new[] { false, false, false, false }, HintsShown());
        // Finishing the hints in the first game stores this key, so the second "play" shows none.
        Assert.True(PlayerPrefs.HasKey("hasInstructionsRead"));

        Do("play;wait 0.1");
        Assert.DoesNotContain(true, HintsShown());
        Engine.Quit();
        // OnApplicationQuit is expected to delete the key again.
        Assert.False(PlayerPrefs.HasKey("hasInstructionsRead"));
    }

    [Fact]
    public void MusicPitchFollowsYourFreeSpacesAndTheSliderSetsTheVolume()
    {
        Do("play");
        // At the start, pitch is expected to be (6 - 4) / 7 + 0.8 ≈ 1.0857, and after the first
        // move (6 - 3) / 7 + 0.8 ≈ 1.2286. Back in the menu it is reset to exactly 1.
        Assert.Equal((6 - 4) / 7f + 0.8f, scene.Music.pitch, 4);
        Do("click 0");
        Assert.Equal((6 - 3) / 7f + 0.8f, scene.Music.pitch, 4);
        Do("menu");
        Assert.Equal(1, scene.Music.pitch);

        // Volume 0 pauses the music and shows the muted icon, and a volume above 0 unpauses it.
        string screen = Do("volume 0");
        Assert.False(scene.Music.isPlaying);
        Assert.Contains("icon muted", screen);
        screen = Do("volume 0.8");
        Assert.True(scene.Music.isPlaying);
        Assert.Equal(0.8f, scene.Music.volume);
        Assert.Contains("icon sound on", screen);
    }

    [Fact]
    public void InstructionPagesOpenOnPageOneAndWrapBothWays()
    {
        Assert.Contains("instructions page 1 of 4, icon move", Do("instructions"));
        // From page 1, prev wraps to the last page, and next from page 4 wraps back to 1.
        Assert.Contains("instructions page 4 of 4, icon trapped", Do("prev"));
        Assert.Contains("instructions page 1 of 4, icon move", Do("next"));
        Assert.Contains("instructions page 2 of 4, icon mode", Do("next"));
        Assert.Equal(scene.Instructions.InstructionsSet[1], scene.Instructions.InstructionsTextCurrent.text);
        // Closing and reopening the panel starts again on page 1, whichever page was shown last.
        Assert.Contains("instructions page 1 of 4", Do("menu;instructions"));
    }

    [Fact]
    public void PulseScaleFollowsASineWave()
    {
        Do("play");
        // 130 frames are 2.6 s of simulated time. The test needs the peak and the trough of the
        // swing to both fall within this window.
        var scales = Enumerable.Range(0, 130).Select(frame =>
        {
            Engine.Frame();
            return scene.Pulsing.localScale.x;
        }).ToList();
        // minsize 1, give or take amount 0.1
        Assert.Equal(1.1f, scales.Max(), 3);
        Assert.Equal(0.9f, scales.Min(), 3);
    }

    [Fact]
    public void BoardScaleFitsTheNarrowerSideOfTheWindow()
    {
        Do("play;resize 1000 1000");
        // A square 1000 window fits the width: (1000 - 100) / 1000 = 0.9. At 1920 by 1080 the
        // height is the limit: 780 / 700 ≈ 1.1143.
        Assert.Equal((1000 - 50 - 50) / 1000f, scene.Board.localScale.x, 4);
        Do("resize 1920 1080");
        Assert.Equal((1080 - 200 - 100) / 700f, scene.Board.localScale.y, 4);
    }
}
