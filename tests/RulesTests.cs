using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the games rest on, with the dice's values chosen through GameController.NEW_DICE_LIST.</summary>
public class RulesTests
{
    static GameController game { get { return GameController._obj; } }

    static void Until(System.Func<bool> condition)
    {
        for (int i = 0; i < 400 && !condition(); i++) Game.Run(0.05f);
        Assert.True(condition());
    }

    /// <summary>The next roll (the player's or the computer's) gives value; then the token named is tapped.</summary>
    static void Roll(int value, string tap = null)
    {
        Until(() => game.b_canDrawDice);
        game.NEW_DICE_LIST = new List<int> { value };
        if (game.TurnNumber == 1) Game.Do("click Dice");
        Until(() => !game.b_canDrawDice);
        if (tap != null)
        {
            Until(() => Engine.FindPath(tap).GetComponent<CircleCollider2D>().enabled);
            Game.Do("click " + tap);
        }
        Game.Run(0.2f);
    }

    static PingController Token(int player, int number) { return Engine.FindPath("P" + player + "/Token_" + player + "_" + number).GetComponent<PingController>(); }

    static void StartAgainstComputer()
    {
        Game.Start();
        Game.Do("click Btn_CompVsMe");
        Game.Run(2);
    }

    [Fact]
    public void ThreeSixesInARowLoseTheTurn()
    {
        StartAgainstComputer();
        Roll(6, "P1/Token_1_1");
        Roll(6, "P1/Token_1_1");
        Until(() => game.b_canDrawDice);
        Assert.Equal(6, Token(1, 1).pingCurrentValue);
        Roll(6);
        Until(() => game.b_canDrawDice);
        Assert.Equal(6, Token(1, 1).pingCurrentValue);
        Assert.False(Token(1, 2).b_isOffTheMark);
        Assert.Equal(3, game.TurnNumber);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ATokenOnASafeCellIsNotCaptured()
    {
        StartAgainstComputer();
        Roll(6, "P1/Token_1_1");
        Roll(6, "P1/Token_1_2");
        Roll(1);
        Until(() => game.b_canDrawDice);
        PingController sitter = new[] { Token(1, 1), Token(1, 2) }.Single(t => t.pingCurrentValue == 0);
        PingController mover = new[] { Token(1, 1), Token(1, 2) }.Single(t => t.pingCurrentValue == 1);
        Roll(6);
        Roll(5);
        for (int i = 0; i < 4; i++)
        {
            Roll(5, "P1/" + mover.name);
            Roll(5);
        }
        Roll(5, "P1/" + mover.name);
        Roll(1);
        Game.Run(3);
        Vector3 startCell = GameObject.Find("Cell_0").transform.position;
        Assert.Contains(Enumerable.Range(1, 4).Select(n => Token(3, n)), t => t.transform.position == startCell);
        Assert.True(sitter.b_isOffTheMark);
        Assert.Equal(startCell, sitter.transform.position);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void StepFiftySixIsHomeAndNoRollMovesPastIt()
    {
        StartAgainstComputer();
        Roll(6, "P1/Token_1_1");
        Roll(5);
        for (int i = 0; i < 10; i++)
        {
            Roll(1);
            Roll(5);
        }
        Until(() => game.b_canDrawDice);
        Assert.Equal(55, Token(1, 1).pingCurrentValue);
        Assert.Equal(GameObject.Find("Home1_5").transform.position, Token(1, 1).transform.position);
        Roll(1);
        Roll(5);
        Until(() => game.b_canDrawDice);
        Assert.Equal(55, Token(1, 1).pingCurrentValue);
        Roll(1);
        Roll(1);
        Until(() => game.b_canDrawDice);
        Assert.True(Token(1, 1).b_isPingAtHome);
        Assert.Equal(GameObject.Find("Home1").transform.position, Token(1, 1).transform.position);
        Assert.Equal(1, game.TurnNumber);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void TheComputerMovesItsLastTokenOnTheHomeStretchWhenNoneCanEnterHome()
    {
        StartAgainstComputer();
        for (int token = 0; token < 2; token++)
        {
            Roll(1);
            Roll(6);
            Roll(5);
            for (int i = 0; i < 9; i++)
            {
                Roll(1);
                Roll(5);
            }
            Roll(1);
            Roll(4 - token);
        }
        Until(() => game.b_canDrawDice);
        Assert.Equal(54, Token(3, 1).pingCurrentValue);
        Assert.Equal(53, Token(3, 2).pingCurrentValue);
        Roll(1);
        Roll(1);
        Until(() => game.b_canDrawDice);
        Assert.Equal(54, Token(3, 2).pingCurrentValue);
        Assert.Equal(1, game.TurnNumber);
        Assert.Empty(Game.Errors);
    }
}
