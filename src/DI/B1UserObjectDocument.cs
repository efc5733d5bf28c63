using System;
using System.Data.Common;
using System.Runtime.InteropServices;
using SAPbobsCOM;

namespace SBO.DI
{
    /// <summary>
    /// Wraps a user-defined object of document type, where DocEntry is the integer primary key.
    /// </summary>
    public class B1UserObjectDocument : B1UserObject
    {
        public B1UserObjectDocument(string uid)
            : base(uid)
        {

        }

        /// <summary>
        ///     Retrieves a document by key.
        /// </summary>
        /// <param name="docEntry">DocEntry (primary key) of the document.</param>
        new public void GetByKey(int docEntry)
        {
            GetByKey("DocEntry", docEntry.ToString());
        }

        /// <summary>
        ///     Adds a document to SAP Business One.
        /// </summary>
        /// <returns>DocEntry (primary key) of the created document.</returns>
        new public int Add()
        {
            // The base Add result is expected to be an IGeneralDataParams that carries DocEntry.
            // Any other result type makes the cast throw InvalidCastException.
            return Convert.ToInt32(((IGeneralDataParams)base.Add()).GetProperty("DocEntry"));
        }

        /// <summary>
        ///     Indicates whether a document exists.
        /// </summary>
        /// <param name="docEntry">Indicates whether a document exists.</param>
        /// <returns>Boolean value indicating result.</returns>
        public bool ExistRecord(int docEntry)
        {
            // A missing record shows up only as a COMException from GetByKey, so any COM failure,
            // such as a connection error, also counts as not found. On success the document is
            // also loaded into this object.
            try
            {
                GetByKey(docEntry);
                return true;
            }
            catch (COMException)
            {
                return false;
            }
        }
    }
}
