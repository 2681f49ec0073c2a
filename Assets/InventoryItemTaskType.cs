/// <summary>
/// Six task kinds with explicit values 0 to 5, in listed order.
/// </summary>
[System.Serializable]
public enum InventoryItemTaskType
{
    RESTORE = 0
    ,ESTIMATE = 1
    ,ESTIMATE_WITH_TREASURE = 2
    ,FORGE = 3
    ,PAWN_RETURN = 4
    ,PAWN_ESCAPE = 5
}
