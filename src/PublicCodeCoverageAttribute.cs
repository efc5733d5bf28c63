using System;

namespace SBO
{
    /// <summary>
    /// Marks a class whose public members count towards code coverage; a marker only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PublicCodeCoverageAttribute : Attribute
    {
    }
}
