using UnityEngine;

/// <summary>
/// A Singleton that registers itself in Awake and survives scene changes: its root object is kept
/// by DontDestroyOnLoad.
/// </summary>
public class PersistentSingleton<T> : Singleton<T> where T : MonoBehaviour
{
    public virtual void Awake()
    {
        RegisterInstance();
        DontDestroyOnLoad(transform.root.gameObject);
    }
}
