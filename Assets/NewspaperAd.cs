/*
 * Drives one newspaper entry, which can hold an employee, an auction, a daily tip or an article.
 * Each public Initialize method fixes the type and hands the content to a shared Initialize, which
 * stores both, re-enables the button, colours the circle and sets the title. ArticleButton later
 * opens the matching window for the same pair, and ArticleUsed disables the entry and shows the
 * check. Content is kept as object, so each use checks its runtime type against the stored enum
 * and logs an error on a mismatch.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NewspaperAd : MonoBehaviour
{
    /// <summary>
    /// Each value has its own title text, circle colour and click behaviour in the switches below.
    /// </summary>
    public enum NewspaperAdType
    {
        EMPLOYEE,
        AUCTION,
        DAILY_TIP,
        ARTICLE
    }

    [SerializeField] TextMeshProUGUI title;
    [SerializeField] GameObject circle;
    [SerializeField] GameObject check;

    /// <summary>
    /// All three circle colours share an alpha of 200 out of 255, so the circle is partly
    /// transparent.
    /// </summary>
    private static readonly Color32 COLOR_EMPLOYEE = new Color32(128, 190, 153, 200);
    private static readonly Color32 COLOR_AUCTION = new Color32(217, 153, 42, 200);
    private static readonly Color32 COLOR_DAILY_TIP = new Color32(155, 157, 250, 200);

    NewspaperAdType newspaperAdType;
    /// <summary>
    /// Held as object so one field can serve all four types; the stored type decides which cast is
    /// tried.
    /// </summary>
    object content;

    public void InitializeEmployeeAd(Employee employee)
    {
        Initialize(NewspaperAdType.EMPLOYEE, employee);
    }

    public void InitializeAuctionAd(AuctionEvent auctionEvent)
    {
        Initialize(NewspaperAdType.AUCTION, auctionEvent);
    }

    public void InitializeNewspaperDailyTipArticle(ArticleDailyTip articleDailyTip)
    {
        Initialize(NewspaperAdType.DAILY_TIP, articleDailyTip);
    }

    public void InitializeNewspaperArticle(Article article)
    {
        Initialize(NewspaperAdType.ARTICLE, article);
    }

    private void Initialize(NewspaperAdType newspaperAdType, object content)
    {
        this.content = content;
        this.newspaperAdType = newspaperAdType;

        // Re-enabled here because ArticleUsed disables the button and the same entry may be
        // initialised again.
        GetComponent<Button>().interactable = true;
        InitializeGraphics(this.newspaperAdType, content);

        switch (newspaperAdType)
        {
            case NewspaperAdType.EMPLOYEE:
                if (this.content is Employee employee)
                {
                    // The localized title has its emp placeholder replaced with the capitalised
                    // employee type name.
                    title.text = MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("startDayAdTitleEmployee").ReplacePlaceholders("emp", employee.Type.GetName().Capitalize());
                }
                else
                {
                    Debug.LogError($"NewspaperAd - Initialize: Errore critico tra newspaperAdType {this.newspaperAdType} e l'oggetto passato!");
                }

                break;
            case NewspaperAdType.AUCTION:
                if (this.content is AuctionEvent auctionEvent)
                {
                    title.text = auctionEvent.AuctionType.GetName();
                }
                else
                {
                    Debug.LogError($"NewspaperAd - Initialize: Errore critico tra newspaperAdType {this.newspaperAdType} e l'oggetto passato!");
                }

                break;
            case NewspaperAdType.DAILY_TIP:
                if (this.content is ArticleDailyTip articleDailyTip)
                {
                    title.text = articleDailyTip.Title;
                }
                else
                {
                    Debug.LogError($"NewspaperAd - Initialize: Errore critico tra newspaperAdType {this.newspaperAdType} e l'oggetto passato!");
                }

                break;
            case NewspaperAdType.ARTICLE:
                if (this.content is Article article)
                {
                    title.text = article.Title;
                }
                else
                {
                    Debug.LogError($"NewspaperAd - Initialize: Errore critico tra newspaperAdType {this.newspaperAdType} e l'oggetto passato!");
                }

                break;
            default:
                Debug.LogError($"NewspaperAd - Initialize: non so come inizializzarmi per il NewspaperAdType {this.newspaperAdType}");
                break;
        }

    }

    private void InitializeGraphics(NewspaperAdType newspaperAdType, object content)
    {
        // The check is hidden on every initialise, so a reused entry does not keep the mark set by
        // ArticleUsed.
        check.SetActive(false);

        Color32? graphicColor = GetGraphicColor(newspaperAdType, content);
        if (graphicColor != null)
        {
            circle.GetComponent<Image>().color = graphicColor.Value;
            // The check gets the same colour as the circle; for ARTICLE, which has no colour, the
            // check keeps its previous colour.
            check.GetComponent<Image>().color = graphicColor.Value;
            circle.SetActive(true);
        }
        else
        {
            circle.SetActive(false);
        }
    }

    /// <summary>
    /// Returns null to mean no circle, which is what ARTICLE entries and unknown types get.
    /// </summary>
    private Color32? GetGraphicColor(NewspaperAdType newspaperAdType, object content)
    {
        switch (newspaperAdType)
        {
            case NewspaperAdType.EMPLOYEE:
                return COLOR_EMPLOYEE;
            case NewspaperAdType.AUCTION:
                return COLOR_AUCTION;
            case NewspaperAdType.DAILY_TIP:
                // A daily tip marked as a warning uses the shared red text colour instead of the
                // tip colour; content that is not an ArticleDailyTip gets the tip colour.
                return ((content is ArticleDailyTip articleDailyTip) && articleDailyTip.IsWarning) 
                    ? TextService.RED_TEXT_COLOR : COLOR_DAILY_TIP;
            case NewspaperAdType.ARTICLE:
                return null;
            default:
                Debug.LogError($"NewspaperAd - GetGraphicColor: non so che colore usare per il NewspaperAdType {newspaperAdType}");
                return null;
        }
    }


    public void ArticleButton()
    {
        // The sound plays on every press, before the content type is checked.
        SoundManager.Instance.PlayNewspaperArticleSound();
        switch (newspaperAdType)
        {
            case NewspaperAdType.EMPLOYEE:
                if (this.content is Employee employee)
                {
                    // Passes this entry itself to the window along with the content, as the
                    // auction case does too.
                    AllWindowsCanvas.Instance.ShowHireEmployeeAdWindow(this, employee);
                }
                else
                {
                    Debug.LogError($"NewspaperAd - ArticleButton: Errore critico tra newspaperAdType {newspaperAdType} e l'oggetto passato!");
                }

                break;
            case NewspaperAdType.AUCTION:
                if (this.content is AuctionEvent auctionEvent)
                {
                    AllWindowsCanvas.Instance.ShowAuctionAdWindow(this, auctionEvent);
                }
                else
                {
                    Debug.LogError($"NewspaperAd - ArticleButton: Errore critico tra newspaperAdType {newspaperAdType} e l'oggetto passato!");
                }

                break;
            case NewspaperAdType.DAILY_TIP:
                if (this.content is ArticleDailyTip articleDailyTip)
                {
                    // Tips and articles both open the generic window with their title and
                    // description, passing false as the third argument.
                    AllWindowsCanvas.Instance.ShowGenericWindow(articleDailyTip.Title, articleDailyTip.Description, false);
                }
                else
                {
                    Debug.LogError($"NewspaperAd - ArticleButton: Errore critico tra newspaperAdType {newspaperAdType} e l'oggetto passato!");
                }

                break;
            case NewspaperAdType.ARTICLE:
                if (this.content is Article article)
                {
                    AllWindowsCanvas.Instance.ShowGenericWindow(article.Title, article.Description, false);
                }
                else
                {
                    Debug.LogError($"NewspaperAd - ArticleButton: Errore critico tra newspaperAdType {newspaperAdType} e l'oggetto passato!");
                }

                break;
            default:
                Debug.LogError($"NewspaperAd - ArticleButton: non so cosa fare per il NewspaperAdType {newspaperAdType}");
                break;
        }
    }

    /// <summary>
    /// Leaves the stored type and content unchanged; only a later Initialize re-enables the button
    /// and hides the check.
    /// </summary>
    public void ArticleUsed()
    {
        GetComponent<Button>().interactable = false;
        check.SetActive(true);
    }
}
