/*
 * Stores and restores game slots and lifetime statistics as files under Unity's persistent data
 * path, masking the JSON with a character-wise XOR before writing and unmasking it after reading.
 * Saves write the main ".dat" file first and then copy it over a ".bak" file, and loads fall back
 * to that ".bak" copy when the main file yields no usable game. Cloud restore parses one JSON
 * bundle and writes each non-empty part through the same save methods without touching backups.
 * The reverse path, PrepareCloudSaveData, loads every slot and the stats to build that bundle.
 * Most methods log exceptions and return false or null rather than throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class SaveService
{
    #region Constants

    private const string SAVEGAME_FILENAME = "savegame";
    private const string SAVE_EXTENSION = ".dat";
    private const string BACKUP_EXTENSION = ".bak";
    private const string PLAIN_TEXT_EXTENSION = ".txt";
    private const string LIFETIMESTATS_FILENAME = "lifetimeStats";
    private const string SCREENSHOT_FILENAME = "screenshot.png";

    /// <summary>
    /// A relative path, so GetDbFilesPath resolves against the process working directory and not
    /// against the persistent data path.
    /// </summary>
    private const string DB_FILES_PATH = "Assets/Editor Default Resources/db";

    #endregion

    #region Helpers - building savegame paths

    /// <summary>
    /// Slot files differ only by the slot index and extension; for an index of 1 this yields
    /// "savegame1.dat", or "savegame1.bak" when isBackup is true.
    /// </summary>
    private static string GetSaveGameFilename(SaveSlotNumber saveSlotNumber, bool isBackup = false)
    {
        return SAVEGAME_FILENAME + saveSlotNumber.GetIndex() + (isBackup ? BACKUP_EXTENSION : SAVE_EXTENSION);
    }

    private static string GetSaveGamePlainTextFilename(SaveSlotNumber saveSlotNumber)
    {
        return SAVEGAME_FILENAME + saveSlotNumber.GetIndex() + PLAIN_TEXT_EXTENSION;
    }

    private static string GetLifetimeStatsFilename(bool isBackup = false)
    {
        return LIFETIMESTATS_FILENAME + (isBackup ? BACKUP_EXTENSION : SAVE_EXTENSION);
    }

    private static string GetLifetimeStatsPlainTextFilename()
    {
        return LIFETIMESTATS_FILENAME + PLAIN_TEXT_EXTENSION;
    }

    /// <summary>
    /// Every file helper below routes through this method, so all saves, backups, plain-text dumps
    /// and screenshots share one folder.
    /// </summary>
    public static string GetPersistentPath(string relativePath)
    {
        return Path.Combine(Application.persistentDataPath, relativePath);
    }

    public static string GetStreamingAssetsPath(string relativePath)
    {
        return Path.Combine(Application.streamingAssetsPath, relativePath);
    }

    public static string GetDbFilesPath(string relativePath)
    {
        return Path.Combine(DB_FILES_PATH, relativePath);
    }

    #endregion

    /// <summary>
    /// Returns one entry per SaveSlotNumber value, in the order Enum.GetValues gives them, so a
    /// failure on one slot never drops it from the list.
    /// </summary>
    public static List<SaveSlot> GetAllSaveSlots()
    {
        List<SaveSlot> saveSlots = new List<SaveSlot>();
        foreach (var keyValue in Enum.GetValues(typeof(SaveSlotNumber)))
        {
            try
            {
                saveSlots.Add(LoadSaveSlot((SaveSlotNumber)keyValue));
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                // A slot that threw is still represented, with no data and FAILURE, so callers can
                // rely on the list covering every slot.
                saveSlots.Add(new SaveSlot((SaveSlotNumber)keyValue, null, LoadResult.FAILURE));
            }
        }

        return saveSlots;
    }

    #region Save functions

    /// <summary>
    /// Returns true only when the masked main file was written; the plain-text copy and the backup
    /// step never change the result.
    /// </summary>
    public static bool SaveGame(SaveSlotNumber saveSlotNumber, Game game, bool updateBackup, bool savePlainTextToo = false)
    {
        try
        {
            // ToJson is masked by EncryptDecrypt; an empty JSON string becomes null there, and
            // WritePersistentTextFile then refuses to write and returns false.
            bool gameSaved = WritePersistentTextFile(GetSaveGameFilename(saveSlotNumber), EncryptDecrypt(game.ToJson()));
            // The unmasked ".txt" copy is written only when running in the editor; its own success
            // or failure is ignored.
            if (Application.isEditor && savePlainTextToo)
            {
                WritePersistentTextFile(GetSaveGamePlainTextFilename(saveSlotNumber), game.ToJson());
            }
            if (gameSaved)
            {
                Debug.Log("Game saved: " + GetPersistentPath(GetSaveGameFilename(saveSlotNumber)));
                if (updateBackup)
                {
                    // The backup is refreshed only after a successful main write, so the ".bak"
                    // file is always copied from the file just written.
                    UpdateBackupSaveGame(saveSlotNumber);
                }
                return true;
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }

        Debug.LogError("Game NOT saved!");
        return false;
    }

    /// <summary>
    /// Failures here are logged and swallowed, so SaveGame still reports success even when the
    /// backup could not be refreshed.
    /// </summary>
    private static void UpdateBackupSaveGame(SaveSlotNumber saveSlotNumber)
    {
        try
        {
            // Missing backup, we need to create it!
            if (!BackupSavegameExists(saveSlotNumber))
            {
                // The placeholder file only has to exist, because the File.Copy below overwrites
                // it straight away.
                WritePersistentTextFile(GetSaveGameFilename(saveSlotNumber, true), "-");
                Debug.Log("Empty backup game created..."); // empty backup saveGame created, purpose: to be override by current savegame
            }

            // The third argument allows overwriting, so an existing backup is replaced by the
            // current main file.
            File.Copy(GetPersistentPath(GetSaveGameFilename(saveSlotNumber)), GetPersistentPath(GetSaveGameFilename(saveSlotNumber, true)), true);
            Debug.Log("Backup game saved: " + GetPersistentPath(GetSaveGameFilename(saveSlotNumber, true)));
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// Mirrors SaveGame for the single stats file: mask, write, then optionally copy over the
    /// ".bak" file; there is no plain-text option here.
    /// </summary>
    public static bool SaveLifetimeStats(LifetimeStats lifetimeStats, bool updateBackup)
    {
        try
        {
            if (WritePersistentTextFile(GetLifetimeStatsFilename(), EncryptDecrypt(lifetimeStats.ToJson())))
            {
                Debug.Log("LifetimeStats saved: " + GetPersistentPath( GetLifetimeStatsFilename()));
                if (updateBackup)
                {
                    UpdateBackupLifetimeStats();
                }
                return true;
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }

        Debug.LogError("LifetimeStats NOT saved!");
        return false;
    }

    /// <summary>
    /// Same steps as UpdateBackupSaveGame applied to the stats file; errors are logged only and do
    /// not reach SaveLifetimeStats.
    /// </summary>
    private static void UpdateBackupLifetimeStats()
    {
        try
        {
            // Missing backup, we need to create it!
            if (!BackupLifetimeStatsExists())
            {
                WritePersistentTextFile(GetLifetimeStatsFilename( true), "-");
                Debug.Log("Empty backup LifetimeStats created..."); // empty backup lifetime stats created, purpose: to be overridden by current stats

            }

            // Overwrites any existing stats backup with the freshly written main stats file.
            File.Copy(GetPersistentPath(GetLifetimeStatsFilename()), GetPersistentPath( GetLifetimeStatsFilename( true)), true);
            Debug.Log("Backup gameStats saved: " + GetPersistentPath( GetLifetimeStatsFilename( true)));

        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    #region Saving When Backup Is Needed

    /// <summary>
    /// From Cloud Save service to Json
    /// </summary>
    public static string ConvertBytesFromCloudToJSON(byte[] cloudData)
    {
        // Null or empty input returns null. The bytes are UTF-8, as CloudSaveData encodes them.
        if (cloudData == null || cloudData.Length == 0)
        {
            // This path is taken for both a null array and a zero-length one.
            Debug.LogError("Bytes empty, SaveBytesFromCloud should have not been called!");
            return null;
        }

        return Encoding.UTF8.GetString(cloudData);
    }

    /// <summary>
    /// Returns false for empty input or when any present part fails to save; every part is still
    /// attempted after an earlier part fails.
    /// </summary>
    public static bool SaveJSONFromCloud(string serializedJson)
    {
        if (string.IsNullOrEmpty(serializedJson))
        {
            Debug.LogError("JSON empty, SaveJSONFromCloud should have not been called!");
            return false;
        }

        // There is no try block around the parse or the writes, so an exception from them,
        // including the UnityException that SaveFromCloud throws, reaches the caller.
        CloudSaveData cloudSaveData = JsonUtility.FromJson<CloudSaveData>(serializedJson);
        Debug.Log("CloudSaveData loaded from cloud JSON!");
        bool result = true;

        // A slot that is null or marked empty in the bundle is skipped and leaves the local slot
        // file as it was; the skip does not affect the result.
        if (cloudSaveData.SaveGameSlotOne != null && !cloudSaveData.SaveGameSlotOne.IsEmpty)
        {
            if (SaveFromCloud(SaveSlotNumber.ONE, cloudSaveData.SaveGameSlotOne))
            {
                Debug.Log("SaveGameSlotOne saved from cloud bytes!");
            }
            else
            {
                result = false;
            }
        }

        if (cloudSaveData.SaveGameSlotTwo != null && !cloudSaveData.SaveGameSlotTwo.IsEmpty)
        {
            if (SaveFromCloud(SaveSlotNumber.TWO, cloudSaveData.SaveGameSlotTwo))
            {
                Debug.Log("SaveGameSlotTwo saved from cloud bytes!");
            }
            else
            {
                result = false;
            }
        }

        if (cloudSaveData.SaveGameSlotThree != null && !cloudSaveData.SaveGameSlotThree.IsEmpty)
        {
            if (SaveFromCloud(SaveSlotNumber.THREE, cloudSaveData.SaveGameSlotThree))
            {
                Debug.Log("SaveGameSlotThree saved from cloud bytes!");
            }
            else
            {
                result = false;
            }
        }


        // Stats are written with updateBackup set to false, so a cloud restore leaves every local
        // ".bak" file unchanged.
        if (cloudSaveData.LifetimeStats != null)
        {
            if (SaveLifetimeStats(cloudSaveData.LifetimeStats, false))
            {
                Debug.Log("LifetimeStats saved from cloud bytes!");
            }
            else
            {
                result = false;
            }
        }

        return result;
    }

    /// <summary>
    /// Writes one slot without refreshing its backup, which keeps the existing ".bak" file as a
    /// local fallback point.
    /// </summary>
    public static bool SaveFromCloud(SaveSlotNumber saveSlotNumber, Game game)
    {
        if (game == null)
        {
            Debug.LogError("SaveFromCloud, saveSlotNumber " + saveSlotNumber + ": called with an empty game!");
            return false;
        }

        try
        {
            // NB here I have to avoid to make another backup!
            bool gameSaved = SaveGame(saveSlotNumber, game, false);

            // A false result from SaveGame is logged and passed through; only an exception becomes
            // a UnityException.
            if (!gameSaved)
            {
                Debug.LogError("SaveFromCloud, saveSlotNumber " + saveSlotNumber + ": Game NOT saved locally from cloud!");
            }
            return gameSaved;
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            // The original exception is logged and rethrown as a UnityException whose message
            // carries the slot and the inner message.
            throw new UnityException("SaveFromCloud, saveSlotNumber " + saveSlotNumber + ", error: " + ex.Message);
        }
    }

    #endregion

    #endregion

    #region Load functions

    /// <summary>
    /// Yields EMPTY when no main file exists, OK for a non-null, non-empty game, and BACKUP or
    /// FAILURE after trying the ".bak" copy.
    /// </summary>
    public static SaveSlot LoadSaveSlot(SaveSlotNumber saveSlotNumber)
    {
        try
        {
            // A slot with only a backup file and no main file still reports EMPTY, because this
            // check looks at the main file alone.
            if (!SavegameExists(saveSlotNumber))
            {
                return new SaveSlot(saveSlotNumber, null, LoadResult.EMPTY);
            }

            Game loadedGame = LoadGame(saveSlotNumber);
            if (loadedGame != null && !loadedGame.IsEmpty) {
                return new SaveSlot(saveSlotNumber, loadedGame, LoadResult.OK);
            }

            Debug.LogError("Loaded game slot " + saveSlotNumber + " is " + (loadedGame == null ? "null" : "empty") + ", trying with backup save...");
            // On success the backup has replaced the main file on disk, so this load can change
            // stored data, including when it runs from PrepareCloudSaveData.
            if (!CopySavegameBackup(saveSlotNumber))
            {
                Debug.LogError("Can't copy backup save with slot " + saveSlotNumber + "!");
                return new SaveSlot(saveSlotNumber, null, LoadResult.FAILURE);
            }

            // The backup result is accepted when it is non-null, without the IsEmpty check applied
            // to the first load.
            loadedGame = LoadGame(saveSlotNumber);
            if (loadedGame != null)
            {
                return new SaveSlot(saveSlotNumber, loadedGame, LoadResult.BACKUP);
            }

            Debug.LogError("Loaded backup game slot " + saveSlotNumber + " is null, can't do anything else!");
            return new SaveSlot(saveSlotNumber, null, LoadResult.FAILURE);
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return new SaveSlot(saveSlotNumber, null, LoadResult.FAILURE);
        }
    }

    /// <summary>
    /// Returns null when the file is missing, unreadable, empty after unmasking, or throws while
    /// parsing.
    /// </summary>
    private static Game LoadGame(SaveSlotNumber saveSlotNumber)
    {
        try
        {
            if (!SavegameExists(saveSlotNumber))
            {
                Debug.LogError("Savegame" + saveSlotNumber + " not present, Load should have not been called!");
                return null;
            }

            string serializedData = ReadPersistentTextFile(GetSaveGameFilename(saveSlotNumber));
            if (string.IsNullOrEmpty(serializedData))
            {
                Debug.LogError("LoadGame serializedData is null!");
                return null;
            }

            // ReadPersistentTextFile has already reversed the XOR, so this parses plain JSON.
            Game loadedGame = JsonUtility.FromJson<Game>(serializedData);
            Debug.Log("Game loaded! " + GetPersistentPath(GetSaveGameFilename(saveSlotNumber)));
                
            if (loadedGame != null)
            {
                // A game loaded without a usable MyHome is initialized in memory; the repair
                // reaches disk only on a later save.
                if (loadedGame.MyHome == null || loadedGame.MyHome.IsEmpty())
                {
                    loadedGame.InitializeMyHome();
                    Debug.LogWarning("MyHome first initialization on load game - DONE!");
                }
            }
                
            return loadedGame;
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return null;
        }
    }

    /// <summary>
    /// Copy the backup file and put it into the SaveGame file, this way I can start from a backup point.
    /// </summary>
    private static bool CopySavegameBackup(SaveSlotNumber saveSlotNumber)
    {
        try
        {
            if (!BackupSavegameExists(saveSlotNumber))
            {
                Debug.LogError("Trying to copy backup and load game but backup" + saveSlotNumber + " is empty");
                return false;
            }

            // Overwrites the main slot file with the backup; the backup itself is left in place.
            File.Copy(
                GetPersistentPath(GetSaveGameFilename(saveSlotNumber, true)),
                GetPersistentPath(GetSaveGameFilename(saveSlotNumber)),
                true
            );
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return false;
        }
    }

    /// <summary>
    /// A missing file gives a fresh LifetimeStats and a parse exception gives one too, but an empty
    /// or unreadable file returns null.
    /// </summary>
    public static LifetimeStats LoadLifetimeStats()
    {
        if (!LifetimeStatsExists())
        {
            Debug.LogWarning("LifetimeStats not present, creating a new one...");
            return new LifetimeStats();
        }

        try
        {
            string serializedData = ReadPersistentTextFile(GetLifetimeStatsFilename());
            // This catches both a read exception, for which ReadPersistentTextFile returns null,
            // and an empty file, for which EncryptDecrypt returns null.
            if (string.IsNullOrEmpty(serializedData))
            {
                Debug.LogError("LoadGameStats serializedData is null!");
                return null;
            }

            LifetimeStats loadedGameStats = JsonUtility.FromJson<LifetimeStats>(serializedData);
            Debug.Log("LifetimeStats loaded! " + GetPersistentPath(GetLifetimeStatsFilename()));

            return loadedGameStats;
        }
        catch (Exception ex)
        {
            // A parse failure falls back to new stats rather than null, unlike the empty-data case
            // above.
            Debug.LogException(ex);
            return new LifetimeStats();
        }
    }

    /// <summary>
    /// Copy the backup file and put it into the GameStats file, this way I can start from a backup point.
    /// </summary>
    public static LifetimeStats CopyLifetimeStatsBackupAndLoad()
    {
        // Returns null when there is no backup or the copy fails; otherwise the result is whatever
        // LoadLifetimeStats returns for the copied file.
        try
        {
            if (!BackupLifetimeStatsExists())
            {
                Debug.LogError("Trying to copy backup and load LifetimeStats but backup is empty");
                return null;
            }

            // Replaces the main stats file with the backup before reloading, so the restored stats
            // become the current file.
            File.Copy(GetPersistentPath(GetLifetimeStatsFilename(true)), GetPersistentPath(GetLifetimeStatsFilename()), true);
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return null;
        }

        return LoadLifetimeStats();
    }

    #endregion

    /// <summary>
    /// With encrypted left at true, the file text passes through the same XOR used when writing;
    /// any read exception yields null.
    /// </summary>
    private static string ReadPersistentTextFile(string filename, bool encrypted = true)
    {
        try
        {
            if (encrypted)
            {
                return EncryptDecrypt(File.ReadAllText(GetPersistentPath(filename)));
            }

            return File.ReadAllText(GetPersistentPath(filename));
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return null;
        }
    }

    /// <summary>
    /// Bytes are returned as stored, without the XOR step, which suits files written by
    /// WritePersistentDataFile.
    /// </summary>
    public static byte[] ReadPersistentDataFile(string filename)
    {
        try
        {
            return File.ReadAllBytes(GetPersistentPath(filename));
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return null;
        }
    }

    #region Conversions

    /// <summary>
    /// Writes unmasked ".txt" copies of one slot and of the stats; if the slot file is missing it
    /// returns before converting the stats.
    /// </summary>
    public static void ConvertSavegameInPlainText(SaveSlotNumber saveSlotNumber)
    {
        try
        {
            if (!SavegameExists(saveSlotNumber))
            {
                Debug.LogWarning("Savegame not present, ConvertSavegameInPlainText should have not been called!");
                return;
            }

            // If the read yields null, WritePersistentTextFile declines to write and the success
            // log below is skipped.
            string serializedData = ReadPersistentTextFile(GetSaveGameFilename(saveSlotNumber));
            if (WritePersistentTextFile(GetSaveGamePlainTextFilename(saveSlotNumber),serializedData))
            {
                Debug.LogWarning("Game converted in plain text: " + GetPersistentPath(GetSaveGamePlainTextFilename(saveSlotNumber)));
            }

            // Stats conversion is independent of the slot conversion result; it runs whenever the
            // slot file exists.
            if (!LifetimeStatsExists())
            {
                Debug.LogWarning("LifetimeStats not present, can't be converted in plain text!");
                return;
            }

            serializedData = ReadPersistentTextFile(GetLifetimeStatsFilename());
            if (WritePersistentTextFile(GetLifetimeStatsPlainTextFilename(), serializedData))
            {
                Debug.LogWarning("LifetimeStats converted in plain text: " + GetPersistentPath(GetLifetimeStatsPlainTextFilename()));
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            // Any exception from either conversion is logged and rethrown as a UnityException.
            throw new UnityException("LifetimeStats converted in plain text error: " + ex.Message);
        }
    }

    #endregion

    #region Exists functions

    #region Helper functions

    public static bool PersistentFileExists(string relativePath)
    {
        // Path.Combine with an empty relative path returns the persistent data path itself, so the
        // first check tests the folder before the file.
        return Directory.Exists(GetPersistentPath("")) && File.Exists(GetPersistentPath(relativePath));
    }
    #endregion

    /// <summary>
    /// Checks only the main ".dat" file; the backup has its own check below.
    /// </summary>
    public static bool SavegameExists(SaveSlotNumber saveSlotNumber)
    {
        try
        {
            return PersistentFileExists(GetSaveGameFilename(saveSlotNumber));
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return false;
        }
    }

    public static bool LifetimeStatsExists()
    {
        try
        {
            return PersistentFileExists(GetLifetimeStatsFilename());
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return false;
        }
    }

    /// <summary>
    /// Used both to decide whether a placeholder backup is needed and whether a load can fall back
    /// to the backup.
    /// </summary>
    private static bool BackupSavegameExists(SaveSlotNumber saveSlotNumber)
    {
        try
        {
            return PersistentFileExists(GetSaveGameFilename(saveSlotNumber, true));
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return false;
        }
    }

    private static bool BackupLifetimeStatsExists()
    {
        try
        {
            return PersistentFileExists(GetLifetimeStatsFilename(true));
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return false;
        }
    }

    #endregion

    #region Delete functions

    /// <summary>
    /// Only the main file is removed; the ".bak" file stays on disk, yet LoadSaveSlot then reports
    /// EMPTY for the slot.
    /// </summary>
    public static void DeleteSavegame(SaveSlotNumber saveSlotNumber)
    {
        if (!SavegameExists(saveSlotNumber))
        {
            Debug.LogError("Savegame" + saveSlotNumber + " not present, Delete should have not been called!");
            return;
        }

        try
        {
            // An exception is logged and rethrown as a UnityException, unlike most methods in this
            // class, which return a status.
            File.Delete(GetPersistentPath(GetSaveGameFilename(saveSlotNumber)));
            Debug.Log("Savegame" + GetPersistentPath(GetSaveGameFilename(saveSlotNumber) + " deleted!"));
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            throw new UnityException("Error while deleting savegame" + saveSlotNumber + ": " + ex.Message);
        }
    }

    #endregion

    /// <summary>
    /// XOR is its own inverse, so the same call masks text before writing and unmasks it after
    /// reading; null or empty input gives null.
    /// </summary>
    private static string EncryptDecrypt(string textToEncrypt)
    {
        if (string.IsNullOrEmpty(textToEncrypt))
        {
            return null;
        }

        // Each character is XORed with this key; for example 'A' (65) becomes ':' (58), and 58 XOR
        // 123 gives 65 again.
        int key = 123;

        StringBuilder inSb = new StringBuilder(textToEncrypt);
        StringBuilder outSb = new StringBuilder(textToEncrypt.Length);

        // The output has the same length as the input because each character maps to exactly one
        // character.
        for (int i = 0; i < textToEncrypt.Length; i++)
        {
            var c = inSb[i];
            c = (char)(c ^ key);
            outSb.Append(c);
        }

        return outSb.ToString();
    }

    /// <summary>
    /// Empty or null text is refused with false, which also covers the null that EncryptDecrypt
    /// returns for empty input.
    /// </summary>
    public static bool WritePersistentTextFile(string relativePath, string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            Debug.LogError("SaveTextFile trying to save an empty file, skipping save!");
            return false;
        }

        string filePath = GetPersistentPath(relativePath);

        try
        {
            // Missing parent folders are created, so relative paths with subfolders can be written
            // on first use.
            var directoryPath = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(directoryPath))
            {
                Debug.Log("creating directory: " + directoryPath);
                Directory.CreateDirectory(directoryPath);
            }

            File.WriteAllText(filePath, text);
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogWarning("couldn't save data to: " + filePath);
            Debug.LogException(ex);
            // A failed write deletes the target, so any previous file at that path is gone too; an
            // exception from this delete leaves the method.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        Debug.LogError("couldn't save text file to persistent data path");
        return false;
    }

    /// <summary>
    /// Byte counterpart of WritePersistentTextFile with the same rules: empty data is refused,
    /// folders are created, and a failed write deletes the target.
    /// </summary>
    public static bool WritePersistentDataFile(string relativePath, byte[] data)
    {
        if (data == null || data.Length == 0)
        {
            Debug.LogError("SaveData trying to save an empty file, skipping save!");
            return false;
        }

        string filePath = GetPersistentPath(relativePath);

        try
        {
            var directoryPath = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(directoryPath))
            {
                Debug.Log("creating directory: " + directoryPath);
                Directory.CreateDirectory(directoryPath);
            }

            File.WriteAllBytes(filePath, data);
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogWarning("couldn't save data to: " + filePath);
            Debug.LogException(ex);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        Debug.LogError("Couldn't save data to persistent data path");
        return false;
    }

    /// <summary>
    /// Slots are included only when LoadSaveSlot returns OK; EMPTY, FAILURE and BACKUP slots go
    /// into the bundle as null.
    /// </summary>
    public static CloudSaveData PrepareCloudSaveData()
    {
        SaveSlot saveSlotOne = LoadSaveSlot(SaveSlotNumber.ONE);
        Game saveGameOne = null;
        // A BACKUP result is left out here even though LoadSaveSlot has already copied the backup
        // over the main file.
        if (saveSlotOne.LoadResult == LoadResult.OK)
        {
            saveGameOne = saveSlotOne.Data;
        }

        SaveSlot saveSlotTwo = LoadSaveSlot(SaveSlotNumber.TWO);
        Game saveGameTwo = null;
        if (saveSlotTwo.LoadResult == LoadResult.OK)
        {
            saveGameTwo = saveSlotTwo.Data;
        }

        SaveSlot saveSlotThree = LoadSaveSlot(SaveSlotNumber.THREE);
        Game saveGameThree = null;
        if (saveSlotThree.LoadResult == LoadResult.OK)
        {
            saveGameThree = saveSlotThree.Data;
        }

        // This may be a fresh LifetimeStats when no file exists, or null when the file is empty or
        // unreadable.
        LifetimeStats lifetimeStats = LoadLifetimeStats();

        return new CloudSaveData(
            saveGameOne,
            saveGameTwo,
            saveGameThree,
            lifetimeStats
            );
    }

    /// <summary>
    /// The file name is the timestamp followed by "_screenshot.png"; for a timestamp "T" the PNG
    /// bytes go to "T_screenshot.png" in the persistent folder.
    /// </summary>
    public static bool SaveScreenshot(Texture2D screenshot, string timestamp)
    {
        return WritePersistentDataFile(timestamp + "_screenshot.png", screenshot.EncodeToPNG());
    }

    /// <summary>
    /// Builds the same path SaveScreenshot writes to for the given timestamp, without checking that
    /// the file exists.
    /// </summary>
    public static string GetScreenshotPath(string timestamp)
    {
        return GetPersistentPath(timestamp + "_screenshot.png");
    }
}
