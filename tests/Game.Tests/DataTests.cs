/*
 * Checks the game's SQLite data from end to end. It verifies that the editor's generation turns
 * the CSV files into the same database that ships in StreamingAssets. It verifies that a start
 * copies the bundled database back over an outdated one in the data folder. It also verifies that
 * the generators built on that data produce every rarity, category, customer type and newspaper
 * entry the tests look for. Every test requires the session's Errors to be empty. The generation
 * test writes the CSV and shipped files back from saved bytes in its finally block.
 */
using System;
using System.IO;
using System.Linq;
using SQLite;
using UnityEngine;
using Xunit;


/// <summary>The game data: its generation, the start's copy, the generators through it.</summary>
public class DataTests
{
    private static readonly string DB = GameSession.DbFile;

    /// <summary>
    /// The database is opened read-only, so counting rows cannot change a file that is also
    /// compared byte for byte. The table name is concatenated into the SQL; callers pass a CSV file
    /// name.
    /// </summary>
    private static int Rows(string db, string table)
    {
        using var connection = new SQLiteConnection(db, SQLiteOpenFlags.ReadOnly);
        return connection.ExecuteScalar<int>("SELECT COUNT(*) FROM " + table);
    }

    /// <summary>
    /// The editor's generation job fills every table from its CSV (a row per data line, a file
    /// ending with a newline too) and copies the result to StreamingAssets; the shipped database
    /// holds the same rows.
    /// </summary>
    [Fact]
    public void GenerationBuildsTheTablesFromTheCsvs()
    {
        string shipped;
        // A session is opened just while the streaming-assets path is read, then disposed.
        using (new GameSession()) shipped = Path.Combine(Application.streamingAssetsPath, DB);
        byte[] shippedBytes = File.ReadAllBytes(shipped);
        // The shipped bytes are copied to a temp file because the generation writes over the
        // shipped file. Rows are counted in this copy to check the database as it shipped.
        string shippedCopy = Path.GetTempFileName();
        File.WriteAllBytes(shippedCopy, shippedBytes);
        string firstCsv = SaveService.GetDbFilesPath("Generality.csv");
        byte[] firstCsvBytes = File.ReadAllBytes(firstCsv);
        try
        {
            // An extra newline is appended to the first CSV. Its original bytes are written back
            // in finally.
            File.AppendAllText(firstCsv, "\n");
            // The setting string turns on DatabaseManager.generateDatabase for this start.
            using var session = new GameSession(true, null, "DatabaseManager.generateDatabase=true");
            Assert.Empty(session.Errors);
            string generated = Path.Combine(session.DataPath, DB);
            Assert.Equal(File.ReadAllBytes(generated), File.ReadAllBytes(shipped));
            string[] csvs = Directory.GetFiles(SaveService.GetDbFilesPath(""), "*.csv");
            // Exactly 15 CSV files are expected, one per table. Adding a table means changing this
            // count.
            Assert.Equal(15, csvs.Length);
            foreach (string csv in csvs)
            {
                string table = Path.GetFileNameWithoutExtension(csv);
                // Skip(1) drops the header line. Blank or whitespace-only lines are not counted,
                // so the appended newline must not yield a row.
                int lines = File.ReadAllLines(csv).Skip(1).Count(l => l.Trim().Length > 0);
                // The table name is part of both tuples, so a failure reports which table's counts
                // differed.
                Assert.Equal((table, lines, lines), (table, Rows(generated, table), Rows(shippedCopy, table)));
            }
        }
        finally
        {
            File.WriteAllBytes(firstCsv, firstCsvBytes);
            File.WriteAllBytes(shipped, shippedBytes);
            File.Delete(shippedCopy);
        }
    }

