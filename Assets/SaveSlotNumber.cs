/*
 * Three slots, ONE = 1 to THREE = 3; the default 0 matches none.
 */
using UnityEngine;

[System.Serializable]
public enum SaveSlotNumber
{
    ONE = 1,
    TWO,
    THREE
}
