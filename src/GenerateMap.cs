/*
 * Builds an endless run of parts along z. currObjectPos is the point where the next part goes, and
 * each part's PartInfo.offset moves it forward. When target is set, Start places startCount parts,
 * and LateUpdate then adds one whenever target comes within minDistanceToInstantiate of that
 * point. Generate reuses a parked part of the same PartInfo.type from objectsPool, which each
 * part's DestroyObject refills, and instantiates a new part only when none matches. Parts follow
 * in order starting from CL modulo the part count, or are picked at random.
 */
using UnityEngine;

public class GenerateMap : MonoBehaviour
{
    public int levelRef;
    public GameObject[] parts;
    public Vector3 startOffset = Vector3.zero;
    public bool randomly;
    public Transform target;
    public float minDistanceToInstantiate;
    public float maxDistanceToDestroy;
    public int startCount;
    /// <summary>
    /// Parked parts waiting for reuse; DestroyObject fills slots, and Generate empties a slot when
    /// it takes the part back.
    /// </summary>
    public GameObject[] objectsPool;
    bool spawn;

    Vector3 currObjectPos = Vector3.zero;

    int index;
    public bool firstPart = true;
    // Use this for initialization
    void Start()
    {
        // Example: CL 7 with 3 parts starts the sequence at index 1.
        index = Mathf.Max(PlayerPrefs.GetInt("CL"), 0) % parts.Length;

        if (target)
        {
            spawn = true;
            currObjectPos += startOffset;
            if (startCount > 0)
            {
                for (int i = 0; i < startCount; i++)
                {
                    Generate();
                }
            }
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (spawn)
        {
            // Example: build point at z 120, target at z 60, minDistanceToInstantiate 80: the gap
            // of 60 is below 80, so a part is added.
            if (currObjectPos.z - target.position.z < minDistanceToInstantiate)
                Generate();
        }
    }

    void Generate()
    {
        if (parts.Length > 0)
        {
            int _index = GetIndex();
            if (objectsPool.Length > 0)
            {
                bool instantiate = true;

                for (int i = 0; i < objectsPool.Length; i++)
                {
                    // The match is by type of the part GetIndex chose, so the order of parts is
                    // kept even when reusing.
                    if (objectsPool[i] && objectsPool[i].GetComponent<PartInfo>().type == parts[_index].GetComponent<PartInfo>().type)
                    {
                        objectsPool[i].transform.position = currObjectPos;
                        currObjectPos += objectsPool[i].GetComponent<PartInfo>().offset;
                        objectsPool[i].GetComponent<DestroyObject>().maxDistance = maxDistanceToDestroy;
                        objectsPool[i].GetComponent<DestroyObject>().enabled = true;
                        objectsPool[i].GetComponent<DestroyObject>().gameObject.SetActive(true);
                        instantiate = false;
                        // Clearing the slot stops the same part from being taken twice.
                        objectsPool[i] = null;
                        break;
                    }
                }

                if (instantiate)
                {
                    InstantiateObject(_index);
                }
            }
            else
            {
                InstantiateObject(_index);
            }
        }
    }

    void InstantiateObject(int _index)
    {
        if (firstPart)
        {
            firstPart = false;
            int _currLevel = Mathf.Min(Mathf.Max(PlayerPrefs.GetInt("CL"), 0), levelRef);
            // Shifts the first new part back by up to half its length, scaled by level over
            // levelRef. Example: offset.z 100, levelRef 10 and level 4 give a shift of -20; level
            // 10 or above gives -50.
            currObjectPos += new Vector3(0,0, Mathf.Lerp(0,  parts[_index].GetComponent<PartInfo>().offset.z * -0.5f, (float)_currLevel / levelRef ));
        }

        GameObject obj = Instantiate(parts[_index], transform);
        obj.transform.position = currObjectPos;
        currObjectPos += obj.GetComponent<PartInfo>().offset;
        // DestroyObject needs target and this generator to measure when the part is far behind.
        obj.GetComponent<DestroyObject>().target = target;
        obj.GetComponent<DestroyObject>().mapGenerator = this.gameObject;
        obj.GetComponent<DestroyObject>().maxDistance = maxDistanceToDestroy;
        obj.GetComponent<DestroyObject>().enabled = true;
    }

    int GetIndex()
    {
        int _index = index;
        if (randomly)
        {
            // Random mode ignores index, and any part can repeat.
            _index = Random.Range(0, parts.Length);
        }
        else
        {
            // Sequential mode returns the current index and then advances it, wrapping to 0 after
            // the last part.
            index++;
            if (index > parts.Length - 1)
            {
                index = 0;
            }
        }
        return _index;
    }

    /// <summary>
    /// Read by DestroyObject as the reference point for its distance check.
    /// </summary>
    public Vector3 CurrentObjectPosition()
    {
        return currObjectPos;
    }
}
