/*
 * Four conditions with values rising from TERRIBLE = 0 to VERY_GOOD = 3.
 */
using UnityEngine;

[System.Serializable]
public enum ItemCondition
{
    TERRIBLE = 0,
    BAD = 1,
    GOOD = 2,
    VERY_GOOD = 3,
}
