using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests : SceneTest
{
    [Fact]
    public void NextToFollowsTheOffsetColumns()
    {
        // a short column's space touches the long column's spaces level with it and one below
        Assert.True(game.NextTo(1, 1, 0, 1));
        Assert.True(game.NextTo(1, 2, 0, 1));
        Assert.False(game.NextTo(1, 0, 0, 1));
        // a long column's space touches the short column's spaces level with it and one above
        Assert.True(game.NextTo(0, 0, 1, 1));
        Assert.True(game.NextTo(2, 1, 1, 1));
        Assert.False(game.NextTo(0, 2, 1, 1));
        // in the same column, one up and one down
        Assert.True(game.NextTo(1, 0, 1, 1));
        Assert.True(game.NextTo(1, 2, 1, 1));
        // too far
        Assert.False(game.NextTo(2, 1, 0, 1));
        Assert.False(game.NextTo(1, 3, 1, 1));
    }

    [Fact]
    public void ACounterIsSurroundedWhenNoAdjacentSpaceIsEmpty()
    {
        Do("play");
        var board = game.boardCounters;
        Assert.False(game.IsSurrounded("PlayerCounter", board));
        board[0][0] = board[0][2] = board[1][1] = "ComputerBlock";
        board[4][1] = "";
        board[1][2] = "ComputerCounter";
        Assert.True(game.IsSurrounded("PlayerCounter", board));
    }

    [Fact]
    public void MinimaxSeesALastCounterTrapped()
    {
        Do("play");
        var board = game.boardCounters;
        board[0][1] = "PlayerBlock";
        board[0][0] = "PlayerCounter";
        board[1][0] = "PlayerBlock"; // space 0 keeps one free neighbour, space 4
        Assert.Equal(27 - 1, game.Minimax(board, "Computer", 0, 0, 1, -1, -1));

        // your 4 blocks hem in the computer's counter: whichever space it puts its last block on, it is trapped
        Do("difficulty 0;play");
        board = game.boardCounters;
        board[3][1] = board[3][2] = board[4][0] = board[4][2] = "PlayerBlock";
        Assert.Equal(-20 + 2, game.Minimax(board, "Computer", 0, 0, 1, -1, -1));
    }

    [Fact]
    public void ForcedSwitchWhenOutOfBlocksOrHemmedIn()
    {
        string screen = Do("difficulty 0;play;mode;click 16;click 13;click 10;click 6");
        Assert.Contains("forced switch [36]: You've run out of blocks", screen);
        Assert.Contains("mode [36]: You are in Counter Move mode", screen);

        Start();
        Do("play");
        var board = game.boardCounters;
        board[0][0] = board[0][2] = board[1][1] = board[1][2] = "ComputerBlock";
        screen = Do("wait 0.02");
        Assert.Contains("forced switch [36]: You can't move your counter", screen);
        Assert.Contains("mode [36]: You are in Block Place mode", screen);
    }

    [Fact]
    public void ReadingTheInstructionPagesStopsTheHints()
    {
        Do("instructions;next;menu;play;wait 0.1");
        Assert.DoesNotContain(true, HintsShown());
    }

    [Fact]
    public void MutePausesAndAgainRestoresTheVolume()
    {
        string screen = Do("volume 0.8;mute");
        Assert.False(scene.Music.isPlaying);
        Assert.Equal(0, scene.Volume.value);
        Assert.Contains("icon muted", screen);

        screen = Do("mute");
        Assert.True(scene.Music.isPlaying);
        Assert.Equal(0.8f, scene.Volume.value);
        Assert.Contains("icon sound on", screen);
    }
}
