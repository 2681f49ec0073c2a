/*
 * Acts as a tab-like button: selecting it shows the border and disables clicking, so the active
 * choice can't be pressed again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableButton : MonoBehaviour
{
    [SerializeField] GameObject buttonBorder;

    /// <summary>
    /// Looked up lazily on first Button access, then cached.
    /// </summary>
    Button _button;
    public Button Button
    {
        get 
        {
            if (_button == null)
            {
                _button = GetComponent<Button>();
            }
            return _button;
        }
    }

    public void SetSelected(bool isSelected)
    {
        buttonBorder.SetActive(isSelected);
        Button.interactable = !isSelected;
    }
    
}
