using UnityEngine;

/// <summary>
/// Persistent singleton that plays the sound effects. Each clip is loaded by name and played at
/// OptionsService.EffectsVolume read at play time, so a new volume is heard from the next sound on.
/// </summary>
public class SoundManager : MonoSingleton<SoundManager>
{
    [SerializeField]
    private AudioSource audioSource;

    /// <summary>
    /// PlayOneShot lets sounds overlap, so a quick second sound does not cut the first; it plays at
    /// the source's volume.
    /// </summary>
    private void PlaySound(string clipName)
    {
        audioSource.volume = OptionsService.EffectsVolume;
        audioSource.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + clipName), 1f);
    }

    #region Auction
    public void PlayAuctionExitSound() { PlaySound("AuctionExit"); }
    public void PlayAuctionLoseSound() { PlaySound("AuctionLose"); }
    public void PlayAuctionOfferSound(bool isPlayer) { PlaySound(isPlayer ? "AuctionOfferPlayer" : "AuctionOfferBidder"); }
    public void PlayAuctionSelectSound() { PlaySound("AuctionSelect"); }
    public void PlayAuctionStartSound() { PlaySound("AuctionStart"); }
    public void PlayAuctionStorageDoorSound() { PlaySound("AuctionStorageDoor"); }
    public void PlayAuctionWinSound() { PlaySound("AuctionWin"); }
    #endregion

    #region UI
    public void PlayChoiceButtonSound() { PlaySound("ChoiceButton"); }
    public void PlayLeftRightArrowButtonSound() { PlaySound("LeftRightArrowButton"); }
    public void PlayMainMenuButtonSound() { PlaySound("MainMenuButton"); }
    public void PlayMoveTabletSound() { PlaySound("MoveTablet"); }
    public void PlayTabletBackButtonSound() { PlaySound("TabletBackButton"); }
    public void PlayTabletButtonSound() { PlaySound("TabletButton"); }
    public void PlayAlertSound() { PlaySound("Alert"); }
    public void PlayErrorSound() { PlaySound("Error"); }
    public void PlayFuckYeahSound() { PlaySound("FuckYeah"); }
    public void PlayPopupSound() { PlaySound("Popup"); }
    /// <summary>
    /// Each district's shop table has its own button sound.
    /// </summary>
    public void PlayShopTableButtonSound(District district) { PlaySound("ShopTableButton_" + district); }
    #endregion

    #region Trade
    public void PlayBrainwashSound() { PlaySound("Brainwash"); }
    public void PlayCallPoliceSound() { PlaySound("CallPolice"); }
    public void PlayCashSound() { PlaySound("Cash"); }
    public void PlayEncounterEffectSound() { PlaySound("EncounterEffect"); }
    public void PlayEndTradeFailureSound() { PlaySound("EndTradeFailure"); }
    public void PlayEndTradeSuccessSound() { PlaySound("EndTradeSuccess"); }
    public void PlayScanCustomerSound() { PlaySound("ScanCustomer"); }
    public void PlayScanItemSound() { PlaySound("ScanItem"); }
    #endregion

    #region Items and staff
    public void PlayBeginTaskSound() { PlaySound("BeginTask"); }
    public void PlayFireEmployeeSound() { PlaySound("FireEmployee"); }
    public void PlayLockSound() { PlaySound("Lock"); }
    public void PlayTrashItemSound() { PlaySound("TrashItem"); }
    public void PlayUnlockSound() { PlaySound("Unlock"); }
    #endregion

    #region Progress and flow
    public void PlayBuyShopSound() { PlaySound("BuyShop"); }
    public void PlayBuySkillSound() { PlaySound("BuySkill"); }
    public void PlayLevelUpSound() { PlaySound("LevelUp"); }
    public void PlayNewspaperArticleSound() { PlaySound("NewspaperArticle"); }
    public void PlayStartDaySound() { PlaySound("StartDay"); }
    public void PlayStartDayWindowSound() { PlaySound("StartDayWindow"); }
    public void PlayStartGameSound() { PlaySound("StartGame"); }
    #endregion
}
