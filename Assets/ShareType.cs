/// <summary>
/// Six share targets valued 0 to 5; GAME is the default.
/// </summary>
public enum ShareType
{
    GAME,
    ITEM,
    MY_HOME,
    CUSTOMER,
    DEAL,
    END_GAME
}
