/*
 * Gives a MonoBehaviour subclass a global accessor that finds the scene's instance of T on first
 * use and caches it.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;
    public static T Instance
    {
        get
        {
            // If the scene has no T, this stays null and the search runs again on the next read.
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }
            return instance;
        }
    }
    /// <summary>
    /// Returns the cached field without searching, so it is null until Instance has been read.
    /// </summary>
    public static T getInstance()
    {
        return instance;
    }
}
