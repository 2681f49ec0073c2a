/*
 * NONE = 0 is the default. The 21 keys after it count up implicitly, from BOOK = 1 to
 * ELECTRONIC_DEVICE = 21, so reordering them changes their serialized values.
 */
using UnityEngine;

[System.Serializable]
public enum ItemFlavorTextKey
{
    NONE = 0,

    BOOK,
    POSTER,
    PAINTING,

    JEWELRY,
    WATCH,
    ARMOR,
    SPORT,
    MEDAL,

    FURNITURE,
    HOME_APPLIANCE,
    SOUVENIR,
    COLLECTIBLE,

    FIREARM,
    UNCONVENTIONAL_WEAPON,
    HEAVY_WEAPON,
    MELEE_WEAPON,

    VEHICLE,
    TOY,
    VIDEO_GAME,
    MUSICAL_INSTRUMENT,
    ELECTRONIC_DEVICE,
}
