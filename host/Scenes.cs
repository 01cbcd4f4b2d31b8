// The scenes' objects, as Unity loads them from the scene files: each scene holds the objects,
// components, children and field values that its scripts look up, bind or index, and each
// button calls the handler the scripts offer for it. Build indexes as in the build settings.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Build;

public static class Scenes
{
    public static void Register()
    {
        SceneManager.AddScene("Loading", Loading);
        SceneManager.AddScene("MainMenu", MainMenuScene);
        SceneManager.AddScene("CompAndMe", BoardScene);
        SceneManager.AddScene("234Player", PlayersScene);
        SceneManager.AddScene("Multiplayer", MultiplayerScene);
        SceneManager.AddScene("WaitingScene", WaitingScene);
        SceneManager.AddScene("Survival", SurvivalScene);
        SceneManager.AddScene("TableArrangement", TableScene);
    }

    // ---------------------------------------------------------------- Loading
    static void Loading()
    {
        Singletons();
        GameObject rtm = Go("Photon_RTM");
        Photon_RTM photon = Add<Photon_RTM>(rtm);
        photon.photonView = Add<PhotonView>(rtm);
        Add<Camera>(Go("Main Camera"));
        Label("Splash", Add<Canvas>(Ui("Canvas")).transform, "Ludo King");
    }

    // The Loading scene's objects that every other scene's scripts reach through their singletons.
    static void Singletons()
    {
        Add<GameManager>(Go("GameManager"));
        ThirdParties tp = Add<ThirdParties>(Go("ThirdParties"));
        tp.googleAnalytics = Add<GoogleAnalyticsV4>(Go("GAv4", tp.transform));
        tp.googleAnalytics.bundleVersion = "0";
        SoundManager sm = Add<SoundManager>(Go("SoundManager"));
        sm._gameSounds = new AudioSource[18];
        string[] sounds = { "IntroMusic", "Sound1", "Sound2", "CursorMove", "Ladder", "Snake", "Turn", "Roulette", "RouletteFinal", "StartGame", "NetJoin", "GameWin", "ClockTick", "Button", "SafePoint", "Spin", "Sword", "Chat" };
        for (int i = 0; i < sounds.Length; i++)
        {
            sm._gameSounds[i] = Add<AudioSource>(Go(sounds[i], sm.transform));
            sm._gameSounds[i].clip = Resources.Load<AudioClip>("Sounds/" + sounds[i]);
        }
        sm._ladderSounds = new[] { Resources.Load<AudioClip>("Sounds/Ladder_0"), Resources.Load<AudioClip>("Sounds/Ladder_1") };
    }

