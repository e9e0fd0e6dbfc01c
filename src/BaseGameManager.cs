using UnityEngine;

/// <summary>
/// Lazily creates one instance per T from a Resources prefab whose name matches the type name of T.
/// </summary>
public class BaseGameManager<T> : MonoBehaviour where T : BaseGameManager<T>
{
    private static T s_instance;

    public BaseGameManager()
    {
    }

    public static T GetInstance()
    {
        if (s_instance == null)
        {
            GameObject prefab = Resources.Load(typeof(T).Name) as GameObject;

            // With no prefab or no T component on it, an error is logged and null returned; the
            // next call tries again.
            if (prefab == null || prefab.GetComponent<T>() == null)
            {
                Debug.LogError("Prefab for game manager " + typeof(T).Name + " is not found");
            }
            else
            {
                // first try to find the parent game object, or create the parent game object if it doesn't exist
                GameObject gameManagerParentObject = GameObject.Find("GameManagers");
                if (gameManagerParentObject == null)
                {
                    gameManagerParentObject = new GameObject("GameManagers");
                    // The shared GameManagers parent survives scene loads, so managers parented
                    // under it persist too.
                    GameObject.DontDestroyOnLoad(gameManagerParentObject);
                }

                // instantiate the gameManager prefab and assign it to the singleton object
                GameObject gameManagerObject = GameObject.Instantiate(prefab);

                // assign the object to be child of the parent 
                gameManagerObject.transform.parent = gameManagerParentObject.transform;

                s_instance = gameManagerObject.GetComponent<T>();
            }
        }

        return s_instance;
    }
}
