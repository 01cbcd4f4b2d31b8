using System.Linq;
using UnityEngine;
using Xunit;

public class CompVsMeTests
{
    static PingController[] Tokens(int player) { return GameController._obj.PLAYERS[player].GetComponentsInChildren<PingController>(); }

    [Fact]
    public void ATokenIsCapturedAndOneReachesHome()
    {
        Game.Start(seed: 3);
        Game.Do("click Btn_CompVsMe");
        Game.Run(2);
        PingController[] all = Tokens(1).Concat(Tokens(3)).ToArray();
        Vector3[] yard = all.Select(t => t.transform.position).ToArray();
        bool[] wasOut = new bool[all.Length];
        PingController captured = null, home = null;
        for (int step = 0; step < 20000 && (captured == null || home == null); step++)
        {
            Game.PlayOneStep();
            for (int i = 0; i < all.Length; i++)
            {
                if (wasOut[i] && !all[i].b_isOffTheMark && captured == null) captured = all[i];
                wasOut[i] = all[i].b_isOffTheMark;
                if (all[i].b_isPingAtHome && home == null) home = all[i];
            }
        }
        Assert.NotNull(captured);
        Assert.NotNull(home);
        Game.Run(5);
        Assert.Equal(0, captured.pingCurrentValue);
        Assert.Equal(yard[System.Array.IndexOf(all, captured)], captured.transform.position);
        string homeCell = "Home" + home.PING_TYPE;
        Assert.Equal(GameObject.Find(homeCell).transform.position, home.transform.position);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void AGamePlayedToItsEndShowsTheResultWithTheWinsAndLossesKept()
    {
        Game.Start(seed: 5);
        Game.Do("click Btn_CompVsMe");
        Game.Run(2);
        RectTransform result = Game.Find<RectTransform>("GameWonScreen");
        for (int step = 0; step < 60000 && result.localScale.x == 0; step++) Game.PlayOneStep();
        Game.Run(1);
        Assert.Equal(1f, result.localScale.x);
        bool won = Tokens(1).All(t => t.b_isPingAtHome);
        Assert.NotEqual(won, Tokens(3).All(t => t.b_isPingAtHome));
        Assert.Equal(won ? "1" : "0", Game.Find<UnityEngine.UI.Text>("GameWonScreen/Wins").text);
        Assert.Equal(won ? "0" : "1", Game.Find<UnityEngine.UI.Text>("GameWonScreen/Losses").text);
        Assert.Equal(won ? 1 : 0, PlayerPrefs.GetInt("WIN_VS_COMP"));

        Game.Do("click Btn_Replay");
        Assert.Equal("CompAndMe", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Game.Do("click Btn_Back");
        Game.Run(1);
        Game.Do("click ExitPopup/Btn_Yes");
        Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Empty(Game.Errors);
    }
}