    // ---------------------------------------------------------------- MainMenu
    static void MainMenuScene()
    {
        Add<Camera>(Go("Main Camera"));
        Transform canvas = Add<Canvas>(Ui("Canvas")).transform;
        ButtonHandler bh = Add<ButtonHandler>(Ui("ButtonHandler", canvas));
        MainMenu mm = Add<MainMenu>(Ui("MainMenu", canvas));
        mm.txt_version = Label("txt_version", canvas, "", -300, -600);
        mm.txt_countryCode = Label("txt_countryCode", canvas, "", 250, 560);
        mm.canvasStrip = Ui("CanvasStrip", canvas);
        bh.DefaultSpr = Sprite("default_profile");
        bh.profilePic = new[] { Sprite("profile_1"), Sprite("profile_2"), Sprite("profile_3"), Sprite("profile_4") };

        // the name and picture of the player
        bh.gSignIn = Ui("gSignIn", canvas, -200, 560, false);
        Img("Bg", bh.gSignIn.transform);
        Img("Pic", Ui("Avatar", bh.gSignIn.transform).transform);
        Btn("Btn_EditName", bh.gSignIn.transform, bh.OnClickEditName, "Edit");
        Label("Name", bh.gSignIn.transform);

        // the game's modes
        Transform modes = Ui("Modes", canvas, 0, 100).transform;
        Btn("Btn_CompVsMe", modes, bh.Btn_CompVsMe, "Play vs Computer", 0, 150);
        Btn("Btn_234Player", modes, bh.Btn_234Player, "Local Multiplayer", 0, 50);
        Btn("Btn_Online", modes, bh.ShowMultiplayerPannel, "Online Multiplayer", 0, -50);
        Btn("Btn_Survival", modes, bh.Btn_SurvivalMode, "Survival", 0, -150);
        Btn("Btn_Leaderboard", canvas, bh.BTN_LeaderboardClicked, "Leaderboard", 250, -450);
        Btn("Btn_MoreGames", canvas, bh.ShowMoreGames, "More Games", -250, -450);
        mm.backButton = Rect(Btn("Btn_Exit", canvas, bh.OnClickExit, "Exit", 40, -150).gameObject);
        mm._btn_buy = Btn("btn_IAP", canvas, bh.AdsFreeGame, "No Ads", 250, -560).gameObject;
        mm.btn_FB_Logout = Btn("btn_FB_Logout", canvas, bh.OnClickFBLogout, "Logout", -250, -560, false).gameObject;
        Btn("btn_FB_Login", canvas, bh.OnClickFBLogin, "Facebook Login", -250, -500);
        bh.FbButtonLike = Btn("Btn_FBLike", canvas, bh.FBPageLike, "Like", 150, 480).gameObject;
        bh.FbButton = Btn("Btn_FBShare", canvas, bh.FacebookShare, "Share on Facebook", 150, 420, false).gameObject;
        mm.UpdateImage = Img("UpdateImage", canvas, "update_blink", 300, 480, false);
        Add<Button>(mm.UpdateImage.gameObject).onClick.AddListener(mm.UpdateApp);
        GameObject online = Ui("OnlinePlayers", canvas, 0, -360, false);
        bh.txt_onlinePLayersMainMenu = Label("txt_onlinePlayers", online.transform);

        // settings: the gear button, then the buttons that slide out of it (children 2 and on)
        bh.SettingsBtn = Btn("Btn_Settings", canvas, bh.Setting_Btn_Clicked, null, 300, -450).gameObject;
        Img("Gear", bh.SettingsBtn.transform);
        Label("Text", bh.SettingsBtn.transform, "Settings");
        bh._soundHandler = SettingsButton(Switch("Btn_Sound", bh.SettingsBtn.transform, bh.BTN_SoundOnOff, 0, 100));
        bh._musicHandler = SettingsButton(Switch("Btn_Music", bh.SettingsBtn.transform, bh.BTN_MusicOnOff, 0, 200));
        SettingsButton(Btn("Btn_Help", bh.SettingsBtn.transform, bh.ShowHelp, "Help", 0, 300).gameObject);
        SettingsButton(Btn("Btn_Info", bh.SettingsBtn.transform, bh.ShowGameInfo, "Info", 0, 400).gameObject);
        SettingsButton(Btn("Btn_Share", bh.SettingsBtn.transform, bh.BTN_AllShare, "Share", -100, 100).gameObject);
        SettingsButton(Btn("Btn_RateUs", bh.SettingsBtn.transform, bh.BTN_RateUsClick, "Rate Us", -100, 200).gameObject);
        SettingsButton(Btn("Btn_GPG_Leaderboard", bh.SettingsBtn.transform, bh.BTN_GPG_Leaderboard, "Google Leaderboard", -100, 300).gameObject);
        SettingsButton(Btn("Btn_GPG_Achievements", bh.SettingsBtn.transform, bh.BTN_GPG_Achievements, "Achievements", -100, 400).gameObject);
        bh._patchSet = Ui("PatchSet", canvas, 0, 0, false);
        bh.btn_SNL = Btn("btn_SNL", canvas, bh.SNL_Link, "Snakes & Ladders", -300, -300, false).gameObject;

        // the enter-name panel
        GameObject enter = Ui("EnterName", canvas, 0, 0, true, 0);
        bh._entername = enter;
        mm._entername = Rect(enter);
        InputBox box = Add<InputBox>(enter);
        box.ipText = Input("InputName", enter.transform, box.onClickedInputBox).gameObject;
        box.dummyObject = Label("Placeholder", enter.transform, "Enter your name").gameObject;
        box.requiredText = Label("RequiredText", enter.transform, "At least 3 letters", 0, -60).gameObject;
        box.continueButn = Btn("Btn_Continue", enter.transform, null, "Continue", 0, -120, false).gameObject;
        bh.CancelBtn = Btn("Btn_Cancel", enter.transform, bh.CancelEnterName, "Cancel", 0, -180, false).gameObject;

        // the global leaderboard
        GameObject board = Ui("LeaderboardPanel", canvas, 0, 1596);
        Img("Head", board.transform, "lb_head_1");
        Transform tabs = Ui("Tabs", board.transform, 0, 450).transform;
        Btn("Btn_VsComputer", tabs, null, "vs Computer", -200, 0);
        Btn("Btn_Online", tabs, null, "Online", 0, 0);
        Btn("Btn_Survival", tabs, null, "Survival", 200, 0);
        Btn("Btn_Daily", tabs, null, "Today", -100, -60);
        Btn("Btn_AllTime", tabs, null, "All Time", 100, -60);
        Leaderboard lb = Add<Leaderboard>(Ui("List", board.transform, 0, 0));
        tabs.GetChild(0).GetComponent<Button>().onClick.AddListener(() => lb.GetLeaderBoard(1));
        tabs.GetChild(1).GetComponent<Button>().onClick.AddListener(() => lb.GetLeaderBoard(2));
        tabs.GetChild(2).GetComponent<Button>().onClick.AddListener(() => lb.GetLeaderBoard(3));
        tabs.GetChild(3).GetComponent<Button>().onClick.AddListener(() => lb.SetLeaderboardType(true));
        tabs.GetChild(4).GetComponent<Button>().onClick.AddListener(() => lb.SetLeaderboardType(false));
        lb.buttonsParent = tabs;
        lb._parentOfLeaderboard = Rect(board);
        lb.bg_head_img = board.transform.GetChild(0).GetComponent<Image>();
        lb.bg_head = new[] { Sprite("lb_head_1"), Sprite("lb_head_2") };
        lb._btnOriginalSprite = Sprite("lb_tab_selected");
        lb._btnSprite = Sprite("lb_tab");
        lb.lb_strip = Prefab(Strip("Strip"));
        lb._strpMyRank = Strip("MyRank");
        lb._strpMyRank.transform.SetParent(board.transform, false);
        Rect(lb._strpMyRank).anchoredPosition = new Vector2(0, -500);
        Btn("Btn_Close", board.transform, lb.HideLeaderboard, "Close", 300, 500);
        lb.PlayerName = Label("PlayerName", canvas, "", -200, 500);
        lb.enterName = enter.transform;
        box.continueButn.GetComponent<Button>().onClick.AddListener(() => lb.OnClickRegisterUser(enter));

        // the country
        SelectCountry country = Add<SelectCountry>(Ui("SelectCountry", canvas, 250, 500));
        country.Globe = Sprite("globe");
        country.FlagImg = Img("Flag", country.transform, "globe");
        country.DisplayFlag = Img("DisplayFlag", canvas, "globe", 300, 560);
        country._dropdown = Add<Dropdown>(Ui("Dropdown", country.transform));
        Add<TestIpointer>(country._dropdown.gameObject);
        foreach (string name in GameManager._obj.COUNTRY_NAME) country._dropdown.options.Add(new Dropdown.OptionData(name));
        country._dropdown.captionText = Label("Label", country._dropdown.transform, GameManager._obj.COUNTRY_NAME[0]);
        // the list's template: Viewport/Content/Item with a background, a checkmark, a label, the country's name and its flag
        GameObject template = Ui("Template", country._dropdown.transform, 0, -300, false);
        country._dropdown.template = Rect(template);
        Transform item = Btn("Item", Ui("Content", Ui("Viewport", template.transform).transform).transform, country.OnClickCountryName).transform;
        Img("Item Background", item);
        Img("Item Checkmark", item);
        Label("Item Label", item);
        country._dropdown.itemText = Label("Country", item);
        Img("Flag", item, "globe");

        // cross-promotion: the more-games strip and grid, the yoyo ad, the full-screen house ad
        MoreGameStrip strip = Add<MoreGameStrip>(Ui("MoreGameStrip", canvas, 0, -620));
        strip._parentMG = Ui("StripContent", strip.transform, 0, -10);
        Img("Icon", strip._parentMG.transform);
        Label("GameName", strip._parentMG.transform);
        Btn("Btn_Install", strip._parentMG.transform, strip.OnClickInstall, "Install", 250, 0);
        bh.MoreGamesRect = Rect(Ui("MoreGames", canvas, 0, -250));
        MoreGamesData grid = Add<MoreGamesData>(Ui("MoreGamesGrid", bh.MoreGamesRect.transform));
        GameObject gridStrip = Ui("GameStrip");
        Add<Image>(gridStrip);
        Add<Button>(gridStrip);
        Img("Image", Ui("Icon", gridStrip.transform).transform);
        Label("GameName", gridStrip.transform);
        grid.m_strip = Prefab(gridStrip);
        YoYoController yoyo = Add<YoYoController>(Ui("YoYo", canvas, -300, 300));
        Add<Image>(yoyo.gameObject);
        Add<Button>(yoyo.gameObject).onClick.AddListener(yoyo.OnYoyoClicked);
        yoyo.rope = Ui("Rope", canvas, 206, 246);
        FullScreenAd ad = Add<FullScreenAd>(Ui("FullScreenAd", canvas, 0, 0, true, 0));
        ad.gameIcon = Img("GameIcon", ad.transform);
        Btn("Btn_Yes", ad.transform, ad.OnClickYes, "Install", -100, -300);
        Btn("Btn_No", ad.transform, ad.OnClickNo, "No, thanks", 100, -300);

        // rate my app
        RateMyApp rate = Add<RateMyApp>(Ui("RateMyApp", canvas, 0, 0, true, 0));
        Label("Text", rate.transform, "Enjoying Ludo King? Rate us!");
        Btn("Btn_RateNow", rate.transform, rate.RateNow, "Rate Now", -100, -100);
        Btn("Btn_Later", rate.transform, rate.RemindLater, "Later", 100, -100);

        // online play: the panel, the login window, the search screen, private rooms
        bh.MultiplayerPannel = Rect(Ui("MultiplayerPannel", canvas, 1320, 0));
        Btn("Btn_PlayOnline", bh.MultiplayerPannel.transform, bh.JoinRoom, "Play Online", 0, 100);
        Btn("Btn_PlayWithFriends", bh.MultiplayerPannel.transform, bh.CreatePrivateRoom, "Play with Friends", 0, 0);
        Btn("Btn_WaitingRoom", bh.MultiplayerPannel.transform, bh.BTN_MultiplayerClicked, "Waiting Room", 0, -100);
        Btn("Btn_Back", bh.MultiplayerPannel.transform, bh.HideMultiplayerPannel, "Back", 0, -200);
        bh.LoginWindow = Rect(Ui("LoginWindow", canvas, 0, 0, true, 0));
        Btn("Btn_Guest", bh.LoginWindow.transform, bh.OnClickGuestLogin, "Play as Guest", 0, 50);
        Btn("Btn_Facebook", bh.LoginWindow.transform, bh.OnClickFacebookMPLogin, "Login with Facebook", 0, -50);
        Btn("Btn_Close", bh.LoginWindow.transform, bh.HideLoginWindow2, "Close", 200, 150);
        bh.SearchPlayerScreen = Ui("SearchPlayerScreen", canvas, 0, 0, false);
        Transform me = Ui("Me", bh.SearchPlayerScreen.transform, -500, -35).transform;
        Img("Bg", me); Label("Name", me); Img("Pic", me);
        Transform opp = Ui("Opponent", bh.SearchPlayerScreen.transform, 500, -35).transform;
        Img("Bg", opp); Label("Name", opp, "???"); Img("Spinner", Img("Pic", opp).transform);
        Label("Text", Ui("Status", bh.SearchPlayerScreen.transform, 0, 200).transform, "Searching for player...");
        bh.RoomCode = Ui("RoomCode", bh.SearchPlayerScreen.transform, 0, 300);
        Label("Text", bh.RoomCode.transform);
        bh.txt_onlinePlayers = Label("txt_onlinePlayers", bh.SearchPlayerScreen.transform, "", 0, -250);
        Btn("Btn_Cancel", bh.SearchPlayerScreen.transform, bh.CancelSearch2, "Cancel", 0, -350);
        bh.updateReq = Rect(Ui("UpdateRequired", canvas, 0, 0, true, 0));
        Label("Text", bh.updateReq.transform, "Please update the game to play online");
        Btn("Btn_Update", bh.updateReq.transform, bh.OnClickUpdate, "Update", 0, -100);
        Btn("Btn_Close", bh.updateReq.transform, bh.HideUpdateRequired, "Close", 200, 100);
        PrivateRooms(canvas, bh);

        // help, info, uninstall the old version
        bh.HelpScreen = Rect(Ui("HelpScreen", canvas, 0, 0, false));
        bh._contentHelp = Rect(Ui("Content", bh.HelpScreen.transform));
        Label("Text", bh._contentHelp.transform, "Roll a 6 to bring a token out. Move all four tokens home to win.");
        Btn("Btn_Close", bh.HelpScreen.transform, bh.HideHelp, "Close", 300, 550);
        bh.scr_infoscreen = Rect(Ui("InfoScreen", canvas, 0, 0, true, 0));
        Transform credits = Add<SlideShow>(Ui("Credits", bh.scr_infoscreen.transform)).transform;
        string[] lines = { "Ludo King", "version 1.5.2", "Design", "Programming", "Art", "Sound", "Testing", "Thanks to", "our players", "and friends", "Made with", "Unity", "and DOTween", "Photon" };
        for (int i = 0; i < lines.Length; i++) Label("Line_" + i, credits, lines[i], 0, -200 * i);
        Btn("Btn_Close", bh.scr_infoscreen.transform, bh.HideGameInfo, "Close", 300, 550);
        mm.RemoveAppScreen = Rect(Ui("RemoveAppScreen", canvas, 0, 0, true, 0));
        Btn("Btn_Remove", mm.RemoveAppScreen.transform, mm.RemoveOldVersion, "Uninstall old Ludo", 0, 0);
        Btn("Btn_Cancel", mm.RemoveAppScreen.transform, mm.CancelUninstall, "Cancel", 0, -100);
    }

