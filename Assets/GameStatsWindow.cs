/*
 * Shows the current game's statistics text in an OK window with the localized stats title.
 */
using Localization;
using UnityEngine;

public class GameStatsWindow : MonoBehaviour
{
	public void Initialize()
	{
		GetComponentInChildren<GenericWindow>().InitializeOkWindow(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("gameStats"), GameManager.Instance.Game.GameStats.GameStatsText(), "CloseButton");
	}
}
