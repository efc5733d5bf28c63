/*
 * Represents one child table of a UDO record as a thin wrapper over the DI API data collection,
 * giving access to it as lines.
 */
using SAPbobsCOM;

namespace SBO.DI
{
    public class B1UserObjectChild
    {
        private readonly GeneralDataCollection _innerCollection;

        public B1UserObjectChild(GeneralDataCollection innerCollection)
        {
            _innerCollection = innerCollection;
        }

        /// <summary>
        /// A new line-collection wrapper is built on every access over the same underlying
        /// collection.
        /// </summary>
        public B1UserObjectLineCollection Lines
        {
            get { return new B1UserObjectLineCollection(_innerCollection); }
        }
    }
}
