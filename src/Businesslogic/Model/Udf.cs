/*
 * Mutable record describing a user-defined field: its table, field number, alias, description,
 * type and edit type, sizes, default, flags and linked table and field. The constructor copies
 * each argument into the property of the same name in declaration order, and every property stays
 * publicly settable afterwards.
 */
namespace SBO.Businesslogic.Model
{
    using System;

    public class Udf
    {
        public string TableId { get; set; }
        public int FieldId { get; set; }
        public string AliasId { get; set; }
        public string Descr { get; set; }
        public string TypeId { get; set; }
        public string EditType { get; set; }
        public int SizeId { get; set; }
        public int EditSize { get; set; }
        public string Dflt { get; set; }
        public bool NotNull { get; set; }
        public bool IndexId { get; set; }
        public string RTable { get; set; }
        public int RField { get; set; }
        public string Action { get; set; }
        public bool Sys { get; set; }
        /// <summary>
        /// Non-nullable DateTime, so an absent default date has to be mapped to some DateTime value
        /// by whoever builds the object.
        /// </summary>
        public DateTime DfltDate { get; set; }

        public Udf(string tableId, int fieldId, string aliasId, string descr, string typeId, string editType, int sizeId, int editSize, string dflt, bool notNull, bool indexId, string rTable, int rField, string action, bool sys, DateTime dfltDate)
        {
            this.TableId = tableId;
            this.FieldId = fieldId;
            this.AliasId = aliasId;
            this.Descr = descr;
            this.TypeId = typeId;
            this.EditType = editType;
            this.SizeId = sizeId;
            this.EditSize = editSize;
            this.Dflt = dflt;
            this.NotNull = notNull;
            this.IndexId = indexId;
            this.RTable = rTable;
            this.RField = rField;
            this.Action = action;
            this.Sys = sys;
            this.DfltDate = dfltDate;
        }
    }
}
