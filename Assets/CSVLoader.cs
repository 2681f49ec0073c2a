/*
 * Fills an SQLite database with fixed game data read from fifteen CSV files, one table per file.
 * LoadAllCSVOnDatabase runs one Initialize method per file. Each one gets the file's path from
 * SaveService, reads the rows through GetCSVFileLines and skips the header row. It splits every
 * other row with GetLineValues, copies cells by fixed position into a new record and stores all
 * records with one InsertAll call. ReadFileToString does the file access, through WWW on Android
 * and System.IO elsewhere, and no state is kept between calls.
 */
using SQLite;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


/// <summary>
/// Holds only constants and static methods, so every load works on the connection the caller passes
/// in; nothing here opens or closes it.
/// </summary>
public static class CSVLoader {
    /// <summary>
    /// These are bare file names; SaveService.GetDbFilesPath turns each into the full path that is
    /// read.
    /// </summary>
    private const string BASE_ITEM_CSV = "BaseItem.csv";
    private const string GENERALITY_CSV = "Generality.csv";
    private const string ITEM_CONTEXT_CSV = "ItemContext.csv";
    private const string ITEM_PERSONALITY_CSV = "ItemPersonality.csv";
    private const string BASE_SHOP_CSV = "BaseShop.csv";
    private const string AVATAR_CSV = "Avatar.csv";
    private const string ENCOUNTER_CSV = "Encounter.csv";
    private const string ENCOUNTER_CONDITION_CSV = "EncounterCondition.csv";
    private const string ENCOUNTER_DIALOGUE_CSV = "EncounterDialogue.csv";
    private const string ENCOUNTER_CHOICE_CSV = "EncounterChoice.csv";
    private const string ENCOUNTER_EFFECT_CSV = "EncounterEffect.csv";
    private const string MYHOME_HOUSE_CSV = "MyHomeHouse.csv";
    private const string MYHOME_GARDEN_CSV = "MyHomeGarden.csv";
    private const string MYHOME_VEHICLE_CSV = "MyHomeVehicle.csv";
    private const string MYHOME_BACKGROUND_CSV = "MyHomeBackground.csv";

    /// <summary>
    /// The value delimiter splits a row into cells and the line delimiter splits a file into rows.
    /// </summary>
    private const char CSV_VALUE_DELIMITER = ',';
    private const char CSV_LINE_DELIMITER = '\n';
    private const char VALUE_GROUPING_CHAR = '\"';

    /// <summary>
    /// Stored as YearMax whenever a BaseItem, ItemContext or ItemPersonality row leaves its YearMax
    /// cell empty; it is public, so code outside this class can read it.
    /// </summary>
    public const int MAX_YEAR_USE_CURRENT_YEAR = 3000;

    /// <summary>
    /// Runs the fifteen table loads in this fixed order on one connection. Each InsertAll is asked
    /// to run in a transaction, so an exception thrown while parsing one file stops the remaining
    /// loads, while tables inserted before it stay filled.
    /// </summary>
    public static void LoadAllCSVOnDatabase(SQLiteConnection _connection) {
        InitializeGenerality(_connection);
        InitializeBaseItem(_connection);
        InitializeItemContext(_connection);
        InitializeItemPersonality(_connection);
        InitializeBaseShop(_connection);
        InitializeAvatar(_connection);
        InitializeEncounter(_connection);
        InitializeEncounterCondition(_connection);
        InitializeEncounterDialogue(_connection);
        InitializeEncounterChoice(_connection);
        InitializeEncounterEffect(_connection);
        InitializeMyHomeBackground(_connection);
        InitializeMyHomeHouse(_connection);
        InitializeMyHomeGarden(_connection);
        InitializeMyHomeVehicle(_connection);
    }

