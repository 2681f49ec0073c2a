/*
 * House asset type; MyHomeAsset.Slot maps this exact type to HOUSE.
 */
using System;
using UnityEngine;

[Serializable]
public class MyHomeHouse : MyHomeAsset {
  public MyHomeHouse() : base() { }
}
