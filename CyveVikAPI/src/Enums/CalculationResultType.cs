/*
 * Labels a result as coming from the modified or the initial solution.
 */
namespace CyveVikAPI.Enums
{
    public enum CalculationResultType
    {
        ModifiedSolution,
        InitialSolution
    }
}
