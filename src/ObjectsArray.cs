/*
 * Serializable class whose only field is one GameObject array.
 */
using UnityEngine;
[System.Serializable]
public class ObjectsArray
{
    public GameObject[] objects;
}
