/*
 * Data record for an avatar's charisma, competence, insight, luck and reputation, plus its id and
 * viewing order. The values are held in Unity-serialized fields and mapped to a SQLite table
 * through the public properties.
 */
using System;
using SQLite;
using UnityEngine;

[Serializable]
public class Avatar
{
  [SerializeField]
  private int id;
  [SerializeField]
  private int charisma;
  [SerializeField]
  private int competence;
  [SerializeField]
  private int insight;
  [SerializeField]
  private int luck;
  [SerializeField]
  private int reputation;
  [SerializeField]
  private int viewingOrder;

  /// <summary>
  /// [PrimaryKey] makes Id the table key, so each avatar row needs a distinct Id.
  /// </summary>
  [PrimaryKey]
  public int Id
  {
    get => this.id;
    set => this.id = value;
  }

  public int Charisma
  {
    get => this.charisma;
    set => this.charisma = value;
  }

  public int Competence
  {
    get => this.competence;
    set => this.competence = value;
  }

  public int Insight
  {
    get => this.insight;
    set => this.insight = value;
  }

  public int Luck
  {
    get => this.luck;
    set => this.luck = value;
  }

  public int Reputation
  {
    get => this.reputation;
    set => this.reputation = value;
  }

  public int ViewingOrder
  {
    get => this.viewingOrder;
    set => this.viewingOrder = value;
  }

  public override string ToString()
  {
    return string.Format("[Avatar: Id={0}, Charisma={1}, Competence={2}, Insight={3}, Luck={4}, Reputation={5}, ViewingOrder={6}]", this.id, this.charisma, this.competence, this.insight, this.luck, this.reputation, this.viewingOrder);
  }
}
