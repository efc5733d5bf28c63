/*
 * Selects an extra filter for employee lists, or none.
 */
namespace SBO.Businesslogic
{
    public enum AdvancedEmployeeFilterOptions
    {
        None = 0,
        EmployeesWithoutUserId = 1
    }
}
