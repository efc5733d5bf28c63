namespace SBO.UI
{
  /// <summary>
  /// Extensions for working with ValidValues
  /// </summary>
  public static class ValidValuesExtensions
  {
    /// <summary>
    /// Remove all entries from the list
    /// </summary>
    /// <param name="validValues"></param>
    public static void Clear(this SAPbouiCOM.ValidValues validValues)
    {
      // The count is read once before the loop, since it falls by one after each remove.
      var numberOfValues = validValues.Count;

      // Somehow the indicies gets recalculated after each remove so you just need to run the index at 0 over and over again
      for (int i = 0; i < numberOfValues; i++)
        validValues.Remove(0);
    }
  }
}
