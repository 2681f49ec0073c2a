using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The speech balloon of the customer at the counter: a label with the customer's name in the
/// colours of their type, the speech, and the choice buttons that answer it. New speech clears the
/// previous choices, so each speech is followed by its own buttons.
/// </summary>
public class CustomerBaloon : MonoBehaviour
{
    [SerializeField]
    private Image border;
    [SerializeField]
    private Image labelBackground;
    [SerializeField]
    private TextMeshProUGUI label;
    [SerializeField]
    private TextMeshProUGUI speech;
    /// <summary>
    /// Shown while the customer answers an offer they find outrageous.
    /// </summary>
    [SerializeField]
    private GameObject wtf;
    /// <summary>
    /// Holds the choice buttons in the order they were created, which is the order keys 1-4 follow.
    /// </summary>
    [SerializeField]
    private GameObject dialogueChoiceButtonsBlock;
    [SerializeField]
    private ChoiceButton choiceButtonPrefab;

    public GameObject DialogueChoiceButtonsBlock { get { return dialogueChoiceButtonsBlock; } }

    public void Initialize(CustomerType customerType, string speech, string label)
    {
        border.color = customerType.GetBaloonBorderColor();
        labelBackground.color = customerType.GetBaloonLabelBackgroundColor();
        this.label.color = customerType.GetTextColor();
        this.label.text = label;

        UpdateSpeech(speech);
    }

    public void UpdateSpeech(string speech, bool activateWtf = false)
    {
        this.speech.text = speech;
        wtf.SetActive(activateWtf);

        DestroyDialogueChoiceButtons();
    }

    /// <summary>
    /// Empties the balloon before the next customer.
    /// </summary>
    public void ResetSpeech()
    {
        label.text = "";
        UpdateSpeech("");
    }

    public void CreateDialogueChoiceButton(string label, string methodName)
    {
        CreateDialogueChoiceButton(label, methodName, null, false, true);
    }

    /// <summary>
    /// A choice with a condition is special, and it can be chosen only while its condition holds.
    /// </summary>
    public void CreateDialogueChoiceButton(string label, string methodName, EncounterChoice choice)
    {
        CreateDialogueChoiceButton(label, methodName, choice, choice.ConditionKey.IsSpecial(), choice.ConditionKey.IsValid(choice.ConditionValue, GameManager.Instance.Game));
    }

    public void CreateDialogueChoiceButton(string label, string methodName, EncounterChoice choice, bool isSpecialChoice, bool isInteractable)
    {
        ChoiceButton choiceButton = Instantiate(choiceButtonPrefab, dialogueChoiceButtonsBlock.transform);
        choiceButton.Initialize(label, methodName, choice, isSpecialChoice, isInteractable);
    }

    private void DestroyDialogueChoiceButtons()
    {
        foreach (ChoiceButton choiceButton in dialogueChoiceButtonsBlock.GetComponentsInChildren<ChoiceButton>(true))
        {
            Destroy(choiceButton.gameObject);
        }
    }
}
