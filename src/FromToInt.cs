/*
 * A serializable pair of ints marking a range's two ends.
 */
using UnityEngine;

[System.Serializable]
public class FromToInt {
    public int from;
    public int to;
}
