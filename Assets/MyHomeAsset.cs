/*
 * Base type for purchasable home assets, holding id, price, required fame level, rarity and sprite
 * name. These are exposed as properties so the SQLite mapper can store them, with Id as the
 * primary key. Slot is worked out from the runtime subclass and is kept out of the table by
 * [Ignore].
 */
using System;
using SQLite;

[System.Serializable]
public abstract class MyHomeAsset {
	[UnityEngine.SerializeField]
	private int id;
	[UnityEngine.SerializeField]
	private long price;
	[UnityEngine.SerializeField]
	private FameLevel fameLevelRequired;
	[UnityEngine.SerializeField]
	private Rarity rarity;
	[UnityEngine.SerializeField]
	private string spriteName;

	/// Uses id as primaryKey
	[PrimaryKey]
	public int Id {
		get { return id; }
		set { id = value; }
	}

	public long Price {
		get { return price; }
		set { price = value; }
	}

	public FameLevel FameLevelRequired {
		get { return fameLevelRequired; }
		set { fameLevelRequired = value; }
	}

	public Rarity Rarity {
		get { return rarity; }
		set { rarity = value; }
	}

	public string SpriteName {
		get { return spriteName; }
		set { spriteName = value; }
	}

	[Ignore]
	public MyHomeAssetSlot Slot {
		get {			
			// These are exact type comparisons, so a class derived from one of the four subclasses
			// matches none of them and reaches the throw.
			if (this.GetType() == new MyHomeBackground().GetType()) {
				return MyHomeAssetSlot.BACKGROUND;
			} else if (this.GetType() == new MyHomeHouse().GetType()) {
				return MyHomeAssetSlot.HOUSE;
			} else if (this.GetType() == new MyHomeGarden().GetType()) {
				return MyHomeAssetSlot.GARDEN;
			} else if (this.GetType() == new MyHomeVehicle().GetType()) {
				return MyHomeAssetSlot.VEHICLE;
			} 
			throw new System.NotSupportedException("Unknow MyHomeAssetSlot: " + this.GetType()?.ToString());
		}
	}

	// Methods

	public bool IsLocked(FameLevel currentFameLevel) {
		// The comparison is strict: an asset whose required level equals the current level is
		// unlocked.
		return currentFameLevel < fameLevelRequired;
	}
	
	public override string ToString() {
		return string.Format(
			"[" + this.GetType().Name + ": Id={0}, Price={1}, FameLevelRequired={2}, SpriteName={3}]",
			Id, Price, FameLevelRequired.ToString(), SpriteName
		);
	}
}
