[System.Serializable]
public enum EncounterCharacter
{
    /// <summary>
    /// Stored by number in the Encounter table and in the saved list of met characters, so append
    /// new characters at the end. GENERIC is the ordinary passer-by of encounters without a
    /// recurrent character.
    /// </summary>
    GENERIC,
    RAPPER,
    THIEF,
    MAFIOSO,
    MAFIA_BOSS,
    POLICEMAN,
    GRANDMA,
    UNCLE,
    COLLECTOR,
    EXPLORER,
    MICKEY,
    FBI_AGENT
}
