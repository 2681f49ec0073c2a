public enum LoadResult
{
    /// <summary>
    /// EMPTY is 0, the default, so an unassigned result reads as no save file.
    /// </summary>
    EMPTY, // No save file
    OK,
    BACKUP, // Loaded using backup file
    FAILURE, // Tried to load using backup and failed
}
