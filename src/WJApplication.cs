using UnityEngine;

/// <summary>
/// Base of the application's root object: the object is kept across scene loads, so the managers
/// added to it live as long as the app, and Awake hands on to SuperOnAwake.
/// </summary>
public class WJApplication : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        SuperOnAwake();
    }

    protected virtual void SuperOnAwake()
    {
    }
}
