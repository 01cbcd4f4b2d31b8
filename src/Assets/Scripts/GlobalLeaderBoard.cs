using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Client of the game's global leaderboard server: registers the player, sends the scores
/// of each level (1 against the computer, 2 online, 3 survival) and fetches the leaderboard.
/// The registered state and the player's name are kept in PlayerPrefs ("REG", "m_pname").
/// </summary>
public class GlobalLeaderBoard : MonoBehaviour
{
    static GlobalLeaderBoard _instance;
    string url_leaderboard = "https://ludo-stats.example/0mobile/php/0mleaderboard/ludo/";

    public static event Action OnRegisterUser;
    public static event Action<string> OnUpdateScore;
    public static event Action<string> OnGetLeaderborad;
    public static event Action OnRegisterUserError;
    public static event Action OnUpdateScoreError;
    public static event Action OnGetLeaderboradError;

    public static GlobalLeaderBoard Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("GlobalLeaderBoard").AddComponent<GlobalLeaderBoard>();
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }

    public string GLB_GetUserName()
    {
        return PlayerPrefs.GetString("m_pname");
    }

    public int GLB_PlayerRegistered()
    {
        return PlayerPrefs.GetInt("REG");
    }

    JSONObject PlayerData()
    {
        JSONObject js = new JSONObject();
        js.AddField("id", "1");
        js.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
        js.AddField("name", GLB_GetUserName());
        return js;
    }

    public void GLB_RegisterUser()
    {
        StartCoroutine(Post("RegisterUser.php", PlayerData(), text =>
        {
            PlayerPrefs.SetInt("REG", 1);
            if (OnRegisterUser != null) OnRegisterUser();
        }, () => { if (OnRegisterUserError != null) OnRegisterUserError(); }));
    }

    public void GLB_UpdateScore(int level, int score, int p_count, int p_lost, int winX)
    {
        JSONObject js = PlayerData();
        js.AddField("level", level);
        js.AddField("win", score);
        js.AddField("playcount", p_count);
        js.AddField("lost", p_lost);
        js.AddField("winx", winX);
        StartCoroutine(Post("UpdateScore.php", js, text => { if (OnUpdateScore != null) OnUpdateScore(text); },
            () => { if (OnUpdateScoreError != null) OnUpdateScoreError(); }));
    }

    public void GLB_GetLeaderBoard(int level)
    {
        JSONObject js = PlayerData();
        js.AddField("level", level);
        StartCoroutine(Post("GetLeaderboard.php", js, text => { if (OnGetLeaderborad != null) OnGetLeaderborad(text); },
            () => { if (OnGetLeaderboradError != null) OnGetLeaderboradError(); }));
    }

    IEnumerator Post(string page, JSONObject js, Action<string> onDone, Action onError)
    {
        WWW request = new WWW(url_leaderboard + page, System.Text.Encoding.UTF8.GetBytes(js.ToString()));
        yield return request;
        if (request.error != null)
        {
            Debug.Log("Leaderboard server error  :  " + request.error);
            onError();
        }
        else
        {
            onDone(request.text);
        }
    }
}
