/// <summary>
/// Employee levels run from 1 to 3 and are compared with Employee.Level as ints, so the values
/// are explicit.
/// </summary>
public enum EmployeeLevel
{
    Level1 = 1,
    Level2 = 2,
    Level3 = 3
}
