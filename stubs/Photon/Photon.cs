// Stand-in for Photon PUN classic (PhotonNetwork, PhotonPlayer, PhotonView, RoomOptions, the
// PunRPC attribute, Photon.MonoBehaviour and SceneManagerHelper). Here it is a client with no
// server: it keeps the local player and stays disconnected.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour { }
}

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object> { }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum DisconnectCause { DisconnectByClientTimeout, DisconnectByServerTimeout, ExceptionOnConnect, Exception, InternalReceiveException, MaxCcuReached, InvalidRegion, InvalidAuthentication }

public class RoomOptions
{
    public bool isVisible = true;
    public bool isOpen = true;
    public byte maxPlayers;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RaiseEventOptions { }

public class Room
{
    public string name;
    public bool open = true;
    public bool visible = true;
    public byte maxPlayers;
}

public class PhotonPlayer
{
    public string name = string.Empty;
    public int ID;
    public bool isLocal;
    public bool isMasterClient { get { return PhotonNetwork.masterClient == this; } }

    public PhotonPlayer(bool isLocal, int id, string name) { this.isLocal = isLocal; ID = id; this.name = name; }

    public static PhotonPlayer Find(int ID)
    {
        foreach (PhotonPlayer p in PhotonNetwork.playerList) if (p.ID == ID) return p;
        return null;
    }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public static PhotonView Get(Component component)
    {
        return component.GetComponent<PhotonView>() ?? component.gameObject.AddComponent<PhotonView>();
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters) { }
}

public static class SceneManagerHelper
{
    public static string ActiveSceneName { get { return SceneManager.GetActiveScene().name; } }
    public static int ActiveSceneBuildIndex { get { return SceneManager.GetActiveScene().buildIndex; } }
}

public static class PhotonNetwork
{
    public delegate void EventCallback(byte eventCode, object content, int senderId);
    public static EventCallback OnEventCall;

    public static bool autoJoinLobby = true;
    public static PhotonPlayer player = new PhotonPlayer(true, -1, string.Empty);
    public static PhotonPlayer masterClient;
    public static Room room;

    public static bool connected { get { return false; } }
    public static PhotonPlayer[] playerList { get { return new PhotonPlayer[0]; } }
    public static PhotonPlayer[] otherPlayers { get { return new PhotonPlayer[0]; } }
    public static int countOfPlayers { get { return 0; } }
    public static bool isMasterClient { get { return false; } }
    public static double time { get { return Time.realtimeSinceStartup; } }

    public static bool ConnectUsingSettings(string gameVersion) { return false; }
    public static void Disconnect() { }
    public static bool JoinRandomRoom() { return false; }
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) { return false; }
    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) { return false; }
    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options) { return false; }
}
