using System.Collections.Generic;
using Mirror;
using UnityEngine;

/// <summary>
/// Puts the tracked objects back where they were when the server started.
/// </summary>
public class ResetManager : NetworkBehaviour
{
    public List<GameObject> objectsToTrack = new List<GameObject>();
    private readonly List<(Vector3 position, Quaternion rotation, Vector3 scale)> states = new();

    public void Initialize()
    {
        states.Clear();
        foreach (GameObject obj in objectsToTrack)
        {
            states.Add((obj.transform.position, obj.transform.rotation, obj.transform.localScale));
        }
    }

    /// <summary>
    /// Claimed items are only deactivated, so they are activated again.
    /// </summary>
    public void ResetTrackedObjects()
    {
        for (int i = 0; i < states.Count; i++)
        {
            Transform tf = objectsToTrack[i].transform;
            tf.position = states[i].position;
            tf.rotation = states[i].rotation;
            tf.localScale = states[i].scale;
            objectsToTrack[i].SetActive(true);
        }
    }
}
