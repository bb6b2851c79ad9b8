/*
 * A grid piece that only applies a given scale and Euler rotation.
 */
using UnityEngine;

public class ItemGridController : MonoBehaviour
{
    public string id;
    public void Init(Vector3 scl, Vector3 eulers)
    {
        transform.localScale = scl;
        transform.rotation = Quaternion.Euler(eulers);
    }
}
