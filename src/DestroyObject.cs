/*
 * Returns a map part to its GenerateMap pool once the part has fallen far enough behind target.
 * Check runs at Start and then every checkRate seconds. When a part qualifies, Check stores the
 * object in the first empty slot of objectsPool, or grows the array by one when no slot is free,
 * and then disables both the component and the object. GenerateMap later takes the part from that
 * slot and reactivates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestroyObject : MonoBehaviour
{
    public Transform target;
    public GameObject mapGenerator;
    public float maxDistance;
    public float checkRate;
    private float _checkRate;

    GenerateMap generator;

    // Use this for initialization
    void Start()
    {
        Check();
    }

    // Update is called once per frame
    void Update()
    {
        _checkRate += Time.deltaTime;
        if (_checkRate >= checkRate)
        {
            _checkRate = 0;
            Check();
        }
    }

    void Check()
    {
        if (target && mapGenerator)
        {
            // Both distances are measured along z from the generator's build point. Example: a
            // part at 100, a target at 300 and a build point at 500 give 400 - 200 = 200, which
            // recycles the part when maxDistance is below 200.
            if (Vector3.Distance(new Vector3(0, 0, transform.position.z), new Vector3(0, 0, mapGenerator.GetComponent<GenerateMap>().CurrentObjectPosition().z)) - Vector3.Distance(new Vector3(0, 0, target.position.z), new Vector3(0, 0, mapGenerator.GetComponent<GenerateMap>().CurrentObjectPosition().z)) > maxDistance)
            {
                generator = mapGenerator.GetComponent<GenerateMap>();
                bool indexWasNull = true;
                for (int i = 0; i < generator.objectsPool.Length; i++)
                {
                    // Unity's bool conversion treats a destroyed object as empty, so such slots
                    // are reused too.
                    if (!generator.objectsPool[i] && !ReferenceEquals(generator.objectsPool[i], gameObject))
                    {
                        generator.objectsPool[i] = gameObject;
                        indexWasNull = false;
                        break;
                    }
                }

                if (indexWasNull)
                    newIndex(ref generator.objectsPool);

                enabled = false;
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Taking the array by ref lets the generator's own field be replaced; the new last slot holds
    /// this object.
    /// </summary>
    void newIndex(ref GameObject[] objectsPool)
    {
        Debug.Log(objectsPool.Length);
        GameObject[] newObjectsPool = new GameObject[objectsPool.Length + 1];
        if (objectsPool.Length > 0)
        {
            objectsPool.CopyTo(newObjectsPool, 0);
            newObjectsPool[objectsPool.Length] = gameObject;
        }
        else
            newObjectsPool[0] = gameObject;

        objectsPool = newObjectsPool;
    }
}
