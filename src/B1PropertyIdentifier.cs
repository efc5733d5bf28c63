using System;

namespace SBO
{
    /// <summary>
    /// Base of the property attributes that name the column a property maps onto.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public abstract class B1PropertyIdentifier : Attribute
    {
        protected B1PropertyIdentifier(B1PropertyIdentifierType identifierType, string uid)
        {
            IdentifierType = identifierType;
            Uid = uid;
        }

        public B1PropertyIdentifierType IdentifierType { get; private set; }

        public string Uid { get; protected set; }

        /// <summary>
        /// When the property holds this value, the writers leave the column untouched.
        /// </summary>
        public object DoNotSetIfThisValue { get; set; }

        public B1PropertyOptions Options { get; set; }
    }
}
