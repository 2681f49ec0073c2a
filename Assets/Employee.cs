using System;
using UnityEngine;

/// <summary>
/// A hired (or offered) employee. Only the id, type, level and generality are saved; the weekly
/// cost, daily charges and skill boost follow from type and level.
/// </summary>
[Serializable]
public class Employee
{
    /// <summary>
    /// Weekly wage by level (1 to 3); passive employees cost less than active ones.
    /// </summary>
    private static readonly int[] ACTIVE_WEEKLY_COST_BY_LEVEL = { 300, 1200, 4800 };
    private static readonly int[] PASSIVE_WEEKLY_COST_BY_LEVEL = { 200, 800, 3200 };

    [SerializeField] private string id;
    [SerializeField] private EmployeeType type;
    [SerializeField] private int level;
    [SerializeField] private Generality generality;

    public Employee()
    {
        id = Guid.NewGuid().ToString("D");
    }

    /// <summary>
    /// Unique per employee, set once at construction; tasks refer to their employee by it.
    /// </summary>
    public string Id
    {
        get { return id; }
    }

    public EmployeeType Type
    {
        get { return type; }
        set { type = value; }
    }

    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    public Generality Generality
    {
        get { return generality; }
        set { generality = value; }
    }

    public int WeeklyCost
    {
        get { return (type.IsActive() ? ACTIVE_WEEKLY_COST_BY_LEVEL : PASSIVE_WEEKLY_COST_BY_LEVEL)[level - 1]; }
    }

    public int ChargesPerDay
    {
        get { return GetChargesPerDay(type, level); }
    }

    public int PlayerSkillBoostValue
    {
        get { return GetPlayerSkillBoostValue(type, level); }
    }

    /// <summary>
    /// Brainwashers and experts get one charge a day per level; the other types get none.
    /// </summary>
    public static int GetChargesPerDay(EmployeeType employeeType, int level)
    {
        return employeeType == EmployeeType.BRAINWASHER || employeeType == EmployeeType.EXPERT ? level : 0;
    }

    /// <summary>
    /// Types that boost a player skill add their level to it.
    /// </summary>
    public static int GetPlayerSkillBoostValue(EmployeeType employeeType, int level)
    {
        return EmployeeTypeMethods.GetPlayerSkillBoost(employeeType) != null ? level : 0;
    }

    /// <summary>
    /// The full name, followed by the job and level when withJob is true.
    /// </summary>
    public string GetDescription(bool withJob)
    {
        string description = generality.GetFullName();
        if (withJob) description += " (" + EmployeeTypeMethods.GetNameAndLevel(type, level) + ")";
        return description;
    }

    public override string ToString()
    {
        return string.Format("[Employee: Id={0}, Type={1}, Level={2}, Generality={3}]", id, type.ToString(), level, generality);
    }
}
