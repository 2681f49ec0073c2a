// The auctions (F1-F5), each joined from an auction ad in the day's newspaper.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameSession;
using static TabletTests;

public class AuctionTests
{
    /// <summary>A new game whose newspaper carries an auction ad of that type (made by the game's generator), opened and joined.</summary>
    private static GameSession Join(AuctionType type, string nickname = GlobalConstants.TEST_NICK_TWO)
    {
        // One NewspaperAd found in the new game is given a generated auction event of the
        // requested type, so the test does not depend on which ads the day's newspaper drew. Its
        // article button then opens the ad window, and the session is returned one second later.
        GameSession s = new GameSession().NewGame(nickname);
        NewspaperAd ad = s.Find<NewspaperAd>();
        ad.InitializeAuctionAd(NewspaperGeneratorService.GenerateAuctionEvent(type));
        s.Do("click NewspaperAd.ArticleButton");
        Ok(s, "auctionAdWindow");
        s.Wait(1f);
        return s;
    }

    /// <summary>Runs the auction to its end window, the player bidding while bid is true and the button lets him.</summary>
    private static void RunAuction<T>(GameSession s, bool bid) where T : Auction
    {
        // The button is looked up once and read on every step, so the loop sees changes to its
        // interactable flag as the auction runs.
        Button button = Field<Button>(s.Find<T>(), "bidButton");
        // The loop ends when any window opens, which is how the end window is detected, or after
        // 120 steps of half a second, which is 60 seconds of game time.
        for (int i = 0; i < 120 && AllWindowsCanvas.Instance.AreAllWindowsClosed; i++)
        {
            // The player clicks only when the button lets him. With bid false the auction runs on
            // the other bidders alone.
            if (bid && button.interactable)
                s.Do("click " + typeof(T).Name + ".bidButton");
            s.Wait(0.5f);
        }
    }

    [Fact]
    public void BuyAuctionWon()
    {
        using GameSession s = Join(AuctionType.BUY, GlobalConstants.TEST_NICK_ONE);
        Assert.True(s.In<AuctionCanvas>("AuctionBuySelection"));
        // Inventory size and cash are taken before the door is opened, so the checks below measure
        // only what the auction changed.
        int items = GM.Game.Shop.Inventory.Count;
        long cash = GM.Game.Cash;
        s.Do("click AuctionDoor.DoorButton");
        s.Wait(1f);
        Assert.True(s.In<AuctionCanvas>("AuctionBuy"));
        RunAuction<AuctionBuy>(s, true);
        Assert.Equal(items + 1, GM.Game.Shop.Inventory.Count);
        // The newest inventory item is taken as the won lot, and cash must have dropped by exactly
        // its Paid value.
        Assert.Equal(cash - GM.Game.Shop.Inventory.Last().Paid, GM.Game.Cash);
        // The nickname must appear in the joined text of all TextMeshProUGUI components under the
        // end window's GenericWindow. Aggregate throws on an empty sequence, so the window must
        // hold at least one text.
        Assert.Contains(GM.Game.Player.Nickname, Field<Component>(AllWindowsCanvas.Instance, "endAuctionWindow").GetComponentInChildren<GenericWindow>().GetComponentsInChildren<TMPro.TextMeshProUGUI>().Select(t => t.text).Aggregate((a, b) => a + b));
        Ok(s, "endAuctionWindow");
        s.Wait(1f);
        Assert.True(s.In<AuctionCanvas>("AuctionBuySelection"));
        // Back at the selection, the door's Button must no longer be interactable.
        Assert.False(s.Find<AuctionDoor>().GetComponent<Button>().interactable);
    }

