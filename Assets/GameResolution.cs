/*
 * Ten resolutions numbered 0 to 9 implicitly in listed order; reordering changes serialized
 * values.
 */
using UnityEngine;

[System.Serializable]
public enum GameResolution
{
    RES_1024_576,
    RES_1152_648,
    RES_1280_720,
    RES_1366_768,
    RES_1600_900,
    RES_1920_823,
    RES_1920_1080,
    RES_2560_1440,
    RES_3840_1646,
    RES_3840_2160
}
