/*
 * Stores one item personality row: Id, rarity, price percentage and year span, keyed by Id for
 * SQLite and serializable by Unity. Item reads Rarity and PriceModifier, and it treats Id 0 as no
 * personality.
 */
using SQLite;
using System;
using UnityEngine;

[Serializable]
public class ItemPersonality
{
	[SerializeField]
    private int id;
	[PrimaryKey]
    public int Id { get { return id; } set { id = value; } }

	[SerializeField]
	private int percentageModifier;
	public int PercentageModifier { get { return percentageModifier; } set { percentageModifier = value; } }

	[SerializeField]
    private Rarity rarity;
	public Rarity Rarity { get { return rarity; } set { rarity = value; } }

	[SerializeField]
    private int yearMin;
	public int YearMin { get { return yearMin; } set { yearMin = value; } }

	[SerializeField]
    private int yearMax;
    public int YearMax { get {
			// The current-year sentinel is replaced by the real year only outside database
			// generation, and the replacement is stored in the field.
			if (yearMax == CSVLoader.MAX_YEAR_USE_CURRENT_YEAR && !DatabaseManager.Instance.GetIsGenerateDatabase())
			{
				yearMax = DateTime.Now.Year;
			}
			return yearMax; } set { yearMax = value; } }

	/// <summary>
	/// Excluded from SQLite mapping; the price factor is derived from percentageModifier on each
	/// read.
	/// </summary>
	[Ignore]
	public float PriceModifier { get { return Utils.PercentageToFloat(percentageModifier); } }

	public override string ToString()
	{
		return string.Format("[ItemPersonality: Id={0}, PercentageModifier={1}, Rarity={2}, YearMin={3}, YearMax={4}]", id, percentageModifier, rarity, yearMin, yearMax);
	}
}
