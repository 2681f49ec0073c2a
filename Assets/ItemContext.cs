/*
 * Stores one item context row: its Id, rarity, price percentage and year span. It is keyed by Id
 * for SQLite and serializable by Unity. Item uses its Rarity and PriceModifier, and it treats Id 0
 * as no context.
 */
using SQLite;
using System;
using UnityEngine;

[Serializable]
public class ItemContext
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
            // The sentinel year is resolved to the current year only outside database generation,
            // so the sentinel is kept while the database is being generated. The resolved year is
            // written back into the field, and later reads return that stored year.
            if (yearMax == CSVLoader.MAX_YEAR_USE_CURRENT_YEAR && !DatabaseManager.Instance.GetIsGenerateDatabase())
            {
                yearMax = DateTime.Now.Year;
            }
            return yearMax; } set { yearMax = value; } }

    /// <summary>
    /// Marked Ignore so SQLite does not map this computed value to a column; it converts
    /// percentageModifier through Utils.PercentageToFloat.
    /// </summary>
    [Ignore]
    public float PriceModifier {get { return Utils.PercentageToFloat(percentageModifier); } }

	public override string ToString()
    {
        return string.Format("[ItemContext: Id={0}, PercentageModifier={1}, Rarity={2}, YearMin={3}, YearMax={4}]", id, percentageModifier, rarity, yearMin, yearMax);
    }
}
