/*
 * Holds one effect tied to an encounter choice: an Effect key, a string value and a remaining life
 * count. The fields carry SerializeField so Unity serializes them, while the public properties are
 * what the SQLite mapping reads and writes, with Id as the primary key.
 */
using System;
using UnityEngine;
using SQLite;

[Serializable]
public class EncounterEffect
{
    [SerializeField]
    private int id;
    [SerializeField]
    private int encounterChoiceId;
    [SerializeField]
    private Effect key;
    [SerializeField]
    private string value;
    [SerializeField]
    private int life;

    [PrimaryKey]
    public int Id
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    public int EncounterChoiceId
    {
        get
        {
            return encounterChoiceId;
        }

        set
        {
            encounterChoiceId = value;
        }
    }

    public Effect Key
    {
        get
        {
            return key;
        }

        set
        {
            key = value;
        }
    }

    public string Value
    {
        get
        {
            return value;
        }

        set
        {
            this.value = value;
        }
    }

    public int Life
    {
        get
        {
            return life;
        }

        set
        {
            life = value;
        }
    }

    /// <summary>
    /// Counts life down by one and stops at zero. For example, 1 becomes 0 and later calls leave it
    /// at 0. A negative life is left unchanged.
    /// </summary>
    public void ConsumeLife()
    {
        if (life > 0) life--;
    }

    public override string ToString()
    {
        return string.Format("[EncounterEffect: Id={0}, EncounterChoiceId={1}, Key={2}, Value={3}, Life={4}]", id, encounterChoiceId, key.ToString(), value, life);
    }
}