    private static void InitializeGenerality(SQLiteConnection _connection) {
        Debug.Log("Generality initialization started...");

        // A missing file comes back as an empty string, which splits into one empty row; the loop
        // starts past it, so the table gets zero rows and the log reports 0 added.
        var lines = GetCSVFileLines(SaveService.GetDbFilesPath(GENERALITY_CSV));
        List<Generality> generalities = new List<Generality>();
        // Starts at 1 to skip the header line.
        for (int i = 1; i < lines.Length; i++) {
            //Name,Surname,Gender
            string[] lineValues = GetLineValues(lines[i]);
            Generality generality = new Generality();
            // Cells are read by position, so the CSV columns must stay in header order; a row with
            // fewer than three cells throws IndexOutOfRangeException.
            generality.Name = lineValues[0];
            generality.Surname = lineValues[1];
            generality.Gender = GenderMethods.ParseGender(lineValues[2]);
            generalities.Add(generality);
            
        }

        // The true argument asks sqlite-net to wrap all the inserts in one transaction; the
        // returned row count is what gets logged.
        int added = _connection.InsertAll(generalities, true);
        Debug.Log("Generality initialization finished, " + added + " added!");
    }

    private static void InitializeBaseItem(SQLiteConnection _connection) {
        Debug.Log("BaseItem initialization started...");

        // Same read, skip-header and split steps as the Generality load.
        var lines = GetCSVFileLines(SaveService.GetDbFilesPath(BASE_ITEM_CSV));
        List <BaseItem> baseItems = new List<BaseItem>();
        for (int i = 1; i < lines.Length; i++) {    
            //Id,Name,Price,Rarity,YearMin,YearMax,IsLarge,Category,SpriteName,FlavorTextKey
            string[] lineValues = GetLineValues(lines[i]);
            BaseItem baseItem = new BaseItem();
            // Index 1 is the Name column in the header and is not copied. int.Parse throws
            // FormatException on a non-numeric cell, which ends the whole load.
            baseItem.Id = int.Parse(lineValues[0]);
            baseItem.Price = int.Parse(lineValues[2]);
            baseItem.Rarity = RarityMethods.ParseRarity(lineValues[3]);
            baseItem.YearMin = int.Parse(lineValues[4]);
            // An empty YearMax cell is stored as MAX_YEAR_USE_CURRENT_YEAR. For example, YearMin
            // 1990 with an empty YearMax gives 1990 and 3000.
            var yearMax = lineValues[5];
            if (string.IsNullOrEmpty(yearMax)) {
                baseItem.YearMax = MAX_YEAR_USE_CURRENT_YEAR;
            } else {
                baseItem.YearMax = int.Parse(yearMax);
            }
            // bool.Parse accepts only True or False, in any letter case and with surrounding
            // spaces; any other text throws.
            baseItem.IsLarge = bool.Parse(lineValues[6]);
            baseItem.Category = ItemCategoryMethods.ParseItemCategory(lineValues[7]);
            baseItem.SpriteName = lineValues[8];
            baseItem.FlavorTextKey = lineValues[9];

            baseItems.Add(baseItem);
        }

        int added = _connection.InsertAll(baseItems, true);
        Debug.Log("BaseItem initialization finished, " + added + " added!");
    }

    private static void InitializeItemContext(SQLiteConnection _connection) {
        Debug.Log("ItemContext initialization started...");

        var lines = GetCSVFileLines(SaveService.GetDbFilesPath(ITEM_CONTEXT_CSV));
        List<ItemContext> itemContexts = new List<ItemContext>();
        for (int i = 1; i < lines.Length; i++) {
            //Id,Name,PercentageModifier,Rarity,YearMin,YearMax
            string[] lineValues = GetLineValues(lines[i]);
            ItemContext itemContext = new ItemContext();
            // Same layout rules as BaseItem: index 1 (Name) is skipped, and an empty YearMax falls
            // back to 3000.
            itemContext.Id = int.Parse(lineValues[0]);
            itemContext.PercentageModifier = int.Parse(lineValues[2]);
            itemContext.Rarity = RarityMethods.ParseRarity(lineValues[3]);
            itemContext.YearMin = int.Parse(lineValues[4]);
            var yearMax = lineValues[5];
            if (string.IsNullOrEmpty(yearMax)) {
                itemContext.YearMax = MAX_YEAR_USE_CURRENT_YEAR;
            } else {
                itemContext.YearMax = int.Parse(yearMax);
            }

            itemContexts.Add(itemContext);
        }

        int added = _connection.InsertAll(itemContexts, true);
        Debug.Log("ItemContext initialization finished, " + added + " added!");
    }

