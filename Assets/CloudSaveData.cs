/*
 * Bundles three save-game slots and the lifetime stats into one object, which Unity's JsonUtility
 * turns into a JSON string or UTF-8 bytes. The fields are set only by the constructor and read
 * through getter-only properties. Both conversion methods log any exception and return null
 * instead of throwing.
 */
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class CloudSaveData
{
  [SerializeField]
  private Game saveGameSlotOne;
  [SerializeField]
  private Game saveGameSlotTwo;
  [SerializeField]
  private Game saveGameSlotThree;
  [SerializeField]
  private LifetimeStats lifetimeStats;

  public CloudSaveData(
    Game saveGameSlotOne,
    Game saveGameSlotTwo,
    Game saveGameSlotThree,
    LifetimeStats lifetimeStats)
  {
    this.saveGameSlotOne = saveGameSlotOne;
    this.saveGameSlotTwo = saveGameSlotTwo;
    this.saveGameSlotThree = saveGameSlotThree;
    this.lifetimeStats = lifetimeStats;
  }

  public Game SaveGameSlotOne => this.saveGameSlotOne;

  public Game SaveGameSlotTwo => this.saveGameSlotTwo;

  public Game SaveGameSlotThree => this.saveGameSlotThree;

  public LifetimeStats LifetimeStats => this.lifetimeStats;

  public override string ToString()
  {
    return "[CloudSaveData: \nSaveGameSlotOne: " + this.saveGameSlotOne + ",\nSaveGameSlotTwo: " + this.saveGameSlotTwo + ",\nSaveGameSlotThree: " + this.saveGameSlotThree + ",\nLifetimeStats: " + this.lifetimeStats + "]";
  }

  /// <summary>
  /// JsonUtility writes the four [SerializeField] fields, each slot and the stats as a nested
  /// object.
  /// </summary>
  public string ToJson()
  {
    try
    {
      return JsonUtility.ToJson(this);
    }
    catch (Exception ex)
    {
      Debug.LogException(ex);
    }
    return null;
  }

  public byte[] ToJsonBytes()
  {
    try
    {
      // UTF-8 on every platform, as SaveService decodes it. If ToJson returned null, GetBytes
      // throws; the exception is logged and the method returns null.
      return Encoding.UTF8.GetBytes(this.ToJson());
    }
    catch (Exception ex)
    {
      Debug.LogException(ex);
    }
    return null;
  }
}
