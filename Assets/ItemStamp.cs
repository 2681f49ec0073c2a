/*
 * Shows one stamp of a fixed StampType, which is set in the Inspector. Clicking the stamp opens a
 * generic window with that stamp type's info text. The interactable state is kept in a field so
 * that it holds no matter when Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemStamp : MonoBehaviour
{
    [SerializeField] private StampType _stampType;

    private bool _isButtonInteractable = true;

    private Button _button;

    private void Awake()
    {
        // A stamp left at NONE stops Awake with an exception, which flags the scene setup error at
        // once.
        if (_stampType == StampType.NONE)
        {
            throw new System.Exception(name + " doesn't have a StampType assigned");
        }

        _button = GetComponent<Button>();
        _button.onClick.AddListener(() => OnStampButtonPressed(_stampType));
        // Applies the last value stored by ActivateStamp, in case that call came while the object
        // was still inactive and had not yet run Awake.
        _button.interactable = _isButtonInteractable;
    }

    private void OnDestroy()
    {
        _button.onClick.RemoveAllListeners();
    }

    public void ActivateStamp(bool isActive, bool isButtonInteractable)
    {
        // Deactivating the object hides the stamp; the interactable flag is stored and applied
        // whatever the active state.
        this.gameObject.SetActive(isActive);
        _isButtonInteractable = isButtonInteractable;
        // SetActive(true) on an object that was never active runs Awake first, and Awake applies
        // the old flag; this line then overwrites it with the new value.
        GetComponent<Button>().interactable = isButtonInteractable;
    }

    private void OnStampButtonPressed(StampType stampType)
    {
        AllWindowsCanvas.Instance.ShowGenericWindow("", TextService.GetStampInfoDescription(stampType), true);
    }
}
