using UnityEngine;

/// <summary>
/// One instance of T reached through Instance: the object that woke first, or the first one found
/// in the open scenes when Instance is read before any woke.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
        }
    }

    /// <summary>
    /// For a manager that lives across scenes: a second one, brought by a scene loaded again, is
    /// destroyed and false is returned, leaving the first in charge; the first is kept over loads.
    /// </summary>
    protected bool KeepAcrossScenes()
    {
        if (instance == null)
        {
            instance = this as T;
        }
        if (instance != this)
        {
            Destroy(gameObject);
            return false;
        }
        DontDestroyOnLoad(gameObject);
        return true;
    }
}