    private static void InitializeItemPersonality(SQLiteConnection _connection) {
        Debug.Log("ItemPersonality initialization started...");

        var lines = GetCSVFileLines(SaveService.GetDbFilesPath(ITEM_PERSONALITY_CSV));
        List<ItemPersonality> itemPersonalities = new List<ItemPersonality>();
        for (int i = 1; i < lines.Length; i++) {
            //Id,Name,PercentageModifier,Rarity,YearMin,YearMax
            string[] lineValues = GetLineValues(lines[i]);
            ItemPersonality itemPersonality = new ItemPersonality();
            // Same columns and YearMax fallback as ItemContext, stored in a separate table.
            itemPersonality.Id = int.Parse(lineValues[0]);
            itemPersonality.PercentageModifier = int.Parse(lineValues[2]);
            itemPersonality.Rarity = RarityMethods.ParseRarity(lineValues[3]);
            itemPersonality.YearMin = int.Parse(lineValues[4]);
            var yearMax = lineValues[5];
            if (string.IsNullOrEmpty(yearMax)) {
                itemPersonality.YearMax = MAX_YEAR_USE_CURRENT_YEAR;
            } else {
                itemPersonality.YearMax = int.Parse(yearMax);
            }

            itemPersonalities.Add(itemPersonality);
        }

        int added = _connection.InsertAll(itemPersonalities, true);
        Debug.Log("ItemPersonality initialization finished, " + added + " added!");
    }

    private static void InitializeBaseShop(SQLiteConnection _connection) {
        Debug.Log("BaseShop initialization started...");
        
        var lines = GetCSVFileLines(SaveService.GetDbFilesPath(BASE_SHOP_CSV));
        List<BaseShop> baseShops = new List<BaseShop>();
        for (int i = 1; i < lines.Length; i++) {
            //Id,Name,FamePoints,InventorySlots,EmployeeSlots,CustomerSlots,District,RentCost,WeeklyCost,SpriteName
            string[] lineValues = GetLineValues(lines[i]);
            BaseShop baseShop = new BaseShop();
            // Index 1 (Name) is not read; District comes from column 6 through
            // DistrictMethods.ParseDistrict.
            baseShop.Id = int.Parse(lineValues[0]);
            baseShop.FamePoints = int.Parse(lineValues[2]);
            baseShop.InventorySlots = int.Parse(lineValues[3]);
            baseShop.EmployeeSlots = int.Parse(lineValues[4]);
            baseShop.CustomerSlots = int.Parse(lineValues[5]);
            baseShop.District = DistrictMethods.ParseDistrict(lineValues[6]);
            baseShop.RentCost = int.Parse(lineValues[7]);
            baseShop.WeeklyCost = int.Parse(lineValues[8]);
            baseShop.SpriteName = lineValues[9];           

            baseShops.Add(baseShop);
        }

        int added = _connection.InsertAll(baseShops, true);
        Debug.Log("BaseShop initialization finished, " + added + " added!");
    }

