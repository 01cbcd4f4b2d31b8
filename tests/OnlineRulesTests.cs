using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules of an online game: missed turns, skips and the opponent leaving, with the opponent driven by the test.</summary>
public class OnlineRulesTests
{
    static bool Lost(string heart) { return Engine.FindPath(heart).GetComponent<Animator>().GetBool("lost"); }

    [Fact]
    public void ThreeMissedTurnsLoseTheGame()
    {
        using Opponent bob = OnlineTests.Match();
        for (int missed = 1; missed <= 3; missed++)
        {
            bob.Raise(2, "1");
            Game.Wait(() => Game.Find<Button>("Dice")?.interactable == true);
            if (missed == 1) Game.Wait(() => SoundManager._obj._gameSounds[12].isPlaying, 20);
            Game.Wait(() => bob.Events(8).Count == missed, 25);
            if (missed < 3)
            {
                Assert.True(Lost("MyHealth/Heart_" + (4 - missed)));
                Game.Wait(() => bob.Events(6).Count == 2 * missed);
                Assert.Equal(3, GameController._obj.TurnNumber);
            }
        }
        Game.Wait(() => Game.Scene == "MainMenu");
        Assert.Equal(1, PlayerPrefs.GetInt("RTM_LOST"));
        Assert.Equal(0, PlayerPrefs.GetInt("RTM_WIN"));
        Assert.Equal(3, Game.Output.Split("[toast] You ran out of time!").Length - 1);
    }

    [Fact]
    public void TheOpponentsThirdSkipWinsTheGame()
    {
        using Opponent bob = OnlineTests.Match();
        for (int skipped = 1; skipped <= 3; skipped++)
        {
            bob.Raise(8, "skip");
            if (skipped == 3) break;
            Game.Wait(() => Game.Find<Button>("Dice")?.interactable == true);
            Assert.True(Lost("OpponentHealth/Heart_" + (4 - skipped)));
            GameController._obj.NEW_DICE_LIST = new List<int> { 1 };
            Game.Do("click Dice");
            Game.Wait(() => bob.Events(2).Count == skipped);
            Game.Run(1);
            bob.Raise(6, "1");
            Game.Wait(() => GameController._obj.TurnNumber == 3);
        }
        Game.Wait(() => Game.Scene == "MainMenu");
        Assert.Equal(1, PlayerPrefs.GetInt("RTM_WIN"));
        Assert.Equal(0, PlayerPrefs.GetInt("RTM_LOST"));
    }

    [Theory]
    [InlineData(110, 1)]
    [InlineData(109, 0)]
    public void AnOpponentWhoLeavesPastHalfTheGameGivesTheWin(int stepsDone, int wins)
    {
        using Opponent bob = OnlineTests.Match();
        GameManager._obj.RTM_GAME_STATS = stepsDone;
        bob.Dispose();
        Game.Wait(() => GameController._obj.b_isGameWon);
        Assert.Equal(wins == 1, Engine.FindPath("DisconnectedPopup/Won") != null);
        Game.Wait(() => Game.Scene == "MainMenu");
        Assert.Equal(wins, PlayerPrefs.GetInt("RTM_WIN"));
    }
}
