using System;
using System.Collections.Generic;
using UnityEngine;
using SQLite;
using Localization;

/// <summary>
/// One line an encounter character says, with the choices the player can answer with. The choice
/// list is not a column: DataService fills it after loading.
/// </summary>
[Serializable]
public class EncounterDialogue
{
    [SerializeField]
    private int id;
    [SerializeField]
    private int encounterId;
    [SerializeField]
    private string localizationKey;
    [SerializeField]
    private List<EncounterChoice> choiceList = new List<EncounterChoice>();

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

    [Ignore]
    public List<EncounterChoice> ChoiceList
    {
        get
        {
            return choiceList;
        }

        set
        {
            choiceList = value;
        }
    }

    /// <summary>
    /// The localized text of LocalizationKey, shown in the speech balloon.
    /// </summary>
    [Ignore]
    public string Description
    {
        get
        {
            return LocalizationManager.Instance.GetTextByKey(localizationKey);
        }
    }

    public override string ToString()
    {
        return string.Format("[EncounterDialogue: Id={0}, EncounterId={1}, LocalizationKey={2}]", id, encounterId, localizationKey);
    }
}
