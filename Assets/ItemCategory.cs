/*
 * Five categories valued 1 to 5; the default 0 matches no member.
 */
using UnityEngine;

[System.Serializable]
    public enum ItemCategory
    {
        CULTURE = 1,
        APPAREL = 2,
        HOME = 3,
        WEAPON = 4,
        LEISURE = 5,
    }
