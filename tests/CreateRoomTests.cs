using UnityEngine.UI;
using Xunit;

public class CreateRoomTests
{
    static void OpenJoinPanel()
    {
        Game.Do("click Btn_PlayWithFriends");
        Game.Do("click PrivateRoom/Btn_JoinRoom");
    }

    [Fact]
    public void TheLastFiveRoomCodesAreKeptAndOfferedAfterARestart()
    {
        Game.Start();
        foreach (string room in new[] { "111_one", "222_two", "333_three", "222_two", "444_four", "555_five", "666_six" })
        {
            OpenJoinPanel();
            Game.Do("type JoinRoomPanel/Input " + room);
            Game.Do("click Btn_JoinPlay");
            Assert.Equal(room, GameManager._obj.PRIVATE_ROOM_NAME);
        }
        string[] lastFive = { "222_two", "333_three", "444_four", "555_five", "666_six" };
        Assert.Equal(lastFive, GameManager._obj.roomNamess);

        Game.Restart();
        OpenJoinPanel();
        Assert.Equal(lastFive, GameManager._obj.roomNamess);
        for (int i = 0; i < 5; i++) Assert.Equal(lastFive[i], Game.Find<Text>("PreviousRooms/Room_" + i + "/Text").text);
    }
}