    static GameObject SettingsButton(GameObject button)
    {
        Add<ButtonTween>(button);
        button.SetActive(false);
        return button;
    }

    // A leaderboard row: 0 background, 1 rank, 2 name, 3 score.
    static GameObject Strip(string name)
    {
        GameObject s = Ui(name);
        Img("Bg", s.transform);
        Label("Rank", s.transform, "", -250);
        Label("Name", s.transform, "", 0);
        Label("Score", s.transform, "", 250);
        return s;
    }

    static GameObject Prefab(GameObject go) { return Engine.Prefab(go); }

    static void PrivateRooms(Transform canvas, ButtonHandler bh)
    {
        GameObject scr = Ui("PrivateRoom", canvas, 0, 0, false);
        bh.Scr_privateRoom = scr;
        PrivateRoom pr = Add<PrivateRoom>(scr);
        Btn("Btn_CreateRoom", scr.transform, pr.OnClickCreateRoom, "Create Room", 0, 100);
        Btn("Btn_JoinRoom", scr.transform, pr.OnClickJoinRoom, "Join Room", 0, 0);
        Btn("Btn_Back", scr.transform, pr.OnClickBack, "Back", 0, -100);

        CreateRoom create = RoomPanel("CreateRoomPanel", scr.transform, true);
        pr.CreateRoom = create.gameObject;
        create.btn_shareroom = Btn("Btn_ShareRoom", pr.CreateRoom.transform, create.OnClickShareRoom, "Share Room Code", 0, -100, false).gameObject;
        create.LuImage = Sprite("mainmenu_img_title");
        CreateRoom join = RoomPanel("JoinRoomPanel", scr.transform, false);
        pr.JoinRoom = join.gameObject;
        join.previous_text = Label("PreviousText", pr.JoinRoom.transform, "Previous rooms", 0, -100, false).gameObject;
        join.previous_rooms = Ui("PreviousRooms", pr.JoinRoom.transform, 0, -150);
        for (int i = 0; i < 5; i++)
        {
            Button room = Btn("Room_" + i, join.previous_rooms.transform, null, "", 0, -50 * i, false);
            Text code = room.transform.GetChild(0).GetComponent<Text>();
            room.onClick.AddListener(() => join.OnClickPreviousRoom(code));
        }
    }

