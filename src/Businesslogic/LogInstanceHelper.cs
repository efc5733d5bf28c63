/*
 * Shows a logged history instance of a user-defined object on its form.
 * GetNeededReplacementsForUdo reads from OUDO and UDO1 which tables have log tables and returns
 * "@"-prefixed source and target pairs. LoadLogInstanceDataAndDisableForm switches the form to
 * history, queries each target data source for the instance and key, reloads matrices, re-enables
 * selected items and reports whether any row came back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SAPbouiCOM;
using SBO.AddonLogic;
using SBO.DI.Metadata;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.FormItems;

namespace SBO.Businesslogic {
    public static class LogInstanceHelper {
        /// <summary>
        ///     Lets get the tables we need to switch in the DBDatasources after we have been to history
        ///     It is the format @TableName
        /// </summary>
        /// <param name="udoCode">Code for the UDO</param>
        /// <returns>Replacement table names prefixed with "@"</returns>
        public static List<LogInstanceTableReplace> GetNeededReplacementsForUdo(String udoCode) {
            var result = new List<LogInstanceTableReplace>();

            #region Create SQL

            var sql = new StringBuilder();
            // The header table is included only when OUDO's CanLog is 'Y', child tables come from
            // UDO1, and rows whose log name is null or empty are dropped.
            sql.Append(" SELECT TableName AS Source, LogTable AS Target FROM OUDO WHERE CanLog = N'Y' AND Code = @udoCode AND ISNULL(LogTable,'') <> ''");
            sql.Append(" UNION ALL");
            sql.Append(" SELECT TableName AS Source, LogName AS Target FROM UDO1 WHERE Code = @udoCode AND ISNULL(LogName,'') <> ''");
            #endregion

            var cmd = new DataLayerCommand(sql.ToString());
            cmd.AddParameter("@udoCode", udoCode);


            using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(cmd)) {
                foreach (var dataLayerReaderRow in reader.Rows) {
                    // For example, Source X and Target Y become "@X" and "@Y".
                    var source = "@" + dataLayerReaderRow.GetValueAsString("Source");
                    var target = "@" + dataLayerReaderRow.GetValueAsString("Target");

                    result.Add(new LogInstanceTableReplace(source, target));
                }
            }

            return result;
        }

        public static bool LoadLogInstanceDataAndDisableForm(B1Form eventForm, String udoCode, string key, int instance,
                                                             List<LogInstanceTableReplace> logInstanaceTableReplaces) {
            eventForm.SwitchToHistory();

            var conditions = new ConditionPairs();
            // Every log table is filtered on LogInst; instance 3 becomes "3" regardless of
            // culture.
            conditions.Add("LogInst", instance.ToString(CultureInfo.InvariantCulture));
            var type = UserDefinedObjects.GetUdoType(udoCode);
            // With no UDO type found, only LogInst filters; master data adds Code, documents add
            // DocEntry, and any other type throws before a data source is queried.
            if (type != null) {
                switch (type.Value) {
                    case SAPbobsCOM.BoUDOObjType.boud_MasterData:
                        conditions.Add("Code", key);
                        break;
                    case SAPbobsCOM.BoUDOObjType.boud_Document:
                        conditions.Add("DocEntry", key);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("udoType");
                }
            }
            var size = 0;

            // Only Target names are queried, all with the same conditions; size counts rows across
            // every log table.
            foreach (var item in logInstanaceTableReplaces) {
                var dbDb = eventForm.DBDatasources[item.Target];
                dbDb.Query(new B1Conditions(conditions, true));
                size += dbDb.Size;
            }

            for (var i = 0; i < eventForm.Items.Count; i++) {
                var item = eventForm.Items[i];
                var uid = item.UniqueID;
                var itemType = item.Type;

                // Matching items are enabled; all others keep their current state.
                if (uid.StartsWith("BOY_HE") || uid.StartsWith("BOY_99") || item.Type == BoFormItemTypes.it_LINKED_BUTTON) {
                    item.Enabled = true;
                }

                // Reloads each matrix so it shows the rows just queried.
                if (itemType == BoFormItemTypes.it_MATRIX) {
                    var matrix = new B1Matrix(item.InnerItem, item.InnerForm);
                    matrix.LoadFromDataSource();
                }
            }

            eventForm.EnableMenu("1281", false);
            eventForm.EnableMenu("1282", false);

            // For instance 3, this appends " - ", the translated text and " #3".
            eventForm.Title += " - " + AddonLogic.LRF.SboTranslation.HistoryInstance + " #" + instance;
            if (size == 0)
            {
                Notification.StatusbarError(AddonLogic.LRF.SboTranslation.UdoNoDataErrorMessage);
            }

            return size != 0;
        }
    }

    public class LogInstanceTableReplace {
        public LogInstanceTableReplace(string source, string target) {
            Source = source;
            Target = target;
        }

        public string Source { get; private set; }
        public string Target { get; private set; }
    }
}
