/*
 * Gives the dictionary from GameStatType to GameStatValues a concrete, serializable type.
 */
using System;

[Serializable]
public class GameStatSerializableDictionary : SerializableDictionary<GameStatType, GameStatValues> {
}
