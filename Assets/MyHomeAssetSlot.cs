/*
 * Four slots valued 0 to 3; BACKGROUND is the default.
 */
using UnityEngine;

[System.Serializable]
public enum MyHomeAssetSlot
{
    BACKGROUND,
    HOUSE,
    GARDEN,
    VEHICLE
}
