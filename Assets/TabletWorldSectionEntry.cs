/*
 * One row of the world list: Initialize sets its text and picks the quest icon when isQuest is
 * true, otherwise the ongoing-event icon.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TabletWorldSectionEntry : MonoBehaviour
{
  [SerializeField] private Sprite ongoingEventIcon;
  [SerializeField] private Sprite questIcon;
  [SerializeField] private Image icon;
  [SerializeField] private TextMeshProUGUI description;

  public void Initialize(bool isQuest, string description)
  {
    icon.sprite = GetEntryIcon(isQuest);
    this.description.text = description;
  }

  private Sprite GetEntryIcon(bool isQuest)
  {
    return isQuest ? questIcon : ongoingEventIcon;
  }
}
