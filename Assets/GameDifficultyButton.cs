/*
 * Colours one difficulty button; when selected the two colours swap, and the label always takes
 * the opposite colour to the background.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameDifficultyButton : MonoBehaviour
{
    [SerializeField] private Color32      selectedBackgroundColor   = Color.white;
    [SerializeField] private Color32      unselectedBackgroundColor = Color.white;
    [SerializeField] private Image        background;
    [SerializeField] private TextMeshProUGUI buttonLabel;
    
    public void SetButton(bool isSelected)
    {
        background.color = isSelected ? selectedBackgroundColor : unselectedBackgroundColor;
        buttonLabel.color = isSelected ? unselectedBackgroundColor : selectedBackgroundColor;
    }
}
