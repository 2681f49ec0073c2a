/*
 * Keeps a SQLite database file in persistent storage and caches its tables in memory; the public
 * getters then copy and filter those caches. In the editor with generation requested, the
 * constructor rebuilds the database from a template plus CSV imports and copies the result into
 * streaming assets. Otherwise it compares the MD5 of the persistent file with the copy in
 * streaming assets and overwrites the persistent file when the hashes differ or the file is
 * missing. Only after that step does it connect and run LoadTablesInMemory, which every getter
 * depends on. Getters return a new list each call, so callers can reorder or remove items without
 * changing the cache, though the item objects are shared.
 */
using SQLite;
using Steamworks;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Networking;

public class DataService 
{
    // Paths
    private const string TEMPLATE_DB_FILENAME = "template.db";
    /// <summary>
    /// The same file name is used for the streaming-assets copy and for the persistent copy, which
    /// is the one that gets opened.
    /// </summary>
    private const string DB_FILENAME = "dealersLife2.db";
    // Starting constant data
    private const int STARTING_SHOP_ID = 1; // Shop with id 1 is the 1 dollar shop

    /// <summary>
    /// Assigned by ConnectToDb; it stays null if opening threw, because that exception is only
    /// logged.
    /// </summary>
    private SQLiteConnection _connection;

    // Tables in memory
    private List<BaseItem> allBaseItemList;
    private List<ItemContext> allItemContextList;
    private List<ItemPersonality> allItemPersonalityList;
    private List<BaseShop> allBaseShopList;
    /// <summary>
    /// Built from the Generality rows so random names and surnames can be drawn without a query.
    /// </summary>
    private List<string> allGeneralityMaleNamesList, allGeneralityFemaleNamesList, allGeneralitySurnamesList;
    private List<Avatar> allAvatarList;
    private List<Encounter> allEncounterList;
    private List<MyHomeBackground> allMyHomeBackgroundList;
    private List<MyHomeHouse> allMyHomeHouseList;
    private List<MyHomeGarden> allMyHomeGardenList;
    private List<MyHomeVehicle> allMyHomeVehicleList;


    // *************************************************
    #region INIT

    // Get the path where SQLITE template db must be stored, useful to create a generated db
    private static string GetTemplateDbPath()
    {
        return SaveService.GetDbFilesPath(TEMPLATE_DB_FILENAME);
    }


    // Get the path where mobile streaming assets db is stored
    private static string GetStreamingAssetsDbPath()
    {
        return SaveService.GetStreamingAssetsPath(DB_FILENAME);
    }

    // Get the path where persistent db is stored, useful for reading it
    private static string GetPersistentDbPath()
    {
        return SaveService.GetPersistentPath(DB_FILENAME);
    }

    // Check if a persistent db exists
    private static bool PersistentDbExists()
    {
        return SaveService.PersistentFileExists(DB_FILENAME);
    }


    /// <summary>
    /// Passing generateDatabase has an effect only when running in the editor; in a build it is
    /// ignored and the hash-compare path runs.
    /// </summary>
    public DataService(bool generateDatabase)
    {
        // Generate database if needed
        if (Application.isEditor && generateDatabase)
        {
            Debug.Log("Database generation started...");
            // Delete existing db
            if (PersistentDbExists())
            {
                // The persistent file is removed first so the template copy below starts from a
                // fresh file.
                File.Delete(GetPersistentDbPath());
                
                if (!PersistentDbExists())
                {
                    Debug.Log("Database deleted.");
                } 
                else 
                {
                    Debug.LogError("Something went wrong while deleting the database...");
                }
            }

            // Copy already populated template database into persistent db path
            File.Copy(GetTemplateDbPath(), GetPersistentDbPath(), true);
            // The CSV rows are loaded into this copy of the template, not into the template file
            // itself.
            Debug.Log("Template database copied!");

            // Connect to it
            ConnectToDb();
            
            // Load all CSV on it
            try
            {
                // If the import throws, the constructor returns with no tables cached and nothing
                // copied to streaming assets.
                CSVLoader.LoadAllCSVOnDatabase(_connection);
                Debug.Log("All CSV loaded on database!");
            } 
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return;
            }      

            // Load datatables in memory
            LoadTablesInMemory();

            // Copy it from persistent to Streaming to include the db on GIT  
            File.Copy(GetPersistentDbPath(), GetStreamingAssetsDbPath(), true);    
            // After this step the streaming-assets file matches the persistent one, so the next
            // non-generating run finds equal hashes and keeps it.
            Debug.Log("Generated database copied to " + GetStreamingAssetsDbPath() + " to include it on GIT!");
            
            Debug.Log("Database generation completed!");
            return;
        }


