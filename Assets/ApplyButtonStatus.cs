/// <summary>
/// What the bank's apply button shows; only APPLY leaves it interactable.
/// </summary>
public enum ApplyButtonStatus
{
    NONE,
    APPLY,
    AVAILABLEATMORNING,
    ONGOINGINVESTMENTS,
    ONGOINGLOANS,
    MAXREACHED,
    INSUFFICIENTCASH
}
