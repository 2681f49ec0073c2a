/*
 * Immutable record pairing a save slot number with its loaded game data and load result, all set
 * once in the constructor.
 */
using UnityEngine;

public class SaveSlot
{
    public SaveSlotNumber Number { get; }
    public Game Data { get; }
    public LoadResult LoadResult { get; }

    public SaveSlot(SaveSlotNumber number, Game data, LoadResult loadResult)
    {
        Number = number;
        Data = data;
        LoadResult = loadResult;
    }
}
