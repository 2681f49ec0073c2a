/*
 * Pages through the ordered list of encounter characters one at a time. A met character is shown
 * normally. An unmet one is drawn as a black silhouette under a darkening layer, with the
 * description for characters not yet met.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class SpecialCharacterBlock : MonoBehaviour
{
	[SerializeField] Image characterImage;
	[SerializeField] GameObject darkenLayer;
	[SerializeField] TextMeshProUGUI description;
    [SerializeField] Button prevCharacterButton, nextCharacterButton;
    /// <summary>
    /// Built once per component instance; currentEncounterCharacterIndex points into this list.
    /// </summary>
    readonly List<EncounterCharacter> charactersList = EncounterCharacterMethods.GetOrderedCharactersList();

    int currentEncounterCharacterIndex;

    public void Initialize()
    {
        // Every Initialize call restarts from the first character.
        currentEncounterCharacterIndex = 0;
        RenderCharacter();
    }

    void RenderCharacter()
    {
        bool alreadyMet = GameManager.Instance.Game.UnlockedSpecialCharacters.Contains(charactersList[currentEncounterCharacterIndex]);

        darkenLayer.SetActive(!alreadyMet);
        characterImage.color = alreadyMet ? Color.white : Color.black;
        characterImage.sprite = AssetBundleManager.Instance.GetRecurrentCharacterImage(EncounterCharacterMethods.GetSpriteName(charactersList[currentEncounterCharacterIndex]));
        description.text = EncounterCharacterMethods.GetDescription(charactersList[currentEncounterCharacterIndex], alreadyMet);
        // Prev/next are disabled at the two ends, which keeps the index stepped by
        // ScrollEncounterCharacter inside the list when it's only called from these buttons.
        prevCharacterButton.interactable = currentEncounterCharacterIndex > 0;
        nextCharacterButton.interactable = currentEncounterCharacterIndex < charactersList.Count - 1;
    }

    public void ScrollEncounterCharacter(bool next)
    {
        currentEncounterCharacterIndex += next ? 1 : -1;
        RenderCharacter();
        SoundManager.Instance.PlayLeftRightArrowButtonSound();
    }
}
