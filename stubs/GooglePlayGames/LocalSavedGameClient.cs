// Stand-in for the Google Play Games saved-games service: each saved game is a file named after it
// in the folder PlayGamesSavedGames under persistentDataPath, so what is committed is read back
// later. One copy per name means there is never a conflict to resolve. Every request needs the
// player signed in, and is answered at once.
using System;
using System.Collections.Generic;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames
{
    internal class LocalSavedGameClient : ISavedGameClient
    {
        private const string FOLDER_NAME = "PlayGamesSavedGames";

        private readonly Func<bool> isAuthenticated;

        internal LocalSavedGameClient(Func<bool> isAuthenticated)
        {
            this.isAuthenticated = isAuthenticated;
        }

        private sealed class Metadata : ISavedGameMetadata
        {
            public bool IsOpen { get; set; }
            public string Filename { get; set; }
            public string Description { get { return ""; } }
            public string CoverImageURL { get { return null; } }
            public TimeSpan TotalTimePlayed { get { return TimeSpan.Zero; } }
            public DateTime LastModifiedTimestamp { get; set; }
        }

        private static string GetPath(string filename)
        {
            return Path.Combine(Application.persistentDataPath, FOLDER_NAME, filename);
        }

        private static Metadata GetMetadata(string filename, bool isOpen)
        {
            string path = GetPath(filename);
            return new Metadata
            {
                IsOpen = isOpen,
                Filename = filename,
                LastModifiedTimestamp = File.Exists(path) ? File.GetLastWriteTime(path) : DateTime.MinValue
            };
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!isAuthenticated())
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            callback(SavedGameRequestStatus.Success, GetMetadata(filename, true));
        }

        public void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict, ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            OpenWithAutomaticConflictResolution(filename, source, ConflictResolutionStrategy.UseManual, completedCallback);
        }

        /// <summary>
        /// A saved game opened but never committed reads as no bytes.
        /// </summary>
        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (!isAuthenticated())
            {
                completedCallback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            if (metadata == null || !metadata.IsOpen)
            {
                completedCallback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            string path = GetPath(metadata.Filename);
            completedCallback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
        }

        /// <summary>
        /// There is no screen to choose from here, so the choice is closed without one.
        /// </summary>
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            callback(SelectUIStatus.UserClosedUI, null);
        }

        /// <summary>
        /// Writes the bytes and closes the saved game; it has to be opened again for the next read
        /// or commit.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!isAuthenticated())
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            if (metadata == null || !metadata.IsOpen || updatedBinaryData == null)
            {
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            string path = GetPath(metadata.Filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, updatedBinaryData);
            callback(SavedGameRequestStatus.Success, GetMetadata(metadata.Filename, false));
        }

        public void FetchAllSavedGames(DataSource source, Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback)
        {
            if (!isAuthenticated())
            {
                callback(SavedGameRequestStatus.AuthenticationError, new List<ISavedGameMetadata>());
                return;
            }
            List<ISavedGameMetadata> savedGames = new List<ISavedGameMetadata>();
            string folder = Path.Combine(Application.persistentDataPath, FOLDER_NAME);
            if (Directory.Exists(folder))
            {
                foreach (string path in Directory.GetFiles(folder))
                {
                    savedGames.Add(GetMetadata(Path.GetFileName(path), false));
                }
            }
            callback(SavedGameRequestStatus.Success, savedGames);
        }

        public void Delete(ISavedGameMetadata metadata)
        {
            File.Delete(GetPath(metadata.Filename));
        }
    }
}
