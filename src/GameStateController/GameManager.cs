using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's state that lives across scenes: a persistent object of the Loading scene.
/// Once the Loading scene has started it opens the main menu.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager _obj;

    public struct SetLeaderboradData
    {
        public string s_name, s_score, s_pcount;
    }

    // Game modes, cleared by ResetAllModeBooleans
    public bool b_isComVsMe, b_is234Player, b_Multiplayer, b_SurvivalMode, b_isDummyMMO, b_isPrivateRoom, b_isNewMultiplayer;

    // Screens and popups
    public bool b_editName, b_isLoginWinOn, b_isLeaderboardOpen, b_isFullScreenOn, b_fullScreenGameShown, b_rateMyOn, b_isRatePopupShown, b_UninstallOn, b_isCreateRoomOn;

    // Game flow
    public bool b_isGameWon, b_fromGamePlay, b_BackFromMPMode, b_canShowAdd, isAdShownInGame, b_isFBLoggedIn, b_RTM_SIGN_IN, b_isMyTurn;
    public int PLAY_COUNT, PLAY_TYPE, TOTAL_PALYERS = 2, adCount, adsCounter, MG_COUNTER;
    public int WIN_VS_COMP, LOST_VS_COMP;

    // Online games
    public bool b_isMMOStarted, b_RTM_Enemy_joined, b_RTM_ReplaySent, b_isOpponentOnNewVersion, b_isTimeSet, b_isGameStarted, b_isJoinRoom, b_isInviteFriends, b_isAcceptInvite;
    public string OPP_NAME = string.Empty, OPP_P_ID = string.Empty, RTM_GameStatus = string.Empty;
    public string PRIVATE_ROOM_NAME = string.Empty, salt = string.Empty;
    public List<string> roomNamess = new List<string>();
    public List<string> PARTICIPANTS_ID = new List<string>();
    public int RTM_GAME_STATS, RTM_GAME_POINTS, RTM_WIN, RTM_LOST, CHAT_NUMBER;
    public double GAME_START_TIME;

    // Player
    public string m_userName = string.Empty;
    public int maxNameLength = 10;
    public float splashTime = 1f;

    // Global leaderboard
    public List<SetLeaderboradData> m_LeaderboardData_1 = new List<SetLeaderboradData>();
    public List<SetLeaderboradData> m_LeaderboardData_2 = new List<SetLeaderboradData>();
    public List<SetLeaderboradData> m_LeaderboardData_3 = new List<SetLeaderboradData>();
    public List<SetLeaderboradData> m_DailyLeaderboardData_1 = new List<SetLeaderboradData>();
    public List<SetLeaderboradData> m_DailyLeaderboardData_2 = new List<SetLeaderboradData>();

    public List<string> COUNTRY_CODE = new List<string> { "AU", "BD", "BR", "CA", "CN", "EG", "FR", "DE", "IN", "ID", "IT", "JP", "MY", "MX", "NP", "NG", "PK", "PH", "RU", "SA", "ZA", "LK", "TH", "AE", "UK", "US" };
    public List<string> COUNTRY_NAME = new List<string> { "Australia", "Bangladesh", "Brazil", "Canada", "China", "Egypt", "France", "Germany", "India", "Indonesia", "Italy", "Japan", "Malaysia", "Mexico", "Nepal", "Nigeria", "Pakistan", "Philippines", "Russia", "Saudi Arabia", "South Africa", "Sri Lanka", "Thailand", "United Arab Emirates", "United Kingdom", "United States" };

    // Chat: the messages a player can send, and what the dummy opponent answers to each
    public List<string> ChatMessages = new List<string> { "Hi!", "Good luck!", "Well played!", "Oops!", "Hurry up!", "I'm winning!", "Thank you!", "Bye!" };
    public List<string> ReplyMessages = new List<string> { "Hello!", "Good luck to you too!", "Thanks!", "No Reply", "Wait!", "Not for long!", "Welcome!", "No Reply" };
    public int[] ReplyDone = new int[8];
    public string[] DummyNames = { "Aarav", "Priya", "Rahul", "Sneha", "Vikram", "Ananya", "Arjun", "Kavya", "Rohan", "Meera", "Karan", "Isha" };

    void Awake()
    {
        if (_obj)
        {
            Destroy(gameObject);
            return;
        }
        _obj = this;
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Loading")
        {
            Invoke("LoadMainMenu", splashTime);
        }
    }

    void LoadMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void ResetAllModeBooleans()
    {
        b_isComVsMe = false;
        b_is234Player = false;
        b_Multiplayer = false;
        b_SurvivalMode = false;
        b_isDummyMMO = false;
        b_isPrivateRoom = false;
        b_isNewMultiplayer = false;
    }

    public void ShowToast(string msg)
    {
        EtceteraAndroid.showToast(msg, true);
    }

    public void ShowPreloader(string title, string msg)
    {
        EtceteraAndroid.showProgressDialog(title, msg);
    }

    public void HidePreloader()
    {
        EtceteraAndroid.hideProgressDialog();
    }
}