    private static void InitializeAvatar(SQLiteConnection _connection) {
        Debug.Log("Avatar initialization started...");

        var lines = GetCSVFileLines(SaveService.GetDbFilesPath(AVATAR_CSV));
        List<Avatar> avatars = new List<Avatar>();
        for (int i = 1; i < lines.Length; i++) {
            //Id,Charisma,Competence,Insight,Luck,Reputation,ViewingOrder
            string[] lineValues = GetLineValues(lines[i]);
            Avatar avatar = new Avatar();
            // Avatar rows have no Name column, so every cell from index 0 to 6 is read, all as
            // integers.
            avatar.Id = int.Parse(lineValues[0]);
            avatar.Charisma = int.Parse(lineValues[1]);
            avatar.Competence = int.Parse(lineValues[2]);
            avatar.Insight = int.Parse(lineValues[3]);
            avatar.Luck = int.Parse(lineValues[4]);
            avatar.Reputation = int.Parse(lineValues[5]);
            avatar.ViewingOrder = int.Parse(lineValues[6]);

            avatars.Add(avatar);
        }

        int added = _connection.InsertAll(avatars, true);
        Debug.Log("Avatar initialization finished, " + added + " added!");
    }

    private static void InitializeEncounter(SQLiteConnection _connection) {
        Debug.Log("Encounter initialization started...");

        var lines = GetCSVFileLines(SaveService.GetDbFilesPath(ENCOUNTER_CSV));
        List<Encounter> encounters = new List<Encounter>();
        for (int i = 1; i < lines.Length; i++) {
            //Id, Type, Rarity, Character
            string[] lineValues = GetLineValues(lines[i]);
            Encounter encounter = new Encounter();
            encounter.Id = int.Parse(lineValues[0]);
            // Type, Rarity and Character are text cells, each turned into its stored value by its
            // own Parse method.
            encounter.Type = EncounterTypeMethods.ParseEncounterType(lineValues[1]);
            encounter.Rarity = EncounterRarityMethods.ParseEncounterRarity(lineValues[2]);
            encounter.Character = EncounterCharacterMethods.ParseEncounterCharacter(lineValues[3]);

            encounters.Add(encounter);
        }       

        int added = _connection.InsertAll(encounters, true);
        Debug.Log("Encounter initialization finished, " + added + " added!");
    }

    private static void InitializeEncounterCondition(SQLiteConnection _connection) {
        Debug.Log("EncounterCondition initialization started...");

        var lines = GetCSVFileLines(SaveService.GetDbFilesPath(ENCOUNTER_CONDITION_CSV));
        List<EncounterCondition> encounterConditions = new List<EncounterCondition>();
        for (int i = 1; i < lines.Length; i++) {
            //Id, EncounterId, Key, Value
            string[] lineValues = GetLineValues(lines[i]);
            EncounterCondition encounterCondition = new EncounterCondition();
            encounterCondition.Id = int.Parse(lineValues[0]);
            // EncounterId holds an Encounter Id, while Value is kept as raw, unparsed text.
            encounterCondition.EncounterId = int.Parse(lineValues[1]);
            encounterCondition.Key = ConditionMethods.ParseCondition(lineValues[2]);
            encounterCondition.Value = lineValues[3];
            

            encounterConditions.Add(encounterCondition);
        }

        int added = _connection.InsertAll(encounterConditions, true);
        Debug.Log("EncounterCondition initialization finished, " + added + " added!");
    }

    private static void InitializeEncounterDialogue(SQLiteConnection _connection) {
        Debug.Log("EncounterDialogue initialization started...");

        var lines = GetCSVFileLines(SaveService.GetDbFilesPath(ENCOUNTER_DIALOGUE_CSV));
        List<EncounterDialogue> encounterDialogues = new List<EncounterDialogue>();
        for (int i = 1; i < lines.Length; i++) {
            //Id, EncounterId, LocalizationKey
            string[] lineValues = GetLineValues(lines[i]);
            EncounterDialogue encounterDialogue = new EncounterDialogue();
            encounterDialogue.Id = int.Parse(lineValues[0]);
            encounterDialogue.EncounterId = int.Parse(lineValues[1]);
            // LocalizationKey is stored as text, without parsing.
            encounterDialogue.LocalizationKey = lineValues[2];

            encounterDialogues.Add(encounterDialogue);
        }
        int added = _connection.InsertAll(encounterDialogues, true);
        Debug.Log("EncounterDialogue initialization finished, " + added + " added!");
    }