    // A private-room panel: the code's input field, its placeholder, the join button and back.
    static CreateRoom RoomPanel(string name, Transform parent, bool create)
    {
        GameObject panel = Ui(name, parent, 0, 0, false);
        CreateRoom room = Add<CreateRoom>(panel);
        room.inputText = Input("Input", panel.transform, create ? (System.Action<InputField>)room.OnTapCreateRoom : room.OnTapJoinRoom, 0, 100);
        room.inputText2 = room.inputText.textComponent = Label("Text", room.inputText.transform);
        room.dummyObject = Label("Placeholder", panel.transform, "Enter room code", 0, 100).gameObject;
        room.btn_joinroom = (create ? Btn("Btn_JoinRoom", panel.transform, room.OnClickJoinRoom, "Create & Join", 0, 0, false)
            : Btn("Btn_JoinPlay", panel.transform, room.OnClickJoinPlay, "Join", 0, 0, false)).gameObject;
        Btn("Btn_Back", panel.transform, room.BackToMainMenu, "Back", 0, -450);
        return room;
    }

    // ---------------------------------------------------------------- the board
    // The 52 cells of the track on a 15x15 grid, from player 1's start cell, clockwise.
    static List<Vector2> Track()
    {
        List<Vector2> cells = new List<Vector2>();
        void Line(int x0, int y0, int dx, int dy, int n) { for (int i = 0; i < n; i++) cells.Add(new Vector2(x0 + dx * i, y0 + dy * i)); }
        Line(6, 1, 0, 1, 5); Line(5, 6, -1, 0, 6); Line(0, 7, 0, 0, 1);
        Line(0, 8, 1, 0, 6); Line(6, 9, 0, 1, 6); Line(7, 14, 0, 0, 1);
        Line(8, 14, 0, -1, 6); Line(9, 8, 1, 0, 6); Line(14, 7, 0, 0, 1);
        Line(14, 6, -1, 0, 6); Line(8, 5, 0, -1, 6); Line(7, 0, 0, 0, 1); Line(6, 0, 0, 0, 1);
        return cells;
    }

