/*
 * Displays the player's cash next to the currency symbol and refreshes it on every OnChangeCash
 * event while enabled.
 */
using UnityEngine;
using TMPro;
using Localization;

public class ShopCash : MonoBehaviour
{
  [SerializeField] private TextMeshProUGUI cashCurrency;
  [SerializeField] private TextMeshProUGUI cashText;

  private void Start()
  {
    cashCurrency.text = TextService.GetCurrencyCharacter();
    ShowCash();
  }

  private void OnEnable()
  {
    GameManager.Instance.Game.OnChangeCash += InventoryCashUpdater;
  }

  private void OnDisable()
  {
    GameManager.Instance.Game.OnChangeCash -= InventoryCashUpdater;
  }

  private void InventoryCashUpdater(long difference)
  {
    // A zero difference still refreshes the text but stays silent; any nonzero change, gain or
    // loss, plays the cash sound.
    if (difference != 0) { SoundManager.Instance.PlayCashSound(); }
    ShowCash();
  }

  private void ShowCash()
  {
    cashText.text = LocalizationManager.Instance.GetLocalizedStringForNumber(GameManager.Instance.Game.Cash);
  }
}
