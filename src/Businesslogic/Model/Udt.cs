/*
 * Mutable record describing a user-defined table: name, description, table number, table type from
 * the SAPbobsCOM enum, the object it is used in and its log table, each set from the constructor
 * argument of the same name.
 */
namespace SBO.Businesslogic.Model
{
    using SAPbobsCOM;

    public class Udt
    {
        public string TableName { get; set; }
        public string Descr { get; set; }
        public int TblNum { get; set; }
        public BoUTBTableType ObjectType { get; set; }
        public string UsedInObj { get; set; }
        public string LogTable { get; set; }

        public Udt(string tableName, string descr, int tblNum, BoUTBTableType objectType, string usedInObj, string logTable)
        {
            this.TableName = tableName;
            this.Descr = descr;
            this.TblNum = tblNum;
            this.ObjectType = objectType;
            this.UsedInObj = usedInObj;
            this.LogTable = logTable;
        }
    }
}
