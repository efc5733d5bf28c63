using System;

namespace SBO
{
    /// <summary>
    /// Base of the class attributes that name the table, object or data table a class maps onto.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public abstract class B1ClassIdentifier : Attribute
    {
        protected B1ClassIdentifier(B1ClassIdentifierType identifierType, string uid)
        {
            IdentifierType = identifierType;
            Uid = uid;
        }

        public B1ClassIdentifierType IdentifierType { get; private set; }

        public string Uid { get; protected set; }
    }
}