        // Check if a db already exists and compare hash 
        string existingDbHash = null;
        // Set to true when no persistent file exists or when its hash differs from the bundled
        // copy.
        bool shouldUpdateDb = false;
        // existingDbHash stays null when there is no file, and the hash comparisons below are
        // skipped in that case.
        if (PersistentDbExists())
        {
            Debug.Log("Existing db at path " + GetPersistentDbPath());
            // Compute md5 for existing db
            existingDbHash = LoadExistingDbHash();
        } 
        else
        {
            shouldUpdateDb = true;
            Debug.Log("No existing db, must be updated!");
        }


        // Mobile (checking existing db hash)
        if (Utils.IsAndroidPlatform())
        {
            // The streaming-assets file is read through WWW here; the empty loop below blocks the
            // thread until the read finishes, so the constructor stays synchronous.
            using (WWW reader = new WWW(GetStreamingAssetsDbPath()))
            {
                // Wait until done
                while (!reader.isDone)
                {
                }

                // Check for Errors
                if (reader.error != null)
                {
                    // Returning here skips ConnectToDb and LoadTablesInMemory, so later getter
                    // calls find null caches.
                    Debug.LogError("Error while reading internal db: " + reader.error);
                    return;
                }

                // Compare hash
                if (!string.IsNullOrEmpty(existingDbHash))
                {
                    // Formatted the same way as in LoadExistingDbHash (dashes removed, lower
                    // case), so an ordinary string comparison is enough.
                    string internalDbHash;
                    using (MD5 md5 = MD5.Create())
                    {
                        internalDbHash = BitConverter.ToString(md5.ComputeHash(reader.bytes)) // ComputeHash - returns byte array
                                            .Replace("-", "")
                                            .ToLower();
                        Debug.Log("Internal db hash " + internalDbHash);
                    }

                    // Hash are different, must replace db
                    if (!existingDbHash.Equals(internalDbHash))
                    {
                        shouldUpdateDb = true;
                    }
                }


                // The downloaded bytes are written over the persistent file, either because none
                // existed or because its hash differed.
                if (shouldUpdateDb)
                {
                    // Replace internal db with external db
                    if (!SaveService.WritePersistentDataFile(DB_FILENAME, reader.bytes))
                    {
                        // Returning here also leaves the service without a connection or cached
                        // tables.
                        Debug.LogError("Internal database was not copied");
                        return;
                    }

                    // This check only adds a log line; the code continues whether or not the file
                    // is found.
                    if (PersistentDbExists())
                    {
                        Debug.Log("Internal db copied to " + GetPersistentDbPath());
                    }
                }
            }

        }
        else
        {
            // Desktop (checking existing db hash)
            if (!string.IsNullOrEmpty(existingDbHash))
            {
                // On desktop the bundled file can be opened directly and hashed as a stream.
                string internalDbHash;
                using (FileStream internalFile = File.OpenRead(GetStreamingAssetsDbPath()))
                {
                    using (MD5 md5 = MD5.Create())
                    {
                        internalDbHash = BitConverter.ToString(md5.ComputeHash(internalFile)) // ComputeHash - returns byte array
                                            .Replace("-", "")
                                            .ToLower();
                        Debug.Log("Internal db hash " + internalDbHash);
                    }
                }


                // Hash are different, must replace db
                if (!existingDbHash.Equals(internalDbHash))
                {
                    shouldUpdateDb = true;
                }
            }


            // A direct overwriting copy replaces the byte-array write used on Android.
            if (shouldUpdateDb)
            {
                // Replace internal db with external db
                File.Copy(GetStreamingAssetsDbPath(), GetPersistentDbPath(), true);

                // Logging only; the connection below is attempted either way.
                if (PersistentDbExists())
                {
                    Debug.Log("Internal db copied to " + GetPersistentDbPath());
                }
            }
        }


