/*
 * Serializable record of one auction: its item count and its AuctionType, both kept in
 * Unity-serialized fields behind plain get/set properties.
 */
using System;
using UnityEngine;

[Serializable]
public class AuctionEvent
{
  [SerializeField]
  private int itemsNumber;
  [SerializeField]
  private AuctionType auctionType;

  public int ItemsNumber
  {
    get => this.itemsNumber;
    set => this.itemsNumber = value;
  }

  public AuctionType AuctionType
  {
    get => this.auctionType;
    set => this.auctionType = value;
  }

  public override string ToString()
  {
    return string.Format("[AuctionEvent: ItemsNumber={0}, AuctionType={1}]", this.itemsNumber, this.auctionType);
  }
}
