using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Sign-in, the player's name and picture, rate my app, share and the country, from the main menu.</summary>
public class SignInTests : IDisposable
{
    public void Dispose()
    {
        Environment.SetEnvironmentVariable("FB_USER", null);
        Game.Server?.Stop();
        Game.Server = null;
    }

    static string Name { get { return Game.Find<Text>("gSignIn/Name").text; } }
    static Sprite Picture { get { return Game.Find<Image>("gSignIn/Avatar/Pic")?.sprite; } }

    [Fact]
    public void FacebookSignInShowsTheNameAndPictureUntilLogoutBringsBackTheEnteredName()
    {
        Game.Servers();
        Environment.SetEnvironmentVariable("FB_USER", "Dora Explorer");
        Game.Start(online: true);
        Game.Do("type EnterName/InputName dora");
        Game.Do("click EnterName/Btn_Continue");
        Game.Do("click btn_FB_Login");
        Game.Wait(() => Picture?.texture.width == 128);
        Assert.Equal("Dora Explo...", Name);
        Assert.NotNull(Engine.FindPath("btn_FB_Logout"));
        Assert.Equal("Dora Explorer", PlayerPrefs.GetString("m_pname"));

        Game.Restart();
        Game.Wait(() => Picture?.texture.width == 128);
        Assert.Equal("Dora Explo...", Name);
        Game.Do("click btn_FB_Logout");
        Game.Wait(() => Picture.name == "default_profile");
        Assert.Equal("Dora", Name);
        Assert.Equal("Dora", Game.Find<Text>("PlayerName").text);
        Assert.Null(Engine.FindPath("btn_FB_Logout"));
    }

    [Fact]
    public void ASignInFromTheOnlineLoginWindowGoesOnToTheSearch()
    {
        Game.Servers();
        Environment.SetEnvironmentVariable("FB_USER", "Dora Explorer");
        string data = Game.Start(online: true);
        Game.Do("click Btn_Online");
        Game.Do("click Btn_PlayOnline");
        Game.Do("click Btn_Facebook");
        Game.Wait(() => PhotonNetwork.inRoom);
        Assert.Equal("Dora Explo...", Game.Find<Text>("SearchPlayerScreen/Me/Name").text);
        Assert.Equal(128, Game.Find<Image>("SearchPlayerScreen/Me/Pic").sprite.texture.width);

        // the session has expired by the next start: playing online asks for a sign-in again
        Game.Do("click SearchPlayerScreen/Btn_Cancel");
        File.Delete(Path.Combine(data, "facebook_session.txt"));
        Game.Restart();
        Game.Do("click Btn_Online");
        Game.Do("click Btn_PlayOnline");
        Game.Run(0.5f);
        Assert.Equal(1f, Game.Find<RectTransform>("LoginWindow").localScale.x);
    }

    [Fact]
    public void AGuestPlaysUnderTheEnteredNameCutToTheLongestName()
    {
        Game.Start(online: true);
        Game.Do("type EnterName/InputName alexandrina");
        Game.Do("click EnterName/Btn_Continue");
        Assert.Equal("Alexandrin...", Name);
        Game.Do("click Btn_Online");
        Game.Do("click Btn_PlayOnline");
        Game.Do("click Btn_Guest");
        Assert.Equal("Alexandrin...", Game.Find<Text>("SearchPlayerScreen/Me/Name").text);
        Game.Run(0.5f);
        Assert.Equal(0f, Game.Find<RectTransform>("LoginWindow")?.localScale.x ?? 0f);
    }

    [Fact]
    public void ThePageLikeAndTheFeedShareGoThroughFacebook()
    {
        Game.Start(online: true);
        Game.Do("click Btn_FBLike");
        Assert.Contains("[open url] https://www.facebook.com/examplegamepage/", Game.Output);
        Game.Do("click Btn_FBShare");
        Assert.Contains("[facebook] share to feed: Ludo King", Game.Output);
    }

