/*
 * Shows a string either as fixed text or as endlessly scrolling text. UpdateText picks which of
 * the two is active. For scrolling, it pads short text and starts a coroutine that moves the
 * scrolling text leftwards by scrollSpeed units per second. The coroutine wraps the position at
 * the text's preferred width.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class ContinuousScrollingText : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI fixedText;
    [SerializeField] private TextMeshProUGUI scrollingText;
    [SerializeField] private TextMeshProUGUI scrollingTextCopy;
    [SerializeField] private float scrollSpeed = 150f;
    private const int MIN_CHAR_LIMIT = 20;
    /// <summary>
    /// This gap is ten spaces and goes between the repeats of short text.
    /// </summary>
    private const string SPACE_BETWEEN_DUPLICATES = "          ";

    private RectTransform textRectTransform;
    private Coroutine scrollCoroutine;
    public void Initialize(string text, bool scrollText)
    {
        // The RectTransform must be cached before UpdateText starts the coroutine, which skips its
        // move while the reference is null.
        textRectTransform = scrollingText.GetComponent<RectTransform>();
        UpdateText(text, scrollText);
    }

    private void UpdateText(string text, bool scrollText)
    {
        fixedText.gameObject.SetActive(!scrollText);
        scrollingText.gameObject.SetActive(scrollText);

        if (scrollText)
        {
            // Short text is repeated with a gap until it reaches MIN_CHAR_LIMIT, so the loop has
            // some width to cover; the gap makes even an empty string grow.
            while (text.Length < MIN_CHAR_LIMIT)
                text = text + SPACE_BETWEEN_DUPLICATES + text;

            scrollingText.text = text;
            // The copy gets the same padded text, so both show identical content.
            scrollingTextCopy.text = scrollingText.text;

            scrollCoroutine = StartCoroutine(ScrollText());
        }
        else
        {
            fixedText.text = text;
            if (scrollCoroutine != null) StopCoroutine(scrollCoroutine);
        }
           
    }

    IEnumerator ScrollText()
    {
        float scrollPosition = 0;
        while(true)
        {
            if (textRectTransform != null)
            {
                textRectTransform.localPosition = new Vector3(
                -scrollPosition % scrollingText.preferredWidth,
                textRectTransform.localPosition.y,
                textRectTransform.localPosition.z);

                scrollPosition += scrollSpeed * Time.deltaTime;
            }
            yield return null;
        }
        
    }

    void OnDisable()
    {
        StopCoroutine(ScrollText());
    }

    void OnDestroy()
    {
        StopCoroutine(ScrollText());
    }
}
