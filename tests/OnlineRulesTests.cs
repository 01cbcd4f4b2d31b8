using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules of an online game: missed turns, skips, three sixes and the opponent leaving, with the opponent driven by the test.</summary>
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

    /// <summary>The game rolls six and taps its first token; the opponent's "move complete" follows.</summary>
    static void RollSix(Opponent bob)
    {
        Game.Wait(() => Game.Find<Button>("Dice")?.interactable == true);
        GameController._obj.NEW_DICE_LIST = new List<int> { 6 };
        Game.Do("click Dice");
        Game.Wait(() => Engine.FindPath("P1/Token_1_1").GetComponent<CircleCollider2D>().enabled);
        int moves = bob.Events(3).Count;
        Game.Do("click P1/Token_1_1");
        Game.Wait(() => bob.Events(3).Count > moves && GameController._obj.b_RTM_MoveFinished);
        bob.Raise(6, "1");
    }

    [Fact]
    public void ThreeSixesInARowPassTheTurnOnBothSides()
    {
        using Opponent bob = OnlineTests.Match();
        bob.Raise(2, "1");
        RollSix(bob);
        RollSix(bob);
        Game.Wait(() => Game.Find<Button>("Dice")?.interactable == true);
        GameController._obj.NEW_DICE_LIST = new List<int> { 6 };
        Game.Do("click Dice");
        Game.Wait(() => bob.Events(2).Count == 3);
        Assert.Equal(new[] { "6", "6", "6" }, bob.Events(2));
        Game.Wait(() => GameController._obj.TurnNumber == 3);
        for (int six = 1; six <= 3; six++)
        {
            int completed = bob.Events(6).Count;
            bob.Raise(2, "6");
            if (six == 3) break;
            Game.Run(1.5f);
            bob.Raise(3, "0");
            Game.Wait(() => bob.Events(6).Count > completed);
            Game.Run(1);
        }
        RollSix(bob);
        Game.Wait(() => Game.Find<Button>("Dice")?.interactable == true);
        Assert.Equal(1, GameController._obj.TurnNumber);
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
