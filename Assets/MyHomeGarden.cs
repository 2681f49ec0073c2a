/*
 * Garden asset type; MyHomeAsset.Slot maps this exact type to GARDEN.
 */
using System;
using UnityEngine;

[Serializable]
public class MyHomeGarden : MyHomeAsset {
  public MyHomeGarden() : base() { }
}
