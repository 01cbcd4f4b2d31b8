using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineTests
{
    static GameController game { get { return GameController._obj; } }

    static void EnterName(string name)
    {
        Game.Do("type EnterName/InputName " + name);
        Game.Do("click EnterName/Btn_Continue");
    }

    static void Search()
    {
        Game.Do("click Btn_Online");
        Game.Do("click Btn_PlayOnline");
        Game.Do("click Btn_Guest");
    }

    /// <summary>Bob waits in a room; this player searches, is matched with him, and both arrive in the game.</summary>
    internal static Opponent Match()
    {
        Game.Start(online: true);
        EnterName("alice");
        Opponent bob = new Opponent("Bob", "4.1");
        bob.Send(new JsonObject { ["op"] = "create", ["max"] = 2 });
        Game.Wait(() => bob.Id == 1);
        Search();
        Game.Wait(() => Game.Scene == "Multiplayer");
        bob.Rpc("Photon_RTM", "StartGame", 1);
        bob.Raise((int)Photon_RTM.EvCodeEnum.Scene, "US");
        Game.Wait(() => game != null && Engine.FindPath("WaitingForOpponent") == null);
        return bob;
    }

    static Vector3 Cell(int index) { return GameObject.Find("Cell_" + index).transform.position; }

    [Fact]
    public void MatchedPlayersPlayTheSameGameAndTheLowerIdStarts()
    {
        using Opponent bob = Match();
        Assert.Equal("Bob", Game.Find<Text>("OpponentName").text);
        Assert.Equal(new[] { "new" }, bob.Events(9));
        Assert.Contains(bob.Received, m => (string)m["ev"] == "rpc" && (string)m["method"] == "StartGame");
        Assert.Equal(3, game.TurnNumber);
        Assert.Null(Game.Find<Button>("Dice"));

        PingController token = Engine.FindPath("P3/Token_3_1").GetComponent<PingController>();
        bob.Raise(2, "6");
        Game.Run(1.5f);
        bob.Raise(3, "0");
        Game.Wait(() => token.transform.position == Cell(26) && bob.Events(6).Count == 1);
        Game.Run(1);
        Assert.Equal(3, game.TurnNumber);
        bob.Raise(2, "2");
        Game.Run(1.5f);
        bob.Raise(3, "0");
        Game.Wait(() => token.transform.position == Cell(28) && bob.Events(6).Count == 2);

        Game.Wait(() => Game.Find<Button>("Dice")?.interactable == true);
        Game.Do("click Dice");
        Game.Wait(() => bob.Events(2).Count == 1);
        Assert.Equal(Engine.FindPath("Dice").GetComponent<DiceController>().GetDiceValue().ToString(), bob.Events(2)[0]);

        bob.Dispose();
        Game.Wait(() => Game.Scene == "MainMenu");
        Assert.Equal(0, PlayerPrefs.GetInt("RTM_WIN"));
        Assert.Equal(1, PlayerPrefs.GetInt("COUNT_VS_RTM"));
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void WithNoOpponentTheSearchTimesOutIntoTheDummyOpponent()
    {
        Game.Start(online: true);
        EnterName("alice");
        Search();
        Game.Wait(() => PhotonNetwork.inRoom);
        Game.Run(ThirdParties.i.RTM_SEARCH_TIME - 1);
        Assert.Equal("Searching for player...", Game.Find<Text>("SearchPlayerScreen/Status/Text").text);
        Game.Wait(() => Game.Find<Text>("SearchPlayerScreen/Status/Text")?.text == "User joined", 2);
        Assert.True(GameManager._obj.b_isDummyMMO);
        Assert.Contains(Game.Find<Text>("SearchPlayerScreen/Opponent/Name").text, GameManager._obj.DummyNames);
        Game.Wait(() => Engine.FindPath("SearchPlayerScreen") == null && !PhotonNetwork.connected);
        Assert.Equal("MainMenu", Game.Scene);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void APrivateRoomIsMetByItsCodeOnlyAndItsCodeIsShared()
    {
        Game.Start(online: true);
        EnterName("alice");
        Game.Do("click Btn_Online");
        Game.Do("click Btn_PlayWithFriends");
        Game.Do("click PrivateRoom/Btn_CreateRoom");
        string salt = GameManager._obj.salt;
        Assert.Matches("^[0-9]{3}_$", salt);
        Game.Do("type CreateRoomPanel/Input k");
        Assert.Equal(salt + "k", Game.Find<InputField>("CreateRoomPanel/Input").text);
        Game.Do("type CreateRoomPanel/Input " + salt + "kin");
        Game.Do("click Btn_ShareRoom");
        Assert.Contains("Private Online Multiplayer mode and enter Room name \"" + salt + "kin\"", Game.Output);
        Assert.True(System.IO.File.ReadAllBytes(System.IO.Path.Combine(Application.persistentDataPath, "myImage.png")).Take(4).SequenceEqual(new byte[] { 137, 80, 78, 71 }));
        Game.Do("click CreateRoomPanel/Btn_JoinRoom");
        Game.Do("click Btn_Guest");
        Game.Wait(() => PhotonNetwork.inRoom);
        Assert.Equal("Room code: " + salt + "kin", Game.Find<Text>("RoomCode/Text").text);

        using Opponent carol = new Opponent("Carol", "4.1");
        carol.Send(new JsonObject { ["op"] = "joinRandom" });
        using Opponent bob = new Opponent("Bob", "4.1");
        bob.Send(new JsonObject { ["op"] = "joinOrCreate", ["room"] = salt + "kin", ["max"] = 2, ["visible"] = false });
        Game.Wait(() => Game.Scene == "Multiplayer");
        Assert.True(carol.Got("randomFailed"));
        Assert.Equal(2, bob.Id);
        Assert.Equal("Bob", GameManager._obj.OPP_NAME);
    }

    [Fact]
    public void ChatMessagesPassBetweenThePlayersUntilBlocked()
    {
        using Opponent bob = Match();
        Game.Do("click Btn_Chat");
        Game.Run(0.5f);
        Game.Do("click ChatMessages/2");
        Game.Wait(() => bob.Events(7).Count == 1);
        Assert.Equal(GameManager._obj.ChatMessages[2], bob.Events(7)[0]);
        Assert.Equal(GameManager._obj.ChatMessages[2], Game.Find<Text>("SentChat/Text").text);
        bob.Raise(7, "Hello Alice!");
        Game.Wait(() => SoundManager._obj._gameSounds[17].isPlaying);
        Assert.Equal("Hello Alice!", Game.Find<Text>("ReceivedChat/Text").text);

        SoundManager._obj._gameSounds[17].Stop();
        Game.Do("click Btn_ChatBlock");
        bob.Raise(7, "Blocked?");
        System.Threading.Thread.Sleep(500);
        Game.Run(2);
        Assert.Equal("Hello Alice!", Game.Find<Text>("ReceivedChat/Text").text);
        Assert.False(SoundManager._obj._gameSounds[17].isPlaying);
    }

    /// <summary>Bob takes his four tokens home, each by a six and 56 steps, while this player rolls ones.</summary>
    static void OpponentWins(Opponent bob)
    {
        RectTransform result = Game.Find<RectTransform>("GameWonScreen");
        int[] rolls = { 6, 6, 5, 6, 5, 6, 5, 6, 5, 6, 5, 1 };
        for (int move = 0; move < 4 * rolls.Length; move++)
        {
            Game.Wait(() => game.TurnNumber == 3 || Game.Find<Button>("Dice")?.interactable == true);
            if (game.TurnNumber == 1)
            {
                int rolled = bob.Events(2).Count;
                game.NEW_DICE_LIST = new System.Collections.Generic.List<int> { 1 };
                Game.Do("click Dice");
                Game.Wait(() => bob.Events(2).Count > rolled);
                Game.Run(1);
                bob.Raise(6, "1");
                Game.Wait(() => game.TurnNumber == 3);
            }
            int completed = bob.Events(6).Count;
            bob.Raise(2, rolls[move % rolls.Length].ToString());
            Game.Run(1.5f);
            bob.Raise(3, (move / rolls.Length).ToString());
            Game.Wait(() => bob.Events(6).Count > completed || result.localScale.x > 0);
            Game.Run(1);
        }
        Game.Wait(() => result.localScale.x == 1);
    }

    [Fact]
    public void AReplayAcceptedStartsANewGameAndARefusedOneSendsTheAskerToTheMenu()
    {
        using Opponent bob = Match();
        Vector3 yard = Engine.FindPath("P3/Token_3_1").transform.position;
        OpponentWins(bob);
        Assert.True(game.PLAYERS[3].GetComponentsInChildren<PingController>().All(t => t.b_isPingAtHome));
        bob.Raise(10, "yes");
        Game.Wait(() => Game.Find<RectTransform>("AcceptReplayPopup").localScale.x == 1);
        GameController old = game;
        Game.Do("click AcceptReplayPopup/Btn_Yes");
        Game.Wait(() => bob.Events(11).Count == 1 && game != null && game != old);
        bob.Rpc("Photon_RTM", "StartGame", 1);
        bob.Raise((int)Photon_RTM.EvCodeEnum.Scene, "US");
        Game.Wait(() => Engine.FindPath("WaitingForOpponent") == null);
        Assert.Equal(yard, Engine.FindPath("P3/Token_3_1").transform.position);

        OpponentWins(bob);
        Assert.Equal(2, PlayerPrefs.GetInt("RTM_LOST"));
        Game.Do("click Btn_Replay");
        Game.Wait(() => bob.Events(10).Count == 1 && Game.Find<RectTransform>("WaitingPopup").localScale.x == 1);
        bob.Raise(12, "no");
        Game.Wait(() => Game.Scene == "MainMenu");
    }

    [Fact]
    public void ASearchIsCancelledByTheButtonOrByPausingAndAGameSurvivesAPause()
    {
        Game.Start(online: true);
        EnterName("alice");
        Search();
        Game.Wait(() => PhotonNetwork.inRoom);
        Game.Do("click SearchPlayerScreen/Btn_Cancel");
        Game.Wait(() => !PhotonNetwork.connected);
        Assert.Null(Engine.FindPath("SearchPlayerScreen"));

        using (Opponent carol = new Opponent("Carol", "4.1"))
        {
            carol.Send(new JsonObject { ["op"] = "create", ["max"] = 2 });
            Game.Wait(() => carol.Id == 1);
            Game.Do("click Btn_PlayOnline");
            Game.Do("click Btn_Guest");
            Game.Wait(() => PhotonNetwork.playerList.Length == 2);
            Game.Do("pause");
            Game.Do("resume");
            Game.Run(4);
            Assert.Equal("MainMenu", Game.Scene);
            Assert.False(PhotonNetwork.connected);
        }

        using Opponent bob = Match();
        Game.Do("pause");
        Game.Do("resume");
        Game.Run(2);
        Assert.Equal("Multiplayer", Game.Scene);
        Assert.False(game.b_isGameWon);
        Assert.Equal(2, PhotonNetwork.playerList.Length);
    }

    [Fact]
    public void TheTableSeatsThePlayersStartsTogetherAndPassesTheDiceRound()
    {
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        Game.Start(online: true);
        Game.Do("scene TableArrangement");
        Game.Do("type PlayerNameInput Alice");
        Game.Do("click Btn_JoinTable");
        Game.Wait(() => PhotonNetwork.inRoom && PhotonNetwork.isMasterClient);
        using Opponent carol = new Opponent("Carol", "11.7");
        using Opponent dave = new Opponent("Dave", "11.7");
        carol.Send(new JsonObject { ["op"] = "joinRandom" });
        Game.Wait(() => carol.Id == 2);
        dave.Send(new JsonObject { ["op"] = "joinRandom" });
        Game.Wait(() => dave.Id == 3 && carol.Events(1).Count > 0);
        double start = double.Parse(carol.Events(1).Last(), System.Globalization.CultureInfo.InvariantCulture);
        Assert.InRange(start - PhotonNetwork.time, 5, 10.5);
        Game.Wait(() => Game.Find<Button>("Btn_TableDice").interactable, 12, realTime: true);
        Assert.True(PhotonNetwork.time >= start);
        Assert.False(PhotonNetwork.room.open);
        Assert.Equal(new[] { "Alice", "Carol", "Dave" }, Enumerable.Range(1, 3).Select(i => Game.Find<Text>("Seat_" + i + "/Text").text));

        Game.Do("click Btn_TableDice");
        Game.Wait(() => carol.Received.Any(m => (string)m["method"] == "OnSendDiceValue"));
        Assert.False(Game.Find<Button>("Btn_TableDice").interactable);
        Game.Run(3.5f);
        Assert.Equal(2, Engine.FindPath("Table").GetComponent<TableArrangement>().TURN_NUMBER);
        carol.Dispose();
        Game.Wait(() => !Game.Find<Button>("Seat_2").interactable);
        Assert.Equal(3, Engine.FindPath("Table").GetComponent<TableArrangement>().TURN_NUMBER);
        dave.Dispose();
        Game.Wait(() => !PhotonNetwork.connected);
        Assert.False(Game.Find<Button>("Seat_1").interactable);

        // a new game of two, in Erin's room: her start time is read, and the turns begin again with her
        using Opponent erin = new Opponent("Erin", "11.7");
        erin.Send(new JsonObject { ["op"] = "create", ["max"] = 4 });
        Game.Wait(() => erin.Id == 1);
        Game.Do("click Btn_JoinTable");
        Game.Wait(() => PhotonNetwork.inRoom);
        erin.Send(new JsonObject { ["op"] = "event", ["code"] = 1, ["content"] = (PhotonNetwork.time + 1).ToString(System.Globalization.CultureInfo.InvariantCulture) });
        Game.Wait(() => Game.Find<Text>("Seat_4/Text").text == "Erin", 5, realTime: true);
        Assert.False(Game.Find<Button>("Btn_TableDice").interactable);
        erin.Rpc("Table", "OnSendDiceValue", 4);
        Game.Wait(() => Game.Find<Button>("Btn_TableDice").interactable, 4);
        Assert.Empty(Game.Errors);
        System.Globalization.CultureInfo.CurrentCulture = culture;
    }
}
