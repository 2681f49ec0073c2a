/*
 * Shows an untitled OK window with a description. On close, it passes the stored callNextCustomer
 * flag and next dialogue id back to the DialogueManager, then calls CloseButton on
 * AllWindowsCanvas.
 */
using UnityEngine;

public class ResolveEffectWindow : MonoBehaviour
{
    private DialogueManager dialogueManager;
    private bool callNextCustomer;
    private int nextDialogueId;

    public void Initialize(DialogueManager dialogueManager, string description, bool callNextCustomer, int nextDialogueId) {
        this.dialogueManager = dialogueManager;
        this.callNextCustomer = callNextCustomer;
        this.nextDialogueId = nextDialogueId;
        GetComponentInChildren<GenericWindow>().InitializeOkWindow("", description, nameof(CloseWindowButton), false);
    }

    /// <summary>
    /// Relies on Initialize having stored the DialogueManager first, because the fields are only
    /// set there.
    /// </summary>
    public void CloseWindowButton() {
        dialogueManager.ExecuteActionAfterResolveEffect(callNextCustomer, nextDialogueId);
        AllWindowsCanvas.Instance.CloseButton();
    }

    /// <summary>
    /// Produces the same result as pressing OK.
    /// </summary>
    private void CloseByKey() {
        CloseWindowButton();
    }
}
