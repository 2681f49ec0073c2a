/*
 * Three risk levels valued 1 to 3; the default 0 matches none.
 */
using UnityEngine;

[System.Serializable]
public enum InvestmentRisk
{
    LOW = 1,
    MID = 2,
    HIGH = 3
}
