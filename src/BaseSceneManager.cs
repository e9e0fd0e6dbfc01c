/*
 * Gives each scene manager type a lazily found shared instance that is cached after the first
 * successful scene search.
 */
using UnityEngine;

public class BaseSceneManager<T> : MonoBehaviour where T : BaseSceneManager<T>
{
    private static T s_instance;

    public BaseSceneManager()
    {

    }

    public static T Instance
    {
        get
        {
            // When nothing is found, null is returned and the next read searches again.
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<T>();
            }
            return s_instance;
        }
    }
}