        // Connect to up to date persistent db
        ConnectToDb();

        // Load datatables in memory
        LoadTablesInMemory();
    }


    // Connect to database, createFlags will allow to automatically create dataases files if missing
    private void ConnectToDb()
    {
        try
        {
            // ReadWrite with Create opens the file or creates an empty one if it is absent; the
            // final true is sqlite-net's storeDateTimeAsTicks setting.
            _connection = new SQLiteConnection(GetPersistentDbPath(), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, true);
            Debug.Log("Database connected, Final PATH: " + GetPersistentDbPath());
        }
        catch(Exception ex)
        {
            Debug.LogException(ex);
        }
    }


    /// <summary>
    /// Reads every cached table once. It must run after ConnectToDb has set _connection, and the
    /// encounter graph is assembled here instead of being queried on demand.
    /// </summary>
    private void LoadTablesInMemory()
    {
        // Cache needed tables in memory
        allBaseItemList = _connection.Table<BaseItem>().ToList();
        allItemContextList = _connection.Table<ItemContext>().ToList();
        allItemPersonalityList = _connection.Table<ItemPersonality>().ToList();
        allBaseShopList = _connection.Table<BaseShop>().ToList();

        // Sorted once here, so GetAllAvatar returns avatars in ViewingOrder.
        allAvatarList = _connection.Table<Avatar>().OrderBy(x => x.ViewingOrder).ToList();

        // This is the only caller shown that queries Generality; the rows are split into name
        // lists and not kept.
        List<Generality> allGeneralityList = FindAllGenerality();
        allGeneralityMaleNamesList = new List<string>();
        allGeneralityFemaleNamesList = new List<string>();
        allGeneralitySurnamesList = new List<string>();
        foreach (Generality generality in allGeneralityList)
        {
            // Any gender other than M goes to the female list; every row contributes a surname,
            // so surnames can repeat.
            if (generality.Gender == Gender.M)
            {
                allGeneralityMaleNamesList.Add(generality.Name);
            } 
            else
            {
                allGeneralityFemaleNamesList.Add(generality.Name);
            }

            allGeneralitySurnamesList.Add(generality.Surname);
        }

        // Encounters and sub objects
        allEncounterList = _connection.Table<Encounter>().OrderBy(x => x.Id).ToList(); // Order by Id to get priority encounters first
        // For each encounter, one query reads its conditions and one its dialogues, then one query
        // per dialogue reads choices and one per choice reads effects. Ordering each level by Id
        // keeps dialogues, choices and effects in table order.
        foreach (Encounter encounter in allEncounterList)
        {
            // Conditions
            encounter.ConditionList.AddRange(_connection.Table<EncounterCondition>().Where(x => x.EncounterId == encounter.Id).ToList());

            // Dialogues, choices, effects
            // Dialogues
            foreach (EncounterDialogue encounterDialogue in _connection.Table<EncounterDialogue>().Where(x => x.EncounterId == encounter.Id).OrderBy(x => x.Id).ToList())
            {
                // Choice
                foreach (EncounterChoice encounterChoice in _connection.Table<EncounterChoice>().Where(x => x.EncounterDialogueId == encounterDialogue.Id).OrderBy(x => x.Id).ToList())
                {
                    // Effect
                    List <EncounterEffect> effectList = _connection.Table<EncounterEffect>().Where(x => x.EncounterChoiceId == encounterChoice.Id).OrderBy(x => x.Id).ToList();
                    // Effects are attached before the choice is added, so a dialogue never holds a
                    // choice whose effects are still empty.
                    encounterChoice.EffectList.AddRange(effectList);

                    // Add Choice to Dialogue
                    encounterDialogue.ChoiceList.Add(encounterChoice);
                }

                    // Add Dialogue to Encouter
                    encounter.DialogueList.Add(encounterDialogue);
            }
        }

        // Home assets
        allMyHomeBackgroundList = _connection.Table<MyHomeBackground>().ToList();
        // The four home-asset tables back the getters and AreMyHomeAssetUnlocked in the DATA
        // region.
        allMyHomeHouseList = _connection.Table<MyHomeHouse>().ToList();
        allMyHomeGardenList = _connection.Table<MyHomeGarden>().ToList();
        allMyHomeVehicleList = _connection.Table<MyHomeVehicle>().ToList();

        Debug.Log("All database tables loaded in memory.");
    }

    /// <summary>
    /// Returns null when no persistent file exists; otherwise returns the file's MD5 as 32
    /// lowercase hex characters.
    /// </summary>
    private string LoadExistingDbHash()
    {
        if (!PersistentDbExists())
        {
            Debug.LogWarning("No local database for computing hash");
            return null;
        }

        string existingDbHash;
        using (MD5 md5 = MD5.Create())
        {
            using (FileStream internalFile = File.OpenRead(GetPersistentDbPath()))
            {
                existingDbHash = BitConverter.ToString(md5.ComputeHash(internalFile)) // ComputeHash - returns byte array
                                .Replace("-", "")
                                .ToLower();
                Debug.Log("Local db hash " + existingDbHash);
            }

        }

        return existingDbHash;
    }

    /// <summary>
    /// The caches stay readable after closing, but FindAllGenerality queries the connection and
    /// needs it open.
    /// </summary>
    public void CloseConnection()
    {
        _connection.Close();
    }
    #endregion


    // *************************************************
    #region DATA
    public List<Avatar> GetAllAvatar()
    {
        // Returns a copy, already in ViewingOrder.
        return allAvatarList.ToList();
    }
    public Avatar GetAvatar(int id)
    {
        // First throws InvalidOperationException when no avatar has the id, unlike the Find-based
        // getters, which return null.
        return GetAllAvatar().Where(x => x.Id == id).First();
    }


    /// <summary>
    /// Queries the database directly, not a cache, so it needs an open connection.
    /// </summary>
    public List<Generality> FindAllGenerality()
    {
        return _connection.Table<Generality>().ToList();
    }
    public Generality GetRandomGenerality(Gender? fixedGender = null)
    {
        Generality randomGenerality = new Generality();
        // A supplied gender always wins; without one, a coin toss picks M or F.
        randomGenerality.Gender = fixedGender != null ? (Gender)fixedGender : Utils.CoinToss() ? Gender.M : Gender.F;
        string randomName = GetRandomGeneralityNameBySex(randomGenerality.Gender);
        randomGenerality.Name = randomName;
        // The surname is drawn separately from the name, so the two usually come from different
        // Generality rows.
        string randomSurname = GetRandomGeneralitySurname();
        randomGenerality.Surname = randomSurname;

        return randomGenerality;
    }
    /// <summary>
    /// The switch mirrors the grouping in LoadTablesInMemory: M reads the male list and every other
    /// value falls to the female list.
    /// </summary>
    private string GetRandomGeneralityNameBySex(Gender sex)
    {
        switch (sex)
        {
            case Gender.M:
                return allGeneralityMaleNamesList.ToList().ElementAt(Utils.GetRandomIndexForList(allGeneralityMaleNamesList.Count()));
            default:
                return allGeneralityFemaleNamesList.ToList().ElementAt(Utils.GetRandomIndexForList(allGeneralityFemaleNamesList.Count()));
        }
    }
    private string GetRandomGeneralitySurname()
    {
        return allGeneralitySurnamesList.ToList().ElementAt(Utils.GetRandomIndexForList(allGeneralitySurnamesList.Count()));
    }


    public List<BaseItem> GetAllBaseItem()
    {
        return allBaseItemList.ToList();
    }
    /// <summary>
    /// Filters the cached items by category, then orders them by Id.
    /// </summary>
    public List<BaseItem> GetBaseItemByCategoryOrderById(ItemCategory category)
    {
        return GetAllBaseItem().Where(x => x.Category == category).OrderBy(x => x.Id).ToList();
    }
    public BaseItem GetBaseItem(int id)
    {
        // Throws like GetAvatar when the id is absent.
        return GetAllBaseItem().Where(x => x.Id == id).First();
    }
    /// <summary>
    /// Picks uniformly through Utils from the items of one rarity; it logs an error and returns
    /// null when there are none.
    /// </summary>
    public BaseItem GetRandomBaseItemOfRarity(Rarity rarity)
    {        
        List<BaseItem> AllBaseItemOfRarity = GetAllBaseItemByRarity(rarity);

        if (AllBaseItemOfRarity == null || AllBaseItemOfRarity.Count == 0)
        {
            Debug.LogError("FindAllBaseItemByRarity found 0 rows for rarity " + rarity);
            return null;
        }

        return AllBaseItemOfRarity.ToList().ElementAt(Utils.GetRandomIndexForList(AllBaseItemOfRarity.Count));
    }
    private List<BaseItem> GetAllBaseItemByRarity(Rarity rarity)
    {
        return GetAllBaseItem().Where(x => x.Rarity.Equals(rarity)).ToList();
    }


    private List<ItemContext> GetAllItemContext()
    {
        return allItemContextList.ToList();
    }
    public ItemContext GetItemContext(int id)
    {
        return GetAllItemContext().Where(x => x.Id == id).First();
    }
    /// <summary>
    /// Keeps contexts whose inclusive [YearMin, YearMax] overlaps the requested range. For example,
    /// a 1950–1960 context matches a 1960–1970 query because 1950 ≤ 1970 and 1960 is not below
    /// 1960, but it fails a 1961–1970 query.
    /// </summary>
    private List<ItemContext> GetAllItemContextByRarityForYearRange(Rarity rarity, int yearMin, int yearMax)
    {
        return GetAllItemContext().Where(x => x.Rarity.Equals(rarity) && ((x.YearMin <= yearMax) && !(x.YearMax < yearMin))).ToList();
    }
    /// <summary>
    /// Returns null without logging when nothing overlaps, unlike GetRandomBaseItemOfRarity.
    /// </summary>
    public ItemContext GetRandomContextOfRarity(Rarity rarity, int yearMin, int yearMax)
    {
        List<ItemContext> AllItemContextByRarityForYearRange = GetAllItemContextByRarityForYearRange(rarity, yearMin, yearMax);

        if (AllItemContextByRarityForYearRange == null || AllItemContextByRarityForYearRange.Count == 0)
        {
            return null;
        }

        return AllItemContextByRarityForYearRange.ToList().ElementAt(Utils.GetRandomIndexForList(AllItemContextByRarityForYearRange.Count));
    }


    public List<ItemPersonality> GetAllItemPersonality()
    {
        return allItemPersonalityList.ToList();
    }
    public ItemPersonality GetItemPersonality(int id)
    {
        return GetAllItemPersonality().Where(x => x.Id == id).First();
    }
    /// <summary>
    /// Only the upper bound is tested: a personality qualifies when its YearMax ≥ yearMin. For
    /// example, YearMax 1980 passes yearMin 1975 whatever its own YearMin is.
    /// </summary>
    private List<ItemPersonality> GetAllItemPersonalityByRarityForYearMin(Rarity rarity, int yearMin)
    {
        return GetAllItemPersonality().Where(x => x.Rarity.Equals(rarity) && !(x.YearMax < yearMin)).ToList();
    }
    /// <summary>
    /// Returns null without logging when no personality qualifies.
    /// </summary>
    public ItemPersonality GetRandomPersonalityOfRarity(Rarity rarity, int yearMin)
    {
        List<ItemPersonality> AllItemPersonalityByRarityForYearMin = GetAllItemPersonalityByRarityForYearMin(rarity, yearMin);

        if (AllItemPersonalityByRarityForYearMin == null || AllItemPersonalityByRarityForYearMin.Count == 0)
        {
            return null;
        }

        return AllItemPersonalityByRarityForYearMin.ToList().ElementAt(Utils.GetRandomIndexForList(AllItemPersonalityByRarityForYearMin.Count));
    }


    public List<BaseShop> GetAllBaseShop()
    {
        return allBaseShopList.ToList();
    }
    public BaseShop GetStartingShop()
    {
        return GetBaseShop(STARTING_SHOP_ID);
    }
    public BaseShop GetBaseShop(int id)
    {
        // Find returns null for an unknown id instead of throwing.
        return GetAllBaseShop().Find(x => x.Id == id);
    }
    public BaseShop GetNextBaseShop(BaseShop baseShop)
    {
        // The next shop is the one whose Id is exactly one greater; it is null when that id is
        // absent.
        return GetAllBaseShop().Find(x => x.Id == (baseShop.Id + 1));
    }
    /// <summary>
    /// Walks consecutive ids from the starting shop and stops at the first gap. With shop ids 1, 2,
    /// 3 and 5 the result is [1, 2, 3]; if shop 1 is absent the list is empty.
    /// </summary>
    public List<int> GetAllShopsIDOrderedList()
    {
        List<int> result = new List<int>();
        for(BaseShop shop = GetStartingShop(); shop != null; shop = GetNextBaseShop(shop))
        {
            result.Add(shop.Id);
        }
        return result;
    }


    public List<Encounter> GetAllEncounter()
    {
        return allEncounterList.ToList();
    }
    /// <summary>
    /// FindAll keeps the Id order of the cache, so priority encounters come out lowest Id first.
    /// </summary>
    public List<Encounter> GetAllPriorityEncounter()
    {
        return GetAllEncounter().FindAll(x => x.Rarity == EncounterRarity.PRIORITY);
    }
    public List<Encounter> GetAllASAPEncounter()
    {
        return GetAllEncounter().FindAll(x => x.Rarity == EncounterRarity.ASAP);
    }
    public List<Encounter> GetAllStandardEncounter()
    {
        // Every rarity other than PRIORITY and ASAP counts as standard.
        return GetAllEncounter().FindAll(x => x.Rarity != EncounterRarity.PRIORITY && x.Rarity != EncounterRarity.ASAP);
    }
    public Encounter GetEncounter(int id)
    {
        // Returns null for an unknown id.
        return GetAllEncounter().Find(x => x.Id == id);
    }


    public List<MyHomeBackground> GetAllMyHomeBackground()
    {
        return allMyHomeBackgroundList.ToList();
    }
    public MyHomeBackground GetMyHomeBackground(int id)
    {
        return GetAllMyHomeBackground().Find(x => x.Id == id);
    }


    public List<MyHomeHouse> GetAllMyHomeHouse()
    {
        return allMyHomeHouseList.ToList();
    }
    public MyHomeHouse GetMyHomeHouse(int id)
    {
        return GetAllMyHomeHouse().Find(x => x.Id == id);
    }


    public List<MyHomeGarden> GetAllMyHomeGarden()
    {
        return allMyHomeGardenList.ToList();
    }
    public MyHomeGarden GetMyHomeGarden(int id)
    {
        return GetAllMyHomeGarden().Find(x => x.Id == id);
    }


    public List<MyHomeVehicle> GetAllMyHomeVehicle()
    {
        return allMyHomeVehicleList.ToList();
    }
    public MyHomeVehicle GetMyHomeVehicle(int id)
    {
        return GetAllMyHomeVehicle().Find(x => x.Id == id);
    }


    /// <summary>
    /// Returns true when at least one asset in the slot requires exactly the current fame level,
    /// not that level or lower. For example, houses that need levels 1 and 3 give true at level 3
    /// and false at level 2.
    /// </summary>
    public bool AreMyHomeAssetUnlocked(MyHomeAssetSlot myHomeAssetSlot, FameLevel currentFameLevel)
    {
        switch (myHomeAssetSlot)
        {
            case MyHomeAssetSlot.BACKGROUND:
                return GetAllMyHomeBackground().FindAll(x => x.FameLevelRequired == currentFameLevel).Count > 0;
            case MyHomeAssetSlot.HOUSE:
                return GetAllMyHomeHouse().FindAll(x => x.FameLevelRequired == currentFameLevel).Count > 0;
            case MyHomeAssetSlot.GARDEN:
                return GetAllMyHomeGarden().FindAll(x => x.FameLevelRequired == currentFameLevel).Count > 0;
            case MyHomeAssetSlot.VEHICLE:
                return GetAllMyHomeVehicle().FindAll(x => x.FameLevelRequired == currentFameLevel).Count > 0;
            default:
                // An unhandled slot value is logged and reported as not unlocked.
                Debug.LogError("AreMyHomeAssetUnlocked: unknown MyHomeAssetSlot " + myHomeAssetSlot);
                return false;
        }
    }
    #endregion
}
