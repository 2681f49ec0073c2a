/*
 * Lets Unity serialize a dictionary by copying its pairs into two parallel lists before saving and
 * rebuilding the dictionary from those lists after loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    /// <summary>
    /// keys[i] pairs with values[i]; both lists are filled by OnBeforeSerialize and read back by
    /// OnAfterDeserialize.
    /// </summary>
    [SerializeField]
    private List<TKey> keys = new List<TKey>();

    [SerializeField]
    private List<TValue> values = new List<TValue>();

    public void OnBeforeSerialize()
    {
        keys.Clear();
        values.Clear();

        foreach (var kvp in this)
        {
            keys.Add(kvp.Key);
            values.Add(kvp.Value);
        }
    }

    public void OnAfterDeserialize()
    {
        // Clearing first leaves the dictionary holding exactly the loaded pairs.
        Clear();

        if (keys.Count != values.Count)
        {
            throw new Exception(string.Format("there are {0} keys and {1} values after deserialization. Make sure that both key and value types are serializable.", keys.Count, values.Count));
        }

        for (int i = 0; i < keys.Count; i++)
        {
            // A key that appears twice in the list makes Dictionary.Add throw.
            Add(keys[i], values[i]);
        }
    }
}