    /// <summary>A start replaces a stale database (MD5 differs from the bundled one) and loads it.</summary>
    [Fact]
    public void StartReplacesAStaleDatabase()
    {
        using var session = new GameSession();
        string persistent = Path.Combine(session.DataPath, DB);
        string bundled = Path.Combine(Application.streamingAssetsPath, DB);
        // The live connection is closed first, so the template can be copied over the persistent
        // database.
        DatabaseManager.Instance.DataService.CloseConnection();
        File.Copy(SaveService.GetDbFilesPath("template.db"), persistent, true);
        Assert.NotEqual(File.ReadAllBytes(bundled), File.ReadAllBytes(persistent));

        // Constructing a new DataService is the start under test. It must restore the bundled
        // bytes, and the reloaded data must hold 20 base shops.
        DataService reloaded = new DataService(false);
        Assert.Equal(File.ReadAllBytes(bundled), File.ReadAllBytes(persistent));
        Assert.Equal(20, reloaded.GetAllBaseShop().Count);
        reloaded.CloseConnection();
        Assert.Empty(session.Errors);
    }

    /// <summary>The generators' branches: items, customers, employees, encounters, newspaper.</summary>
    [Fact]
    public void GeneratorsThroughTheData()
    {
        using var session = new GameSession();
        var game = GameSession.StartGame();
        // The starting inventory must contain base item 786.
        Assert.Contains(game.Shop.Inventory, x => x.Item.BaseItem.Id == 786);

        foreach (Rarity rarity in Enum.GetValues(typeof(Rarity)))
        {
            // Asking for the same rarity as both minimum and maximum must give exactly that
            // rarity, so every Rarity value needs at least one base item.
            Item item = ItemGeneratorService.GenerateItemOfMinAndMaxRarity(game.FameLevel, 0, rarity, rarity);
            Assert.Equal(rarity, item.BaseItem.Rarity);
        }
        Assert.True(ItemGeneratorService.GenerateTreasureHunterItem(game.FameLevel, 0).BaseItem.Rarity >= Rarity.RARE);
        foreach (AuctionType auctionType in Enum.GetValues(typeof(AuctionType)))
            Assert.True(ItemGeneratorService.GenerateNewAuctionItem(game.FameLevel, auctionType).BaseItem.Rarity >= auctionType.GetMinimumItemRarity());
        // Every ItemCategory value must occur among the base items.
        Assert.Equal(Enum.GetValues(typeof(ItemCategory)).Length, DatabaseManager.Instance.DataService.GetAllBaseItem().Select(x => x.Category).Distinct().Count());

        // Two hundred customers are generated to see all three regular types and both genders. The
        // exact type set also proves that ENCOUNTER never comes from this generator.
        var customers = Enumerable.Range(0, 200).Select(_ => CustomerGeneratorService.GenerateNewCustomer(game.FameLevel, game.Difficulty, game.Shop, 0, false)).ToList();
        Assert.Equal(new[] { CustomerType.BUYER, CustomerType.SELLER, CustomerType.PAWNER }, customers.Select(c => c.Type).Distinct().OrderBy(t => t));
        Assert.Equal(2, customers.Select(c => c.Generality.Gender).Distinct().Count());
        Encounter encounter = DatabaseManager.Instance.DataService.GetEncounter(2001);
        Customer encounterCustomer = CustomerGeneratorService.GenerateNewEncounterCustomer(encounter);
        Assert.Equal(CustomerType.ENCOUNTER, encounterCustomer.Type);
        Assert.Same(encounter, encounterCustomer.Encounter);

        foreach (bool active in new[] { true, false })
        {
            Employee employee = EmployeeGeneratorService.GenerateNewEmployee(active, game.FameLevel);
            Assert.Equal(active, employee.Type.IsActive());
            Assert.InRange(employee.Level, 1, 3);
            Assert.Equal(Gender.M, employee.Generality.Gender);
        }

        game.StartNewDay();
        // After StartNewDay, the four newspaper lists together must hold ten entries.
        Assert.Equal(10, game.EmployeesForNewspaper.Count + game.AuctionsForNewspaper.Count + game.DailyTipsForNewspaper.Count + game.ArticlesForNewspaper.Count);
        Assert.All(game.ArticlesForNewspaper, a => Assert.DoesNotContain("[ERROR KEY", a.Title + a.Description));
        Assert.Empty(session.Errors);
    }
}