    static Vector3 World(Vector2 grid) { return new Vector3((grid.x - 7) * 0.4f, (grid.y - 7) * 0.4f, 0); }

    /// <summary>The board with its cells, paths and tokens, the Dice and the game's UI; returns the GameController.</summary>
    static GameController Board(Transform canvas, ButtonHandler bh, GameObject controllerObject)
    {
        GameObject camera = Go("Main Camera", null, 0, 0);
        camera.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(camera);
        GameObject boardObject = Go("Board");
        SpriteRenderer boardSprite = Add<SpriteRenderer>(boardObject);
        boardSprite.sprite = UnityEngine.Sprite.Create(new Texture2D(600, 600) { name = "board" }, new Rect(0, 0, 600, 600), new Vector2(0.5f, 0.5f));
        Add<OrthoCamSize>(camera).bg = boardObject;

        GameController gc = Add<GameController>(controllerObject);
        gc.CELL_POSITIONS = Go("Cells", boardObject.transform);
        List<Vector2> track = Track();
        for (int i = 0; i < 52; i++) Add<TileController>(Go("Cell_" + i, gc.CELL_POSITIONS.transform, World(track[i]).x, World(track[i]).y));

        // each player's path: 51 cells of the track from its start, 5 cells of its home column, home
        List<GameObject>[] paths = { null, gc.PLAYER_1_POSITIONS = new List<GameObject>(), gc.PLAYER_2_POSITIONS = new List<GameObject>(), gc.PLAYER_3_POSITIONS = new List<GameObject>(), gc.PLAYER_4_POSITIONS = new List<GameObject>() };
        Vector2[] homeStep = { Vector2.zero, new Vector2(0, 1), new Vector2(1, 0), new Vector2(0, -1), new Vector2(-1, 0) };
        Transform homes = Go("HomeColumns", boardObject.transform).transform;
        gc.PLAYERS = new List<GameObject> { null };
        Color[] colors = { Color.white, Color.blue, Color.red, Color.green, Color.yellow };
        Vector2[] yards = { Vector2.zero, new Vector2(-4, -4), new Vector2(-4, 4), new Vector2(4, 4), new Vector2(4, -4) };
        Transform players = Go("Players", boardObject.transform).transform;
        for (int p = 1; p <= 4; p++)
        {
            int start = 13 * (p - 1);
            for (int k = 0; k < 51; k++) paths[p].Add(gc.CELL_POSITIONS.transform.GetChild((start + k) % 52).gameObject);
            Vector2 entry = track[(start + 50) % 52];
            for (int k = 1; k <= 6; k++)
            {
                Vector3 at = World(entry + homeStep[p] * k);
                paths[p].Add(Add<TileController>(Go(k < 6 ? "Home" + p + "_" + k : "Home" + p, homes, at.x, at.y)).gameObject);
            }
            GameObject player = Go("P" + p, players);
            gc.PLAYERS.Add(player);
            for (int t = 0; t < 4; t++)
            {
                Vector3 yard = World(new Vector2(7, 7) + yards[p] + new Vector2(t % 2, t / 2) * 1.5f - new Vector2(0.75f, 0.75f));
                GameObject token = Go("Token_" + p + "_" + (t + 1), player.transform, yard.x, yard.y);
                token.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                Go("Shadow", token.transform);
                Add<SpriteRenderer>(Go("Ring", token.transform)).sprite = Sprite("ring");
                SpriteRenderer body = Add<SpriteRenderer>(Go("Sprite", token.transform));
                body.sprite = Sprite("token_" + p);
                body.color = colors[p];
                PingController ping = Add<PingController>(token);
                ping.PING_TYPE = p;
                ping.m_ping_id = t;
                ping.StartPosition = paths[p][0].transform.position;
            }
        }

        // the dice and the game's UI
        gc.Dice = Ui("Dice", canvas, 0, -400);
        Add<Image>(gc.Dice).sprite = Sprite("d_6");
        Add<Button>(gc.Dice).onClick.AddListener(gc.OnDiceRoll);
        Add<Animator>(gc.Dice);
        Add<DiceController>(gc.Dice);
        gc.diceSprites = new[] { Sprite("dice_blue"), Sprite("dice_green") };
        gc.orignalColors = colors;
        gc.Arrow = Img("Arrow", canvas, "arrow", 0, -330, false).gameObject;
        gc.ArrowNew = Img("ArrowNew", canvas, "arrow", 0, -330, false).gameObject;
        gc.HighLight = Img("HighLight", canvas, "turn_highlight").gameObject;
        gc.HighLightObject = Go("TurnHighlights", boardObject.transform);
        for (int p = 1; p <= 4; p++) Go("Turn_" + p, gc.HighLightObject.transform, yards[p].x * 0.4f, yards[p].y * 0.4f).SetActive(false);
        gc.PlayerIconHolder = Ui("PlayerIconHolder", canvas);
        for (int i = 0; i < 10; i++)
        {
            bool icon = i >= 6;
            Vector2 at = icon ? yards[i - 5] * 60 : Vector2.zero;
            if (icon) Img("Icon_" + (i - 5), gc.PlayerIconHolder.transform, "player_" + (i - 5), at.x, at.y, i == 6 || i == 8);
            else Ui("Slot_" + i, gc.PlayerIconHolder.transform);
        }
        gc.RTM_playersTurnHighLight = new GameObject[5];
        gc.StartGame = Label("StartGame", canvas, "Game starts!", 0, 0, false).gameObject;

        // the result screen and the exit confirmation
        gc.GameWonScreen = Ui("GameWonScreen", canvas, 0, 0, true, 0);
        Ui("Bg", gc.GameWonScreen.transform);
        gc._compWinLost = Img("Result", gc.GameWonScreen.transform, null, 0, 150);
        gc._playerwonText = Label("WonText", gc.GameWonScreen.transform, "", 0, 100);
        gc._compWin = Label("Wins", gc.GameWonScreen.transform, "", -100, 50);
        gc._compLost = Label("Losses", gc.GameWonScreen.transform, "", 100, 50);
        Btn("Btn_Replay", gc.GameWonScreen.transform, bh.BTN_ReplayClicked, "Replay", -100, -100);
        Btn("Btn_MainMenu", gc.GameWonScreen.transform, bh.BTN_MainMenuClicked, "Main Menu", 100, -100);
        gc.popup_confirmation = Ui("ExitPopup", canvas, 0, 0, true, 0).transform;
        Ui("Bg", gc.popup_confirmation);
        Label("Text", gc.popup_confirmation, "Do you want to quit this game?");
        Btn("Btn_Yes", gc.popup_confirmation, gc.OnClickExitYes, "Yes", -100, -100);
        Btn("Btn_No", gc.popup_confirmation, gc.OnClickExitNo, "No", 100, -100);
        gc.back_button = Rect(Btn("Btn_Back", canvas, gc.ShowConfirmExit, "Back", 50, -150).gameObject);

        // the sound switch of the game's popup
        GameObject popup = Ui("SoundPopup", canvas, -300, 560);
        Add<SetPopupPosition>(popup).SoundHandler = Switch("Btn_Sound", popup.transform, bh.BTN_SoundOnOff);
        return gc;
    }

