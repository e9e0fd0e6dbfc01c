/*
 * Three obstacle kinds: Upward, AddSpeed and Simple.
 */
using UnityEngine;

public enum OstaclesType { Upward, AddSpeed, Simple }
