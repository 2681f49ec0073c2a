/*
 * Scrolling credits screen. Each time it is enabled it resets the text to a start point, restarts
 * the credits music and rebuilds the text; Update then moves it up every frame until it has passed
 * the viewport, and the screen closes itself. Closing by button, by the shared close key or
 * automatically stops the credits music and hands this object to the fader. The text is built as
 * rich text from localized headings, fixed entries and two kinds of separator.
 */
using System.Text;
using UnityEngine;
using TMPro;
using Localization;

public class CreditsCanvas : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI scrollingText;
    /// <summary>
    /// Upward speed in units per second along the text's own y axis, since Translate uses local
    /// space by default.
    /// </summary>
    [SerializeField] private float scrollVelocity = 0.7f;
    [SerializeField] private Transform startingPoint;
    [SerializeField] private RectTransform viewport;

    /// <summary>
    /// Heading size passed to TextService.SizedText for section titles and for the wider
    /// separators.
    /// </summary>
    private const int TITLE_SIZE = 50;
    /// <summary>
    /// Larger size used only for the first two headings.
    /// </summary>
    private const int MAIN_TITLE_SIZE = 65;

    /// <summary>
    /// Colour applied to the first heading.
    /// </summary>
    private readonly Color32 DL_COLOR = new Color32(255, 150, 6, 255);

    /// <summary>
    /// Lets the automatic close fire once per showing; OnEnable re-arms it.
    /// </summary>
    private bool canBeClosed;

    private void OnEnable()
    {
        // Reset on every enable, so reopening the credits starts from the top rather than where
        // the last run stopped.
        scrollingText.transform.position = startingPoint.position;
        canBeClosed = true;
        MusicManager.Instance.CreditsHaveStarted();

        // Rebuilt on every enable so the localized headings follow the current language.
        scrollingText.text = GetCreditsText();
    }

    private void Update()
    {
        // Scaled by frame time: at 0.7 and 60 fps the text moves about 0.0117 units per frame.
        scrollingText.transform.Translate(new Vector3(0, scrollVelocity, 0) * Time.deltaTime);

        if (canBeClosed)
        {
            // Fires once the text's anchored y minus its height reaches the viewport's anchored y.
            // For example, with the viewport at 0 and text 4000 tall, that is when the text's
            // anchored y reaches 4000.
            if (scrollingText.rectTransform.anchoredPosition.y - scrollingText.rectTransform.rect.height >= viewport.anchoredPosition.y)
            {
                // Cleared first so the close is not repeated on later frames while the fade runs.
                // A manual close does not clear it.
                canBeClosed = false;
                CloseButton();
            }
        }
    }

    public void CloseButton()
    {
        MusicManager.Instance.CreditsClosed();
        // This method does not deactivate the object itself.
        FaderCanvas.Instance.Fade(gameObject);
    }

    /// <summary>
    /// Hides the canvas; nothing in this class calls it directly.
    /// </summary>
    private void ExecuteAfterFade()
    {
        // Deactivating means the next activation runs OnEnable again, which resets the scroll
        // position, the flag and the text.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Receives the CloseByKey message that AllWindowsCanvas broadcasts when a close or options key
    /// is pressed and this object is the last one found with the "Closable" tag.
    /// </summary>
    private void CloseByKey()
    {
        CloseButton();
    }

    /// <summary>
    /// Each section follows one pattern: a heading at TITLE_SIZE, usually from a localization key,
    /// then entries as fixed lines, then a separator. SeparatorTitle leaves a taller gap between
    /// groups, and SeparatorNormal a plain line break within a group.
    /// </summary>
    public string GetCreditsText()
    {
        StringBuilder sb = new StringBuilder();
        // Combines both formats: the colour is applied first, then the size wraps the coloured
        // text.
        sb.AppendLine(TextService.SizedText(MAIN_TITLE_SIZE, TextService.ColoredText(DL_COLOR, "<u>DEALER'S LIFE 2</u>")));
        sb.Append(SeparatorTitle());

        sb.AppendLine(TextService.SizedText(MAIN_TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsDrabelor")));
        sb.AppendLine("Live to Drabelor, Drabelor to live!");
        sb.Append(SeparatorNormal());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, "Sam 'Rook' Carter"));
        sb.AppendLine(LocalizationManager.Instance.GetTextByKey("creditsDevOne"));
        sb.Append(SeparatorNormal());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, "Lee 'Pike' Morgan"));
        sb.AppendLine(LocalizationManager.Instance.GetTextByKey("creditsDevTwo"));
        sb.Append(SeparatorTitle());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsGraphics")));
        sb.AppendLine("Jane Artist (@jane_art)");
        sb.Append(SeparatorTitle());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsMarketing")));
        sb.AppendLine("John Market (@john_mkt)");
        sb.Append(SeparatorTitle());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsMusic")));
        sb.AppendLine("Jerry Five - Kevin MacLeod (incompetech.com)");
        sb.AppendLine("Aces High - Kevin MacLeod (incompetech.com)");
        sb.AppendLine("Funkorama - Kevin MacLeod (incompetech.com)");
        sb.AppendLine("Cool Rock - Kevin MacLeod (incompetech.com)");
        sb.AppendLine("Slow Burn - Kevin MacLeod (incompetech.com)");
        sb.AppendLine("Chill Wave - Kevin MacLeod (incompetech.com)");
        sb.AppendLine("Shaving Mirror - Kevin MacLeod (incompetech.com)");
        sb.AppendLine("Pyro Flow - Kevin MacLeod (incompetech.com)");
        sb.AppendLine("Your Call - Kevin MacLeod (incompetech.com)");
        sb.AppendLine("Home Base Groove - Kevin MacLeod (incompetech.com)");
        sb.AppendLine("Pixel Polka Faster - Kevin MacLeod (incompetech.com)");
        sb.AppendLine("Upbeat Forever - Kevin MacLeod (incompetech.com)");
        sb.AppendLine("Feelin Good - Kevin MacLeod (incompetech.com)");
        sb.AppendLine("Plain Loafer - Kevin MacLeod (incompetech.com)");
        // License lines stay literal and are not localized.
        sb.AppendLine("Licensed under Creative Commons: By Attribution 3.0");
        sb.AppendLine("http://creativecommons.org/licenses/by/3.0/");
        sb.Append(SeparatorTitle());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsSound")));
        // The embedded \n puts each source on its own line under its entry within a single
        // AppendLine call.
        sb.AppendLine("sh_shop_door_bell_openclose - SoundUserA\n(freesound.org/people/sounduser_a/sounds/10001/)");
        sb.AppendLine("Scream_02 - SoundUserB\n(freesound.org/people/sounduser_b/sounds/10002/)");
        sb.AppendLine("Licensed under Creative Commons: By Attribution 3.0");
        sb.AppendLine("http://creativecommons.org/licenses/by/3.0/");
        sb.Append(SeparatorNormal());
        sb.AppendLine("Interface and Item Sounds - Cafofo");
        sb.AppendLine("Medieval Fantasy SFX Pack - Tao & Sound");
        sb.AppendLine("CasinoSFXPack - Audio Maker (audiomaker.example)");
        sb.AppendLine("Kenney Game Assets - Kenney (kenney.nl)");
        sb.Append(SeparatorTitle());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsSpanishLoc")));
        sb.AppendLine("Carlos Ruiz");
        sb.Append(SeparatorNormal());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsGermanLoc")));
        sb.AppendLine("Hans Weber");
        sb.Append(SeparatorNormal());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsTurkishLoc")));
        sb.AppendLine("Emre Kaya");
        sb.Append(SeparatorNormal());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsChineseLoc")));
        sb.AppendLine("Li Wei");
        sb.Append(SeparatorNormal());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsPortugueseLoc")));
        sb.AppendLine("Joao Silva");
        sb.Append(SeparatorNormal());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsFrenchLoc")));
        sb.AppendLine("Pierre Martin");
        sb.Append(SeparatorNormal());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsKoreanLoc")));
        sb.AppendLine("Minjun Kim");
        sb.Append(SeparatorNormal());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsThaiLoc")));
        sb.AppendLine("Somchai Sook");
        sb.Append(SeparatorNormal());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsRussianLoc")));
        sb.AppendLine("Olga Ivanova");
        sb.Append(SeparatorTitle());



        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsSoftware")));
        sb.AppendLine("Steamworks .NET - Library Author - http://libraryauthor.example");
        sb.Append(SeparatorTitle());



        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsSpecialThanks")));
        sb.AppendLine("Anna Verdi");
        sb.AppendLine("AB");
        sb.AppendLine("Luca 'Shadow' Neri");
        sb.AppendLine("Paolo 'Hawk' Gialli");
        sb.AppendLine("Sergio 'Falcon' Blu");
        sb.AppendLine("Dario 'Ember' Rosa");
        sb.AppendLine("Enzo 'Spark' Viola");
        sb.AppendLine("Fabio 'Moss' Grigi");
        sb.AppendLine("Gino 'Cave' Bruni");
        sb.AppendLine(LocalizationManager.Instance.GetTextByKey("creditsJohnOliver"));
        sb.Append(SeparatorTitle());

        // Two title separators in a row widen the gap before the disclaimer.
        sb.Append(SeparatorTitle());

        // Append rather than AppendLine, so the text ends without a trailing newline.
        sb.Append(LocalizationManager.Instance.GetTextByKey("creditsDisclaimer"));

        return sb.ToString();
    }

    /// <summary>
    /// A newline passed through SizedText, so the blank line is formatted at the heading size.
    /// </summary>
    private string SeparatorTitle()
    {
        return TextService.SizedText(TITLE_SIZE, "\n");
    }

    private string SeparatorNormal()
    {
        return "\n";
    }
}