    [Fact]
    public void BuyAuctionLost()
    {
        using GameSession s = Join(AuctionType.BUY);
        int items = GM.Game.Shop.Inventory.Count;
        s.Do("click AuctionDoor.DoorButton\nwait 1");
        // Cash is read only after the door is opened. The lost auction must leave it unchanged.
        long cash = GM.Game.Cash;
        // The other bidders go as far as one bid over the player's opening bid.
        AuctionBuy auction = s.Find<AuctionBuy>();
        // GetField is called on typeof(Auction) because a private field declared in a base class
        // is not found through the derived type's Type.
        typeof(Auction).GetField("maxBid", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(auction, Auction.GetNextBid(Field<long>(auction, "nextBid")));
        // This is the player's single opening bid. RunAuction then runs with bid false, so he
        // never raises.
        s.Do("click AuctionBuy.BidButton");
        RunAuction<AuctionBuy>(s, false);
        // A window still being open shows that the auction reached its end, rather than the 120
        // steps running out.
        Assert.False(AllWindowsCanvas.Instance.AreAllWindowsClosed);
        Assert.Equal(items, GM.Game.Shop.Inventory.Count);
        Assert.Equal(cash, GM.Game.Cash);
        // currentBidder must hold another bidder's name at the end.
        Assert.NotEqual(GM.Game.Player.Nickname, Field<string>(auction, "currentBidder"));
    }

    [Fact]
    public void StorageAuctionWon()
    {
        using GameSession s = Join(AuctionType.STORAGE, GlobalConstants.TEST_NICK_ONE);
        Assert.True(s.In<AuctionCanvas>("StorageAuction"));
        int items = GM.Game.Shop.Inventory.Count;
        long cash = GM.Game.Cash;
        // The lot count is read before the auction, because a win must add every stored lot to the
        // inventory.
        int lots = Field<System.Collections.IList>(s.Find<AuctionStorage>(), "itemsInStorageList").Count;
        // The bid button waits for the door to open.
        Assert.False(Field<Button>(s.Find<AuctionStorage>(), "bidButton").interactable);
        s.Do("click AuctionStorage.storageDoorButton\nwait 1");
        RunAuction<AuctionStorage>(s, true);
        Assert.Equal(items + lots, GM.Game.Shop.Inventory.Count);
        // Only a fall in cash is checked here, not an exact price.
        Assert.True(GM.Game.Cash < cash);
        Ok(s, "endAuctionWindow");
        s.Wait(1f);
        // Unlike the buy auction, a finished storage auction leaves the auction canvas hidden.
        Assert.True(s.In<AuctionCanvas>("Hidden"));
    }

    /// <summary>A sell auction joined, with a new item of the rarity it asks (fake, known as one or not) selected on the tablet.</summary>
    private static GameSession Sell(bool fake, out InventoryItem item, bool identified = false)
    {
        GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        // The loop regenerates the item until its identified-as-fake flag equals the requested one
        // and its final rarity reaches the sell auction's minimum, so each test starts from an
        // item that meets both conditions.
        Rarity rarity = AuctionTypeMethods.GetMinimumItemRarity(AuctionType.SELL);
        do // the estimate may spot a fake, or lower the rarity, at random
            item = new InventoryItem(ItemGeneratorService.GenerateItemOfMinRarity(GM.Game.FameLevel, 0f, rarity, null, fake), 1, 1, false, false, identified);
        while (item.IdentifiedAsFake != identified || item.Item.FinalRarity < rarity);
        GM.Game.Buy(item, 0);
        NewspaperAd ad = s.Find<NewspaperAd>();
        ad.InitializeAuctionAd(NewspaperGeneratorService.GenerateAuctionEvent(AuctionType.SELL));
        s.Do("click NewspaperAd.ArticleButton");
        Ok(s, "auctionAdWindow");
        // The item is picked on the tablet by its index in the shop inventory, passed as the
        // ItemAssetButton argument.
        s.Do("click TabletItemsSection.ItemAssetButton " + GM.Game.Shop.Inventory.IndexOf(item));
        return s;
    }

    [Fact]
    public void SellAuctionSellsTheItem()
    {
        using GameSession s = Sell(false, out InventoryItem item);
        s.Do("click InfoPanelItemForAuction.sellOnAuctionButton\nwait 1");
        Assert.True(s.In<AuctionCanvas>("AuctionSell"));
        long cash = GM.Game.Cash;
        // One opening bid, then the player leaves. RunAuction with bid false just waits for the
        // end window.
        s.Do("click AuctionSell.BidButton\nclick AuctionSell.LeaveAuctionButton");
        RunAuction<AuctionSell>(s, false);
        Assert.DoesNotContain(item, GM.Game.Shop.Inventory);
        // Earned must be positive and must equal exactly what cash rose by.
        Assert.True(item.Earned > 0);
        Assert.Equal(cash + item.Earned, GM.Game.Cash);
        Ok(s, "endAuctionWindow");
        s.Wait(1f);
        Assert.True(s.In<AuctionCanvas>("Hidden"));
    }

    [Fact]
    public void SellAuctionOfAFakeSeizesIt()
    {
        using GameSession s = Sell(true, out InventoryItem item);
        s.Do("click InfoPanelItemForAuction.sellOnAuctionButton\nwait 1");
        int reputation = GM.Game.Player.Reputation;
        // Bidding on a fake opens auctionSellFakeItemWindow. After it is closed, the item is gone
        // and reputation has fallen by exactly 15.
        s.Do("click AuctionSell.BidButton");
        Ok(s, "auctionSellFakeItemWindow");
        s.Wait(1f);
        Assert.DoesNotContain(item, GM.Game.Shop.Inventory);
        Assert.Equal(reputation - 15, GM.Game.Player.Reputation);
        Assert.True(s.In<AuctionCanvas>("Hidden"));
    }

    [Fact]
    public void AuctionItemsScanned()
    {
        using GameSession s = Join(AuctionType.STORAGE);
        // The argument of ScanItem is the lot index. Lot 0's base item name must then be on the
        // tablet screen.
        s.Do("click AuctionStorage.ScanItem 0");
        Assert.True(s.In<TabletCanvas>("ScanItem"));
        Assert.Contains(Field<System.Collections.Generic.List<Customer>>(s.Find<AuctionStorage>(), "itemsInStorageList")[0].InventoryItem.Item.BaseItem.Name, s.Screen());
    }

    [Fact]
    public void AuctionLeft()
    {
        using GameSession s = Join(AuctionType.BUY);
        // Exiting from inside the auction opens the end window and returns to the selection. A
        // second exit from there hides the canvas and enables the tablet image on the table again.
        s.Do("click AuctionDoor.DoorButton\nwait 1\nclick AuctionCanvas.AuctionExitButton");
        Ok(s, "endAuctionWindow");
        s.Wait(1f);
        Assert.True(s.In<AuctionCanvas>("AuctionBuySelection"));
        s.Do("click AuctionCanvas.AuctionExitButton");
        s.Wait(1f);
        Assert.True(s.In<AuctionCanvas>("Hidden"));
        Assert.True(s.Find<TabletOnTheTable>().GetComponent<Image>().enabled);
    }

    [Fact]
    public void AuctionNeedsFameAndAChoosableItem()
    {
        // A default new game is used. The storage ad's accept button (button1) must be disabled,
        // and the apprentice fame name must be shown.
        using (GameSession s = new GameSession().NewGame())
        {
            NewspaperAd ad = s.Find<NewspaperAd>();
            ad.InitializeAuctionAd(NewspaperGeneratorService.GenerateAuctionEvent(AuctionType.STORAGE));
            s.Do("click NewspaperAd.ArticleButton");
            Assert.False(Field<GameObject>(s.Find<AuctionAdWindow>().GetComponentInChildren<GenericWindow>(), "button1").GetComponent<Button>().interactable);
            Assert.Contains(FameLevelMethods.GetName(FameLevel.APPRENTICE), s.Screen());
        }
        // Sell with identified true yields a fake known as one, the case that Sell's rarity loop
        // waits for.
        using (GameSession s = Sell(true, out InventoryItem fake, true))
        {
            // A fake known as one can't be put on sale.
            Assert.False(Field<TabletButton>(s.Find<InfoPanelItemForAuction>(), "sellOnAuctionButton").GetComponent<Button>().interactable);
        }
    }
}
