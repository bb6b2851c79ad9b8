/*
 * Extends Mirror's NetworkManager to limit a room to two players and to run a server-side reset
 * manager. On server start it spawns that manager from the prefab if none exists, gives it the
 * serialized object list and initializes it. When the first player joins, tracked objects are
 * reset before the player is added.
 */
using System.Collections.Generic;
using Mirror;
using UnityEngine;

public class CustomNetworkMn : NetworkManager
{
    [SerializeField] List<GameObject> objectsToTrack;

    private ResetManager resetManager;

    public GameObject resetManagerPrefab;

    public override void OnStartServer()
    {
        base.OnStartServer();
        
        if (resetManager == null && resetManagerPrefab != null)
        {
            GameObject resetObject = Instantiate(resetManagerPrefab);
            NetworkServer.Spawn(resetObject);
            resetManager = resetObject.GetComponent<ResetManager>();
        }

        if (resetManager != null)
        {
            Debug.Log("Init call in server!");
            resetManager.objectsToTrack = objectsToTrack;
            resetManager.Initialize();
        }
    }

    // Xử lý khi player join room
    public override void OnServerAddPlayer(NetworkConnectionToClient conn)
    {
        // numPlayers counts players already added, so a third connection is dropped before any
        // player object is made.
        if (numPlayers >= 2)
        {
            // Chặn nếu đủ 2 người
            conn.Disconnect();
            return;
        }

        if (numPlayers == 0)
        {
            Debug.Log("Resetting tracked objects for the first player.");
            if (resetManager != null)
            {
                resetManager.ResetTrackedObjects();
            }
        }
        base.OnServerAddPlayer(conn);
    }
}