    static void BoardScene()
    {
        Transform canvas = Add<Canvas>(Ui("Canvas")).transform;
        ButtonHandler bh = Add<ButtonHandler>(Ui("ButtonHandler", canvas));
        GameController gc = Board(canvas, bh, Go("GameController"));
        gc.PLAYERS[2].SetActive(false);
        gc.PLAYERS[4].SetActive(false);
    }

    // ---------------------------------------------------------------- online games
    static void MultiplayerScene()
    {
        Transform canvas = Add<Canvas>(Ui("Canvas")).transform;
        ButtonHandler bh = Add<ButtonHandler>(Ui("ButtonHandler", canvas));
        GameController gc = Board(canvas, bh, Go("GameController"));
        gc.PLAYERS[2].SetActive(false);
        gc.PLAYERS[4].SetActive(false);
        OnlineParts(canvas, gc);
        Add<WaitForJoin>(Label("WaitingForOpponent", canvas, "Waiting for opponent...", 0, 200).gameObject);
    }

    /// <summary>What a GameController needs in an online game: names, flags, health, timers, chat, the online results.</summary>
    static void OnlineParts(Transform canvas, GameController gc)
    {
        gc.Player_id_text = Label("OpponentName", canvas, "", 250, 430);
        gc.RTM_FLAGS = new[] { Flag("MyFlag", canvas, -250, 500), Flag("OpponentFlag", canvas, 250, 500) };
        gc.RTM_HEALTH = new GameObject[3];
        gc.TimerRect = new GameObject[5];
        for (int side = 1; side <= 2; side++)
        {
            gc.RTM_HEALTH[side] = Ui(side == 1 ? "MyHealth" : "OpponentHealth", canvas, side == 1 ? -250 : 250, side == 1 ? -560 : 370, false);
            for (int h = 1; h <= 3; h++) Add<Animator>(Img("Heart_" + h, gc.RTM_HEALTH[side].transform, "heart", 40 * h - 80, 0).gameObject);
            Image timer = Img(side == 1 ? "MyTimer" : "OpponentTimer", canvas, "timer", side == 1 ? -250 : 250, side == 1 ? -500 : 430, false);
            gc.TimerRect[side == 1 ? 1 : 3] = timer.gameObject;
        }
        gc.RTM_OPP_TURN = Label("OpponentTurn", canvas, "Opponent's turn", 0, -330, false).gameObject;
        gc._dummyPlay = Ui("DummyPlay", canvas, 0, 0, false);

        // chat: the messages' panel, the sent and received bubbles, the chat and block buttons
        GameObject panel = Ui("ChatPanel", canvas, 0, -1350);
        ChatController chat = Add<ChatController>(Ui("ChatMessages", panel.transform));
        chat.ChatPanel_obj = Rect(panel);
        Button strip = Btn("ChatStrip", null, null, "");
        chat.m_strip = Prefab(strip.gameObject);
        chat.ReceivedChatObject = Ui("ReceivedChat", canvas, 94, -330);
        Label("Text", chat.ReceivedChatObject.transform);
        chat.SendChatObject = Ui("SentChat", canvas, -94, -330);
        Label("Text", chat.SendChatObject.transform);
        chat.chatPatch = Btn("ChatPatch", canvas, chat.HideChatPanel, null, 0, 0, false).gameObject;
        gc.RTM_Chat_Btn = chat.chatButton = Btn("Btn_Chat", canvas, chat.ShowChatPanel, "Chat", 300, -560, false).gameObject;
        gc.RTM_Chat_block_Btn = Btn("Btn_ChatBlock", canvas, chat.BlockChat, "Block Chat", 300, -500, false).gameObject;

        // the results: won or lost, the opponent gone, this player disconnected, replay
        Transform won = gc.GameWonScreen.transform;
        gc.RTM_RESULT = Img("RtmResult", won, "rtm_won", 0, 200);
        gc.RTM_LOST = Sprite("rtm_lost");
        gc.txt_RTM_WIN = Label("RtmWins", won, "", -100, 0);
        gc.txt_RTM_LOST = Label("RtmLosses", won, "", 100, 0);
        Button replay = won.Find("Btn_Replay").GetComponent<Button>();
        replay.onClick.RemoveAllListeners();
        replay.onClick.AddListener(gc.RTM_ReplayYes);
        Button menu = won.Find("Btn_MainMenu").GetComponent<Button>();
        menu.onClick.RemoveAllListeners();
        menu.onClick.AddListener(gc.RTM_MainMenu);
        gc.popup_disconnected = Popup("DisconnectedPopup", canvas, "Your opponent left the game");
        gc._win_disconnected = Ui("Won", gc.popup_disconnected.transform, 0, 50, false);
        Label("Text", gc._win_disconnected.transform, "You won!");
        gc.txt_RTM_POINTS_DISC = Label("Wins", gc._win_disconnected.transform, "", -100, -50);
        gc.txt_RTM_TOTSL_POINTS_DIC = Label("Losses", gc._win_disconnected.transform, "", 100, -50);
        Btn("Btn_MainMenu", gc.popup_disconnected.transform, gc.LeaveRoom, "Main Menu", 0, -200);
        gc.popup_noConnection = Popup("NoConnectionPopup", canvas, "You are disconnected").transform;
        Btn("Btn_MainMenu", gc.popup_noConnection, gc.LeaveRoom, "Main Menu", 0, -200);
        gc.popup_waiting = Popup("WaitingPopup", canvas, "Waiting for your opponent...");
        Btn("Btn_MainMenu", gc.popup_waiting.transform, gc.RTM_MainMenu, "Main Menu", 0, -200);
        gc.popup_AcceptReplay = Popup("AcceptReplayPopup", canvas, "Your opponent wants to play again");
        Btn("Btn_Yes", gc.popup_AcceptReplay.transform, gc.RTM_OnReplayYes, "Yes", -100, -200);
        Btn("Btn_No", gc.popup_AcceptReplay.transform, gc.RTM_OnReplayNo, "No", 100, -200);
        gc.popup_disconnectedFriend = Popup("FriendDisconnectedPopup", canvas, "Your friend left the game");
    }

