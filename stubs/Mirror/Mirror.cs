// Stand-in for the Mirror networking package: the server side that the game calls, with no transport.
using System.Collections.Generic;
using UnityEngine;

namespace Mirror
{
    public class NetworkBehaviour : MonoBehaviour { }

    public class NetworkIdentity : MonoBehaviour { }

    public class NetworkConnectionToClient
    {
        public readonly int connectionId;
        public NetworkIdentity identity;
        public bool isReady = true;

        public NetworkConnectionToClient(int networkConnectionId) => connectionId = networkConnectionId;

        // With no transport, disconnecting only marks the connection not ready.
        public void Disconnect() => isReady = false;
    }

    public static class NetworkServer
    {
        public static readonly List<GameObject> spawned = new List<GameObject>();

        public static void Spawn(GameObject obj) => spawned.Add(obj);
    }

    public class NetworkManager : MonoBehaviour
    {
        public int numPlayers;

        public void StartServer() => OnStartServer();

        public virtual void OnStartServer() { }

        // Makes the connection's player object.
        public virtual void OnServerAddPlayer(NetworkConnectionToClient conn)
        {
            conn.identity = new GameObject("Player [connId=" + conn.connectionId + "]").AddComponent<NetworkIdentity>();
            numPlayers++;
        }
    }
}
