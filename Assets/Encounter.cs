using System;
using System.Collections.Generic;
using UnityEngine;
using SQLite;

/// <summary>
/// A story event brought by an encounter customer: who brings it, how often it is drawn, the
/// conditions it needs and its dialogues. The lists are not columns: DataService fills them after
/// loading, and they are saved with the customer.
/// </summary>
[Serializable]
public class Encounter
{
    [SerializeField]
    private int id;
    [SerializeField]
    private EncounterType type;
    [SerializeField]
    private EncounterRarity rarity;
    [SerializeField]
    private EncounterCharacter character;
    [SerializeField]
    private List<EncounterCondition> conditionList = new List<EncounterCondition>();
    [SerializeField]
    private List<EncounterDialogue> dialogueList = new List<EncounterDialogue>();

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

    public EncounterType Type
    {
        get
        {
            return type;
        }

        set
        {
            type = value;
        }
    }

    public EncounterRarity Rarity
    {
        get
        {
            return rarity;
        }

        set
        {
            rarity = value;
        }
    }

    public EncounterCharacter Character
    {
        get
        {
            return character;
        }

        set
        {
            character = value;
        }
    }

    /// <summary>
    /// All conditions must hold for the encounter to be drawn; an empty list always holds.
    /// </summary>
    [Ignore]
    public List<EncounterCondition> ConditionList
    {
        get
        {
            return conditionList;
        }

        set
        {
            conditionList = value;
        }
    }

    /// <summary>
    /// Dialogues in Id order, so the first one opens the encounter.
    /// </summary>
    [Ignore]
    public List<EncounterDialogue> DialogueList
    {
        get
        {
            return dialogueList;
        }

        set
        {
            dialogueList = value;
        }
    }

    [Ignore]
    public EncounterDialogue FirstDialogue
    {
        get
        {
            return dialogueList.Count > 0 ? dialogueList[0] : null;
        }
    }

    /// <summary>
    /// The dialogue with that id in this encounter, or null.
    /// </summary>
    public EncounterDialogue GetDialogue(int id)
    {
        return dialogueList.Find(x => x.Id == id);
    }

    public override string ToString()
    {
        return string.Format("[Encounter: Id={0}, Type={1}, Rarity={2}, Character={3}]", id, type.ToString(), rarity.ToString(), character.ToString());
    }
}
