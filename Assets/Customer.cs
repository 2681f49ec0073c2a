/*
 * Holds one shop visitor's data: a generated identity, a customer type, the greed and competence
 * values, the impatient and collector flags, the skills shown to the player, the item it carries
 * with an estimated price, an optional story encounter, and the part IDs and skin color for its
 * looks. The properties store and return the serialized fields as given, with no checks.
 * GetSkillValue turns a CustomerSkill into a number, with the two flags giving 1 or 0. The naming
 * methods choose between the encounter character's name, the generated full name and the type
 * name.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Serializable so Unity can save the customer with its traits, item, encounter and the part IDs
/// that build its looks.
/// </summary>
[Serializable]
public class Customer {
    [SerializeField]
    private Generality generality;

    [SerializeField]
    private CustomerType type;

    [SerializeField]
    private int greed;

    [SerializeField]
    private int competence;

    [SerializeField]
    private bool impatient;

    [SerializeField]
    private bool collector;

    /// <summary>
    /// Starts as an empty list, so a new customer shows no skills. The setter keeps the list
    /// reference it is given, so a caller that later edits that list also changes this customer's
    /// skills.
    /// </summary>
    [SerializeField]
    private List<CustomerSkill> visibleSkillList = new List<CustomerSkill>();

    /// <summary>
    /// May be null or hold an item with an empty Id; HasInventoryItem treats both cases as no item.
    /// </summary>
    [SerializeField]
    private InventoryItem inventoryItem;

    [SerializeField]
    private long estimatedPrice;

    /// <summary>
    /// Only the naming methods below read this, and only when type is ENCOUNTER, so other customers
    /// can leave it unset.
    /// </summary>
    [SerializeField]
    private Encounter encounter;

    /// <summary>
    /// These part IDs and skinColor stay at their default values (0 and the first SkinColor) until
    /// something assigns them.
    /// </summary>
    [SerializeField]
    private int bodyId;

    [SerializeField]
    private int dressId;

    [SerializeField]
    private int faceId;

    [SerializeField]
    private int hairId;

    [SerializeField]
    private SkinColor skinColor;

    /// <summary>
    /// An item with an empty Id counts as no item.
    /// </summary>
    public bool HasInventoryItem
    {
        get { return inventoryItem != null && !string.IsNullOrEmpty(inventoryItem.Id); }
    }

    public Generality Generality {
        get {
            return generality;
        }

        set {
            this.generality = value;
        }
    }

    public CustomerType Type {
        get {
            return type;
        }

        set {
            this.type = value;
        }
    }

    public int Greed {
        get {
            return greed;
        }

        set {
            this.greed = value;
        }
    }

    public int Competence {
        get {
            return competence;
        }

        set {
            this.competence = value;
        }
    }

    public bool Impatient {
        get {
            return impatient;
        }

        set {
            this.impatient = value;
        }
    }

    public bool Collector {
        get {
            return collector;
        }

        set {
            this.collector = value;
        }
    }

    public List<CustomerSkill> VisibleSkillList {
        get {
            return visibleSkillList;
        }

        set {
            this.visibleSkillList = value;
        }
    }

    public InventoryItem InventoryItem {
        get {
            return inventoryItem;
        }

        set {
            this.inventoryItem = value;
        }
    }

    public long EstimatedPrice {
        get {
            return estimatedPrice;
        }

        set {
            this.estimatedPrice = value;
        }
    }

    public Encounter Encounter {
        get {
            return encounter;
        }

        set {
            this.encounter = value;
        }
    }

    public int BodyId {
        get {
            return bodyId;
        }

        set {
            bodyId = value;
        }
    }

    public int DressId {
        get {
            return dressId;
        }

        set {
            dressId = value;
        }
    }

    public int FaceId {
        get {
            return faceId;
        }

        set {
            faceId = value;
        }
    }

    public int HairId {
        get {
            return hairId;
        }

        set {
            hairId = value;
        }
    }

    public SkinColor SkinColor {
        get {
            return skinColor;
        }

        set {
            skinColor = value;
        }
    }

    /* Get the integer value associated to the CustomerSkill 
     * COMPETENCE by its value
     * IMPATIENT by 1/0 if it is true/false
     * COLLECTOR by 1/0 if it is true/false
     */
    public int GetSkillValue(CustomerSkill customerSkill)
    {
        // Greed and competence come back as stored, and the flags become numbers: a collector
        // customer gives 1 for COLLECTOR, a non-collector gives 0.
        switch (customerSkill) {
            case CustomerSkill.GREED:
                return greed;
            case CustomerSkill.COMPETENCE:
                return competence;
            case CustomerSkill.IMPATIENT:
                return impatient? 1 : 0;
            case CustomerSkill.COLLECTOR:
                return collector? 1 : 0;
        }
        // Reached only by a CustomerSkill value with no case above, for example one added to the
        // enum later; it logs an error and returns -1 instead of throwing.
        Debug.LogError("Unknown value for unknown CustomerSkill " + customerSkill.ToString());
        return -1;
    }

    public string GetNameForBaloonLabel()
    {
        // Encounter customers show the story character's name; this requires encounter to be set
        // whenever type is ENCOUNTER.
        if (type == CustomerType.ENCOUNTER)
            return encounter.Character.GetName();
        return type.GetName();
    }

    public string GetScanTitle()
    {
        if (type == CustomerType.ENCOUNTER)
            return encounter.Character.GetName();
        // Other customers show their generated full name in the scan title, with the type as
        // subtitle.
        return generality.GetFullName();
    }

    public string GetScanSubtitle() {
        return type.GetName();
    }

    public override string ToString()
    {
        // Calls generality.ToString() directly, so generality must be set or this throws. A
        // missing item prints as an empty string. The encounter, the part IDs and the skin color
        // are left out of the text.
        return string.Format("[NPC: Generality={0}, Type={1}, Greed={2}, Competence={3}, Impatient={4}, Collector={5}, VisibleSkillList={6}, InventoryItem={7}, EstimatedPrice={8}]",
            generality.ToString(), type.ToString(), greed, competence, impatient, collector, Utils.ListToString(visibleSkillList), inventoryItem != null? inventoryItem.ToString() : "", estimatedPrice);
    }

    public string ToStringBasicInfo()
    {
        // Prints only the identity, type and trait fields, without the skill list, item and price.
        return string.Format("[NPC: Generality={0}, Type={1}, Greed={2}, Competence={3}, Impatient={4}, Collector={5}]",
            generality.ToString(), type.ToString(), greed, competence, impatient, collector);
    }
}
