using UnityEngine;

/// <summary>
/// The wait for the opponent at the start of a real online game: tells the opponent this player
/// has arrived and waits for the opponent; past the time-out the opponent counts as gone.
/// </summary>
public class WaitForJoin : MonoBehaviour
{
    public static WaitForJoin Instance;
    public float timeOut = 15f;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (!GameManager._obj.b_Multiplayer || GameManager._obj.b_isDummyMMO)
        {
            gameObject.SetActive(false);
            return;
        }
        Invoke("NotJoined", timeOut);
        PhotonView.Get(Photon_RTM.Instance).RPC("StartGame", PhotonTargets.All, 1);
        Photon_RTM.Instance.RaiseEvent((byte)Photon_RTM.EvCodeEnum.Scene, System.Text.Encoding.UTF8.GetBytes(ThirdParties.i.COUNTRY_CODE));
    }

    void NotJoined()
    {
        GameController._obj.OnOpponentLeft();
    }

    public void CancelNotJoined()
    {
        CancelInvoke("NotJoined");
    }

    public void StartGame()
    {
        gameObject.SetActive(false);
    }
}
