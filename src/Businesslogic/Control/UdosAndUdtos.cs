/*
 * Reads the company's registered user-defined objects from OUDO and user-defined tables from OUTB
 * through the best available data layer, and keeps each list in a static cache. Both controllers
 * follow the same rule: GetAll(true) loads the list only on first use and then returns the cached
 * copy, while GetAll(false) always reloads and replaces the cache.
 */
using System.Collections.Generic;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.UI;
using NLog;
using SBO.Businesslogic.Model;

namespace SBO.Businesslogic.Control
{
    public static class UdoController
    {
        /// <summary>
        /// Every caller receives this same list instance, so changing the returned list changes the
        /// cache for all callers.
        /// </summary>
        private static List<Udo> _cached;

        public static List<Udo> GetAll(bool getCached)
        {
            if (_cached == null || getCached == false)
            {
                _cached = GetFromDatabase();
            }

            return _cached;
        }

        private static List<Udo> GetFromDatabase()
        {
            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            var returnValue = new List<Udo>();

            var query = "SELECT Code, Name, TableName, LogTable, TYPE, MngSeries, CanDelete, CanClose, CanCancel, ExtName, CanFind, CanYrTrnsf, CanDefForm, CanLog, OvrWrtDll, UIDFormat, CanArchive FROM OUDO";

            using (var rs = dataLayer.GetRecords(query))
            {

                foreach (var dlRow in rs.Rows)
                {
                    // The TYPE column is cast straight to BoUTBTableType, so its stored numbers
                    // must match that enum's values.
                    returnValue.Add(new Udo(dlRow.GetValueAsString("Code"), dlRow.GetValueAsString("Name"), dlRow.GetValueAsString("TableName"), dlRow.GetValueAsString("LogTable"), (BoUTBTableType)dlRow.GetValueAsInteger("TYPE"), dlRow.GetValueAsBoolean("MngSeries"),
                        dlRow.GetValueAsBoolean("CanDelete"), dlRow.GetValueAsBoolean("CanClose"), dlRow.GetValueAsBoolean("CanCancel"), dlRow.GetValueAsString("ExtName"), dlRow.GetValueAsBoolean("CanFind"), dlRow.GetValueAsBoolean("CanYrTrnsf"), dlRow.GetValueAsBoolean("CanDefForm"),
                        dlRow.GetValueAsBoolean("CanLog"), dlRow.GetValueAsBoolean("OvrWrtDll"), dlRow.GetValueAsBoolean("UIDFormat"), dlRow.GetValueAsBoolean("CanArchive")));
                }

            }
            return returnValue;
        }
    }
    public static class UdtController
    {
        private static List<Udt> _cached;

        public static List<Udt> GetAll(bool getCached)
        {
            if (_cached == null || getCached == false)
            {
                _cached = GetFromDatabase();
            }

            return _cached;
        }

        private static List<Udt> GetFromDatabase()
        {
            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            var returnValue = new List<Udt>();

            var query = "SELECT TableName, Descr, TblNum, ObjectType, UsedInObj, LogTable FROM OUTB";

            using (var rs = dataLayer.GetRecords(query))
            {

                foreach (var dlRow in rs.Rows)
                {
                    // ObjectType is cast straight to BoUTBTableType in the same way as the UDO
                    // type column.
                    returnValue.Add(new Udt(dlRow.GetValueAsString("TableName"), dlRow.GetValueAsString("Descr"), dlRow.GetValueAsInteger("TblNum"), (BoUTBTableType)dlRow.GetValueAsInteger("ObjectType"), dlRow.GetValueAsString("UsedInObj"), dlRow.GetValueAsString("LogTable")));
                }

            }
            return returnValue;
        }
    }
}
