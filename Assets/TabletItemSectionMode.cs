/// <summary>
/// Three modes valued 0 to 2; INVENTORY is the default.
/// </summary>
public enum TabletItemSectionMode
{
    INVENTORY,
    CHOOSE_ITEM_FOR_ACUTION,
    CHOOSE_ITEM_FOR_ENCOUNTER
}
