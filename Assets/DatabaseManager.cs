/*
 * Keeps a single DatabaseManager alive across scene loads, owning the DataService for the game's
 * lifetime. Awake sets en-US as the default culture, then creates DataService with the public
 * generateDatabase flag, and OnDestroy closes its connection.
 */
using System.Globalization;
using UnityEngine;

public class DatabaseManager : MonoBehaviour
{
    private static DatabaseManager instance;
    private DataService dataservice;

    public DataService DataService { get { return dataservice; } }

    public bool generateDatabase;

    void Awake()
    {
        // A second copy destroys its GameObject before creating a DataService, so its OnDestroy
        // finds dataservice null and leaves the shared connection open.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        instance = this;

        // sets the default culture info for all threads
        var culture = new CultureInfo("en-US");

        CultureInfo.DefaultThreadCurrentCulture = culture;
        CultureInfo.DefaultThreadCurrentUICulture = culture;

        dataservice = new DataService(generateDatabase);
        
        if (generateDatabase)
        {
            generateDatabase = false;
        }
    }

    private void OnDestroy()
    {
        if(dataservice != null)
        {
            dataservice.CloseConnection();
            Debug.Log("Database connection was closed");
        }
        
    }

    public static DatabaseManager Instance
    {
        get { return instance; }
    }

    public bool GetIsGenerateDatabase() {
        return generateDatabase;
    }
   
}
