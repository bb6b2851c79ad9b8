using UnityEngine;

/// <summary>
/// Base of the scene's managers. Instance is the live T of the scene.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance
    {
        get { return FindFirstObjectByType<T>(); }
    }
}
