/*
 * Vehicle asset type; MyHomeAsset.Slot maps this exact type to VEHICLE.
 */
using System;
using UnityEngine;

[Serializable]
public class MyHomeVehicle : MyHomeAsset {
  public MyHomeVehicle() : base() { }
}
