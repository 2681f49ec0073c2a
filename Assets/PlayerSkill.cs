/// <summary>
/// Four skills numbered 0 to 3 implicitly, in listed order.
/// </summary>
[System.Serializable]
public enum PlayerSkill 
{
    CHARISMA,
    COMPETENCE,
    INSIGHT,
    LUCK
}
