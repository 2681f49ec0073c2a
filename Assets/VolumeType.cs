/*
 * FX = 1 and MUSIC is implicitly 2; the default 0 matches neither.
 */
using UnityEngine;

[System.Serializable]
public enum VolumeType
{
    FX = 1,
    MUSIC
}
