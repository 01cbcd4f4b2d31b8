using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CreateRoomTests
{
    static CreateRoom JoinPanel()
    {
        CreateRoom panel = null;
        Engine.Load(() =>
        {
            new GameObject("GameManager").AddComponent<GameManager>();
            ThirdParties tp = new GameObject("ThirdParties").AddComponent<ThirdParties>();
            tp.googleAnalytics = tp.gameObject.AddComponent<GoogleAnalyticsV4>();
            ButtonHandler bh = new GameObject("ButtonHandler").AddComponent<ButtonHandler>();
            bh.Scr_privateRoom = new GameObject("Scr_privateRoom");
            bh.LoginWindow = new GameObject("LoginWindow", typeof(RectTransform)).GetComponent<RectTransform>();
            ButtonHandler._obj = bh;
            GameObject join = new GameObject("JoinRoom");
            join.transform.SetParent(bh.Scr_privateRoom.transform);
            join.SetActive(false);
            panel = join.AddComponent<CreateRoom>();
            panel.dummyObject = new GameObject("dummy");
            panel.btn_joinroom = new GameObject("btn_joinroom");
        });
        return panel;
    }

    [Fact]
    public void TheLastFiveRoomNamesAreKeptAcrossARestart()
    {
        Fresh.Start();
        CreateRoom panel = JoinPanel();
        InputField input = new GameObject("input").AddComponent<InputField>();
        foreach (string room in new[] { "111_one", "222_two", "333_three", "222_two", "444_four", "555_five", "666_six" })
        {
            panel.gameObject.SetActive(true);
            input.text = room;
            panel.OnTapJoinRoom(input);
            panel.OnClickJoinPlay();
            Assert.Equal(room, GameManager._obj.PRIVATE_ROOM_NAME);
        }
        Assert.Equal(new[] { "222_two", "333_three", "444_four", "555_five", "666_six" }, GameManager._obj.roomNamess);

        Engine.Clear(false);
        PlayerPrefs.Reload();
        JoinPanel().gameObject.SetActive(true);
        Assert.Equal(new[] { "222_two", "333_three", "444_four", "555_five", "666_six" }, GameManager._obj.roomNamess);
    }
}
