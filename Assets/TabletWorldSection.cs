/*
 * World tab with two views: ongoing events, which rebuilds a list of entry rows from active
 * encounter effects and visible quests, and special characters, which hides the list and
 * initializes a SpecialCharacterBlock. Both views clear the existing rows first so old rows do not
 * pile up across switches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using Localization;

public class TabletWorldSection : MonoBehaviour
{
  [SerializeField] private GameObject ongoingEventEntryPrefab;
  [SerializeField] private GameObject specialCharacterBlock;
  [SerializeField] private TextMeshProUGUI title;
  [SerializeField] private GameObject noEntriesText;
  [SerializeField] private Transform entryList;
  [SerializeField] private SelectableButton ongoingEventsButton;
  [SerializeField] private SelectableButton encounterCharactersButton;
  [SerializeField] private TextMeshProUGUI gameDifficultyText;

  private void OnEnable()
  {
    // Difficulty text is set once per enable, then the ongoing-events view opens silently.
    gameDifficultyText.text = TextService.GetGameDifficultyText(GameManager.Instance.Game.Difficulty, GameManager.Instance.Game.InfiniteMode);
    OngoingEventsButton(false);
  }

  public void OngoingEventsButton(bool executeSound = true)
  {
    ongoingEventsButton.SetSelected(true);
    encounterCharactersButton.SetSelected(false);
    specialCharacterBlock.SetActive(false);
    title.text = LocalizationManager.Instance.GetTextByKey("worldOngoingEvents");
    ResetEntryList();

    bool areAllEntriesEmpty = true;
    // Sorting a ToList copy orders rows by ascending Life without reordering the game's own
    // ActiveEncounterEffects collection.
    List<EncounterEffect> visibleEncounterEffects = GameManager.Instance.Game.ActiveEncounterEffects.ToList();
    visibleEncounterEffects.Sort((a, b) => a.Life.CompareTo(b.Life));
    foreach (EncounterEffect encounterEffect in visibleEncounterEffects)
    {
      areAllEntriesEmpty = false;
      GameObject go = Instantiate(ongoingEventEntryPrefab, entryList);
      // Value is parsed as an int, so a non-numeric value throws here.
      go.GetComponent<TabletWorldSectionEntry>().Initialize(false, EffectMethods.GetDescription(encounterEffect.Key, int.Parse(encounterEffect.Value), encounterEffect.Life));
    }

    foreach (QuestType quest in GameManager.Instance.Game.ActiveQuests.ToList())
    {
      // Quests follow all effects, and only those IsVisible accepts get a row; hidden quests leave
      // the empty flag untouched.
      if (QuestTypeMethods.IsVisible(quest))
      {
        areAllEntriesEmpty = false;
        GameObject go = Instantiate(ongoingEventEntryPrefab, entryList);
        go.GetComponent<TabletWorldSectionEntry>().Initialize(true, QuestTypeMethods.GetDescription(quest));
      }
    }

    // The empty message shows only when no effect and no visible quest produced a row.
    noEntriesText.SetActive(areAllEntriesEmpty);

    if (executeSound) { SoundManager.Instance.PlayTabletButtonSound(); }
  }

  public void EncounterCharactersButton()
  {
    ongoingEventsButton.SetSelected(false);
    encounterCharactersButton.SetSelected(true);
    ResetEntryList();
    specialCharacterBlock.SetActive(true);
    specialCharacterBlock.GetComponent<SpecialCharacterBlock>().Initialize();
    noEntriesText.SetActive(false);
    title.text = LocalizationManager.Instance.GetTextByKey("worldSpecialCharacters");
    SoundManager.Instance.PlayTabletButtonSound();
  }

  private void ResetEntryList()
  {
    foreach (Transform child in entryList.transform)
    {
      Destroy(child.gameObject);
    }
  }
}
