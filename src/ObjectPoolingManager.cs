/*
 * Reuses prefab copies by name. SpawnPooling takes an inactive copy named id, or else instantiates
 * the listed prefab of that name, then places and activates it. Instance stays null until Awake
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolingManager : MonoBehaviour
{
    public static ObjectPoolingManager Instance;

    public List<GameObject> listPrefab;
    private readonly List<GameObject> pool = new List<GameObject>();

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Reuses an inactive copy of the prefab named id, or makes one.
    /// </summary>
    public GameObject SpawnPooling(string id, Vector3 position)
    {
        GameObject obj = pool.Find(x => !x.activeSelf && x.name == id);
        if (obj == null)
        {
            obj = Instantiate(listPrefab.Find(x => x.name == id));
            // Renaming drops the "(Clone)" suffix, so later searches by id find this copy once it
            // is inactive.
            obj.name = id;
            pool.Add(obj);
        }
        obj.transform.position = position;
        obj.SetActive(true);
        return obj;
    }
}
