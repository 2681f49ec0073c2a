using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A labelled button that calls its handler by method name on its own object and its ancestors
/// (SendMessageUpwards), so private handlers such as the DialogueManager's DM_* choices or a
/// window's close method are reached from the button placed inside them.
/// </summary>
public class ChoiceButton : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI label;
    /// <summary>
    /// Shown for special choices: the brainwash button and encounter choices that need a condition.
    /// </summary>
    [SerializeField]
    private GameObject specialChoiceHighlight;

    private string methodName;
    private EncounterChoice choice;
    private bool executeButtonSoundOnPressed;

    /// <summary>
    /// A click on the Button beside this component presses it, as a key 1-4 does through the
    /// DialogueManager.
    /// </summary>
    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(ButtonPressed);
    }

    /// <summary>
    /// An encounter choice is handed to its handler as the message argument; other handlers take
    /// none.
    /// </summary>
    public void Initialize(string label, string methodName, EncounterChoice choice = null, bool isSpecialChoice = false, bool isInteractable = true, bool executeButtonSoundOnPressed = true)
    {
        this.label.text = label;
        this.methodName = methodName;
        this.choice = choice;
        this.executeButtonSoundOnPressed = executeButtonSoundOnPressed;

        specialChoiceHighlight.SetActive(isSpecialChoice);
        GetComponent<Button>().interactable = isInteractable;
    }

    public void ButtonPressed()
    {
        if (executeButtonSoundOnPressed)
        {
            SoundManager.Instance.PlayChoiceButtonSound();
        }

        if (choice != null)
        {
            SendMessageUpwards(methodName, choice);
        }
        else
        {
            SendMessageUpwards(methodName);
        }
    }
}
