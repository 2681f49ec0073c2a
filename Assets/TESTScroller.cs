/*
 * Shows one of two fixed strings, resets the scrollbar to 0, and allows vertical scrolling only
 * when the scrollbar's size is below 1.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TESTScroller : MonoBehaviour
{
    [SerializeField]
    private Scrollbar scrollbar;
    [SerializeField]
    private TextMeshProUGUI text;

    [SerializeField]
    private bool useShortText = true;

    private string shortText = "dsadajd dajsdajsd asdjda dasd asdias dsaikd asdias ";
    private string longText = "dsadajd dajsdajsd asdjda dasd asdias dsaikd asdias dsadajd dajsdajsd asdjda dasd asdias dsaikd asdias";

    void Start()
    {
        text.text = useShortText ? shortText : longText;
        scrollbar.value = 0;
        Debug.Log("this.scrollbar.size: " + scrollbar.size);
        GetComponent<ScrollRect>().vertical = scrollbar.size < 1;
    }
}
