using System;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Derives active/inactive for business partners and items from the validity and frozen flags
    /// and their date ranges, either for today or for a given date.
    /// </summary>
    public static class MasterDataLogic
    {
        /// <summary>
        /// Checks if a Business Partner is Active, based on the validity and frozen attributes, and considering
        /// the current date
        /// </summary>
        /// <param name="validChecked">OCRD.validFor</param>
        /// <param name="validFrom">OCRD.validFrom</param>
        /// <param name="validTo">OCRD.ValidTo</param>
        /// <param name="frozenChecked">OCRD.FrozenFor</param>
        /// <param name="frozenFrom">OCRD.FrozenFrom</param>
        /// <param name="frozenTo">OCRD.FrozenTo</param>
        /// <returns>True is the Business Partner is Active</returns>
        public static bool IsBusinessPartnerActive(
            bool validChecked,
            DateTime validFrom,
            DateTime validTo,
            bool frozenChecked,
            DateTime frozenFrom,
            DateTime frozenTo)
        {
            // Uses DateTime.Today, so the time of day is midnight. Dates read from the database
            // with a time part compare against midnight.
            return IsBusinessPartnerActive(
                validChecked,
                validFrom,
                validTo,
                frozenChecked,
                frozenFrom,
                frozenTo,
                DateTime.Today);
        }

        /// <summary>
        /// Checks if a Business Partner is Active, based on the validity and frozen attributes, and considering
        /// a specific date
        /// </summary>
        /// <param name="validChecked">OCRD.validFor</param>
        /// <param name="validFrom">OCRD.validFrom</param>
        /// <param name="validTo">OCRD.ValidTo</param>
        /// <param name="frozenChecked">OCRD.FrozenFor</param>
        /// <param name="frozenFrom">OCRD.FrozenFrom</param>
        /// <param name="frozenTo">OCRD.FrozenTo</param>
        /// <param name="dateToCheck">The date to check if the Business Partner is valid and/or frozen</param>
        /// <returns>True is the Business Partner is Active</returns>
        public static bool IsBusinessPartnerActive(
            bool validChecked,
            DateTime validFrom,
            DateTime validTo,
            bool frozenChecked,
            DateTime frozenFrom,
            DateTime frozenTo,
            DateTime dateToCheck)
        {
            return IsActive(validChecked, validFrom, validTo, frozenChecked, frozenFrom, frozenTo, dateToCheck);

        }


        /// <summary>
        /// Checks if an Item is Active, based on the validity and frozen attributes, and considering the current date
        /// </summary>
        /// <param name="validChecked">OITM.validFor</param>
        /// <param name="validFrom">OITM.validFrom</param>
        /// <param name="validTo">OITM.ValidTo</param>
        /// <param name="frozenChecked">OITM.FrozenFor</param>
        /// <param name="frozenFrom">OITM.FrozenFrom</param>
        /// <param name="frozenTo">OITM.FrozenTo</param>
        /// <returns>True is the Item is Active</returns>
        public static bool IsItemActive(
            bool validChecked,
            DateTime validFrom,
            DateTime validTo,
            bool frozenChecked,
            DateTime frozenFrom,
            DateTime frozenTo)
        {
            return IsItemActive(
                validChecked,
                validFrom,
                validTo,
                frozenChecked,
                frozenFrom,
                frozenTo,
                DateTime.Today);
        }

        /// <summary>
        /// Checks if an Item is Active, based on the validity and frozen attributes, and considering
        /// a specific date
        /// </summary>
        /// <param name="validChecked">OITM.validFor</param>
        /// <param name="validFrom">OITM.validFrom</param>
        /// <param name="validTo">OITM.ValidTo</param>
        /// <param name="frozenChecked">OITM.FrozenFor</param>
        /// <param name="frozenFrom">OITM.FrozenFrom</param>
        /// <param name="frozenTo">OITM.FrozenTo</param>
        /// <param name="dateToCheck">The date to check if the Item is valid and/or frozen</param>
        /// <returns>True is the Item is Active</returns>
        public static bool IsItemActive(
            bool validChecked,
            DateTime validFrom,
            DateTime validTo,
            bool frozenChecked,
            DateTime frozenFrom,
            DateTime frozenTo,
            DateTime dateToCheck)
        {
            return IsActive(validChecked, validFrom, validTo, frozenChecked, frozenFrom, frozenTo, dateToCheck);
        }

        /// <summary>
        /// A frozen setting always wins over validity. Frozen ranges include both end dates. An
        /// empty from or to date leaves that side of a range open.
        /// </summary>
        private static bool IsActive(
            bool validChecked,
            DateTime validFrom,
            DateTime validTo,
            bool frozenChecked,
            DateTime frozenFrom,
            DateTime frozenTo,
            DateTime dateToCheck)
        {
            // B1 stores empty dates as a date in 1899; these are treated as DateTime.MinValue
            validFrom = CheckValidDateTimeMinValue(validFrom);
            validTo = CheckValidDateTimeMinValue(validTo);
            frozenFrom = CheckValidDateTimeMinValue(frozenFrom);
            frozenTo = CheckValidDateTimeMinValue(frozenTo);
            var frozenFlag = false;

            if (frozenChecked)
            {
                // frozenFor is ticked but has no dates, so the record is frozen on every date.
                if (frozenFrom == DateTime.MinValue && frozenTo == DateTime.MinValue)
                {
                    frozenFlag = true;
                }
                else if (frozenFrom == DateTime.MinValue)
                {
                    if (frozenTo >= dateToCheck)
                    {
                        frozenFlag = true;
                    }
                }
                else if (frozenTo == DateTime.MinValue)
                {
                    if (frozenFrom <= dateToCheck)
                    {
                        frozenFlag = true;
                    }
                }
                else if (frozenFrom <= dateToCheck && frozenTo >= dateToCheck)
                {
                    frozenFlag = true;
                }
            }

            var validFlag = true;

            if (validChecked)
            {
                // validFor is ticked but has no dates, so the record stays valid.
                if (validFrom == DateTime.MinValue && validTo == DateTime.MinValue)
                {
                }
                else if (validFrom == DateTime.MinValue)
                {
                    // With only validTo set, the record is inactive after the validTo day
                    // (validTo < date). This matches the frozen and two-date cases,
                    // where end dates count as inside the range.
                    if (validTo < dateToCheck)
                    {
                        validFlag = false;
                    }
                }
                else if (validTo == DateTime.MinValue)
                {
                    // With only validFrom set, the record is inactive before the validFrom day
                    // (validFrom > date).
                    if (validFrom > dateToCheck)
                    {
                        validFlag = false;
                    }
                }
                else
                {
                    // With both validity dates set, the record is inactive only when the whole
                    // range lies before or after the date. Example: range 1–10 checked on 10 is
                    // active, on 11 it is inactive.
                    if (validFrom < dateToCheck && validTo < dateToCheck)
                    {
                        validFlag = false;
                    }

                    if (validFrom > dateToCheck && validTo > dateToCheck)
                    {
                        validFlag = false;
                    }
                }
            }

            return !frozenFlag && validFlag;
        }

        /// <summary>
        /// Checks if a Business Partner is Active, based on the validity and frozen attributes
        /// </summary>
        /// <param name="cardCode">CardCode of the Business Partner</param>
        /// <returns>True is the Business Partner is Active for Today</returns>
        public static bool IsBusinessPartnerActive(string cardCode)
        {
            return IsBusinessPartnerActive(cardCode, System.DateTime.Today);
        }

        public static bool IsBusinessPartnerActive(string cardCode, DateTime dateToCheck)
        {
            return IsDataActive(cardCode, "OCRD", "CardCode", dateToCheck);
        }

        /// <summary>
        /// Check if an Item is Active, based on the validity and frozen attributes, for Today
        /// </summary>
        /// <param name="itemCode">Item Code of the Item to check</param>
        /// <returns>True is the Item is Active for Today</returns>
        public static bool IsItemActive(string itemCode)
        {
            return IsItemActive(itemCode, System.DateTime.Today);
        }

        /// <summary>
        /// Check if an Item is Active, based on the validity and frozen attributes, for a specific Date
        /// </summary>
        /// <param name="itemCode">Item Code of the Item to check</param>
        /// <param name="dateToCheck">The dat to check if the Item is valid and/or frozen</param>
        /// <returns>True is the Item is Active for the defined date</returns>
        public static bool IsItemActive(string itemCode, DateTime dateToCheck)
        {
            return IsDataActive(itemCode, "OITM", "ItemCode", dateToCheck);
        }

        /// <summary>
        /// table and primaryField are formatted straight into the SQL. Only the fixed names passed
        /// by the public overloads reach this method; the key itself goes in as a parameter.
        /// </summary>
        private static bool IsDataActive(string key, string table, string primaryField, DateTime dateToCheck)
        {
            var queryConsultaBlocked = string.Format(
                "SELECT validFor, validFrom, validTo, frozenFor, frozenFrom, frozenTo FROM {0} WHERE {1} = @key",
                table,
                primaryField);

            var command = new DataAccess.DataLayerCommand(queryConsultaBlocked);
            command.AddParameter("@key", key);

            using (var recordSet = DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(command))
            {
                if (recordSet.HasRow)
                {
                    // B1 stores the flags as "Y"/"N". Anything other than "Y" is read as unticked.
                    var validFor = recordSet.GetValueAsString("validFor") == "Y";
                    var validFrom = recordSet.GetValueAsDateTime("validFrom");
                    var validTo = recordSet.GetValueAsDateTime("validTo");
                    var frozenChecked = (recordSet.GetValueAsString("frozenFor") == "Y");
                    var frozenFrom = recordSet.GetValueAsDateTime("frozenFrom");
                    var frozenTo = recordSet.GetValueAsDateTime("frozenTo");

                    return IsActive(validFor, validFrom, validTo, frozenChecked, frozenFrom, frozenTo, dateToCheck);
                }

                // An unknown code has no row and is reported as inactive.
                return false;
            }
        }

        private static DateTime CheckValidDateTimeMinValue(DateTime value)
        {
            // Any date in the year 1899 counts as empty, not only one particular day. The time
            // part is kept for every other date.
            return (value.Year == 1899) ? DateTime.MinValue : value;
        }

    }
}