    private static void InitializeEncounterChoice(SQLiteConnection _connection) {
        Debug.Log("EncounterChoice initialization started...");

        var lines = GetCSVFileLines(SaveService.GetDbFilesPath(ENCOUNTER_CHOICE_CSV));
        List<EncounterChoice> encounterChoices = new List<EncounterChoice>();
        for (int i = 1; i < lines.Length; i++) {
            //Id, EncounterDialogueId, LocalizationKey, ConditionKey, ConditionValue, NextEncounterDialogueId
            string[] lineValues = GetLineValues(lines[i]);
            EncounterChoice encounterChoice = new EncounterChoice();
            encounterChoice.Id = int.Parse(lineValues[0]);
            encounterChoice.EncounterDialogueId = int.Parse(lineValues[1]);            
            encounterChoice.LocalizationKey = lineValues[2];
            encounterChoice.ConditionKey = ConditionMethods.ParseCondition(lineValues[3]);
            encounterChoice.ConditionValue = lineValues[4];
            // Split keeps empty strings, so trailing empty cells still count. For example,
            // 5,2,key,,, gives six cells, and index 5 is empty, so NextEncounterDialogueId becomes
            // -1; a cell holding 12 gives 12.
            encounterChoice.NextEncounterDialogueId = !string.IsNullOrEmpty(lineValues[5]) ? int.Parse(lineValues[5]) : -1;

            encounterChoices.Add(encounterChoice);
        }

        int added = _connection.InsertAll(encounterChoices, true);
        Debug.Log("EncounterChoice initialization finished, " + added + " added!");
    }
    private static void InitializeEncounterEffect(SQLiteConnection _connection) {
        Debug.Log("EncounterEffect initialization started...");

        var lines = GetCSVFileLines(SaveService.GetDbFilesPath(ENCOUNTER_EFFECT_CSV));
        List<EncounterEffect> encounterEffects = new List<EncounterEffect>();
        for (int i = 1; i < lines.Length; i++) {
            //Id, EncounterChoiceId, Key, Value, Life
            string[] lineValues = GetLineValues(lines[i]);
            EncounterEffect encounterEffect = new EncounterEffect();
            encounterEffect.Id = int.Parse(lineValues[0]);
            encounterEffect.EncounterChoiceId = int.Parse(lineValues[1]);            
            encounterEffect.Key = EffectMethods.ParseEffect(lineValues[2]);
            encounterEffect.Value = lineValues[3];                        
            // An empty Life cell is stored as 0 instead of going through int.Parse.
            encounterEffect.Life = ! string.IsNullOrEmpty(lineValues[4]) ? int.Parse(lineValues[4]) : 0;

            encounterEffects.Add(encounterEffect);
        }

        int added = _connection.InsertAll(encounterEffects, true);
        Debug.Log("EncounterEffect initialization finished, " + added + " added!");
    }



