/*
 * Wraps the SAPbobsCOM bridge object (SBObob) so that callers get plain .NET values or B1Recordset
 * wrappers instead of raw recordsets. Every public call takes a lock on the instance, so calls on
 * one B1BOB run one at a time. Single-value queries read the first field of the returned
 * recordset, and list queries pass the whole recordset to B1Recordset. Setting currency rates,
 * reading currency rates and reading system permissions retry on failure. Permission enums are
 * translated to and from numeric codes that are kept consistent in both directions.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using SAPbobsCOM;

namespace SBO.DI
{
	public class B1BOB
	{
	    public B1BOB()
	    {
	        // Takes the bridge object from the company held statically by Connection; every
	        // wrapper method below goes through this single instance.
	        InnerSboBob = (SBObob)Connection.SboCompany.GetBusinessObject(BoObjectTypes.BoBridge);
	    }

	    /// <summary>
	    /// The finalizer drops the bridge reference and forces a full collection.
	    /// </summary>
	    ~B1BOB()
	    {
	        InnerSboBob = null;
	        GC.Collect();
	    }

		public SBObob InnerSboBob { get; private set; }

        public DateTime FormatStringToDate(string dateAsString)
		{
			lock (this)
			{
                // The formatted value comes back as the first field of the first row of a
                // recordset, not as a direct return value.
                var recordset = InnerSboBob.Format_StringToDate(dateAsString);
			    return Convert.ToDateTime(recordset.Fields.Item(0).Value);
			}
		}

        public string FormatDateToString(DateTime date)
		{
			lock (this)
			{
                var recordset = InnerSboBob.Format_DateToString(date);
			    return recordset.Fields.Item(0).Value.ToString();
			}
		}

        [Obsolete("Use B1CompanyInfo.GetCompanyInfo().LocalCurrency; instead")]
        public string GetLocalCurrency()
		{
			lock (this)
			{
                var recordset = InnerSboBob.GetLocalCurrency();
                return recordset.Fields.Item(0).Value.ToString();
			}
		}

        /// <summary>
        /// List queries return the whole recordset wrapped in B1Recordset, leaving row iteration to
        /// the caller.
        /// </summary>
        public B1Recordset GetUserList()
        {
            lock (this)
            {
                return new B1Recordset(InnerSboBob.GetUserList());
            }
        }

        public B1Recordset GetBpList(BoCardTypes cardType)
		{
			lock (this)
			{
                return new B1Recordset(InnerSboBob.GetBPList(cardType));
			}
		}

        /// <summary>
        /// Makes up to three attempts. Each attempt takes the lock separately, so other callers can
        /// get in between attempts. Only the third failure's exception reaches the caller; the
        /// first two are discarded.
        /// </summary>
        public void SetCurrencyRate(string currency, DateTime date, double value, bool update)
        {
            try
            {
                lock (this) { InnerSboBob.SetCurrencyRate(currency, date, value, update); }
            }
            catch (Exception)
            {
                //try again
                try
                {
                    lock (this) { InnerSboBob.SetCurrencyRate(currency, date, value, update); }
                }
                catch (Exception)
                {
                    //try again
                    lock (this) { InnerSboBob.SetCurrencyRate(currency, date, value, update); }
                }
            }
        }

        public B1Recordset GetFieldValidValues(string tableName, string fieldName)
		{
			lock (this)
			{
                return new B1Recordset(InnerSboBob.GetFieldValidValues(tableName, fieldName));
			}
		}

        [Obsolete("20131206: Use SBO.BusinessLogic.AccountSegmentationController.GetAccountSegmentsByCode [Better implementation]")]
        public string GetAccountSegmentsByCode(string accountCode, bool addSeperator)
        {
			lock (this)
			{
                var recordset = InnerSboBob.GetAccountSegmentsByCode(accountCode, addSeperator);
                return recordset.Fields.Item(0).Value.ToString();
			}
		}

        /// <summary>
        /// The rate is converted with the invariant culture, so the result does not depend on the
        /// thread's regional settings.
        /// </summary>
        public double GetIndexRate(string index, DateTime date)
        {
            lock (this)
            {
                var recordset = InnerSboBob.GetIndexRate(index, date);
                return Convert.ToDouble(recordset.Fields.Item(0).Value, CultureInfo.InvariantCulture);
            }
        }

        public B1Recordset GetTableList()
		{
			lock (this)
			{
                return new B1Recordset(InnerSboBob.GetTableList());
			}
		}

        /// <summary>
        /// Builds an ItemPriceObject, which reads the named columns Price and Currency rather than
        /// column 0.
        /// </summary>
        [Obsolete("20171020 - Pending Removal - Use new SBO.Businesslogic.SpecialPricesController().GetItemPrice() instead")]
        public ItemPriceObject GetItemPrice(string cardCode, string itemCode, double amount, DateTime date)
		{
			lock (this)
			{
                return new ItemPriceObject(InnerSboBob.GetItemPrice(cardCode, itemCode, amount, date));
			}
		}
        //Method to pull the dues date for a given contact code
        public DateTime GetDueDate(string cardCode, DateTime refDate)
        {
            lock (this)
            {
                var recordSet = InnerSboBob.GetDueDate(cardCode, refDate);
                // The cast to Recordset is what gives access to Fields; RecordCount is checked
                // first so that an empty result is never read.
                return recordSet.RecordCount > 0 ? Convert.ToDateTime(((Recordset)recordSet).Fields.Item(0).Value) : DateTime.MinValue;
            }
        }

        public string GetSystemCurrency()
        {
            lock (this)
            {
                var recordset = InnerSboBob.GetSystemCurrency();
                return recordset.Fields.Item(0).Value.ToString();
            }
            
        }

        public B1Recordset GetTableFieldList(string tableName)
        {
            lock (this)
            {
                return new B1Recordset(InnerSboBob.GetTableFieldList(tableName));
            }
        }

        public B1Recordset GetObjectKeyBySingleValue(BoObjectTypes obj, string propertyName, string value, BoQueryConditions conditions)
        {
            lock (this)
            {
                return new B1Recordset(InnerSboBob.GetObjectKeyBySingleValue(obj, propertyName, value, conditions));
            }
        }

        public string GetValidValueDescription(BoObjectTypes obj, string objName, string propertyName, int enumValue)
		{
			lock (this)
			{
                return InnerSboBob.GetValidValueDescription(obj, objName, propertyName, enumValue);
			}
		}

        public void SetSystemPermission(string userName, string permissionId, BoPermission permission)
		{
			lock (this)
			{

			    // Six is both the starting value and the Selection code. Any permission not listed
			    // below, including boPer_Full mapped elsewhere, falls back to 6, so it is stored
			    // as Selection.
			    var pNumber = 6;
                // These codes must match the reverse switch in GetSystemPermission: for example
                // boPer_ReadOnly is sent as 3 and read back as 3.
                switch (permission)
                {
                    case BoPermission.boPer_Full:
                        pNumber = 1;
                        break;
                    case BoPermission.boPer_None:
                        pNumber = 2;
                        break;
                    case BoPermission.boPer_ReadOnly:
                        pNumber = 3;
                        break;
                    case BoPermission.boPer_EditOnly:
                        pNumber = 4;
                        break;
                    case BoPermission.boPer_Selection:
                        pNumber = 6;
                        break;
                }

			    InnerSboBob.SetSystemPermission(userName, permissionId, pNumber);
			}
		}

        public BoPermission GetSystemPermission(string username, string permissionId)
		{
			lock (this)
			{
                // Read with up to three attempts; only the third failure propagates. The id is
                // definitely assigned because every path either sets it or throws.
                int id;
			    try
			    {
                    var recordset = InnerSboBob.GetSystemPermission(username, permissionId);
                    id = Convert.ToInt32(recordset.Fields.Item(0).Value, CultureInfo.InvariantCulture);
			    }
			    catch(Exception)
			    {
			        try
			        {
			            var recordset = InnerSboBob.GetSystemPermission(username, permissionId);
                        id = Convert.ToInt32(recordset.Fields.Item(0).Value, CultureInfo.InvariantCulture);
			        }
			        catch(Exception)
			        {
			            var recordset = InnerSboBob.GetSystemPermission(username, permissionId);
                        id = Convert.ToInt32(recordset.Fields.Item(0).Value, CultureInfo.InvariantCulture);
			        }
			    }

                // Code 5 and any other unlisted id fall to the default branch and are reported as
                // boPer_Selection, the same as 6.
                switch (id)
                {
                    case 1:
                        return BoPermission.boPer_Full;
                    case 2:
                        return BoPermission.boPer_None;
                    case 3:
                        return BoPermission.boPer_ReadOnly;
                    case 4:
                        return BoPermission.boPer_EditOnly;
                    case 6:
                        return BoPermission.boPer_Selection;
                    default:
                        return BoPermission.boPer_Selection;
                }
			}
		}

        /// <summary>
        /// The retries and the conversion run inside this lock. Failures are rethrown with the
        /// currency and date in the message. The original exception appears only as text in that
        /// message, not as an InnerException.
        /// </summary>
        public double GetCurrencyRate(string currency, DateTime date)
        {
            lock (this)
            {
                try
                {
                    return GetCurrencyRateRetry(currency, date);
                }
                catch (InvalidCastException ex)
                {
                    throw new InvalidCastException(String.Format("Error converting Currency Rate '{0}' for date: '{1}': {2}", currency, date.ToShortDateString(), ex));
                }
                catch (COMException ex)
                {
                    throw new COMException(String.Format("Error getting Currency Rate '{0}' for date: '{1}': {2}", currency, date.ToShortDateString(), ex));
                }
                catch (Exception ex)
                {
                    throw new Exception(String.Format("Error getting Currency Rate '{0}' for date: '{1}': {2}", currency, date.ToShortDateString(), ex));
                }
            }
        }
        /// <summary>
        /// Recursive retry without its own lock; it relies on the caller's lock. With the default
        /// of 3 there are up to four calls: a failure at maxTries 3, 2 and 1 recurses with one
        /// less, and a failure at 0 rethrows with throw, which keeps the original stack trace.
        /// </summary>
        private double GetCurrencyRateRetry(string currency, DateTime date, int maxTries = 3)
        {
            try
            {
                var recordset = InnerSboBob.GetCurrencyRate(currency, date);
                return Convert.ToDouble(recordset.Fields.Item(0).Value, CultureInfo.InvariantCulture);
            }
            catch
            {
                if (maxTries != 0)
                {
                    maxTries--;
                    return GetCurrencyRateRetry(currency, date, maxTries);
                }
                throw;
            }
        }

        public string GetObjectPermission(BoObjectTypes obj)
		{
			lock (this)
			{
                var recordset = InnerSboBob.GetObjectPermission(obj);
                return recordset.Fields.Item(0).Value.ToString();
			}
		}

        public B1Recordset GetContactEmployees(string cardCode)
		{
			lock (this)
			{
                return new B1Recordset(InnerSboBob.GetContactEmployees(cardCode));
			}
		}

        public int ConvertValidValueToEnumValue(string enumName, string validValue)
		{
			lock (this)
			{
                return InnerSboBob.ConvertValidValueToEnumValue(enumName, validValue);
			}
		}

        public string ConvertEnumValueToValidValue(string enumName, int enumValue)
		{
			lock (this)
			{
                return InnerSboBob.ConvertEnumValueToValidValue(enumName, enumValue);
			}
		}

        public B1Recordset GetWareHouseList()
		{
			lock (this)
			{
                return new B1Recordset(InnerSboBob.GetWareHouseList());
			}
		}

        /// <summary>
        /// An immutable price and currency pair, read once from the recordset when the object is
        /// built.
        /// </summary>
        public class ItemPriceObject
	    {
            private readonly double _price;
            private readonly string _currency;

            public ItemPriceObject(IRecordset recordset)
            {
                // Price is converted with the invariant culture. The column names must match the
                // fields returned by the bridge's GetItemPrice.
                lock (this) { _price = Convert.ToDouble(recordset.Fields.Item("Price").Value, CultureInfo.InvariantCulture); }
                lock (this) { _currency = recordset.Fields.Item("Currency").Value.ToString(); }
            }

            public string Currency
            {
                get { return _currency; }
            }

            public double Price
            {
                get { return _price; }
            }
	    }

        public string FormatMoneyToString(double inMoney, BoMoneyPrecisionTypes inPrecision)
		{
			lock (this)
			{
                var recordset = InnerSboBob.Format_MoneyToString(inMoney, inPrecision);
                return recordset.Fields.Item(0).Value.ToString();
			}
		}

        /// <summary>
        /// Results come back through the out parameters instead of a recordset, so no field reading
        /// is needed.
        /// </summary>
        public void GetEwaParameters(string key, out string username, out string password)
		{
			lock (this)
			{
                InnerSboBob.GetEwaParameters(key, out username, out password);
			}
		}

        public void PutEwaParameters(string key, string username, string paswsword)
		{
			lock (this)
			{
                InnerSboBob.PutEwaParameters(key, username, paswsword);
			}
		}

        /// <summary>
        /// Like the other list queries, this returns the raw item list wrapped without any
        /// filtering.
        /// </summary>
        public B1Recordset GetItemList()
		{
			lock (this)
			{
                return new B1Recordset(InnerSboBob.GetItemList());
			}
		}
    }
}