    /// <summary>Wins a game against the computer: the player's dice bring tokens out and home, the computer's never do.</summary>
    static void WinAgainstComputer()
    {
        Game.Do("click Btn_CompVsMe");
        Game.Run(2);
        GameController game = GameController._obj;
        PingController[] mine = game.PLAYERS[1].GetComponentsInChildren<PingController>();
        while (Game.Find<RectTransform>("GameWonScreen").localScale.x == 0)
        {
            PingController moving = mine.FirstOrDefault(t => t.b_isOffTheMark && !t.b_isPingAtHome);
            if (game.b_canDrawDice) game.NEW_DICE_LIST = new List<int> { game.TurnNumber == 3 ? 1 : moving == null ? 6 : Math.Min(5, 56 - moving.pingCurrentValue) };
            Game.PlayOneStep();
        }
        Game.Run(1);
        Game.Do("click Btn_MainMenu");
        Game.Run(2);
    }

    static bool RatePopupShown { get { return Game.Find<RectTransform>("RateMyApp")?.localScale.x > 0; } }

    [Fact]
    public void RateMyAppAsksAfterAWonGameAndAgainOnALaterDayUntilRated()
    {
        Game.Start();
        WinAgainstComputer();
        Assert.True(RatePopupShown);
        Game.Do("click Btn_Later");
        Game.Run(1);
        Assert.False(RatePopupShown);
        WinAgainstComputer();
        Assert.False(RatePopupShown);

        PlayerPrefs.SetString("LAST_DATE", DateTime.Now.AddDays(-1).ToString());
        Game.Restart();
        WinAgainstComputer();
        Assert.True(RatePopupShown);
        Game.Do("click Btn_RateNow");
        Assert.Contains("[open url] https://social.example/boardgame", Game.Output);
        PlayerPrefs.SetString("LAST_DATE", DateTime.Now.AddDays(-1).ToString());
        Game.Restart();
        WinAgainstComputer();
        Assert.False(RatePopupShown);
    }

    [Fact]
    public void ShareSavesTheScreenAndOpensTheShareSheetOnlyOnline()
    {
        Game.Start(online: true);
        Game.Do("click Btn_Settings");
        Game.Run(1);
        Game.Do("click Btn_Settings/Btn_Share");
        Game.Run(1.5f);
        string image = Path.Combine(Application.persistentDataPath, "LudoKing.png");
        Assert.Contains("[share] Sharing Ludo King... Ludo King: Ludo King is awesome game.", Game.Output);
        Assert.Contains("(image " + image + ")", Game.Output);
        byte[] png = File.ReadAllBytes(image);
        Assert.Equal(720, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);

        Environment.SetEnvironmentVariable("OFFLINE", "1");
        Game.Restart();
        Game.Do("click Btn_Settings");
        Game.Run(1);
        Game.Do("click Btn_Settings/Btn_Share");
        Game.Run(1.5f);
        Assert.Contains("[toast] Check Your Internet Connection!", Game.Output);
    }

    [Fact]
    public void APickedCountryShowsItsFlagAndIsKeptAcrossARestart()
    {
        Game.Start();
        Game.Do("click Dropdown");
        Game.Run(0.5f);
        Assert.Equal("IN", Game.Find<Image>("Dropdown List/Viewport/Content/Item 8: India/Flag").sprite.name);
        Game.Do("pick Dropdown 8");
        Assert.Equal("IN", ThirdParties.i.COUNTRY_CODE);
        Assert.Equal("IN", Game.Find<Image>("DisplayFlag").sprite.name);
        Assert.Null(Engine.FindPath("Dropdown List"));

        Game.Restart();
        Assert.Equal("IN", PlayerPrefs.GetString("C_CODE"));
        Assert.Equal("India", Game.Find<Text>("Dropdown/Label").text);
        Assert.Equal("IN", Game.Find<Image>("SelectCountry/Flag").sprite.name);
        Game.Do("click Btn_CompVsMe");
        Game.Run(2);
        Game.Do("click Btn_Back");
        Game.Run(1);
        Game.Do("click ExitPopup/Btn_Yes");
        Assert.Equal("IN", Game.Find<Text>("txt_countryCode").text);
    }
}
