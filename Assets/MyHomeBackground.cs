/*
 * Background asset type; MyHomeAsset.Slot maps this exact type to BACKGROUND.
 */
using System;
using UnityEngine;

[Serializable]
public class MyHomeBackground : MyHomeAsset {
  public MyHomeBackground() : base() { }
}
