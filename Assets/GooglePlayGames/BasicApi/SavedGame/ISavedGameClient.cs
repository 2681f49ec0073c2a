using System;
using System.Collections.Generic;
using UnityEngine;


namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// The different strategies for resolving conflicts.
    /// If none of these are used, manual conflict resolution must be implemented.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// No member has an explicit value, so these count from 0: UseLongestPlaytime is 0 and the
        /// default of an unset field. Inserting or reordering members changes the number every
        /// later strategy carries. The play time this strategy is named for is what
        /// ISavedGameMetadata exposes as TotalTimePlayed.
        /// </summary>
        UseLongestPlaytime,
        /// <summary>
        /// Original and unmerged are the same two sides that a ConflictCallback receives as its
        /// original and unmerged arguments when conflicts are resolved by hand.
        /// </summary>
        UseOriginal,
        UseUnmerged,
        /// <summary>
        /// UseManual is listed among these strategies, but resolving by hand goes through
        /// OpenWithManualConflictResolution and a ConflictCallback, and that method takes no
        /// strategy at all.
        /// </summary>
        UseManual,
        /// <summary>
        /// Counting on from 0, UseLastKnownGood is 4 and UseMostRecentlySaved is 5.
        /// </summary>
        UseLastKnownGood,
        /// <summary>
        /// Named for the save time each side reports through LastModifiedTimestamp, which can pick
        /// a different side than UseLongestPlaytime when the newer save has less play time.
        /// </summary>
        UseMostRecentlySaved
    }

    /// <summary>
    /// Saved game statuses. Used both by typical saved game requests
    /// that return <see cref="GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata"/>
    /// and those that return a byte array (<see cref="ISavedGameClient.ReadBinaryData"/>).
    /// </summary>
    public enum SavedGameRequestStatus
    {
        /// <summary>
        /// The saved game request succeeded.
        /// </summary>
        Success = 1,

        /// <summary>
        /// The request timed out.
        /// </summary>
        TimeoutError = -1,

        /// <summary>
        /// An internal error occurred when performing the request.
        /// This is typically not resolvable by the user.
        /// </summary>
        InternalError = -2,

        /// <summary>
        /// The user could not be authenticated at the time of the request.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// The request failed because of a bad input argument.
        /// </summary>
        BadInputError = -4,
    }

    /// <summary>
    /// An interface for handling resolution of Saved Game conflicts.
    /// The conflict resolver's <see cref="ResolveConflict(ISavedGameMetadata, SavedGameMetadataUpdate, byte[])"/>
    /// method should be called from the ConflictCallback implementation
    /// (<see cref="ISavedGameClient.OpenWithManualConflictResolution(string, DataSource, bool, ConflictCallback, Action{SavedGameRequestStatus, ISavedGameMetadata})"/>)
    /// in order to resolve any conflicts manually.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Choses between two metadata if they aren't identical
        /// </summary>
        /// <param name="chosenMetadata">The final version of the metadata to be used</param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);

        /// <summary>
        /// Resolves a saved game conflict that could not be handled automatically.
        /// </summary>
        /// <param name="chosenMetadata">
        /// The final version of the metadata associated with
        /// the game to be persisted after conflict resolution.
        /// </param>
        /// <param name="metadataUpdate">
        /// This must be passed the final version of updates to the metadata being saved.
        /// The final updates may be a combination of the updates dev changed on
        /// <see cref="FinalUnmergedContent.Metadata"/>
        /// as well as the updates from the OriginalContent (if the cloud version needs to be saved to
        /// local). This information can be initially obtained in the original and unmerged
        /// <see cref="SavedGameMetadataUpdate"/> as used in the
        /// <see cref="ISavedGameClient.OpenWithManualConflictResolution(string, DataSource, bool, ConflictCallback, Action{SavedGameRequestStatus, ISavedGameMetadata})"/>
        /// method.
        /// </param>
        ///
        /// <param name="updatedData">
        /// This is the final version of binary data to persist as a combination of the modified unmerged
        /// data or a completely new data payload chosen by the user to be persisted.
        /// </param>
        void ResolveConflict(ISavedGameMetadata chosenMetadata, SavedGameMetadataUpdate metadataUpdate, byte[] updatedData);

    }

    /// <summary>
    /// Delegate to handle the conflict between two <see cref="ISavedGameMetadata"/>.
    /// <seealso cref="ISavedGameClient.OpenWithManualConflictResolution(string, DataSource, bool, ConflictCallback, Action{SavedGameRequestStatus, ISavedGameMetadata})"/>
    /// </summary>
    /// <param name="resolver">
    /// Used by the ConflictCallback to rule one of the metadata as the winner
    /// and then call the <see cref="IConflictResolver.ResolveConflict(ISavedGameMetadata, SavedGameMetadataUpdate, byte[])"/>.
    /// Caller must use the resolver to decide on the metadata to persist. The saved game request will be
    /// considered pending until the ConflictCallback is returned.
    /// </param>
    /// <param name="original">
    /// The original metadata being saved.
    /// </param>
    /// <param name="originalData">
    /// An array with the binary data of the original metadata being saved.
    /// May be <value>null</value> if `prefetchDataOnConflict` is false.
    /// </param>
    /// <param name="unmerged">
    /// The unmerged metadata being saved.
    /// May be <value>null</value> if `prefetchDataOnConflict` is false.
    /// </param>
    /// <param name="unmergedData">
    /// An array with the binary data of the unmerged metadata being saved.
    /// </param>
    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData);

    /// <summary>
    /// Interface to handle Saved Game's platform dependent operation.
    /// This includes opening, reading, committing and deleting a Saved Game.
    /// Fetching all open Saved Games is also supported.
    /// </summary>
    public interface ISavedGameClient
    {
        /// <summary>
        /// Opens a Saved Game with the specified name, creating a new one if needed.
        /// This will handle conflicts by automatically applying the given resolution strategy.
        /// </summary>
        /// <param name="filename">A human readable filename. Only alphanumeric characters
        /// ('A' - 'Z', 'a' - 'z', '0' - '9'), hyphen ('-') and dot ('.') are allowed.
        /// Filenames may be up to 100 non-percent encoded bytes long.</param>
        /// <param name="source">The method from which the savedgame is to be read</param>
        /// <param name="resolutionStrategy">The strategy to apply to automatically resolve conflicts</param>
        /// <param name="callback">Callback for handling result when saved game is fetched</param>
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Opens a Saved Game with the specified name, creating a new one if needed.
        /// This will handle conflicts through the passed in ConflictCallback.
        /// </summary>
        /// <param name="filename">A human readable filename. Only alphanumeric characters
        /// ('A' - 'Z', 'a' - 'z', '0' - '9'), hyphen ('-') and dot ('.') are allowed.
        /// Filenames may be up to 100 non-percent encoded bytes long.</param>
        /// <param name="source">The method from which the savedgame is to be read</param>
        /// <param name="prefetchDataOnConflict">Whether to pre-fetch the data from both unmerged and original</param>
        /// <param name="conflictCallback">The ConflictCallback</param>
        /// <param name="completedCallback">Callback for handling result when saved game is fetched</param>
        void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict, ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        /// <summary>
        /// Read the binary data of a previously opened Saved Game.
        /// </summary>
        /// <param name="metadata">Metadata of the data to read.</param>
        /// <param name="completedCallback">Callback for handling response</param>
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

        /// <summary>
        /// Shows the select saved game UI supplied by the platform.
        /// </summary>
        /// <returns>Resulting saved game metadata</returns>
        /// <param name="uiTitle">UI Title</param>
        /// <param name="maxDisplayedSavedGames">Max displayed saved game count</param>
        /// <param name="showCreateSaveUI">Should display create save new UI</param>
        /// <param name="showDeleteSaveUI">Should display saved game delete UI</param>
        /// <param name="callback">Callback to handle response</param>
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
            bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Commit a previously opened Saved Game.
        /// </summary>
        /// <param name="metadata">Metadata of the file to commit</param>
        /// <param name="updateForMetadata">Changes to commit</param>
        /// <param name="updatedBinaryData">Binary data to commit</param>
        /// <param name="callback">Callback to handle response</param>
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Fetch all Saved Games for the currently authenticated Player. This may return saved
        /// games that were actually created by other players who have shared their games
        /// with the current player.
        /// </summary>
        /// <param name="source">Source of the saved game data</param>
        /// <param name="callback">Callback to handle response</param>
        void FetchAllSavedGames(DataSource source, Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);

        /// <summary>
        /// Delete the specified save
        /// </summary>
        /// <param name="metadata">Metadata for the save</param>
        void Delete(ISavedGameMetadata metadata);
    }
}
