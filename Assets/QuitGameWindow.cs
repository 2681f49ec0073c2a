/*
 * Opens an OK/Cancel warning that asks whether to quit and plays an alert sound. The QuitButton
 * method passes the quit request on to LevelManager.
 */
using UnityEngine;

public class QuitGameWindow : MonoBehaviour
{
    public void Initialize() {
        GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(TextService.Warning(),
                                    MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("quitWindowDescription"),
                                    nameof(QuitButton), true, true,
                                    null, "CloseButton");
        SoundManager.Instance.PlayAlertSound();
    }

    public void QuitButton() {
        LevelManager.Instance.QuitRequest();
    }
}
