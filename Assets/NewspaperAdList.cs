/*
 * Spreads the day's newspaper content over ten child slots at random. Initialize rebuilds the list
 * of free slot indices, then places employees, auctions, daily tips and articles in that order.
 * Each item takes a slot drawn at random and removed from the free list, so no slot is used twice.
 * The child count and the total amount of content are both expected to equal
 * TOTAL_NEWSPAPER_SLOTS, and an error is logged when either differs.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewspaperAdList : MonoBehaviour
{
    /// <summary>
    /// Must match the number of children; slot indices run from 0 to 9.
    /// </summary>
    public const int TOTAL_NEWSPAPER_SLOTS = 10;

    List<int> availableAdPositionsList;

    public void Initialize()
    {
        int totalSlots = TOTAL_NEWSPAPER_SLOTS;
        if(totalSlots != this.transform.childCount)
        {
            Debug.LogError("NewspaperAdList: this.transform.childCount and TOTAL_ARTICLE_SLOTS constant are different! Check code and fix this immediately!");
        }

        InitializeAdPositionsList();

        int processedSlot = 0;

        foreach(Employee employee in GameManager.Instance.Game.EmployeesForNewspaper)
        {
            GetRandomAvailableNewspaperAd().InitializeEmployeeAd(employee);
            processedSlot++;
        }

        foreach(AuctionEvent auctionEvent in GameManager.Instance.Game.AuctionsForNewspaper)
        {
            GetRandomAvailableNewspaperAd().InitializeAuctionAd(auctionEvent);
            processedSlot++;
        }

        foreach(ArticleDailyTip dailyTip in GameManager.Instance.Game.DailyTipsForNewspaper)
        {
            GetRandomAvailableNewspaperAd().InitializeNewspaperDailyTipArticle(dailyTip);
            processedSlot++;
        }

        foreach(Article article in GameManager.Instance.Game.ArticlesForNewspaper)
        {
            GetRandomAvailableNewspaperAd().InitializeNewspaperArticle(article);
            processedSlot++;
        }

        // With fewer than ten items, some slots are left uninitialised here; an eleventh item
        // reaches the empty-list branch of GetNextRandomAvailablePosition.
        if(totalSlots != processedSlot)
        {
            Debug.LogError("NewspaperAdList: positionsLeft and processedSlot are different! Check code and fix this immediately!");
        }

    }

    private NewspaperAd GetRandomAvailableNewspaperAd()
    {
        return this.transform.GetChild(GetNextRandomAvailablePosition()).GetComponent<NewspaperAd>();
    }

    private void InitializeAdPositionsList()
    {
        availableAdPositionsList = new List<int>();

        for (int i = 0; i < TOTAL_NEWSPAPER_SLOTS; i++)
        {
            availableAdPositionsList.Add(i);
        }
    }

    private int GetNextRandomAvailablePosition()
    {
        if(availableAdPositionsList.Count == 0)
        {
            Debug.LogError("NewspaperAdList - GetNextRandomAvailablePosition has no available position left!");
            return -1;
        }

        // Example: with a free list of 0 to 9, drawing index 3 gives slot 3 and leaves nine
        // entries; drawing index 3 again then gives slot 4.
        int listPosition = Utils.GetRandomIndexForList(availableAdPositionsList.Count);

        int adPosition = availableAdPositionsList[listPosition];
        availableAdPositionsList.RemoveAt(listPosition);

        return adPosition;
    }

}