    private static void InitializeMyHomeBackground(SQLiteConnection _connection) {
        Debug.Log("MyHomeBackground initialization started...");

        var lines = GetCSVFileLines(SaveService.GetDbFilesPath(MYHOME_BACKGROUND_CSV));
        List<MyHomeBackground> backgrounds = new List<MyHomeBackground>();
        for (int i = 1; i < lines.Length; i++) {
            //Id,Price,FameLevelRequired,Rarity,SpriteName
            string[] lineValues = GetLineValues(lines[i]);
            MyHomeBackground background = new MyHomeBackground();
            background.Id = int.Parse(lineValues[0]);
            // Price is parsed as long in all four MyHome tables, so it can exceed the int range;
            // FameLevelRequired comes from column 2 through FameLevelMethods.ParseFameLevel.
            background.Price = long.Parse(lineValues[1]);
            background.FameLevelRequired = FameLevelMethods.ParseFameLevel(lineValues[2]);            
            background.Rarity = RarityMethods.ParseRarity(lineValues[3]);
            background.SpriteName = lineValues[4];

            backgrounds.Add(background);
        }

        int added = _connection.InsertAll(backgrounds, true);
        Debug.Log("MyHomeBackground initialization finished, " + added + " added!");
    }
    /// <summary>
    /// Houses, gardens and vehicles use the same five columns and parsing as MyHomeBackground, each
    /// in its own table.
    /// </summary>
    private static void InitializeMyHomeHouse(SQLiteConnection _connection) {
        Debug.Log("MyHomeHouse initialization started...");

        var lines = GetCSVFileLines(SaveService.GetDbFilesPath(MYHOME_HOUSE_CSV));
        List<MyHomeHouse> houses = new List<MyHomeHouse>();
        for (int i = 1; i < lines.Length; i++) {
            //Id,Price,FameLevelRequired,Rarity,SpriteName
            string[] lineValues = GetLineValues(lines[i]);
            MyHomeHouse house = new MyHomeHouse();
            house.Id = int.Parse(lineValues[0]);
            house.Price = long.Parse(lineValues[1]);
            house.FameLevelRequired = FameLevelMethods.ParseFameLevel(lineValues[2]);            
            house.Rarity = RarityMethods.ParseRarity(lineValues[3]);
            house.SpriteName = lineValues[4];

            houses.Add(house);
        }

        int added = _connection.InsertAll(houses, true);
        Debug.Log("MyHomeHouse initialization finished, " + added + " added!");
    }
    private static void InitializeMyHomeGarden(SQLiteConnection _connection) {
        Debug.Log("MyHomeGarden initialization started...");

        var lines = GetCSVFileLines(SaveService.GetDbFilesPath(MYHOME_GARDEN_CSV));
        List<MyHomeGarden> gardens = new List<MyHomeGarden>();
        for (int i = 1; i < lines.Length; i++) {
            //Id,Price,FameLevelRequired,Rarity,SpriteName
            string[] lineValues = GetLineValues(lines[i]);
            MyHomeGarden garden = new MyHomeGarden();
            garden.Id = int.Parse(lineValues[0]);
            garden.Price = long.Parse(lineValues[1]);
            garden.FameLevelRequired = FameLevelMethods.ParseFameLevel(lineValues[2]);            
            garden.Rarity = RarityMethods.ParseRarity(lineValues[3]);
            garden.SpriteName = lineValues[4];

            gardens.Add(garden);
        }

        int added = _connection.InsertAll(gardens, true);
        Debug.Log("MyHomeGarden initialization finished, " + added + " added!");
    }
    private static void InitializeMyHomeVehicle(SQLiteConnection _connection) {
        Debug.Log("MyHomeVehicle initialization started...");

        var lines = GetCSVFileLines(SaveService.GetDbFilesPath(MYHOME_VEHICLE_CSV));
        List<MyHomeVehicle> vehicles = new List<MyHomeVehicle>();
        for (int i = 1; i < lines.Length; i++) {
            //Id,Price,FameLevelRequired,Rarity,SpriteName
            string[] lineValues = GetLineValues(lines[i]);
            MyHomeVehicle vehicle = new MyHomeVehicle();
            vehicle.Id = int.Parse(lineValues[0]);
            vehicle.Price = long.Parse(lineValues[1]);
            vehicle.FameLevelRequired = FameLevelMethods.ParseFameLevel(lineValues[2]);            
            vehicle.Rarity = RarityMethods.ParseRarity(lineValues[3]);
            vehicle.SpriteName = lineValues[4];

            vehicles.Add(vehicle);
        }

        int added = _connection.InsertAll(vehicles, true);
        Debug.Log("MyHomeVehicle initialization finished, " + added + " added!");
    }

