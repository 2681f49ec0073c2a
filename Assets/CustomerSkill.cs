[System.Serializable]
public enum CustomerSkill
{
    /// <summary>
    /// Saved by number in Customer's visible skill list, so append new skills at the end.
    /// </summary>
    GREED,
    COMPETENCE,
    IMPATIENT,
    COLLECTOR
}
