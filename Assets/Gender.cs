/*
 * Two values, M = 0 and F = 1; M is the default.
 */
using UnityEngine;

[System.Serializable]
public enum Gender
{
    M,
    F
}
