/*
 * Shows a newspaper auction ad as an OK/Cancel window and sends the join choice down a path chosen
 * by auction type. Initialize stores the ad and event, picks the sprite, and builds the window
 * text, with fame and inventory checks deciding whether the join button can be pressed.
 * JoinAuctionButton marks the ad used, then either starts a fade for BUY and STORAGE or, for SELL,
 * closes the windows and opens the tablet's item chooser. ExecuteAfterFade prepares the auction
 * canvas for BUY or STORAGE. Initialize must run before either handler, because both read
 * auctionEvent and newspaperAd.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class AuctionAdWindow : MonoBehaviour
{
	[SerializeField]
	private Image auctionImage;

	[SerializeField]
	private Sprite auctionBuySprite;

	[SerializeField]
	private Sprite auctionStorageSprite;

	[SerializeField]
	private Sprite auctionSellSprite;

	private NewspaperAd newspaperAd;

	private AuctionEvent auctionEvent;

	public void Initialize(NewspaperAd caller, AuctionEvent auctionEvent)
	{
		newspaperAd = caller;
		this.auctionEvent = auctionEvent;
		SetAuctionImage(this.auctionEvent.AuctionType);
		// The fame check is used twice: its result is printed in the description and it also gates
		// the join button through IsAuctionJoinable. The OK handler is passed by name as
		// "JoinAuctionButton".
		GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(AuctionTypeMethods.GetName(this.auctionEvent.AuctionType), TextService.GetAuctionAdDescription(this.auctionEvent, IsFameLevelEnoughForAuction(this.auctionEvent.AuctionType), AuctionTypeMethods.GetFameLevelNeededByAuctionType(this.auctionEvent.AuctionType), AuctionTypeMethods.GetMinimumItemRarity(this.auctionEvent.AuctionType)), "JoinAuctionButton", true, IsAuctionJoinable(this.auctionEvent.AuctionType), MonoSingleton<LocalizationManager>.Instance.GetTextByKey("join"));
	}

	public void JoinAuctionButton()
	{
		// The ad is marked used before the type switch, so it is consumed on every path, including
		// the default branch.
		newspaperAd.ArticleUsed();
		switch (auctionEvent.AuctionType)
		{
		case AuctionType.BUY:
		case AuctionType.STORAGE:
			// For BUY and STORAGE this window is handed to the fader; the auction canvas is set up
			// in ExecuteAfterFade, not here.
			FaderCanvas.Instance.Fade(base.gameObject);
			break;
		case AuctionType.SELL:
			AllWindowsCanvas.Instance.CloseButton();
			// SELL skips the fade: the windows close first, then the player picks an item on the
			// tablet.
			Object.FindObjectOfType<TabletCanvas>().ShowChooseItemForAuction();
			break;
		default:
			Debug.LogError("AuctionType non previsto - " + auctionEvent.AuctionType);
			throw new UnityException();
		}
	}

	private void ExecuteAfterFade()
	{
		switch (auctionEvent.AuctionType)
		{
		case AuctionType.BUY:
			Object.FindObjectOfType<AuctionCanvas>().InitializeAuctionBuySelection(auctionEvent.ItemsNumber);
			break;
		case AuctionType.STORAGE:
			Object.FindObjectOfType<AuctionCanvas>().ReadyToStorageAuction(auctionEvent.ItemsNumber);
			break;
		default:
			Debug.LogError("AuctionType di acquisto non previsto - " + auctionEvent.AuctionType);
			throw new UnityException();
		}
		// The windows close only after the canvas call returns.
		AllWindowsCanvas.Instance.CloseButton();
	}

	private void SetAuctionImage(AuctionType auctionType)
	{
		switch (auctionType)
		{
		case AuctionType.BUY:
			auctionImage.sprite = auctionBuySprite;
			break;
		case AuctionType.STORAGE:
			auctionImage.sprite = auctionStorageSprite;
			break;
		case AuctionType.SELL:
			auctionImage.sprite = auctionSellSprite;
			break;
		default:
			Debug.LogError("AuctionType non previsto");
			break;
		}
	}

	/// <summary>
	/// Both checks must pass. For example, a BUY auction with enough fame but a full inventory
	/// gives false, and the join button is disabled.
	/// </summary>
	private bool IsAuctionJoinable(AuctionType auctionType)
	{
		return IsInventorySpaceEnoughForAuction(auctionType) && IsFameLevelEnoughForAuction(auctionType);
	}

	private bool IsInventorySpaceEnoughForAuction(AuctionType auctionType)
	{
		// The space rule depends on the type: BUY needs one free slot, STORAGE needs a free slot
		// for each lot item (ItemsNumber 3 needs 3 free slots), and SELL needs at least one item
		// to sell.
		switch (auctionType)
		{
		case AuctionType.BUY:
			return !GameManager.Instance.Game.Shop.IsInventoryFull;
		case AuctionType.STORAGE:
			return GameManager.Instance.Game.Shop.NumberOfFreeInventorySlots >= auctionEvent.ItemsNumber;
		case AuctionType.SELL:
			return !GameManager.Instance.Game.Shop.IsInventoryEmpty;
		default:
			// Any type not handled here counts as not joinable.
			Debug.LogError("AuctionType " + auctionType.ToString() + " non gestito");
			return false;
		}
	}

	private bool IsFameLevelEnoughForAuction(AuctionType auctionType)
	{
		return AuctionTypeMethods.IsFameLevelEnoughForAuction(auctionType, GameManager.Instance.Game.FameLevel);
	}
}
