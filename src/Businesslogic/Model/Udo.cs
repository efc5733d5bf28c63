/*
 * Mutable record describing a user-defined object: code, name, main and log table, table type from
 * the SAPbobsCOM enum, and a set of capability flags such as CanDelete, CanClose, CanFind and
 * CanArchive. Each constructor parameter is copied into the property of the same name.
 */
namespace SBO.Businesslogic.Model
{
    using SAPbobsCOM;

    public class Udo
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string TableName { get; set; }
        public string LogTable { get; set; }
        /// <summary>
        /// Uses the SAPbobsCOM BoUTBTableType enum, so this model depends on that interop assembly.
        /// </summary>
        public BoUTBTableType Type { get; set; }
        public bool MngSeries { get; set; }
        public bool CanDelete { get; set; }
        public bool CanClose { get; set; }
        public bool CanCancel { get; set; }
        public string ExtName { get; set; }
        public bool CanFind { get; set; }
        public bool CanYrTrnsf { get; set; }
        public bool CanDefForm { get; set; }
        public bool CanLog { get; set; }
        public bool OvrWrtDll { get; set; }
        public bool UidFormat { get; set; }
        public bool CanArchive { get; set; }

        /// <summary>
        /// Seventeen positional parameters, many of them bool in a row; a swapped argument compiles
        /// without error, so keep the order in step with the properties.
        /// </summary>
        public Udo(string code, string name, string tableName, string logTable, BoUTBTableType type, bool mngSeries, bool canDelete, bool canClose, bool canCancel, string extName, bool canFind, bool canYrTrnsf, bool canDefForm, bool canLog, bool ovrWrtDll, bool uidFormat, bool canArchive)
        {
            this.Code = code;
            this.Name = name;
            this.TableName = tableName;
            this.LogTable = logTable;
            this.Type = type;
            this.MngSeries = mngSeries;
            this.CanDelete = canDelete;
            this.CanClose = canClose;
            this.CanCancel = canCancel;
            this.ExtName = extName;
            this.CanFind = canFind;
            this.CanYrTrnsf = canYrTrnsf;
            this.CanDefForm = canDefForm;
            this.CanLog = canLog;
            this.OvrWrtDll = ovrWrtDll;
            this.UidFormat = uidFormat;
            this.CanArchive = canArchive;
        }
    }
}
