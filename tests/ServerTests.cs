using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The jobs that rest on the game's servers, with the server stand-in started by the test.</summary>
public class ServerTests : IDisposable
{
    public void Dispose()
    {
        Game.Server?.Stop();
        Game.Server = null;
    }

    static void Register(string name)
    {
        Game.Do("type EnterName/InputName " + name);
        Game.Do("click EnterName/Btn_Continue");
        Game.Wait(() => PlayerPrefs.GetInt("REG") == 1);
    }

    static void Config(Action<JsonObject> change)
    {
        string file = Path.Combine(Game.Data, "ludo_local.json");
        JsonObject config = JsonNode.Parse(File.ReadAllText(file)).AsObject();
        change(config["result"].AsObject());
        File.WriteAllText(file, config.ToJsonString());
    }

    static string[] Rows() { return Engine.FindPath("LeaderboardPanel/List").transform.Cast<Transform>().Where(s => s.gameObject.activeSelf).Select(s => s.GetChild(2).GetComponent<Text>().text + " " + s.GetChild(3).GetComponent<Text>().text).ToArray(); }

    [Fact]
    public void AGameAgainstTheComputerSendsItsResultToTheLeaderboard()
    {
        Game.Servers();
        Game.Start(seed: 5, online: true);
        Register("alice");
        Game.Do("click Btn_CompVsMe");
        Game.Run(2);
        RectTransform result = Game.Find<RectTransform>("GameWonScreen");
        for (int step = 0; step < 60000 && result.localScale.x == 0; step++) Game.PlayOneStep();
        Game.Wait(() => PlayerPrefs.GetInt("UPDATE") == 1 && PlayerPrefs.GetInt("LOST_VS_COMP") + PlayerPrefs.GetInt("WIN_VS_COMP") == 1);
        Game.Do("click Btn_MainMenu");
        Game.Do("click Btn_Leaderboard");
        Game.Do("click Btn_AllTime");
        Game.Wait(() => Rows().Length == 1);
        Assert.Equal("Alice " + PlayerPrefs.GetInt("WIN_VS_COMP"), Rows()[0]);
    }

    [Fact]
    public void TheLeaderboardRanksPlayersForTodayAndForAllTime()
    {
        Game.Servers();
        Game.Server.Clock = () => DateTime.Now.AddDays(-1);
        Game.Start(online: true);
        Register("alice");
        GlobalLeaderBoard.Instance.GLB_UpdateScore(1, 1, 1, 0, 1);
        GlobalLeaderBoard.Instance.GLB_UpdateScore(1, 1, 2, 0, 1);
        Game.Server.Clock = () => DateTime.Now;
        Game.Start(online: true);
        Register("bob");
        GlobalLeaderBoard.Instance.GLB_UpdateScore(1, 1, 1, 0, 1);

        Game.Do("click Btn_Leaderboard");
        Game.Wait(() => Game.Find<Text>("MyRank/Rank")?.text == "1");
        Assert.Equal("Bob 1", Rows()[0]);
        Game.Do("click Btn_AllTime");
        Game.Wait(() => Game.Find<Text>("MyRank/Rank").text == "2");
        Assert.Equal(new[] { "Alice 2", "Bob 1" }, Rows());
        Game.Do("click Btn_Daily");
        Assert.Equal(new[] { "Bob 1" }, Rows());
        Game.Do("click Tabs/Btn_Survival");
        Game.Wait(() => Rows().Length == 2);
        Assert.Equal(new[] { "Alice 0", "Bob 0" }, Rows());
        Game.Do("click LeaderboardPanel/Btn_Close");
        Game.Run(1);
        Assert.Equal(1596f, Game.Find<RectTransform>("LeaderboardPanel").anchoredPosition.y);
    }

    [Fact]
    public void TheRemoteConfigSwitchesTheUpdateAlertsTheStripAndTheAds()
    {
        Game.Servers();
        Game.Start(online: true);
        Assert.NotNull(Engine.FindPath("MoreGameStrip"));
        Assert.DoesNotContain("[alert] Update Available!", Game.Output);
        Assert.Equal(0, PlayerPrefs.GetInt("NO_ADS"));
        Assert.Equal(0, PlayerPrefs.GetInt("IAP-UPDATED"));

        Config(c => { c["cur_ver_new"] = 1.6; c["MpForceUpdate"] = 2.0; c["MGStripActive"] = 0; c["interstitialControl"] = 2; });
        Game.Restart();
        Game.Run(1.5f);
        Assert.Contains("[alert] Update Available!", Game.Output);
        Assert.NotNull(Engine.FindPath("UpdateImage"));
        Assert.Null(Engine.FindPath("MoreGameStrip"));
        Game.Do("click Btn_Online");
        Game.Do("click Btn_PlayOnline");
        Game.Run(1);
        Assert.Equal(1f, Game.Find<RectTransform>("UpdateRequired").localScale.x);
        Game.Do("click UpdateRequired/Btn_Update");
        Assert.Contains("[open url] https://game.example/android", Game.Output);

        Game.Do("click Btn_CompVsMe");
        Game.Run(2);
        Game.Do("click Btn_Back");
        Game.Run(1);
        Game.Do("click ExitPopup/Btn_Yes");
        Assert.Contains("[ad] Vungle video shown", Game.Output);

        PlayerPrefs.SetInt("NO_ADS", 1);
        Game.Restart();
        int shown = Game.Output.Length;
        Game.Do("click Btn_CompVsMe");
        Game.Run(2);
        Assert.DoesNotContain("[ad]", Game.Output.Substring(shown));
    }

