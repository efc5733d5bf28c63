namespace SBO.Businesslogic
{
    /// <summary>
    /// Database code versus DI API enum name; note the reverse numbering compared with the business
    /// partner options.
    /// </summary>
    public enum PlanningMethodKeyOption
    {
        DatabaseValue = 1,   // eg. O
        DiApiValue = 2       // eg. bopmNone
    }
}
