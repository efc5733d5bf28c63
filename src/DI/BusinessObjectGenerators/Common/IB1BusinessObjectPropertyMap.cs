using System.Reflection;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// One attributed property of a business object and the target property it is written to.
    /// </summary>
    internal interface IB1BusinessObjectPropertyMap
    {
        PropertyInfo PropertyInfo { get; }
        B1BusinessObjectPropertyInformation B1BusinessObjectPropertyInformation { get; }
        string UdfUid { get; }
        B1ValueType ValueType { get; }
        int TypeAsInteger { get; }
        bool Validate { get; }
    }
}
