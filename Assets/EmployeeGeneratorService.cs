/*
 * Creates employees with a random male generality, a type from the active or passive type list,
 * and a level. Two public entry points feed one private builder: one derives the level from fame
 * through weighted odds, the other takes a fixed level. GenerateNewRandomHirableEmployee picks a
 * type the shop can hire and then builds through the fixed-level path.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public static class EmployeeGeneratorService
{
    private const int MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_FIRST_LEVEL_EMPLOYEES = 3;
    private const int MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_SECOND_LEVEL_EMPLOYEES = 6;
    private const int MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_THIRD_LEVEL_EMPLOYEES = 9;

    /// <summary>
    /// These are relative weights, not percentages: within a fame band the three levels are drawn
    /// 7:2:1, with the high weight on the favoured level.
    /// </summary>
    private const float HIGH_PROBABILITY_VALUE = 7;
    private const float MID_PROBABILITY_VALUE = 2;
    private const float LOW_PROBABILITY_VALUE = 1;

    public static Employee GenerateNewEmployee(bool active, FameLevel fameLevel, EmployeeType? forceEmployeeType = null)
    {
        // The extra 0 argument routes this call to the private four-parameter overload, where fame
        // decides the level.
        return GenerateNewEmployee(active, fameLevel, 0, forceEmployeeType);
    }

    public static Employee GenerateNewEmployeeOfLevel(bool active, int level, EmployeeType? forceEmployeeType = null)
    {
        return GenerateNewEmployee(active, null, level, forceEmployeeType);
    }

    /// <summary>
    /// Coin-tosses between active and passive, switches to the other group when the chosen one has
    /// no hirable type, and returns null when neither has one. A shop with no free slot only logs;
    /// the employee is still built.
    /// </summary>
    public static Employee GenerateNewRandomHirableEmployee(Shop shop, int level)
    {
        if (shop.NumberOfFreeEmployeeSlots <= 0) Debug.LogError($"Adding a random employee without a free employee slot!");

        bool active = Utils.CoinToss();
        List<EmployeeType> activeHirableEmployeeTypesList = new List<EmployeeType>();
        foreach (EmployeeType employeeType in EmployeeTypeMethods.GetEmployeeTypeList(true))
        {
            if (shop.EmployeeTypeCanBeHired(employeeType))  activeHirableEmployeeTypesList.Add(employeeType);
        }

        List<EmployeeType> passiveHirableEmployeeTypesList = new List<EmployeeType>();
        foreach (EmployeeType employeeType in EmployeeTypeMethods.GetEmployeeTypeList(false))
        {
            if (shop.EmployeeTypeCanBeHired(employeeType)) passiveHirableEmployeeTypesList.Add(employeeType);
        }

        //Flip the coinToss result if the chosen group has no hirable types
        if (activeHirableEmployeeTypesList.Count() == 0 && passiveHirableEmployeeTypesList.Count() == 0)
        {
            Debug.LogError($"Non ci sono posizioni employee disponibili per l'evento");
            return null;
        }
        else if (active && activeHirableEmployeeTypesList.Count() == 0) active = false;
        else if (!active && passiveHirableEmployeeTypesList.Count() == 0) active = true;

        EmployeeType employeeTypeToHire;
        if (active)
        {
            employeeTypeToHire = activeHirableEmployeeTypesList.ElementAt(Utils.GetRandomIndexForList(activeHirableEmployeeTypesList.Count()));
        }
        else
        {
            employeeTypeToHire = passiveHirableEmployeeTypesList.ElementAt(Utils.GetRandomIndexForList(passiveHirableEmployeeTypesList.Count()));
        }

        return GenerateNewEmployeeOfLevel(active, level, employeeTypeToHire);
    }

    private static Employee GenerateNewEmployee(bool active, FameLevel? fameLevel = null, int level = default, EmployeeType? forceEmployeeType = null)
    {
        Employee employee = new Employee();

        employee.Generality = DatabaseManager.Instance.DataService.GetRandomGenerality(Gender.M);

        if (forceEmployeeType == null) employee.Type = GetRandomEmployeeType(active);
        else employee.Type = (EmployeeType)forceEmployeeType;

        // Fame takes precedence over level. Without fame, level 0 counts as missing, so it logs
        // and leaves Level unset; level 0 cannot be requested explicitly.
        if (fameLevel != null) employee.Level = GenerateEmployeeLevel((FameLevel)fameLevel);
        else if (level != default) employee.Level = level;
        else Debug.LogError($"GenerateNewEmployee: Both FameLevel and Level are null, can't generate level");

        return employee;
    }

    private static int GenerateEmployeeLevel(FameLevel fameLevel)
    {
        float[] probabilityArray;
        // Fame 1–3 favours level 1, 4–6 level 2, and 7–9 level 3; fame above 9 throws. The chosen
        // index 0–2 plus one gives levels 1 to 3.
        if ((int)fameLevel <= MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_FIRST_LEVEL_EMPLOYEES)
        {
            probabilityArray = new float[] { HIGH_PROBABILITY_VALUE, MID_PROBABILITY_VALUE, LOW_PROBABILITY_VALUE };
        }
        else if ((int)fameLevel <= MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_SECOND_LEVEL_EMPLOYEES)
        {
            probabilityArray = new float[] { LOW_PROBABILITY_VALUE, HIGH_PROBABILITY_VALUE, MID_PROBABILITY_VALUE };
        }
        else if ((int)fameLevel <= MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_THIRD_LEVEL_EMPLOYEES)
        {
            probabilityArray = new float[] { LOW_PROBABILITY_VALUE, MID_PROBABILITY_VALUE, HIGH_PROBABILITY_VALUE };
        }
        else
        {
            throw new UnityException($"FameLevel {(int)fameLevel} not handled in GenerateEmployeeLevel!");
        }

        return RandomFromDistribution.RandomChoiceFollowingDistribution(probabilityArray.ToList()) + 1;
    }

    /// <summary>
    /// A uniform pick within the chosen list, without regard to what the shop can hire.
    /// </summary>
    private static EmployeeType GetRandomEmployeeType(bool active)
    {
        if (active)
        {
            List <EmployeeType> activeEmployeeTypeList = EmployeeTypeMethods.GetEmployeeTypeList(true);

            return activeEmployeeTypeList.ElementAt(Utils.GetRandomIndexForList(activeEmployeeTypeList.Count));
        }
        else
        {
            List<EmployeeType> passiveEmployeeTypeList = EmployeeTypeMethods.GetEmployeeTypeList(false);
            return passiveEmployeeTypeList.ElementAt(Utils.GetRandomIndexForList(passiveEmployeeTypeList.Count));
        }
    }
}
