/// <summary>
/// Declares one member, ActivateWindow, which takes a flag for turning its window on or off.
/// </summary>
public interface IBankSectionInfoPanel
{
    void ActivateWindow(bool isActive);
}
