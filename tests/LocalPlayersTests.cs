using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalPlayersTests
{
    [Fact]
    public void ThreeNamedPlayersTakeTurnsInOrderAndAFinishedPlayerIsPassedOver()
    {
        Game.Start(seed: 7);
        Game.Do("click Btn_234Player");
        Game.Do("click Btn_3Players");
        string[] names = { "", "Asha", "Bilal", "Chen" };
        for (int p = 1; p <= 3; p++) Game.Do("type PlayerSelection/Players/Row_" + p + "/Name " + names[p].ToLower());
        Game.Do("click Btn_Play");
        Game.Run(2);
        GameController game = GameController._obj;
        Assert.Equal(names.Skip(1), Enumerable.Range(1, 3).Select(p => Game.Find<Text>("PlayerDice_" + p + "/Name").text));
        Assert.False(game.PLAYERS[4].activeSelf);
        RectTransform result = Game.Find<RectTransform>("GameWonScreen");
        List<int> turns = new List<int> { game.TurnNumber };
        int finished = 0, passedOver = 0;
        for (int step = 0; step < 100000 && result.localScale.x == 0; step++)
        {
            Game.PlayOneStep();
            if (game.TurnNumber != turns[turns.Count - 1])
            {
                int from = turns[turns.Count - 1], to = game.TurnNumber;
                turns.Add(to);
                int expected = from % 3 + 1;
                if (expected == finished) { expected = expected % 3 + 1; passedOver++; }
                Assert.Equal(expected, to);
            }
            for (int p = 1; p <= 3 && finished == 0; p++)
                if (game.PLAYERS[p].GetComponentsInChildren<PingController>(true).All(t => t.b_isPingAtHome)) finished = p;
        }
        Assert.NotEqual(0, finished);
        Assert.True(passedOver > 0);
        Game.Run(1);
        Assert.Equal(1f, result.localScale.x);
        Assert.True(Engine.FindPath("WinnersCrown/Crown_" + finished + "/Place_1") != null);
        Assert.Equal(names[finished], Game.Find<Text>("Places/Place_1/Name").text);
        Assert.Equal(3, Enumerable.Range(1, 4).Count(i => Engine.FindPath("Places/Place_" + i) != null));
        Assert.Empty(Game.Errors);
    }
}
