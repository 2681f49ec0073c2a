/// <summary>
/// Turns a save slot number into an int index by casting it.
/// </summary>
public static class SaveSlotNumberMethods
{
    public static int GetIndex(this SaveSlotNumber saveSlotNumber)
    {
        return (int)saveSlotNumber;
    }
}
