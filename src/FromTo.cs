/*
 * A serializable pair of floats marking a range's two ends.
 */
using UnityEngine;

[System.Serializable]
public class FromTo {
    public float from;
    public float to;
}
