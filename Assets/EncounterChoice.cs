using System;
using System.Collections.Generic;
using UnityEngine;
using SQLite;
using Localization;

/// <summary>
/// One answer the player can give to an encounter dialogue: its condition, the effects it applies
/// in order, and the dialogue that follows. The effect list is not a column: DataService fills it
/// after loading.
/// </summary>
[Serializable]
public class EncounterChoice
{
    [SerializeField]
    private int id;
    [SerializeField]
    private int encounterDialogueId;
    [SerializeField]
    private string localizationKey;
    [SerializeField]
    private Condition conditionKey;
    [SerializeField]
    private string conditionValue;
    [SerializeField]
    private int nextEncounterDialogueId;
    [SerializeField]
    private List<EncounterEffect> effectList = new List<EncounterEffect>();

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

    public int EncounterDialogueId
    {
        get
        {
            return encounterDialogueId;
        }

        set
        {
            encounterDialogueId = value;
        }
    }

    public string LocalizationKey
    {
        get
        {
            return localizationKey;
        }

        set
        {
            localizationKey = value;
        }
    }

    public Condition ConditionKey
    {
        get
        {
            return conditionKey;
        }

        set
        {
            conditionKey = value;
        }
    }

    public string ConditionValue
    {
        get
        {
            return conditionValue;
        }

        set
        {
            conditionValue = value;
        }
    }

    /// <summary>
    /// The dialogue shown after this choice, or EncounterGeneratorService.DIALOGUE_ID_WHEN_FINAL_CHOICE
    /// (-1) when the choice ends the encounter.
    /// </summary>
    public int NextEncounterDialogueId
    {
        get
        {
            return nextEncounterDialogueId;
        }

        set
        {
            nextEncounterDialogueId = value;
        }
    }

    [Ignore]
    public List<EncounterEffect> EffectList
    {
        get
        {
            return effectList;
        }

        set
        {
            effectList = value;
        }
    }

    [Ignore]
    public bool IsFinal
    {
        get
        {
            return nextEncounterDialogueId == EncounterGeneratorService.DIALOGUE_ID_WHEN_FINAL_CHOICE;
        }
    }

    /// <summary>
    /// The localized text of LocalizationKey.
    /// </summary>
    public string GetLabel(Game game)
    {
        return LocalizationManager.Instance.GetTextByKey(localizationKey);
    }

    /// <summary>
    /// The button text: the label followed by the requirement, such as "[Cash: 500]", when the
    /// condition has one to show.
    /// </summary>
    public string GetDescription(Game game)
    {
        string conditionDescription = conditionKey.GetDescription(conditionValue, game);
        return string.IsNullOrEmpty(conditionDescription) ? GetLabel(game) : GetLabel(game) + " " + conditionDescription;
    }

    public override string ToString()
    {
        return string.Format("[EncounterChoice: Id={0}, EncounterDialogueId={1}, LocalizationKey={2}, ConditionKey={3}, ConditionValue={4}, NextEncounterDialogueId={5}]", id, encounterDialogueId, localizationKey, conditionKey.ToString(), conditionValue, nextEncounterDialogueId);
    }
}
