[System.Serializable]
public enum EmployeeType
{
    /// <summary>
    /// Saved by number in the shop's employees, and Shop.EmployeesOrderedList sorts by this number,
    /// so the order is the display order; append new types at the end. The names that match
    /// Condition members are parsed from them. EXPERT, RESTORER, BRAINWASHER and FORGER are active,
    /// the rest passive (see EmployeeTypeMethods.IsActive).
    /// </summary>
    ANALYST,
    CLERK,
    LUCKY_GUY,
    PROFILER,
    ADVERTISER,
    BOUNCER,
    EXPERT,
    RESTORER,
    BRAINWASHER,
    FORGER,
    TREASURE_HUNTER
}