    // A player's flag: 0 background, 1 and 2 the country's name, 3 the player's picture.
    static GameObject Flag(string name, Transform parent, float x, float y)
    {
        GameObject flag = Img(name, parent, null, x, y, false).gameObject;
        Img("Bg", flag.transform);
        Label("Country", flag.transform, "", 0, -40);
        Label("CountryName", flag.transform, "", 0, -40);
        Img("Pic", flag.transform, "default_profile", 0, 60);
        return flag;
    }

    static RectTransform Popup(string name, Transform parent, string text)
    {
        RectTransform popup = Rect(Ui(name, parent, 0, 0, true, 0));
        Ui("Bg", popup.transform);
        Label("Text", popup.transform, text, 0, 150);
        return popup;
    }

    // TableArrangement's table: up to four players in one random room. A scene of its own, played
    // as the editor plays it (scene TableArrangement): it holds the singletons its scripts use.
    static void TableScene()
    {
        Singletons();
        Transform canvas = Add<Canvas>(Ui("Canvas")).transform;
        ButtonHandler bh = Add<ButtonHandler>(Ui("ButtonHandler", canvas));
        GameObject table = Go("Table");
        GameController gc = Board(canvas, bh, table);
        gc.enabled = false;
        OnlineParts(canvas, gc);
        TableArrangement ta = Add<TableArrangement>(table);
        ta.DICE = Btn("Btn_TableDice", canvas, ta.OnDiceRoll, "Roll", 0, -560);
        ta.DICE.interactable = false;
        for (int seat = 1; seat <= 4; seat++)
        {
            Button b = Btn("Seat_" + seat, canvas, null, "", seat % 2 == 1 ? -250 : 250, seat <= 2 ? -620 : 620);
            b.interactable = false;
            ta.PassTurn.Add(b);
        }
        InputField nameInput = Input("PlayerNameInput", canvas, null, 0, 300);
        nameInput.textComponent = Label("Text", nameInput.transform);
        nameInput.onEndEdit.AddListener(s => ta.OnClickEnterName(nameInput.textComponent));
        Btn("Btn_JoinTable", canvas, ta.OnClickJoinRoom, "Join Table", 0, 200);
    }

