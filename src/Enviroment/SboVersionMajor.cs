namespace SBO.Enviroment
{
    /// <summary>
    /// The release of the client, as SboVersion.Major reads it from the version number; Unknown
    /// for a number it does not list.
    /// </summary>
    public enum SboVersionMajor
    {
        Unknown,
        Sbo2004A,
        Sbo2004B,
        Sbo2004C,
        Sbo2005ASp0,
        Sbo2005ASp1,
        Sbo2005B,
        Sbo2007A,
        Sbo2007ASp1,
        Sbo2007B,
        Sbo88,
        Sbo881,
        Sbo882,
        Sbo882Hana,
        Sbo90,
        Sbo90Hana,
        Sbo90Unified,
        Sbo91Unified,
        Sbo92Unified,
        Sbo93,
        Sbo10
    }
}