    /// <summary>
    /// Returns the whole file as one string. On Android a WWW error, and elsewhere a missing file,
    /// is logged and turned into an empty string, so that table simply gets no rows.
    /// </summary>
    public static string ReadFileToString(string filePath) {
        string retorno = null;
        if (Utils.IsAndroidPlatform()) {
            // On Android the file is fetched through WWW; the using declaration disposes the
            // request when this block ends.
            using var request = new WWW(filePath);
            // Spins until the request completes, so the calling thread is blocked for the whole
            // read.
            while (!request.isDone) { }
            if (request.error == null) {
                retorno = request.text;
            } else {
                Debug.LogError("Error while reading file " + filePath + " (Android): " + request.error);
                retorno = "";
            }
        } else {
            // Only a missing file is handled here; other I/O errors from File.ReadAllText
            // propagate to the caller.
            if (!File.Exists(filePath)) {
                Debug.LogError("File " + filePath + " does not exists!");
                retorno = "";
            } else {
                retorno = File.ReadAllText(filePath);
            }
        }

        return retorno;
    }

    /// <summary>
    /// Returns every row, header included, which is why each Initialize loop starts at index 1.
    /// </summary>
    public static string[] GetCSVFileLines(string filePath) {
        var csvText = ReadFileToString(filePath);        
        // Trailing line breaks are trimmed so that a file ending with a newline leaves no empty
        // last line. Splits on '\n' only, so files with Windows line endings leave a trailing '\r'
        // on each line; GetLineValues trims it away.
        return csvText.TrimEnd().Split(CSV_LINE_DELIMITER);      
    }

    /// <summary>
    /// Splits one row into cells and joins back the pieces of a double-quoted field that held
    /// commas. For example, 1,"a,b",x splits into the pieces 1, "a, b" and x; the second piece
    /// opens a group holding a, (with the comma put back), and the third closes it, giving the
    /// cells 1, a,b and x.
    /// </summary>
    public static string[] GetLineValues(string line) {
        string[] tempValues = line.Trim().Split(CSV_VALUE_DELIMITER);
        List<string> finalValues = new List<string>();
        // groupValues stays true while inside a quoted field that Split cut at its commas;
        // currentValue collects that field's pieces with the commas put back.
        string currentValue = "";
        bool groupValues = false;
        for (int i = 0; i < tempValues.Length; i++) {
            
            // Turns an escaped "" into a single quote before the start and end checks. A field
            // that is only "" is an empty quoted value.
            string tempValue = !groupValues && tempValues[i] == '"' + "" + '"' ? "" : tempValues[i].Replace('"' + "" + '"', '"' + "");
            // A piece that does not start with a quote is either a plain cell or, inside a group,
            // a middle or closing piece.
            if (!tempValue.StartsWith('"' + "")) {
                if (!groupValues) {
                    finalValues.Add(tempValue);
                } else {
                    if (tempValue.EndsWith('"' + "")) {
                        // Drops the closing quote, appends the last piece and emits the joined
                        // cell, then resets the state for the next field.
                        tempValue = tempValue.Remove(tempValue.Length - 1, 1);
                        currentValue += tempValue;
                        finalValues.Add(currentValue);
                        groupValues = false;
                        currentValue = "";
                    } else {
                        // A middle piece: the comma that Split removed is put back.
                        currentValue += tempValue + ",";
                    }
                }
            } else {
                // The opening quote is removed; if the same piece also ends in a quote, the quoted
                // field held no comma and is a cell by itself.
                tempValue = tempValue.Remove(0, 1);
                if (tempValue.EndsWith('"' + "")) {
                    tempValue = tempValue.Remove(tempValue.Length - 1, 1);
                    groupValues = false;
                    currentValue = "";
                    finalValues.Add(tempValue);
                    
                } else {
                    // Start of a quoted field that Split cut at a comma; the following pieces are
                    // joined until one ends in a quote.
                    groupValues = true;
                    currentValue += tempValue + ",";
                }
            }            
        }
        // If a quoted field never closes, the pieces left in currentValue are not added, so that
        // row comes back with fewer cells.
        return finalValues.ToArray();
    }

}
