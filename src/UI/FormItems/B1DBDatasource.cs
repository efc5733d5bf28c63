/*
 * Wraps a SAPbouiCOM DBDataSource so that form code can read and write its fields as typed .NET
 * values instead of raw strings. Values are converted in both directions with fixed formats:
 * invariant-culture numbers, yyyyMMdd dates, Y/N booleans and zero-padded HHmm for B1Time. Each
 * accessor comes in four shapes: by field name or by field index, and either with an explicit
 * record number or against the current Offset, so moving Offset decides which row the short
 * overloads touch. The nested ObjectGenerator<T> and the FillFromObject methods use
 * ObjectGeneratorHelper property maps to copy records into objects and objects back into the
 * current record, with ExtendedDataStore holding the text of properties flagged
 * ContentIsDataStore.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using SBO.Businesslogic;
using Elderix.TSQLToHANA;
using SBO.DataAccess;
using SBO.DI;
namespace SBO.UI.FormItems
{
    // ReSharper disable once InconsistentNaming
    public class B1DBDatasource
    {
        /// <summary>
        /// The wrapped data source that the reads and writes of this class end up on; it is stored
        /// exactly as passed and is never replaced.
        /// </summary>
        private readonly SAPbouiCOM.DBDataSource _innerDbds;
        /// <summary>
        /// No copy is taken and there is no null check, so a null argument only surfaces as a
        /// NullReferenceException when a member that touches the data source is first called.
        /// </summary>
        public B1DBDatasource(SAPbouiCOM.DBDataSource innerDbds)
        {
            _innerDbds = innerDbds;
        }

        /// <summary>
        /// Returns the very object this wrapper forwards to, so anything changed through it, Offset
        /// for example, is seen by this wrapper as well.
        /// </summary>
        public SAPbouiCOM.DBDataSource InnerDbds
        {
            get { return _innerDbds; }
        }

        /// <summary>
        /// Row index used by every overload without a recordNumber, by RemoveRecord(),
        /// BlankRecord(), GetCurrentRecord and FillFromObject; setting it chooses which record
        /// those calls read or write.
        /// </summary>
        public int Offset
        {
            get { return _innerDbds.Offset; }
            set { _innerDbds.Offset = value; }
        }

        /// <summary>
        /// Record count of the wrapped source; InsertRecord() uses it as the append position and
        /// ObjectGenerator uses it as the upper bound of its row loop.
        /// </summary>
        public int Size
        {
            get { return _innerDbds.Size; }
        }

        /// <summary>
        /// Positions are zero-based, matching the 0 to Size - 1 loop in GetRecords.
        /// </summary>
        public void RemoveRecord(int recordNumber)
        {
            _innerDbds.RemoveRecord(recordNumber);
        }

        public void RemoveRecord()
        {
            // Removes whichever record Offset currently points at, so callers choose the row by
            // setting Offset first.
            _innerDbds.RemoveRecord(_innerDbds.Offset);
        }

        public void Clear()
        {
            _innerDbds.Clear();
        }

        #region Set Values
        #region String

        /// <summary>
        /// Text is passed through unchanged, without trimming or a length check; the readers below
        /// trim, so leading or trailing spaces written here do not come back.
        /// </summary>
        public void SetValue(string field, int recordNumber, string value)
        {
            _innerDbds.SetValue(field, recordNumber, value);
        }

        /// <summary>
        /// Index-based twin of the field-name writer; the index is a position in Fields, the same
        /// numbering BlankRecord loops over.
        /// </summary>
        public void SetValue(int index, int recordNumber, string value)
        {
            _innerDbds.SetValue(index, recordNumber, value);
        }

        #endregion

        #region B1Time

        public void SetValue(string field, int recordNumber, B1Time value)
        {
            // B1Time is written as four digits, hours then minutes, each left-padded to two: Hour
            // 9 and Minute 5 give "0905", Hour 14 and Minute 30 give "1430".
            _innerDbds.SetValue(field, recordNumber,String.Format("{0}{1}", value.Hour.ToString().PadLeft(2, '0'), value.Minute.ToString().PadLeft(2, '0')));
        }

        /// <summary>
        /// Set Value to Field with B1Time
        /// </summary>
        /// <param name="index">Fields Index</param>
        /// <param name="recordNumber">Row Index</param>
        /// <param name="value">Value</param>
        public void SetValue(int index, int recordNumber, B1Time value)
        {
            // Same HHmm encoding as the field-name overload, addressed by field position instead
            // of field name.
            _innerDbds.SetValue(index, recordNumber, String.Format("{0}{1}", value.Hour.ToString().PadLeft(2, '0'), value.Minute.ToString().PadLeft(2, '0')));
        }

        public void SetValue(string field, B1Time value)
        {
            // Delegates to the record-number overload with the current Offset, so this form shares
            // the padding code at the line above.
            SetValue(field,_innerDbds.Offset, value);
        }

        public void SetValue(string field, string value)
        {
            // Writes to the row Offset points at; move Offset first to target another record.
            _innerDbds.SetValue(field, _innerDbds.Offset, value);
        }

        public void SetValue(int index, string value)
        {
            _innerDbds.SetValue(index, _innerDbds.Offset, value);
        }

        public void SetValue(int index, B1Time value)
        {
            // Repeats the HHmm formatting inline rather than delegating, so a change to the time
            // format has to be made in all three B1Time writers that format it.
            _innerDbds.SetValue(index, _innerDbds.Offset,String.Format("{0}{1}", value.Hour.ToString().PadLeft(2, '0'), value.Minute.ToString().PadLeft(2, '0')));
        }

        #endregion

        #region Double

        public void SetValue(string field, int recordNumber, double value)
        {
            // Invariant culture keeps the decimal separator a period whatever the machine's
            // regional settings: 1234.5 becomes "1234.5", never "1234,5", and no grouping
            // separators are added, though very large magnitudes can come out in exponent form
            // such as "1E+16".
            _innerDbds.SetValue(field, recordNumber, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetValue(string field, int recordNumber, decimal value)
        {
            // Decimals are converted to double before formatting, so the written text carries
            // double precision: 0.1m becomes "0.1", but digits beyond roughly 15 to 17 significant
            // places are not kept.
            SetValue(field, recordNumber, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Set Value to Field with Double
        /// </summary>
        /// <param name="index">Fields Index</param>
        /// <param name="recordNumber">Row Index</param>
        /// <param name="value">Value</param>
        public void SetValue(int index, int recordNumber, double value)
        {
            // Same invariant formatting as the field-name double writer, addressed by field
            // position.
            _innerDbds.SetValue(index, recordNumber, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetValue(int index, int recordNumber, decimal value)
        {
            // Goes through the index-based double writer, so the same double-precision limit
            // applies.
            SetValue(index, recordNumber, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        public void SetValue(string field, double value)
        {
            // Writes the invariant text to the current Offset record.
            _innerDbds.SetValue(field, _innerDbds.Offset, value.ToString(CultureInfo.InvariantCulture));
        }
        public void SetValue(string field, decimal value)
        {
            // Converts to double and reuses the Offset-based double writer.
            SetValue(field, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        public void SetValue(int index, double value)
        {
            // Index-based, Offset-based double writer with the same invariant text.
            _innerDbds.SetValue(index, _innerDbds.Offset, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetValue(int index, decimal value)
        {
            // Converts to double first; precision is that of double, as in the other decimal
            // writers.
            SetValue(index, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        #endregion

        #region Int

        public void SetValue(string field, int recordNumber, int value)
        {
            // Ints are written as plain invariant digits with no padding or grouping: 1500 becomes
            // "1500" and -3 becomes "-3".
            _innerDbds.SetValue(field, recordNumber, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Set Value to Field with Int
        /// </summary>
        /// <param name="index">Fields Index</param>
        /// <param name="recordNumber">Row Index</param>
        /// <param name="value">Value</param>
        public void SetValue(int index, int recordNumber, int value)
        {
            // Same invariant digits, addressed by field position.
            _innerDbds.SetValue(index, recordNumber, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetValue(string field, int value)
        {
            // Writes the invariant digits to the Offset record.
            _innerDbds.SetValue(field, _innerDbds.Offset, value.ToString(CultureInfo.InvariantCulture));
        }
        public void SetValue(int index, int value)
        {
            // Index-based writer for the Offset record.
            _innerDbds.SetValue(index, _innerDbds.Offset, value.ToString(CultureInfo.InvariantCulture));
        }

        #endregion

        #region Boolean

        public void SetValue(string field, int recordNumber, bool value)
        {
            // Booleans are stored as the single letters Y and N, which the GetValueAsBoolean
            // readers turn back into true and false.
            _innerDbds.SetValue(field, recordNumber, (value ? "Y" : "N"));
        }

        /// <summary>
        /// Set Value to Field with Boolean
        /// </summary>
        /// <param name="index">Fields Index</param>
        /// <param name="recordNumber">Row Index</param>
        /// <param name="value">Value</param>
        public void SetValue(int index, int recordNumber, bool value)
        {
            // Same Y/N encoding, addressed by field position.
            _innerDbds.SetValue(index, recordNumber, (value ? "Y" : "N"));
        }

        public void SetValue(string field, bool value)
        {
            // Y/N written to the current Offset record.
            _innerDbds.SetValue(field, _innerDbds.Offset, (value ? "Y" : "N"));
        }

        public void SetValue(int index, bool value)
        {
            // Index-based Y/N writer for the Offset record.
            _innerDbds.SetValue(index, _innerDbds.Offset, (value ? "Y" : "N"));
        }

        #endregion

        #region DateTime

        public void SetValue(string field, int recordNumber, DateTime value)
        {
            // Dates are written as four-digit year, two-digit month and two-digit day with no
            // separators; the time of day is dropped, so two DateTimes on the same day write
            // identical text.
            _innerDbds.SetValue(field, recordNumber, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Set Value to Field with DateTime
        /// </summary>
        /// <param name="index">Fields Index</param>
        /// <param name="recordNumber">Row Index</param>
        /// <param name="value">Value</param>
        public void SetValue(int index, int recordNumber, DateTime value)
        {
            // Same yyyyMMdd text, addressed by field position.
            _innerDbds.SetValue(index, recordNumber, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        public void SetValue(string field, DateTime value)
        {
            // Writes the date text to the Offset record; the time part is discarded here too.
            _innerDbds.SetValue(field, _innerDbds.Offset, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        public void SetValue(int index, DateTime value)
        {
            // Index-based date writer for the Offset record.
            _innerDbds.SetValue(index, _innerDbds.Offset, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        #endregion
        #endregion
        #region Set GetValues

        /// <summary>
        /// A new B1DBDatasourceEnumearble over this wrapper is built on each access;
        /// HandleSubTables iterates it to read the lines of a sub-table data source.
        /// </summary>
        public B1DBDatasourceEnumearble Rows
        {
            get
            {
                return new B1DBDatasourceEnumearble(this);
            }
        }

        /// <summary>
        /// Returns the Field Value on the provided Field index and the given Row index
        /// </summary>
        /// <param name="field">Field Name</param>
        /// <param name="recordNumber">Row Number</param>
        /// <returns></returns>
        public string GetValueAsString(string field, int recordNumber)
        {
            try
            {
                // The value is trimmed before it is returned. A failure in the COM call is
                // rethrown as a plain Exception whose message names the table, the field and the
                // record and includes only the message text of the original error.
                return _innerDbds.GetValue(field, recordNumber).Trim();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Returns the Field Value on the provided Field index and the given Row index
        /// </summary>
        /// <param name="index">Field Index</param>
        /// <param name="recordNumber">Row Number</param>
        /// <returns></returns>
        public string GetValueAsString(int index, int recordNumber)
        {
            try
            {
                // Same trimming and wrapping as the field-name reader; the message reports the
                // numeric index in the field slot.
                return _innerDbds.GetValue(index, recordNumber).Trim();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Returns the Field Value on the provided Field index and the given Row index
        /// </summary>
        /// <param name="field">Field Name</param>
        /// <returns></returns>
        public string GetValueAsString(string field)
        {
            try
            {
                // Reads the Offset record; the Offset value placed in the error message is read
                // again in the catch block.
                return _innerDbds.GetValue(field, _innerDbds.Offset).Trim();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, _innerDbds.Offset, ex.Message));
            }
        }

        /// <summary>
        /// Returns the Field Value on the provided Field index and the given Row index
        /// </summary>
        /// <param name="index">Field Index</param>
        /// <returns></returns>
        public string GetValueAsString(int index)
        {
            try
            {
                // Index-based reader for the Offset record with the same trim and wrap.
                return _innerDbds.GetValue(index, _innerDbds.Offset).Trim();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, _innerDbds.Offset, ex.Message));
            }
        }

        #region Double

        /// <summary>
        /// Returns the Field Value on the provided Field name and the given Row index
        /// </summary>
        /// <param name="field">Field Name</param>
        /// <param name="recordNumber">Row Number</param>
        /// <returns></returns>
        public double GetValueAsDouble(string field, int recordNumber)
        {
            try
            {
                return Convert.ToDouble(_innerDbds.GetValue(field, recordNumber).Trim(), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                // Keeps the table, field and record in the message so that a parse failure can be
                // traced to the exact cell.
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, recordNumber, ex.Message));
            }
        }

        public decimal GetValueAsDecimal(string field, int recordNumber)
        {
            // Reads through GetValueAsDouble and converts the result, so it has double precision
            // and fails on an empty field just as the double reader does; an exception from
            // Convert.ToDecimal itself is outside any try and is not wrapped.
            return Convert.ToDecimal(GetValueAsDouble(field, recordNumber), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the Field Value on the provided Field index and the given Row index
        /// </summary>
        /// <param name="index">Field Index</param>
        /// <param name="recordNumber">Row Number</param>
        /// <returns></returns>
        public double GetValueAsDouble(int index, int recordNumber)
        {
            try
            {
                // Index-based double reader; an empty field throws, as with the field-name form.
                return Convert.ToDouble(_innerDbds.GetValue(index, recordNumber).Trim(), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, recordNumber, ex.Message));
            }
        }

        public decimal GetValueAsDecimal(int index, int recordNumber)
        {
            // Decimal via the index-based double reader, with double precision.
            return Convert.ToDecimal(GetValueAsDouble(index, recordNumber), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the Field Value on the provided Field name and the given Row index
        /// </summary>
        /// <param name="field">Field Name</param>
        /// <returns></returns>
        public double GetValueAsDouble(string field)
        {
            try
            {
                // Offset-based double reader; "3.75" gives 3.75, and an empty field raises the
                // wrapped Exception.
                return Convert.ToDouble(_innerDbds.GetValue(field, _innerDbds.Offset).Trim(), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, _innerDbds.Offset, ex.Message));
            }
        }
       
        public decimal GetValueAsDecimal(string field)
        {
            // Decimal via the Offset-based double reader.
            return Convert.ToDecimal(GetValueAsDouble(field), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the Field Value on the provided Field index and the given Row index
        /// </summary>
        /// <param name="index">Field Index</param>
        /// <returns></returns>
        public double GetValueAsDouble(int index)
        {
            try
            {
                // Index-based, Offset-based double reader with invariant parsing.
                return Convert.ToDouble(_innerDbds.GetValue(index, _innerDbds.Offset).Trim(), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, _innerDbds.Offset, ex.Message));
            }
        }

        public decimal GetValueAsDecimal(int index)
        {
            // Decimal via the index-based Offset double reader.
            return Convert.ToDecimal(GetValueAsDouble(index), CultureInfo.InvariantCulture);
        }

        #endregion

        #region Int

        /// <summary>
        /// Returns the Field Value on the provided Field name and the given Row index
        /// </summary>
        /// <param name="field">Field Name</param>
        /// <param name="recordNumber">Row Number</param>
        /// <returns></returns>
        public int GetValueAsInteger(string field, int recordNumber)
        {
            try
            {
                // Trimming first means "  42 " parses as 42; text such as "4.0" or a number beyond
                // the Int32 range fails inside the try and is rethrown wrapped.
                var value = _innerDbds.GetValue(field, recordNumber).Trim();
                // Unlike the double reader, an empty or all-space field yields 0 instead of
                // throwing, so a blank and a real zero cannot be told apart.
                if (value != string.Empty)
                    return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Returns the Field Value on the provided Field index and the given Row index
        /// </summary>
        /// <param name="index">Field Index</param>
        /// <param name="recordNumber">Row Number</param>
        /// <returns></returns>
        public int GetValueAsInteger(int index, int recordNumber)
        {
            try
            {
                // Same empty-to-zero rule, addressed by field position.
                var value = _innerDbds.GetValue(index, recordNumber).Trim();
                if (value != string.Empty)
                    return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Returns the Field Value on the provided Field name and the given Row index
        /// </summary>
        /// <param name="field">Field Name</param>
        /// <returns></returns>
        public int GetValueAsInteger(string field)
        {
            try
            {
                // Offset-based integer reader; a blank field gives 0.
                var value = _innerDbds.GetValue(field, _innerDbds.Offset).Trim();
                if (value != string.Empty)
                    return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, _innerDbds.Offset, ex.Message));
            }
        }

        /// <summary>
        /// Returns the Field Value on the provided Field index and the given Row index
        /// </summary>
        /// <param name="index">Field Index</param>
        /// <returns></returns>
        public int GetValueAsInteger(int index)
        {
            try
            {
                // Index-based integer reader for the Offset record; a blank field gives 0.
                var value = _innerDbds.GetValue(index, _innerDbds.Offset).Trim();
                if (value != string.Empty)
                    return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, _innerDbds.Offset, ex.Message));
            }
        }

        #endregion

        #region Boolean

        /// <summary>
        /// Returns the Field Value on the provided Field name and the given Row index
        /// </summary>
        /// <param name="field">Field Name</param>
        /// <param name="recordNumber">Row Number</param>
        /// <returns></returns>
        public bool GetValueAsBoolean(string field, int recordNumber)
        {
            try
            {
                // The comparison is case-insensitive through ToUpperInvariant: "Y" and "y" give
                // true, while "N", an empty field or any other text gives false, so unexpected
                // content yields false rather than an error.
                return _innerDbds.GetValue(field, recordNumber).Trim().ToUpperInvariant() == "Y";
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Returns the Field Value on the provided Field index and the given Row index
        /// </summary>
        /// <param name="index">Field Index</param>
        /// <param name="recordNumber">Row Number</param>
        /// <returns></returns>
        public bool GetValueAsBoolean(int index, int recordNumber)
        {
            try
            {
                // Index-based form of the same Y check.
                return _innerDbds.GetValue(index, recordNumber).Trim().ToUpperInvariant() == "Y";
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Returns the Field Value on the provided Field name and the given Row index
        /// </summary>
        /// <param name="field">Field Name</param>
        /// <returns></returns>

        public bool GetValueAsBoolean(string field)
        {
            try
            {
                // Checks the Offset record for Y in either case.
                return _innerDbds.GetValue(field, _innerDbds.Offset).Trim().ToUpperInvariant() == "Y";
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, _innerDbds.Offset, ex.Message));
            }
        }

        /// <summary>
        /// Returns the Field Value on the provided Field index and the given Row index
        /// </summary>
        /// <param name="index">Field Index</param>
        /// <returns></returns>
        public bool GetValueAsBoolean(int index)
        {
            try
            {
                // Index-based Y check on the Offset record.
                return _innerDbds.GetValue(index, _innerDbds.Offset).Trim().ToUpperInvariant() == "Y";
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table{0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, _innerDbds.Offset, ex.Message));
            }
        }

        #endregion

        #region DateTime

        /// <summary>
        /// Returns the Field Value on the provided Field name and the given Row index
        /// </summary>
        /// <param name="field">Field Name</param>
        /// <param name="recordNumber">Row Number</param>
        /// <returns></returns>
        public DateTime GetValueAsDateTime(string field, int recordNumber)
        {
            try
            {
                // The field text must match yyyyMMdd exactly after trimming; anything else, such
                // as a value that still carries a time part, fails in ParseExact and is rethrown
                // wrapped.
                var value = _innerDbds.GetValue(field, recordNumber).Trim();
                // An empty field gives DateTime.MinValue, so callers test against that value for
                // no date.
                if (value != string.Empty)
                    return DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
                else
                    return DateTime.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Returns the Field Value on the provided Field index and the given Row index
        /// </summary>
        /// <param name="index">Field Index</param>
        /// <param name="recordNumber">Row Number</param>
        /// <returns></returns>
        public DateTime GetValueAsDateTime(int index, int recordNumber)
        {
            try
            {
                // Index-based date reader with the same MinValue rule for blanks.
                var value = _innerDbds.GetValue(index, recordNumber).Trim();
                if (value != string.Empty)
                    return DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
                else
                    return DateTime.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Returns the Field Value on the provided Field name and the given Row index
        /// </summary>
        /// <param name="field">Field Name</param>
        /// <returns></returns>
        public DateTime GetValueAsDateTime(string field)
        {
            try
            {
                // Offset-based date reader; blank gives DateTime.MinValue.
                var value = _innerDbds.GetValue(field, _innerDbds.Offset).Trim();
                if (value != string.Empty)
                    return DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
                else
                    return DateTime.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, _innerDbds.Offset, ex.Message));
            }
        }

        /// <summary>
        /// Returns the Field Value on the provided Field index and the given Row index
        /// </summary>
        /// <param name="index">Field Index</param>
        /// <returns></returns>
        public DateTime GetValueAsDateTime(int index)
        {
            try
            {
                // Index-based date reader for the Offset record.
                var value = _innerDbds.GetValue(index, _innerDbds.Offset).Trim();
                if (value != string.Empty)
                    return DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
                else
                    return DateTime.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, _innerDbds.Offset, ex.Message));
            }
        }

        #endregion

        #region B1Time

        /// <summary>
        /// Returns the Field Value on the provided Field name and the given Row index
        /// </summary>
        /// <param name="field">Field Name</param>
        /// <param name="recordNumber">Row Number</param>
        /// <returns></returns>
        public B1Time GetValueAsB1Time(string field, int recordNumber)
        {
            try
            {
                // The trimmed text goes straight to the B1Time constructor, whose parsing decides
                // what is accepted; any exception it throws is rethrown wrapped like the other
                // readers.
                return new B1Time(_innerDbds.GetValue(field, recordNumber).Trim());
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Returns the Field Value on the provided Field index and the given Row index
        /// </summary>
        /// <param name="index">Field Index</param>
        /// <param name="recordNumber">Row Number</param>
        /// <returns></returns>
        public B1Time GetValueAsB1Time(int index, int recordNumber)
        {
            try
            {
                // Index-based B1Time reader with the same wrapping.
                return new B1Time(_innerDbds.GetValue(index, recordNumber).Trim());
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Returns the Field Value on the provided Field name and the given Row index
        /// </summary>
        /// <param name="field">Field Name</param>
        /// <returns></returns>
        public B1Time GetValueAsB1Time(string field)
        {
            try
            {
                // Offset-based B1Time reader.
                return new B1Time(_innerDbds.GetValue(field, _innerDbds.Offset).Trim());
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, _innerDbds.Offset, ex.Message));
            }
        }

        /// <summary>
        /// Returns the Field Value on the provided Field index and the given Row index
        /// </summary>
        /// <param name="index">Field Index</param>
        /// <returns></returns>
        public B1Time GetValueAsB1Time(int index)
        {
            try
            {
                // Index-based B1Time reader for the Offset record.
                return new B1Time(_innerDbds.GetValue(index, _innerDbds.Offset).Trim());
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, _innerDbds.Offset, ex.Message));
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Performs a unconditionial query on the datasource
        /// </summary>
        public void Query()
        {
            // A new ConditionsClass is created on each call, so no condition from an earlier query
            // carries over.
            _innerDbds.Query(new SAPbouiCOM.ConditionsClass());
        }

        /// <summary>
        /// Performs a query on the datasource with the provided conditions
        /// </summary>
        /// <param name="conditions">The conditions the query should be executed with</param>
        public void Query(B1Conditions conditions)
        {
            // Needs a non-null B1Conditions, because its InnerConditions object is read and passed
            // straight to the wrapped query.
            _innerDbds.Query(conditions.InnerConditions);
        }

        /// <summary>
        /// Inserts a record at the end of the query data and increases the size by one
        /// </summary>
        public void InsertRecord()
        {
            // Size used as the position appends at the end: with 3 records, the new one lands at
            // index 3 and Size becomes 4. This method does not set Offset, so point Offset at the
            // new row before writing to it through the short overloads.
            _innerDbds.InsertRecord(_innerDbds.Size);
        }

        /// <summary>
        /// Inserts a record at the specified position and increases the size by one
        /// </summary>
        /// <param name="position"></param>
        public void InsertRecord(int position)
        {
            // Inserts at the caller's position; FillFromObjects relies on this with positions 0,
            // 1, 2 and so on.
            _innerDbds.InsertRecord(position);
        }

        /// <summary>
        /// Performs a string.Empty on all fields of the provided record (position)
        /// </summary>
        /// <param name="position"></param>
        public void BlankRecord(int position)
        {
            // The field count is read once into total. Each field of the given record, whatever
            // its type, is then set to an empty string through the index-based writer.
            for (int i = 0, total = _innerDbds.Fields.Count; i < total; i++)
            {
                _innerDbds.SetValue(i, position, String.Empty);
            }
        }

        /// <summary>
        /// Performs a string.Empty on all field of the Offset record position
        /// </summary>
        public void BlankRecord()
        {
            // Same loop against the current record; Offset is read again on each pass, so it
            // should not change while blanking.
            for (int i = 0, total = _innerDbds.Fields.Count; i < total; i++)
            {
                _innerDbds.SetValue(i, _innerDbds.Offset, String.Empty);
            }
        }

        /// <summary>
        /// Returns name, size and type of every field of the datasource
        /// </summary>
        public string[] DebugFieldInformation()
        {
            // Debug helper that reads the field collection through InnerDbds, which is the same
            // object as _innerDbds.
            var info = this.InnerDbds.Fields;
            var array = new string[info.Count];
            for (int i = 0; i < array.Length; i++)
            {
                // Builds one "Name | Size | Type" line per field in field order; a data source
                // with no fields gives an empty array.
                array[i] = info.Item(i).Name + " | " + info.Item(i).Size + " | " + info.Item(i).Type;
            }

            return array;
        }

        /// <summary>
        /// Exposes the wrapped field collection; BlankRecord and DebugFieldInformation count and
        /// index the same collection.
        /// </summary>
        public SAPbouiCOM.Fields Fields
        {
            get { return _innerDbds.Fields; }
        }

        /// <summary>
        /// Table name of the wrapped source, also used in every read error message.
        /// </summary>
        public string TableName
        {
            get { return _innerDbds.TableName; }
        }
        /// <summary>
        /// Static reflection helper that turns records into instances of T. Each record gets a
        /// fresh T, GetValues fills its mapped properties, and each sub-object property gets a new
        /// instance filled from the same record. The form-based overloads find the data source
        /// through T's class-level identifier, so for them T must implement IB1Object.
        /// </summary>
        public static class ObjectGenerator<T> where T : new()
        {
            public static List<T> GetRecords(B1Form eventForm)
            {
                // Resolves the data source from T's class identifier on the form, then reads every
                // row through the data source overload.
                var dbds = GetDbdsFromObject(eventForm);
                return GetRecords(dbds);
            }

            public static List<T> GetRecords(B1DBDatasource dbds)
            {
                // Checked here because the form-based overloads pass on whatever the form lookup
                // returned; no object is built when it is null.
                if (dbds == null)
                    throw new Exception("DbDatasource was not found");

                var objectList = new List<T>();

                // The maps for T are built once per call and reused for every row, while the
                // sub-object maps inside the loop are rebuilt for each row.
                var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T), B1PropertyIdentifierType.Normal, true);
                var propertySubObjectMap = ObjectGeneratorHelper.GetB1PropertySubObjectMap(typeof(T));

                // Rows run from 0 to Size - 1: an empty data source gives an empty list, and Size
                // 3 gives objects for rows 0, 1 and 2, in that order.
                for (var i = 0; i <= dbds.Size - 1; i++)
                {
                    // The new() constraint supplies the parameterless constructor, so each row
                    // gets its own independent instance.
                    var t = new T();
                    GetValues(dbds, t, propertyMap, i);

                    foreach (var propertySubObject in propertySubObjectMap)
                    {
                        // Each sub-object property gets a new instance of its declared type
                        // through Activator, so that type needs a public parameterless constructor
                        // and cannot be abstract or an interface; any value T's constructor put
                        // there is replaced.
                        var subObject = Activator.CreateInstance(propertySubObject.PropertyInfo.PropertyType);
                        propertySubObject.PropertyInfo.SetValue(t, subObject, null);

                        var subPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObject.GetType(), B1PropertyIdentifierType.Normal, true);

                        // Sub-objects read from the same data source and the same row as their
                        // parent, so their fields are simply further columns of that row.
                        GetValues(dbds, subObject, subPropertyMap, i);
                    }
                    objectList.Add(t);
                }

                return objectList;
            }

            /// <summary>
            /// Same lookup as GetRecords, but only the record at Offset is read.
            /// </summary>
            public static T GetCurrentRecord(B1Form eventForm)
            {
                var dbds = GetDbdsFromObject(eventForm);
                return GetCurrentRecord(dbds);
            }

            /// <summary>
            /// Reads one object from the record Offset points at, filling sub-objects the same way
            /// GetRecords does.
            /// </summary>
            public static T GetCurrentRecord(B1DBDatasource dbds)
            {
                // The instance is created before the null check, so T's constructor runs even when
                // the call then throws.
                var t = new T();

                if (dbds == null)
                    throw new Exception("DbDatasource was not found");

                var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T), B1PropertyIdentifierType.Normal, true);
                var propertySubObjectMap = ObjectGeneratorHelper.GetB1PropertySubObjectMap(typeof(T));

                // Offset is read once and passed on as an explicit record number, so the parent
                // and every sub-object read the same record.
                var offset = dbds.Offset;
                GetValues(dbds, t, propertyMap, offset);

                foreach (var propertySubObject in propertySubObjectMap)
                {
                    var subObject = Activator.CreateInstance(propertySubObject.PropertyInfo.PropertyType);
                    propertySubObject.PropertyInfo.SetValue(t, subObject, null);

                    var subPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObject.GetType(), B1PropertyIdentifierType.Normal, true);

                    GetValues(dbds, subObject, subPropertyMap, offset);
                }

                return t;
            }

            /// <summary>
            /// Builds the current record like GetCurrentRecord, then also fills list properties
            /// from other data sources on the same form, both on T itself and on each of its
            /// sub-objects.
            /// </summary>
            public static T GetCurrentRecordAndLines(B1Form eventForm)
            {
                var dbds = GetDbdsFromObject(eventForm);
                var t = new T();

                if (dbds == null)
                    throw new Exception("DbDatasource was not found");

                var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T), B1PropertyIdentifierType.Normal, true);
                var propertySubObjectMap = ObjectGeneratorHelper.GetB1PropertySubObjectMap(typeof(T));

                var offset = dbds.Offset;
                GetValues(dbds, t, propertyMap, offset);

                foreach (var propertySubObject in propertySubObjectMap)
                {
                    // Null entries in the sub-object map are skipped.
                    if (propertySubObject == null) continue;
                    var subObject = Activator.CreateInstance(propertySubObject.PropertyInfo.PropertyType);
                    propertySubObject.PropertyInfo.SetValue(t, subObject, null);

                    var subPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObject.GetType(), B1PropertyIdentifierType.Normal, true);
                    // The sub-object's own columns are read from the parent's record before its
                    // sub-table lists are filled.
                    GetValues(dbds, subObject, subPropertyMap, offset);

                    // Sub-objects can carry their own sub-table list properties, which are filled
                    // from the form here, after the sub-object's own fields.
                    var subTableMaps = ObjectGeneratorHelper.GetB1PropertySubTableMap(subObject.GetType());
                    HandleSubTables(eventForm, subTableMaps, subObject);
                }

                // T's own sub-table lists are filled last, after all of its sub-objects.
                var subTableMaps1 = ObjectGeneratorHelper.GetB1PropertySubTableMap(t.GetType());
                HandleSubTables(eventForm, subTableMaps1, t);

                return t;
            }

            /// <summary>
            /// For each sub-table property, looks up the form data source named by the property's
            /// Uid, creates an empty instance of the property's type, adds one element per row of
            /// that data source, and assigns the filled list to the property.
            /// </summary>
            private static void HandleSubTables(B1Form eventForm, List<ObjectGeneratorHelper.SubTablePropertyMap> subTableMaps, object o)
            {
                if (subTableMaps.Count > 0)
                {
                    foreach (var subTableMap in subTableMaps)
                    {
                        var dbds = eventForm.DBDatasources[subTableMap.Uid];
                        // The property type must be generic with the element type as its first
                        // type argument, such as List<Line>; a non-generic type has no arguments,
                        // and indexing [0] throws IndexOutOfRangeException.
                        var subObjectType = subTableMap.PropertyInfo.PropertyType.GetGenericArguments()[0];
                        // The collection is created from the property's declared type, so that
                        // type needs a public parameterless constructor; an interface type such as
                        // IList<Line> cannot be created this way.
                        var list = Activator.CreateInstance(subTableMap.PropertyInfo.PropertyType);
                        var subPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObjectType, B1PropertyIdentifierType.Normal, true);
                        // Lines come from the Rows of the sub-table data source, not from the
                        // parent's record index.
                        foreach (var line in dbds.Rows)
                        {
                            var subObject = Activator.CreateInstance(subObjectType);
                            GetDbdsLineValues(subPropertyMap, subObject, line);
                            // Add is looked up by reflection on the property type. If the type has
                            // no public Add, the null-conditional call does nothing and the list
                            // stays empty; if it has several Add overloads, GetMethod throws
                            // AmbiguousMatchException.
                            subTableMap.PropertyInfo.PropertyType.GetMethod("Add")?.Invoke(list, new[] { subObject });
                        }
                        // The new list replaces whatever the property held, so a sub-table with no
                        // rows leaves the property holding an empty list.
                        subTableMap.PropertyInfo.SetValue(o, list, null);
                    }
                }
            }


            /// <summary>
            /// Same type switch as GetValues, but each value is read from a row object by field Uid
            /// rather than from a data source and record number; the two switches must be kept in
            /// step when a value type is added.
            /// </summary>
            private static void GetDbdsLineValues(List<ObjectGeneratorHelper.PropertyMap> propertyMap, object @object, B1DBDatasourceRow row)
            {
                foreach (var propertyInformation in propertyMap)
                {
                    var valueType = propertyInformation.ValueType;
                    switch (valueType)
                    {
                        case B1ValueType.String:
                            var stringValue = row.GetValueAsString(propertyInformation.PropertyIdentifier.Uid);
                            // For ContentIsDataStore properties the field holds a key written by
                            // SetValues: a non-empty key is swapped for the text stored under it,
                            // while an empty field stays empty and skips the store.
                            if (propertyInformation.PropertyIdentifier.Options.HasFlag(B1PropertyOptions.ContentIsDataStore) && !string.IsNullOrEmpty(stringValue))
                            {
                                // A new ExtendedDataStore with its own connection context is
                                // constructed for each flagged property of each row.
                                var edstore = new ExtendedDataStore(new BestPossibleConnectionContext());
                                stringValue = edstore.GetData(stringValue);
                            }
                            propertyInformation.PropertyInfo.SetValue(@object, stringValue, null);
                            break;
                        case B1ValueType.Integer:
                            propertyInformation.PropertyInfo.SetValue(@object, row.GetValueAsInteger(propertyInformation.PropertyIdentifier.Uid), null);
                            break;
                        case B1ValueType.IntegerAsString:
                            // IntegerAsString is read as an int, so the target property must
                            // accept an int value.
                            propertyInformation.PropertyInfo.SetValue(@object, row.GetValueAsInteger(propertyInformation.PropertyIdentifier.Uid), null);
                            break;
                        case B1ValueType.Double:
                            propertyInformation.PropertyInfo.SetValue(@object, row.GetValueAsDouble(propertyInformation.PropertyIdentifier.Uid), null);
                            break;
                        case B1ValueType.Decimal:
                            // Decimal values come from the row's decimal reader.
                            propertyInformation.PropertyInfo.SetValue(@object, row.GetValueAsDecimal(propertyInformation.PropertyIdentifier.Uid), null);
                            break;
                        case B1ValueType.DateTime:
                            // Blank date fields reach the property as whatever the row reader
                            // returns for them.
                            propertyInformation.PropertyInfo.SetValue(@object, row.GetValueAsDateTime(propertyInformation.PropertyIdentifier.Uid), null);
                            break;
                        case B1ValueType.B1Time:
                            propertyInformation.PropertyInfo.SetValue(@object, row.GetValueAsB1Time(propertyInformation.PropertyIdentifier.Uid), null);
                            break;
                        case B1ValueType.Boolean:
                            propertyInformation.PropertyInfo.SetValue(@object, row.GetValueAsBoolean(propertyInformation.PropertyIdentifier.Uid), null);
                            break;
                        case B1ValueType.Custom:
                            // Custom properties receive the field text as a string.
                            propertyInformation.PropertyInfo.SetValue(@object, row.GetValueAsString(propertyInformation.PropertyIdentifier.Uid), null);
                            break;
                        default:
                            // A value type not listed here stops the mapping with
                            // ArgumentOutOfRangeException; properties already set on the object
                            // keep their values.
                            throw new ArgumentOutOfRangeException("mapValueType");
                    }
                }
            }

            public static T GetRecord(B1Form eventForm, int dbdsIndex)
            {
                // Looks up T's data source on the form, then reads the given record instead of
                // Offset.
                var dbds = GetDbdsFromObject(eventForm);
                return GetRecord(dbds, dbdsIndex);
            }

            /// <summary>
            /// Reads the record at dbdsIndex. The index is not range-checked here, so a bad index
            /// surfaces as the wrapped Exception from the first field read.
            /// </summary>
            public static T GetRecord(B1DBDatasource dbds, int dbdsIndex)
            {
                var t = new T();

                if (dbds == null)
                    throw new Exception("DbDatasource was not found");

                var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T), B1PropertyIdentifierType.Normal, true);
                var propertySubObjectMap = ObjectGeneratorHelper.GetB1PropertySubObjectMap(typeof(T));

                // The explicit index is used for the parent and for every sub-object, just as
                // Offset is used in GetCurrentRecord.
                GetValues(dbds, t, propertyMap, dbdsIndex);

                foreach (var propertySubObject in propertySubObjectMap)
                {
                    var subObject = Activator.CreateInstance(propertySubObject.PropertyInfo.PropertyType);
                    propertySubObject.PropertyInfo.SetValue(t, subObject, null);

                    var subPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObject.GetType(), B1PropertyIdentifierType.Normal, true);

                    GetValues(dbds, subObject, subPropertyMap, dbdsIndex);
                }

                return t;
            }

            /// <summary>
            /// Fills one object from one record. Each map entry picks a typed reader by its
            /// ValueType and writes the result to the property through reflection, so the property
            /// type must match what that reader returns: string, int, double, decimal, DateTime,
            /// B1Time or bool.
            /// </summary>
            private static void GetValues(B1DBDatasource dbds, object @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap, int recordIndex)
            {
                foreach (var propertyInformation in propertyMap)
                {
                    var valueType = propertyInformation.ValueType;
                    switch (valueType)
                    {
                        case B1ValueType.String:
                            var stringValue = dbds.GetValueAsString(propertyInformation.PropertyIdentifier.Uid, recordIndex);
                            // A non-empty field on a ContentIsDataStore property is a key; it is
                            // replaced by the text that SetValues stored under that key. An empty
                            // field is passed through without touching the store.
                            if (propertyInformation.PropertyIdentifier.Options.HasFlag(B1PropertyOptions.ContentIsDataStore) && !string.IsNullOrEmpty(stringValue))
                            {
                                var edstore = new ExtendedDataStore(new BestPossibleConnectionContext());
                                stringValue = edstore.GetData(stringValue);
                            }
                            propertyInformation.PropertyInfo.SetValue(@object, stringValue, null);
                            break;
                        case B1ValueType.Integer:
                            propertyInformation.PropertyInfo.SetValue(@object, dbds.GetValueAsInteger(propertyInformation.PropertyIdentifier.Uid, recordIndex), null);
                            break;
                        case B1ValueType.IntegerAsString:
                            // IntegerAsString is read as an int, the same as Integer; only the
                            // write side in SetValues treats it as text.
                            propertyInformation.PropertyInfo.SetValue(@object, dbds.GetValueAsInteger(propertyInformation.PropertyIdentifier.Uid, recordIndex), null);
                            break;
                        case B1ValueType.Double:
                            propertyInformation.PropertyInfo.SetValue(@object, dbds.GetValueAsDouble(propertyInformation.PropertyIdentifier.Uid, recordIndex), null);
                            break;
                        case B1ValueType.Decimal:
                            // The decimal reader goes through double, so the property gets double
                            // precision.
                            propertyInformation.PropertyInfo.SetValue(@object, dbds.GetValueAsDecimal(propertyInformation.PropertyIdentifier.Uid, recordIndex), null);
                            break;
                        case B1ValueType.DateTime:
                            // An empty date field arrives as DateTime.MinValue.
                            propertyInformation.PropertyInfo.SetValue(@object, dbds.GetValueAsDateTime(propertyInformation.PropertyIdentifier.Uid, recordIndex), null);
                            break;
                        case B1ValueType.B1Time:
                            propertyInformation.PropertyInfo.SetValue(@object, dbds.GetValueAsB1Time(propertyInformation.PropertyIdentifier.Uid, recordIndex), null);
                            break;
                        case B1ValueType.Boolean:
                            propertyInformation.PropertyInfo.SetValue(@object, dbds.GetValueAsBoolean(propertyInformation.PropertyIdentifier.Uid, recordIndex), null);
                            break;
                        case B1ValueType.Custom:
                            // Custom properties receive the trimmed field text; no conversion to
                            // another type is done here, so the property has to accept a string.
                            propertyInformation.PropertyInfo.SetValue(@object, dbds.GetValueAsString(propertyInformation.PropertyIdentifier.Uid, recordIndex), null);
                            break;
                        default:
                            // An unknown ValueType aborts with ArgumentOutOfRangeException;
                            // properties set earlier in the loop keep their values.
                            throw new ArgumentOutOfRangeException("mapValueType");
                    }
                }
            }

            private static B1DBDatasource GetDbdsFromObject(B1Form eventForm)
            {
                // A throwaway T is created only to check its interface and read its class-level
                // identifier.
                var @object = new T();
                // Checked at run time because the generic constraint only requires new(); a T
                // without IB1Object fails here, before the form is touched.
                if (!(@object is IB1Object))
                    throw new Exception("T does not have the correct interface implementation");

                var info = ObjectGeneratorHelper.GetInformationFromClassAttribute(@object.GetType(), B1ClassIdentifierType.Normal);

                // The Uid from T's class identifier is the key into the form's data source
                // collection.
                return eventForm.DBDatasources[info.Uid];
            }
        }


        /// <summary>
        /// Writes the object's mapped properties into the current record (Offset), then each
        /// sub-object's mapped properties into that same record; nothing is inserted, so position
        /// Offset on an existing record first.
        /// </summary>
        public void FillFromObject(IB1Object @object)
        {
            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.Normal, true);
            var subObjects = ObjectGeneratorHelper.GetB1PropertySubObjectMap(@object.GetType());

            // Top-level properties are written first, so a sub-object mapping the same field Uid
            // overwrites it.
            SetValues(this, @object, propertyMap);

            foreach (var subObject in subObjects)
            {
                // A null sub-object property makes GetType on the next line throw
                // NullReferenceException, so every sub-object has to be set before this call.
                var subObjectValue = subObject.PropertyInfo.GetValue(@object, null);
                var subPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObjectValue.GetType(), B1PropertyIdentifierType.Normal, true);
                SetValues(this, subObjectValue, subPropertyMap);
            }
        }



        /// <summary>
        /// For each mapped property, reads the value by reflection and skips it when it equals the
        /// identifier's DoNotSetIfThisValue; otherwise writes it to field Uid of the current record
        /// through the typed SetValue overload. The casts unbox exactly, so a property mapped as
        /// Integer must really be an int, and DoNotSetIfThisValue must hold that same type.
        /// </summary>
        internal static void SetValues(B1DBDatasource dbds, object @object, List<ObjectGeneratorHelper.PropertyMap> propertyMap)
        {
            foreach (var propertyInformation in propertyMap)
            {
                var p = propertyInformation.PropertyIdentifier;
                var valueType = propertyInformation.ValueType;

                switch (valueType)
                {
                    case B1ValueType.String:
                        // Null strings are written as empty text, so null and "" behave the same,
                        // also in the DoNotSetIfThisValue comparison.
                        string value = (string)propertyInformation.PropertyInfo.GetValue(@object, null) ?? string.Empty;

                        // With DoNotSetIfThisValue "-", a property holding "-" leaves the field as
                        // it was while "A" is written; with no marker every value is written.
                        if (p.DoNotSetIfThisValue == null || value != (string)p.DoNotSetIfThisValue)
                        {
                            // Each write of a non-empty flagged value stores the text under a new
                            // GUID string and puts that key in the field, so writing the same text
                            // twice gives two different keys; the readers later swap the key back
                            // for the text.
                            if (propertyInformation.PropertyIdentifier.Options.HasFlag(B1PropertyOptions.ContentIsDataStore) && !string.IsNullOrEmpty(value))
                            {
                                var edstore = new ExtendedDataStore(new BestPossibleConnectionContext());
                                var storedId = Guid.NewGuid().ToString();
                                edstore.AddOrUpdateData(storedId, value);
                                value = storedId;
                            }
                            dbds.SetValue(p.Uid, value);
                        }
                        break;
                    case B1ValueType.Integer:
                        // Unboxing with (int) needs the property's runtime type to be exactly int;
                        // a long property throws InvalidCastException.
                        var iValue = (int)propertyInformation.PropertyInfo.GetValue(@object, null);
                        if (p.DoNotSetIfThisValue == null || iValue != (int)p.DoNotSetIfThisValue)
                        {
                            dbds.SetValue(p.Uid, iValue);
                        }

                        break;
                    case B1ValueType.IntegerAsString:
                        // Reads an int and writes its ToString() text through the string overload;
                        // the skip check compares the two texts, so marker 0 skips a property
                        // holding 0.
                        var iaCheck = ((int)propertyInformation.PropertyInfo.GetValue(@object, null)).ToString();
                        if (p.DoNotSetIfThisValue == null || (iaCheck != ((int)p.DoNotSetIfThisValue).ToString()))
                            dbds.SetValue(p.Uid, iaCheck);
                        break;
                    case B1ValueType.Double:
                        var dValue = (double)propertyInformation.PropertyInfo.GetValue(@object, null);
                        // Equality is exact: marker 0.0 skips only a value that is exactly zero,
                        // not 1E-12.
                        if (p.DoNotSetIfThisValue == null || dValue != (double)p.DoNotSetIfThisValue)
                        {
                            dbds.SetValue(p.Uid, dValue);
                        }
                        break;
                    case B1ValueType.Decimal:
                        // Written through the decimal overload, which converts to double before
                        // formatting.
                        var dcValue = (decimal)propertyInformation.PropertyInfo.GetValue(@object, null);
                        if (p.DoNotSetIfThisValue == null || dcValue != (decimal)p.DoNotSetIfThisValue)
                        {
                            dbds.SetValue(p.Uid, dcValue);
                        }
                        break;
                    case B1ValueType.DateTime:
                        // The comparison includes the time of day even though only the date is
                        // written, so a marker at 00:00 does not skip the same day at 13:00.
                        var dtValue = (DateTime)propertyInformation.PropertyInfo.GetValue(@object, null);
                        if (p.DoNotSetIfThisValue == null || dtValue != (DateTime)p.DoNotSetIfThisValue)
                        {
                            dbds.SetValue(p.Uid, dtValue);
                        }
                        break;
                    case B1ValueType.B1Time:
                        var tValue = (B1Time)propertyInformation.PropertyInfo.GetValue(@object, null);
                        if (p.DoNotSetIfThisValue == null || tValue != (B1Time)p.DoNotSetIfThisValue)
                        {
                            // Written as HHmm text through the B1Time writer.
                            dbds.SetValue(p.Uid, tValue);
                        }
                        break;
                    case B1ValueType.Boolean:
                        var bValue = (bool)propertyInformation.PropertyInfo.GetValue(@object, null);
                        if (p.DoNotSetIfThisValue == null || bValue != (bool)p.DoNotSetIfThisValue)
                        {
                            // Written as Y or N.
                            dbds.SetValue(p.Uid, bValue);
                        }
                        break;
                    case B1ValueType.Custom:
                        // Custom values are written as their ToString() text; a null value reaches
                        // ToString and throws NullReferenceException.
                        var customValue = propertyInformation.PropertyInfo.GetValue(@object, null);
                        if (p.DoNotSetIfThisValue == null || customValue != (object)p.DoNotSetIfThisValue)
                        {
                            dbds.SetValue(p.Uid, customValue.ToString());
                        }
                        break;
                    default:
                        // A value type not listed here stops the write with
                        // ArgumentOutOfRangeException; fields already written stay written.
                        throw new ArgumentOutOfRangeException("mapValueType");
                }
            }
        }

        public void FillFromObjects(IEnumerable<IB1Object> b1Objects)
        {
            // currentRow counts the objects inserted so far; an empty sequence leaves both the
            // data source and Offset untouched.
            var currentRow = 0;
            foreach (var b1Object in b1Objects)
            {
                // Inserts at positions 0, 1, 2 and so on, so the objects keep their enumeration
                // order at the front of the data source and any records already present follow
                // them.
                InsertRecord(currentRow);
                // Offset has to point at the new record, because FillFromObject writes only to the
                // Offset record.
                Offset = currentRow;
                FillFromObject(b1Object);
                currentRow++;
            }
        }
    }
}
