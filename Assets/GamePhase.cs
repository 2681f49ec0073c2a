/*
 * Four phases with explicit values; NULL = 0 is what an unset field holds.
 */
using UnityEngine;

[System.Serializable]
public enum GamePhase
{
    NULL = 0,
    StartDay = 1,
    MainGame = 2,
    EndDay = 3
}
