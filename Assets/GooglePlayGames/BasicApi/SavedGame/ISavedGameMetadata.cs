using System;


namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Metadata for a saved game.
    /// </summary>
    public interface ISavedGameMetadata
    {

        /// <summary>
        /// The game files status.
        /// </summary>
        /// <returns><c>true</c>, if the file is open, <c>false</c> otherwise.</returns>
        bool IsOpen { get; }

        /// <summary>
        /// Gets the file name.
        /// </summary>
        /// <value>The file name.</value>
        string Filename { get; }

        /// <summary>
        /// Gets the saved game description.
        /// </summary>
        /// <value>The description.</value>
        string Description { get; }

        /// <summary>
        /// Gets the cover image URL.
        /// </summary>
        /// <value>The cover image URL. String empty if none set.</value>
        string CoverImageURL { get; }

        /// <summary>
        /// Gets the total time played.
        /// </summary>
        /// <value>The total time played.</value>
        TimeSpan TotalTimePlayed { get; }

        /// <summary>
        /// Gets the last modified timestamp.
        /// </summary>
        /// <value>The last modified timestamp.</value>
        DateTime LastModifiedTimestamp { get; }
    }
}
