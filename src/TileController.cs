using System.Collections.Generic;
using UnityEngine;

/// <summary>A cell of the board: the tokens standing on it.</summary>
public class TileController : MonoBehaviour
{
    public List<GameObject> PingList = new List<GameObject>();

    public void AddPingToTile(GameObject ping)
    {
        if (!PingList.Contains(ping))
        {
            PingList.Add(ping);
        }
    }

    public void RemovePingToTile(GameObject ping)
    {
        PingList.Remove(ping);
    }
}
