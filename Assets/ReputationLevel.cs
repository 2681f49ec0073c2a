/// <summary>
/// Five levels valued 0 to 4; CRIMINAL is the default value.
/// </summary>
[System.Serializable]
public enum ReputationLevel
{
    CRIMINAL = 0,
    DISHONEST = 1,
    NEUTRAL = 2,
    HONEST = 3,
    RESPECTABLE = 4
}
