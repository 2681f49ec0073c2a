/*
 * Serializable dictionary that maps each home asset slot to an int.
 */
using System;
using UnityEngine;

[Serializable]
public class MyHomeChosenAssetSerializableDictionary :
	SerializableDictionary<MyHomeAssetSlot, int> {}
