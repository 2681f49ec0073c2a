/*
 * Three positions valued 1 to 3; the default 0 matches none.
 */
using UnityEngine;

[System.Serializable]
public enum HolidayContentPosition
{
    MENU = 1,
    SHOP = 2,
    WINDOW = 3
}
