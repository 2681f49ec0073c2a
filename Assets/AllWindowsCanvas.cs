/*
 * Single persistent canvas that owns the game's modal windows. Each Show method sets an Animator
 * trigger named after its window and, except the GDPR one, passes the caller's data to that
 * window's Initialize. CloseButton fires the shared "WindowClose" trigger. Whether any window is
 * open is read back from the Animator's layer-0 state; a coroutine uses it when the close or
 * options key is pressed, to close the top closable element or open options. Other classes reach
 * the canvas through the static Instance, and its camera is reassigned after every scene load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Localization;
using UnityEngine.UI;

public class AllWindowsCanvas : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake, and null until then, so Instance read before that
    /// returns null.
    /// </summary>
    private static AllWindowsCanvas instance;

    [SerializeField] private GenericWindow genericWindow;

    [SerializeField] private EndTradeWindow endTradeWindow;

    [SerializeField] private HireEmployeeAdWindow hireEmployeeAdWindow;

    [SerializeField] private AuctionAdWindow auctionAdWindow;
    [SerializeField] AuctionSellFakeItemWindow auctionSellFakeItemWindow;
    [SerializeField] private EndAuctionWindow endAuctionWindow;

    [SerializeField] private StartDayWindow startDayWindow;

    [SerializeField] private QuitGameWindow quitGameWindow;

    [SerializeField] private OptionsWindow optionsWindow;

    [SerializeField] private ResolveEffectWindow resolveEffectWindow;

    [SerializeField] private BaseItemDetailsWindow baseItemDetailsWindow;

    [SerializeField] private TrophyHallItemDetailsWindow trophyHallItemDetailsWindow;
    
    [SerializeField] private MyHomeFullscreenOptionsWindow myHomeFullscreenOptionsWindow;

    [SerializeField] private GameStatsWindow gameStatsWindow;

    [SerializeField] private GameServicesWindow gameServicesWindow;

    [SerializeField] private CrossPromoWindow crossPromoWindow;

    private void Awake()
    {
        // A copy that arrives with a newly loaded scene destroys itself. Only the first canvas
        // survives; it is marked DontDestroyOnLoad and subscribed to sceneLoaded.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The canvas outlives scenes but its camera does not, so after each load it takes whatever
        // camera FindObjectOfType returns. With no camera in the scene this is null.
        GetComponent<Canvas>().worldCamera = FindObjectOfType<Camera>();
    }

    private void OnDestroy()
    {
        StopCoroutine(CloseButtonWatcher());
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    public static AllWindowsCanvas Instance => instance;


    void Start()
    {
        StartCoroutine(CloseButtonWatcher());
    }

    /// <summary>
    /// Runs for the canvas's lifetime: it waits until the close or options key reads as pressed,
    /// acts once, then waits a frame before checking again.
    /// </summary>
    private IEnumerator CloseButtonWatcher()
    {
        while (true)
        {
            yield return new WaitUntil(() => ControlsService.GetCloseWindowKeyPressed() || ControlsService.GetOptionsKeyPressed());
            // Anything tagged "Closable" takes priority over opening options. The last object in
            // the returned array gets the CloseByKey message, which CreditsCanvas handles, and
            // BroadcastMessage also reaches that object's children. With the default options Unity
            // logs an error if nothing there handles it.
            var closableElements = GameObject.FindGameObjectsWithTag("Closable");
            if (closableElements.Length > 0)
            {
                closableElements[closableElements.Length - 1].BroadcastMessage("CloseByKey");
            }
            else
            {
                // Options open only when three things hold: no closable object exists, the
                // Animator sits in "AllHidden", and the options key fired. A close key alone does
                // nothing here.
                if (AreAllWindowsClosed && ControlsService.GetOptionsKeyPressed())
                {
                    ShowOptionsWindow();
                }
            }

            // Yielding one frame moves the next WaitUntil check to a later frame rather than
            // straight after this handling.
            yield return null;
        }
    }

    private void StateChange(string triggerName)
    {
        GetComponent<Animator>().SetTrigger(triggerName);
    }

    public void CloseButton()
    {
        StateChange("WindowClose");
    }

    public void ShowGenericWindow(string title, string description, bool playPopupSound = false)
    {
        StateChange("GenericWindow");
        // Passes the name "CloseButton", matching this class's close method, so the OK path can
        // close through the same WindowClose trigger.
        genericWindow.InitializeOkWindow(title, description, "CloseButton", true);

        if (playPopupSound)
        {
            SoundManager.Instance.PlayPopupSound();
        }
    }

    /// <summary>
    /// caller and okMethodName are handed to the window as a pair. Unlike ShowGenericWindow, the
    /// alert sound plays on every call, whatever executeSoundOnButtonPressed says.
    /// </summary>
    public void ShowGenericTwoChoicesWindow(MonoBehaviour caller, string title, string description, string okMethodName, bool executeSoundOnButtonPressed = true, bool okButtonEnabled = true, string okButtonLabel = null)
    {
        StateChange("GenericWindow");
        genericWindow.InitializeCalledOkCancelWindow(caller, title, description, okMethodName, executeSoundOnButtonPressed, okButtonEnabled, okButtonLabel, "CloseButton");

        SoundManager.Instance.PlayAlertSound();
    }

    public void ShowGameServicesWindow()
    {
        StateChange("GameServicesWindow");
        gameServicesWindow.Initialize();

        SoundManager.Instance.PlayPopupSound();
    }

    public void ShowEndTradeWindow(MainGameCanvas caller, Customer customer, long offer)
    {
        StateChange("EndTradeWindow");
        endTradeWindow.Initialize(caller, customer, offer);
    }

    public void ShowHireEmployeeAdWindow(NewspaperAd caller, Employee employee)
    {
        StateChange("HireEmployeeAdWindow");
        hireEmployeeAdWindow.Initialize(caller, employee);
    }

    public void ShowAuctionAdWindow(NewspaperAd caller, AuctionEvent auctionEvent)
    {
        StateChange("AuctionAdWindow");
        auctionAdWindow.Initialize(caller, auctionEvent);
    }

    public void ShowAuctionSellFakeItemWindow(AuctionSell caller, int reputationChange)
    {
        StateChange("AuctionSellFakeItemWindow");
        auctionSellFakeItemWindow.Initialize(caller, reputationChange);
    }

    /// <summary>
    /// The end and interrupted auction windows share one Animator state and one component. The bool
    /// passed to Initialize tells them apart: true here, with the winner and price.
    /// </summary>
    public void ShowEndAuctionWindow(Auction caller, string winnerName, long pricePaid)
    {
        StateChange("EndAuctionWindow");
        endAuctionWindow.Initialize(caller, true, winnerName, pricePaid);
    }

    public void ShowAuctionInterruptedWindow(Auction caller)
    {
        StateChange("EndAuctionWindow");
        // An interrupted auction reuses the end window with false, an empty winner name and a
        // price of 0.
        endAuctionWindow.Initialize(caller, false, "", 0);
    }

    public void ShowStartDayWindow(StartDayCanvas caller, string title, string description)
    {
        StateChange("StartDayWindow");
        startDayWindow.Initialize(caller, title, description);
    }

    public void ShowQuitWindow()
    {
        StateChange("QuitWindow");
        quitGameWindow.Initialize();
    }
    
    public void ShowOptionsWindow()
    {
        StateChange("OptionsWindow");
        optionsWindow.Initialize();
    }

    /// <summary>
    /// nextDialogueId defaults to -1 when no follow-up dialogue is given, and is passed through
    /// unchanged.
    /// </summary>
    public void ShowResolveEffectWindow(DialogueManager caller, string description, bool callNextCustomer, int nextDialogueId = -1)
    {
        StateChange("ResolveEffectWindow");
        resolveEffectWindow.Initialize(caller, description, callNextCustomer, nextDialogueId);
    }

    public void ShowBaseItemDetailsWindow(Item item)
    {
        StateChange("BaseItemDetailsWindow");
        baseItemDetailsWindow.Initialize(item);
    }

    public void ShowTrophyHallItemDetailsWindow(InventoryItem inventoryItem, bool isPersonalCollectionTab)
    {
        StateChange("TrophyHallItemDetailsWindow");
        trophyHallItemDetailsWindow.Initialize(inventoryItem, isPersonalCollectionTab);
    }
    
    public void ShowMyHomeFullscreenOptionsWindow(MyHomeFullscreenMode caller)
    {
        StateChange("MyHomeFullscreenOptionsWindow");
        myHomeFullscreenOptionsWindow.Initialize(caller);
    }

    public void ShowGameStatsWindow()
    {
        StateChange("GameStatsWindow");
        gameStatsWindow.Initialize();
    }

  
    public void ShowCrossPromoWindow()
    {
        StateChange("CrossPromoWindow");
        crossPromoWindow.Initialize();
    }

    /// <summary>
    /// Only switches the Animator state; no window component is initialized for this one.
    /// </summary>
    public void ShowGDPRWindow() {
      StateChange("GDPRWindow");
    }

    /// <summary>
    /// True only while layer 0 is in "AllHidden". A trigger set this frame does not change the
    /// state until the Animator updates, so a window just requested still reads as closed.
    /// </summary>
    public bool AreAllWindowsClosed => GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("AllHidden");
}