    // ---------------------------------------------------------------- 2, 3 or 4 players
    static void PlayersScene()
    {
        Transform canvas = Add<Canvas>(Ui("Canvas")).transform;
        ButtonHandler bh = Add<ButtonHandler>(Ui("ButtonHandler", canvas));
        bh._GameController = Go("GameController");
        GameController gc = Board(canvas, bh, bh._GameController);
        gc.enabled = false;
        gc.playerDice234Mode = new GameObject[5];
        gc.playersName234mode = new Text[5];
        gc.ArrowArray_234 = new GameObject[5];
        gc.WinnersCrown = Ui("WinnersCrown", canvas);
        gc.crownSprites = new[] { Sprite("crown_1"), Sprite("crown_2"), Sprite("crown_3") };
        for (int p = 1; p <= 4; p++)
        {
            Vector2 corner = new Vector2(p == 1 || p == 2 ? -250 : 250, p == 1 || p == 4 ? -450 : 450);
            gc.playerDice234Mode[p] = Img("PlayerDice_" + p, canvas, "dice_" + p, corner.x, corner.y, false).gameObject;
            gc.playersName234mode[p] = Label("Name", gc.playerDice234Mode[p].transform);
            gc.ArrowArray_234[p] = Img("Arrow_" + p, canvas, "arrow", corner.x, corner.y + 70, false).gameObject;
            GameObject crown = Ui("Crown_" + p, gc.WinnersCrown.transform, corner.x, corner.y, false);
            for (int place = 1; place <= 3; place++) Img("Place_" + place, crown.transform, "crown_" + place, 0, 0, false);
        }
        gc.WIN_234_Container = Ui("Places", gc.GameWonScreen.transform);
        Ui("Bg", gc.WIN_234_Container.transform);
        for (int i = 1; i < 4; i++) Ui("Slot_" + i, gc.WIN_234_Container.transform);
        for (int place = 1; place <= 4; place++)
        {
            Image row = Img("Place_" + place, gc.WIN_234_Container.transform, null, 0, 0, false);
            Label("Name", row.transform);
            Img("Medal", row.transform, "medal_" + place, -100, 0);
            Img("Crown", row.transform, "crown", 100, 0);
            Img("Last", row.transform, "last", 100, 0, false);
        }

        // choose the number of players: children 2, 3, 4 choose, child 5 holds the players' rows
        bh.PlayerSelection = Ui("PlayerSelection", canvas);
        Ui("Bg", bh.PlayerSelection.transform);
        Btn("Btn_Play", bh.PlayerSelection.transform, bh.OnPlayLoacalMultiplayer, "Play", 0, -250);
        for (int n = 2; n <= 4; n++)
        {
            int count = n;
            Btn("Btn_" + n + "Players", bh.PlayerSelection.transform, () => bh.PlayersSelected(count), n + " Players", (n - 3) * 150, 200);
        }
        GameObject rows = Ui("Players", bh.PlayerSelection.transform);
        Ui("Bg", rows.transform);
        for (int p = 1; p <= 4; p++)
        {
            Transform row = Ui("Row_" + p, rows.transform, 0, 100 - 50 * p, p <= 2).transform;
            Label("Player_" + p, row, "Player " + p);
            Input("Name", row, null, 150);
        }
    }

    // ---------------------------------------------------------------- WaitingScene, Survival
    static void WaitingScene()
    {
        Add<Camera>(Go("Main Camera"));
        Transform canvas = Add<Canvas>(Ui("Canvas")).transform;
        RoomManager rm = Add<RoomManager>(Ui("RoomManager", canvas));
        rm.ParentObject = Ui("Parent", canvas);
        Transform parent = rm.ParentObject.transform;
        rm.playerLabel = Label("PlayerLabel", parent, "", 0, 300);
        rm.avatar = Img("Avatar", parent, "default_profile", 0, 400);
        rm.WaitingText = Label("WaitingText", parent, "Waiting for players...").gameObject;
        rm.btn_JoinRoom = Btn("Btn_JoinRoom", parent, rm.JoinRoom, "Join Room", 0, -100);
        rm.btn_InviteFrnds = Btn("Btn_InviteFriends", parent, rm.InviteFriends, "Invite Friends", 0, -200);
        rm.btn_LeaveRoom = Btn("Btn_LeaveRoom", parent, rm.LeaveRoom, "Leave Room", 0, -300);
        Btn("Btn_Invitations", parent, rm.ViewInvitations, "Invitations", 0, -400);
        rm.NoMatchFound = Rect(Ui("NoMatchFound", canvas, 0, 0, true, 0));
        Label("Text", rm.NoMatchFound.transform, "No match found");
        Btn("Btn_PlayWithComputer", rm.NoMatchFound.transform, rm.PlayWithComputer, "Play with Computer", 0, -100);
        Btn("Btn_MainMenu", rm.NoMatchFound.transform, rm.MainMenu, "Main Menu", 0, -200);
        GameObject ball = Go("Ball", null, 0, -3);
        Add<SpriteRenderer>(ball).sprite = Sprite("ludo_ball");
        Add<CircleCollider2D>(ball);
        Add<Rigidbody2D>(ball);
        Add<Test>(ball);
    }

    static void SurvivalScene()
    {
        Add<Camera>(Go("Main Camera"));
        Transform canvas = Add<Canvas>(Ui("Canvas")).transform;
        ButtonHandler bh = Add<ButtonHandler>(Ui("ButtonHandler", canvas));
        Label("Title", canvas, "Survival", 0, 500);
        Btn("Btn_Multiplayer", canvas, bh.Btn_MultiplayerMode, "Multiplayer", 0, 0);
        Btn("Btn_MainMenu", canvas, bh.BTN_MainMenuClicked, "Main Menu", 0, -100);
    }
}
