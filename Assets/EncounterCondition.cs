using System;
using UnityEngine;
using SQLite;

/// <summary>
/// One requirement of an encounter; an encounter can be drawn only while all of its conditions
/// hold. Fields are private but serialized, while the public properties are the table columns.
/// </summary>
[Serializable]
public class EncounterCondition
{
    [SerializeField]
    private int id;
    [SerializeField]
    private int encounterId;
    [SerializeField]
    private Condition key;
    [SerializeField]
    private string value;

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

    public int EncounterId
    {
        get
        {
            return encounterId;
        }

        set
        {
            encounterId = value;
        }
    }

    public Condition Key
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

    public override string ToString()
    {
        return string.Format("[EncounterCondition: Id={0}, EncounterId={1}, Key={2}, Value={3}]", id, encounterId, key.ToString(), value);
    }
}