    [Fact]
    public void NoAdsIsBoughtOnlyOnAPaidAnswerAndItsOrderIsSentAtTheNextStart()
    {
        Game.Servers();
        Game.Start(online: true);
        Game.Do("click btn_IAP");
        Assert.Contains("[billing] com.telretix.ludoadsfree: not paid", Game.Output);
        Assert.Equal(0, PlayerPrefs.GetInt("NO_ADS"));
        Assert.NotNull(Engine.FindPath("btn_IAP"));

        Billing.PayNext("GPA.1234-5678", "purchased");
        Game.Do("click btn_IAP");
        Assert.Null(Engine.FindPath("btn_IAP"));
        Assert.Equal(1, PlayerPrefs.GetInt("NO_ADS"));
        int shown = Game.Output.Length;
        Game.Do("click Btn_CompVsMe");
        Game.Run(2);
        Game.Do("click Btn_Back");
        Game.Run(1);
        Game.Do("click ExitPopup/Btn_Yes");
        Assert.DoesNotContain("[ad]", Game.Output.Substring(shown));
        Game.Restart();
        Game.Wait(() => Game.Output.Contains("purchase restore: order GPA.1234-5678 purchased: not paid"));
    }

    [Fact]
    public void TheHouseAdCountsRoundItsGamesAndThePromotionsCycle()
    {
        Game.Servers();
        Game.Start(online: true);
        Register("alice");
        Game.Do("click YoYo");
        Game.Run(31);
        Game.Do("click YoYo");
        Assert.Contains("[open url] https://game.example/snakes\n[open url] https://game.example/carrom", Game.Output.Replace("\r", ""));
        Assert.Equal(3, Engine.FindPath("MoreGamesGrid").transform.childCount);
        Game.Do("click MoreGamesGrid/3");
        Assert.Contains("[open url] https://game.example/chess", Game.Output);
        foreach (string link in new[] { "snakes", "carrom", "snakes" })
        {
            Game.Restart();
            Game.Run(1);
            Assert.Equal(1f, Game.Find<RectTransform>("FullScreenAd").localScale.x);
            Game.Do("click FullScreenAd/Btn_Yes");
            Assert.EndsWith("[open url] https://game.example/" + link, Game.Output.Trim());
        }
        Assert.Equal(1, PlayerPrefs.GetInt("FULL_COUNT"));
    }

    [Fact]
    public void TheChatListAndThePlayersOnlineComeFromTheServer()
    {
        Game.Servers();
        Game.Start(online: true);
        Assert.Equal(JsonNode.Parse(File.ReadAllText(Path.Combine(Game.Data, "chatmessages.json")))["ChatMessages"].AsArray().Select(m => (string)m), GameManager._obj.ChatMessages);
        using Opponent bob = new Opponent("Bob", "4.1");
        using Opponent carol = new Opponent("Carol", "4.1");
        Game.Do("type EnterName/InputName alice");
        Game.Do("click Btn_Online");
        Game.Do("click Btn_PlayOnline");
        Game.Do("click Btn_Guest");
        Game.Wait(() => PhotonNetwork.inRoom && PhotonNetwork.countOfPlayers == 3);
        Game.Do("click SearchPlayerScreen/Btn_Cancel");
        Game.Wait(() => Game.Find<Text>("OnlinePlayers/txt_onlinePlayers")?.text == "Players Online: 3", 12);
    }

    [Fact]
    public void WithoutInternetOrServerTheGameSaysSoAndKeepsItsDefaults()
    {
        Game.Servers();
        Game.Start(online: true);
        Register("alice");
        Environment.SetEnvironmentVariable("OFFLINE", "1");
        Game.Restart();
        Game.Do("click Btn_Leaderboard");
        Assert.Contains("[toast] Check Internet Connection!", Game.Output);
        Assert.Equal("Hi!", GameManager._obj.ChatMessages[0]);
        Assert.Null(Engine.FindPath("MoreGameStrip"));

        File.WriteAllText(Path.Combine(Game.Data, "ludo_local.json"), "<html>not json</html>");
        File.Delete(Path.Combine(Game.Data, "chatmessages.json"));
        Environment.SetEnvironmentVariable("OFFLINE", "0");
        Game.Restart();
        Assert.Equal("Hi!", GameManager._obj.ChatMessages[0]);
        Assert.Null(Engine.FindPath("MoreGameStrip"));
        Game.Server.Stop();
        Game.Do("click gSignIn/Btn_EditName");
        Game.Do("type EnterName/InputName alicia");
        Game.Do("click EnterName/Btn_Continue");
        Assert.Contains("[toast] Unable to connect server", Game.Output);
        Assert.Empty(Game.Errors);
    }
}
