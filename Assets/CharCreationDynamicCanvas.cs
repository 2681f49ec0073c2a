/*
 * Back button for character creation: it notifies subscribers of the static event first, then
 * loads the main menu and plays the tablet back sound.
 */
using System;
using UnityEngine;

public class CharCreationDynamicCanvas : MonoBehaviour
{
    public static event Action CharCreationBackButtonPressed;

    public void BackButton()
    {
        CharCreationBackButtonPressed?.Invoke();

        LevelManager.Instance.LoadMainMenu();

        SoundManager.Instance.PlayTabletBackButtonSound();
    }

}
