namespace SBO.DI
{
   using System;
   using System.Collections.Generic;
   using System.Globalization;
   using System.Linq;
   using System.Text;

   using SAPbouiCOM;

   using AddonLogic;
   using AddonLogic.Control;

   using Businesslogic;
   using DataAccess;
   using SAPbobsCOM;
   using Field = SAPbobsCOM.Field;
   using Fields = SAPbobsCOM.Fields;

    using DataAccess.DI;

   /// <summary>
   /// Helperclass for constructing a Recordset
   /// </summary>
   [Obsolete("Should not be used directly anymore. Use DataLayerInstance instead")]
   public class B1Recordset
   {
      internal static bool SaveInQueryCache = true;

      private readonly Recordset _innerRecordset;

      private Fields _cachedfieldCollection;
      private int? _cachedRecordCount;
      private int? _cachedFieldsCount;
      private int _counter;
      private Dictionary<string, Field> _cachedFieldsByFieldName;
      private Dictionary<int, Field> _cachedFieldsByIndex;
       private readonly QueryCacheDatabaseController _queryCacheController;

       #region Cached values

       private int CachedFieldsCount
       {
           get
           {
               // Computed once, on first read. The value is then kept until ResetCache, so a later
               // DoQuery on the inner recordset would not refresh it.
               if (_cachedFieldsCount == null)
               {
                   lock (this)
                   {
                       _cachedFieldsCount = CachedFieldCollection.Count;
                   }
               }

               return (int)_cachedFieldsCount;
           }
       }

       private int CachedRecordCount
       {
           get
           {
               if (_cachedRecordCount == null)
               {
                   lock (this)
                   {
                       // RecordCount is read over COM only once. EoF calls it on every step, so
                       // caching it saves one COM call per step.
                       _cachedRecordCount = _innerRecordset.RecordCount;
                   }
               }

               return (int)_cachedRecordCount;
           }
       }

       private Fields CachedFieldCollection
       {
           get
           {
               return _cachedfieldCollection ?? (_cachedfieldCollection = _innerRecordset.Fields);
           }
       }

       private Field GetCachedFieldByFieldName(string fieldName)
       {
           lock (this)
           {
               if (_cachedFieldsByFieldName == null)
               {
                   _cachedFieldsByFieldName = new Dictionary<string, Field>();
               }

               // Names are stored upper-cased, so "CardCode" and "CARDCODE" share one cache entry.
               // The COM lookup itself still uses the caller's spelling.
               var fieldNameAllUpper = fieldName.ToUpperInvariant();
               if (!_cachedFieldsByFieldName.ContainsKey(fieldNameAllUpper))
               {
                   // Field objects are cached per name. Loops read Value from the cached Field
                   // after MoveNext, which assumes the COM Field follows the current row.
                   var freshOnFromBob = CachedFieldCollection.Item(fieldName);
                   _cachedFieldsByFieldName.Add(fieldNameAllUpper, freshOnFromBob);
               }

               return _cachedFieldsByFieldName[fieldNameAllUpper];
           }
       }

       private Field GetCachedFieldByIndex(int index)
       {
           lock (this)
           {
               if (_cachedFieldsByIndex == null)
               {
                   _cachedFieldsByIndex = new Dictionary<int, Field>();
               }

               if (!_cachedFieldsByIndex.ContainsKey(index))
               {
                   var freshOnFromBob = CachedFieldCollection.Item(index);
                   _cachedFieldsByIndex.Add(index, freshOnFromBob);
               }

               return _cachedFieldsByIndex[index];
           }
       }

       /// <summary>
       /// The counter is also reset here, so BoF and EoF start over together with the field caches.
       /// </summary>
       private void ResetCache()
       {
           _cachedFieldsByFieldName = null;
           _cachedFieldsByIndex = null;
           _cachedfieldCollection = null;
           _cachedRecordCount = null;
           _cachedFieldsCount = null;
           _counter = 0;
       }

       #endregion

       /// <summary>
       /// Initializes the <see cref="Recordset"/> class.
       /// </summary>
       /// <param name="recordset">SBO Recordset</param>
       /// <remarks>Should not be used in any code anymore. Is for internal use</remarks>
       [Obsolete("Please contact TLK if you see this message. Candidate to be internal")]
      public B1Recordset(Recordset recordset)
      {
          this.ResetCache();

         _innerRecordset = recordset;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Recordset"/> class.
      /// </summary>
      /// <param name="sql">SQL for query</param>
      /// <param name="options">The options.</param>
      public B1Recordset(string sql, QueryParsingOptions options = QueryParsingOptions.None)
      {
          // Until the cache step replaces it, this holds the untranslated SQL. It is what DoQuery
          // receives when no translation applies.
          var hana = sql;

          lock (this)
          {
              // COM creation is tried three times in all with a 10 ms pause between tries. Only a
              // COMException from the third try is wrapped with the SQL text; any other exception
              // type passes through unchanged.
              try
              {
                  // Swallow 3 times. Interop can sometimes not create a recordet on its own...
                  try
                  {
                      // The cache is cleared before each attempt so a retry never starts with
                      // state left from a failed one.
                      this.ResetCache();
                      this._innerRecordset = (Recordset) Connection.SboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                  }
                  catch (Exception)
                  {
                      try
                      {
                          System.Threading.Thread.Sleep(10);
                          this.ResetCache();
                          this._innerRecordset =
                              (Recordset)Connection.SboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                      }
                      catch (Exception)
                      {
                          System.Threading.Thread.Sleep(10);
                          this.ResetCache();
                          this._innerRecordset =
                              (Recordset)Connection.SboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                      }
                  }

              }
              catch (System.Runtime.InteropServices.COMException e)
              {
                  // The COM error is wrapped in a plain Exception, so callers cannot catch
                  // COMException here.
                  throw new Exception("Could not prepare recordset for SQL: " + sql + " (" + e.Message + ")");
              }

              try
              {
                  // Special logic for QueryCache

                  if (Addon.IsHanaConnection && options == QueryParsingOptions.None && SaveInQueryCache)
                  {
                      switch (QueryCacheOptionsHana)
                      {
                          case B1RecordsetHanaQueryCacheOptions.File:
                              hana = QueryCacheFileController.GetHanaFromTsql(hana);
                              DataLayerInstance.OnSqlToBeExecuted(
                                  new SqlToExecuteEventArgs(SqlToExecuteEventProvider.B1RecordSet, hana, hana));
                              break;
                          case B1RecordsetHanaQueryCacheOptions.None:
                              hana = QueryCacheNoneController.GetHanaFromTsql(hana);
                              DataLayerInstance.OnSqlToBeExecuted(
                                  new SqlToExecuteEventArgs(SqlToExecuteEventProvider.B1RecordSet, hana, hana));
                              break;
                          default:
                              // The database controller is created only the first time it is
                              // needed, and only in the default cache mode.
                              if (this._queryCacheController == null)
                              {
                                  this._queryCacheController = new QueryCacheDatabaseController();
                              }

                              // The untranslated SQL is kept so the event reports both the source
                              // text and the executed text. The File and None branches report the
                              // translated text twice.
                              var tmp = hana;
                              hana = this._queryCacheController.GetHanaFromTsql(hana);
                              DataLayerInstance.OnSqlToBeExecuted(
                                 new SqlToExecuteEventArgs(SqlToExecuteEventProvider.B1RecordSet, tmp, hana));
                              break;
                      }

                      // The error message below then shows the translated SQL that actually ran,
                      // not the caller's text.
                      sql = hana;
                  }
                  else
                  {
                      DataLayerInstance.OnSqlToBeExecuted(new SqlToExecuteEventArgs(SqlToExecuteEventProvider.B1RecordSet, hana, hana));
                  }

                  this._innerRecordset.DoQuery(hana);
              }
              catch (System.Runtime.InteropServices.COMException e)
              {
                  throw new Exception("Could not execute SQL: " + sql + " (" + e.Message + ")");
              }
          }
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Recordset"/> class.
      /// </summary>
      /// <param name="sql">The SQL.</param>
      /// <param name="options">The options.</param>
      public B1Recordset(StringBuilder sql, QueryParsingOptions options = QueryParsingOptions.None)
         : this(sql.ToString(), options) { }

       #region B1 Handling

       /// <summary>
      /// Gets the inner recordset.
      /// </summary>
      /// <value>The inner recordset.</value>
      public Recordset InnerRecordset
      {
         get { return _innerRecordset; }
      }

      /// <summary>
      /// Gets a value indicating whether [Eof].
      /// </summary>
      /// <value><c>true</c> if [Eof]; otherwise, <c>false</c>.</value>
      public bool EoF
      {
         // EoF compares the local counter with the cached record count, not the COM cursor. It
         // stays correct only if the cursor is moved through this class's Move methods. On an
         // empty result, both values are 0, so EoF is true at once.
         get { return this.RecordCount == _counter; }
      }

      /// <summary>
      /// Gets a value indicating whether [BoF].
      /// </summary>
      /// <value><c>true</c> if [BoF]; otherwise, <c>false</c>.</value>
      public bool BoF
      {
         get { return _counter == 0; }
      }

      /// <summary>
      /// Gets the command.
      /// </summary>
      /// <value>The command.</value>
      public Command Command
      {
         get
         {
             lock (this)
             {
                 return _innerRecordset.Command;
             }
         }
      }

      /// <summary>
      /// Gets the size of the batch.
      /// </summary>
      /// <value>The size of the batch.</value>
      public int RecordCount
      {
          get { return CachedRecordCount; }
      }

      /// <summary>
      /// Moves the next.
      /// </summary>
      public void MoveNext()
      {
         lock (this)
         {
             ++_counter;
             this._innerRecordset.MoveNext();
         }
      }

      /// <summary>
      /// Moves the previous.
      /// </summary>
      public void MovePrevious()
      {
         lock (this)
         {
             // The counter can go below zero if MovePrevious is called at the first row; BoF only
             // checks for exactly zero.
             --_counter;
             this._innerRecordset.MovePrevious();
         }
      }

      /// <summary>
      /// Moves the first.
      /// </summary>
      public void MoveFirst()
      {
         lock (this)
         {
             _counter = 0;
             this._innerRecordset.MoveFirst();
         }
      }

      /// <summary>
      /// Moves the last.
      /// </summary>
      public void MoveLast()
      {
         lock (this)
         {
             // After MoveLast the counter points at the last row, so EoF stays false while the
             // COM cursor is on the last row. On an empty result the counter stays 0.
             _counter = Math.Max(RecordCount - 1, 0);
             this._innerRecordset.MoveLast();
         }
      }

      /// <summary>
      /// Gets as XML.
      /// </summary>
      /// <returns>The recordset formatted as XML</returns>
      public string GetAsXml()
      {
         lock (this)
         {
             return this._innerRecordset.GetAsXML();
         }
      }

       /// <summary>
      /// Saves to file.
      /// </summary>
      public void SaveToFile(string fileName)
      {
         lock (this)
         {
             this._innerRecordset.SaveToFile(fileName);
         }
      }

      /// <summary>
      /// Saves the XML.
      /// </summary>
      public void SaveXml(ref string fileName)
      {
         lock (this)
         {
             this._innerRecordset.SaveXML(ref fileName);
         }
      }
      #endregion

      /// <summary>
      /// Querys the specified sql.
      /// </summary>
      /// <param name="sql">The SQL.</param>
      /// <param name="options">The options.</param>
      /// <returns></returns>
      public static B1Recordset DoQuery(StringBuilder sql, QueryParsingOptions options = QueryParsingOptions.None)
      {
         return DoQuery(sql.ToString(), options);
      }

      /// <summary>
      /// Performs a query but in a thread-save way
      /// </summary>
      /// <param name="sql">The SQL.</param>
      /// <param name="options">The options.</param>
      /// <returns>B1Recordset with the result</returns>
      public static B1Recordset DoQuery(string sql, QueryParsingOptions options = QueryParsingOptions.None)
      {
            // Locking a newly created object never blocks another thread, so this does not
            // serialise queries.
            lock (new object())
            {
                try
                {
                    return new B1Recordset(sql, options);
                }
                catch (System.Runtime.InteropServices.COMException e)
                {
                    throw new Exception("Could not execute SQL: " + sql + " (" + e.Message + ")");
                }
            }
      }

      /// <summary>
      /// Gets the size of the values.
      /// </summary>
      /// <value>The size of the values.</value>
      public int FieldsCount
      {
          get { return CachedFieldsCount; }
      }

       /// <summary>
       /// Gets the rows.
       /// </summary>
       /// <value>The rows.</value>
       public B1RecordsetEnumearble Rows
       {
           get
           {
               return new B1RecordsetEnumearble(this);
           }
       }

       /// <summary>
       /// QueryCacheOption for HANA
       /// </summary>
       public static B1RecordsetHanaQueryCacheOptions QueryCacheOptionsHana { get; set; }

       /// <summary>
       /// Gets the <see cref="Field"/> with the specified field name.
       /// </summary>
       /// <value></value>
       public Field this[string fieldName]
       {
           get
           {
               return this.GetCachedFieldByFieldName(fieldName);
           }
       }

       /// <summary>
       /// Gets the <see cref="Field"/> with the specified fieldname.
       /// </summary>
       /// <value></value>
       public Field this[int index]
       {
           get
           {
               return this.GetCachedFieldByIndex(index);
           }
       }

       /// <summary>
       /// Gets the name from value.
       /// </summary>
       /// <param name="value"></param>
       /// <param name="objectType">Type of the object.</param>
       /// <param name="language">The language.</param>
       /// <returns></returns>
       [Obsolete("20110905: Candidate for deletion - Contact TLK if you see this message")]
      public static object GetNameFromValue(object value, ObjectValueTypes objectType, BoLanguages language)
      {
          lock (new object())
          {
              switch (objectType)
              {
                  case ObjectValueTypes.BusinesspartnerType:
                      switch (value.ToString())
                      {
                          case "cCustomer":
                              if (language == BoLanguages.ln_Danish)
                                  return "Kunde";
                              return "Customer";
                          case "cSupplier":
                              if (language == BoLanguages.ln_Danish)
                                  return "Leverandør";
                              return "Supplier";
                          case "cLid":
                              if (language == BoLanguages.ln_Danish)
                                  return "Kundeemne";
                              return "Lead";
                      }

                      // A business partner type that is not one of the listed three gives an empty
                      // string. An object type that is not handled gives null.
                      return string.Empty;
                  case ObjectValueTypes.BusinesspartnerGroup:
                      // The value is quoted with single quotes doubled before it is placed in the
                      // SQL. Numeric lookups go through Convert.ToInt32 first, which throws on
                      // text that is not a number.
                      return GetStringValueFromSQL("SELECT GroupName FROM OCRG WHERE GroupCode='" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'");
                  case ObjectValueTypes.SalesEmployee:
                      return GetStringValueFromSQL("SELECT SlpName FROM OSLP WHERE SlpCode=" + Convert.ToInt32(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                  case ObjectValueTypes.ShippingType:
                      return GetStringValueFromSQL("SELECT TrnspName FROM OSHP WHERE TrnspCode=" + Convert.ToInt32(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                  case ObjectValueTypes.Indicator:
                      return GetStringValueFromSQL("SELECT Name FROM OIDC WHERE Code='" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'");
                  case ObjectValueTypes.Project:
                      return GetStringValueFromSQL("SELECT PrjName FROM OPRJ WHERE PrjCode='" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'");
              }

              return null;
          }
      }

      #region Value helpers

      /// <summary>
      /// Only the first column is read. An empty result returns an empty array; the string array is
      /// also a valid IEnumerable of object.
      /// </summary>
      private static IEnumerable<object> GetArrayAsObjects(string sql, QueryParsingOptions options = QueryParsingOptions.None)
      {
          lock (new object())
          {
              B1Recordset rs;
              try
              {
                  rs = DoQuery(sql, options);
                  if (rs.RecordCount == 0)
                  {
                      return new string[0];
                  }

                  var values = new object[rs.RecordCount];
                  var index = 0;
                  // The field is fetched once, before the loop, and read again after each
                  // MoveNext.
                  var field = rs[0];
                  while (!rs.EoF)
                  {
                      values[index] = field.Value;
                      rs.MoveNext();
                      index++;
                  }

                  return values;
              }
              finally
              {
                  // Free B1 objects
                  rs = null;
                  GC.Collect();
              }
          }
      }

      /// <summary>
      /// Gets the first column of the query as strings.
      /// </summary>
      /// <param name="sql">The SQL.</param>
      /// <param name="options">The options.</param>
      /// <returns></returns>
      public static string[] GetArrayAsStrings(string sql, QueryParsingOptions options = QueryParsingOptions.None)
      {
          return GetArrayAsObjects(sql, options).Select(x => x.ToString()).ToArray();
      }

      /// <summary>
      /// Gets the first column of the query as integers.
      /// </summary>
      /// <param name="sql">The SQL.</param>
      /// <param name="options">The options.</param>
      /// <returns></returns>
      public static int[] GetArrayAsIntegers(string sql, QueryParsingOptions options = QueryParsingOptions.None)
      {
          // An empty value becomes 0. Any other non-numeric text throws FormatException.
          return GetArrayAsObjects(sql, options).Select(x => x.ToString() != string.Empty ? Convert.ToInt32(x, CultureInfo.InvariantCulture) : 0).ToArray();
      }

      /// <summary>
      /// Gets the first column of the query as doubles.
      /// </summary>
      /// <param name="sql">The SQL.</param>
      /// <param name="options">The options.</param>
      /// <returns></returns>
      public static double[] GetArrayAsDoubles(string sql, QueryParsingOptions options = QueryParsingOptions.None)
      {
          return GetArrayAsObjects(sql, options).Select(x => x.ToString() != string.Empty ? Convert.ToDouble(x, CultureInfo.InvariantCulture) : 0d).ToArray();
      }

      internal object GetValueAsObject(string fieldName)
      {
          lock (this)
          {
              try
              {
                  // Past the end, an empty string is returned instead of reading the COM field, so
                  // the typed readers below give their defaults: 0, MinValue or false.
                  return !EoF ? this.GetCachedFieldByFieldName(fieldName).Value : string.Empty;
              }
              catch (System.Runtime.InteropServices.COMException e)
              {
                  throw new Exception("Error getting fieldname " + fieldName + " (" + e.Message + ")");
              }
          }
      }

      /// <summary>
      /// Gets the value as string.
      /// </summary>
      /// <param name="fieldName">Name of the field.</param>
      /// <returns></returns>
      public string GetValueAsString(string fieldName)
      {
          return GetValueAsObject(fieldName).ToString();
      }

      /// <summary>
      /// Gets the value as boolean (Y = true).
      /// </summary>
      /// <param name="fieldName">Name of the field.</param>
      /// <returns></returns>
      public bool GetValueAsBoolean(string fieldName)
      {
          // Only "Y" or "y" counts as true. "N", empty text and any other value give false.
          return GetValueAsObject(fieldName).ToString().ToUpperInvariant() == "Y";
      }

      /// <summary>
      /// Gets the value as date time.
      /// </summary>
      /// <param name="fieldName">Name of the field.</param>
      /// <returns></returns>
      public DateTime GetValueAsDateTime(string fieldName)
      {
          var value = GetValueAsObject(fieldName);
          if (!string.IsNullOrEmpty(value.ToString()))
          {
              return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
          }

          return DateTime.MinValue;
      }

      /// <summary>
      /// Gets the value as date time, where the empty B1 date is returned as <see cref="DateTime.MinValue"/>.
      /// </summary>
      /// <param name="fieldName">Name of the field.</param>
      /// <returns></returns>
      public DateTime GetValueAsDateTimeEx(string fieldName)
      {
          var value = GetValueAsObject(fieldName);
          if (string.IsNullOrEmpty(value.ToString()))
          {
              return DateTime.MinValue;
          }

          var date = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
          // In the check below, 30 Dec 1899 is treated as the empty date and turned into MinValue.
          // Without the Ex variant, callers get 1899-12-30 instead of MinValue.
          if (date == new DateTime(1899, 12, 30))
          {
              date = DateTime.MinValue;
          }

          return date;
      }

      /// <summary>
      /// Gets the value as integer.
      /// </summary>
      /// <param name="fieldName">Name of the field.</param>
      /// <returns></returns>
      public int GetValueAsInteger(string fieldName)
      {
          var value = GetValueAsObject(fieldName);
          if (!string.IsNullOrEmpty(value.ToString()))
          {
              return Convert.ToInt32(value, CultureInfo.InvariantCulture);
          }

          return 0;
      }

      /// <summary>
      /// Gets the value as double.
      /// </summary>
      /// <param name="fieldName">Name of the field.</param>
      /// <returns></returns>
      public double GetValueAsDouble(string fieldName)
      {
          var value = GetValueAsObject(fieldName);
          if (!string.IsNullOrEmpty(value.ToString()))
          {
              return Convert.ToDouble(value, CultureInfo.InvariantCulture);
          }

          return 0d;
      }

      /// <summary>
      /// Gets the value as decimal.
      /// </summary>
      /// <param name="fieldName">Name of the field.</param>
      /// <returns></returns>
      public decimal GetValueAsDecimal(string fieldName)
      {
          // The value passes through double, so decimals with more digits than a double can hold
          // lose precision. For example, 0.1234567890123456789 comes back shorter.
          return Convert.ToDecimal(GetValueAsDouble(fieldName), CultureInfo.InvariantCulture);
      }

      /// <summary>
      /// Gets the value as B1 time.
      /// </summary>
      /// <param name="fieldName">Name of the field.</param>
      /// <returns></returns>
      public B1Time GetValueAsB1Time(string fieldName)
      {
          // Short times are padded to four digits. For example, "930" becomes "0930", and an empty
          // value becomes "0000".
          return new B1Time(GetValueAsString(fieldName).PadLeft(4, '0'));
      }

      private static object GetObjectValueFromSql(string sql, QueryParsingOptions options = QueryParsingOptions.None)
      {
          lock (new object())
          {
              B1Recordset rs;
              try
              {
                  rs = DoQuery(sql, options);
                  // With no rows, this returns an empty string and never null, so the ToString
                  // calls on the result are safe.
                  return rs.EoF ? string.Empty : rs[0].Value;
              }
              finally
              {
                  // Free B1 objects
                  rs = null;
                  GC.Collect();
              }
          }
      }

      /// <summary>
      /// Gets the first value of the query as string.
      /// </summary>
      /// <param name="sql">The SQL.</param>
      /// <param name="options">The options.</param>
      /// <returns></returns>
      public static string GetStringValueFromSQL(string sql, QueryParsingOptions options = QueryParsingOptions.None)
      {
          return GetObjectValueFromSql(sql, options).ToString();
      }

      /// <summary>
      /// Gets the first value of the query as B1 time.
      /// </summary>
      /// <param name="sql">The SQL.</param>
      /// <param name="options">The options.</param>
      /// <returns></returns>
      public static B1Time GetB1TimeValueFromSql(string sql, QueryParsingOptions options = QueryParsingOptions.None)
      {
          var value = GetStringValueFromSQL(sql, options);
          if (!string.IsNullOrEmpty(value))
          {
              return new B1Time(value.PadLeft(4, '0'));
          }

          return new B1Time(0, 0);
      }

      /// <summary>
      /// Gets the first value of the query as integer.
      /// </summary>
      /// <param name="sql">The SQL.</param>
      /// <param name="options">The options.</param>
      /// <returns></returns>
      public static int GetIntegerValueFromSQL(string sql, QueryParsingOptions options = QueryParsingOptions.None)
      {
          var value = GetObjectValueFromSql(sql, options);
          if (!string.IsNullOrEmpty(value.ToString()))
          {
              return Convert.ToInt32(value, CultureInfo.InvariantCulture);
          }

          return 0;
      }

      /// <summary>
      /// Gets the first value of the query as double.
      /// </summary>
      /// <param name="sql">The SQL.</param>
      /// <param name="options">The options.</param>
      /// <returns></returns>
      public static double GetDoubleValueFromSQL(string sql, QueryParsingOptions options = QueryParsingOptions.None)
      {
          var value = GetObjectValueFromSql(sql, options);
          if (!string.IsNullOrEmpty(value.ToString()))
          {
              return Convert.ToDouble(value, CultureInfo.InvariantCulture);
          }

          return 0d;
      }

      /// <summary>
      /// Gets the first value of the query as date time.
      /// </summary>
      /// <param name="sql">The SQL.</param>
      /// <param name="options">The options.</param>
      /// <returns></returns>
      public static DateTime GetDateTimeValueFromSQL(string sql, QueryParsingOptions options = QueryParsingOptions.None)
      {
          var value = GetObjectValueFromSql(sql, options);
          if (!string.IsNullOrEmpty(value.ToString()))
          {
              // Unlike the instance readers, this conversion uses the current culture, so date
              // text is parsed according to the culture of the machine.
              return Convert.ToDateTime(value);
          }

          return DateTime.MinValue;
      }

      /// <summary>
      /// Gets the first value of the query as date time, where the empty B1 date is returned as <see cref="DateTime.MinValue"/>.
      /// </summary>
      /// <param name="sql">The SQL.</param>
      /// <param name="options">The options.</param>
      /// <returns></returns>
      public static DateTime GetDateTimeValueFromSQLEx(string sql, QueryParsingOptions options = QueryParsingOptions.None)
      {
          var value = GetObjectValueFromSql(sql, options);
          if (string.IsNullOrEmpty(value.ToString()))
          {
              return DateTime.MinValue;
          }

          var date = Convert.ToDateTime(value);
          if (date == new DateTime(1899, 12, 30))
          {
              date = DateTime.MinValue;
          }

          return date;
      }

      /// <summary>
      /// Gets the next numeric code of a user table.
      /// </summary>
      /// <param name="userTable">The user table written as [@TABLENAME].</param>
      /// <returns></returns>
      public static int GetNextAutoCode(string userTable)
      {
          // The bracket check only inspects the first two characters. The name is then placed into
          // the SQL as given.
          if (!userTable.StartsWith("[@"))
          {
              throw new Exception("When calling getNextAutoCode the table must be written [@TABLENAME]: " + userTable);
          }

          if (Addon.IsHanaConnection)
          {
              return GetNextAutoCodeWithNameTakenIntoAccountHana(userTable);
          }

          // Only numeric codes are considered. When the table has none, MAX gives NULL, read as an
          // empty string, and the result is 0 rather than 1.
          return GetIntegerValueFromSQL("SELECT MAX(CAST(code AS INT))+1 as nextcode FROM " + userTable + " WHERE ISNUMERIC(Code)=1");
      }

      private static int GetNextAutoCodeWithNameTakenIntoAccountHana(string userTable)
      {
          // On HANA all codes are fetched and parsed in .NET. A table with no numeric codes gives
          // 1 here, unlike 0 on SQL Server.
          return GetHighestNumberFromStringArray(GetArrayAsStrings("SELECT Code FROM " + userTable));
      }

      private static int GetHighestNumberFromStringArray(string[] stringNumbers)
      {
          var highest = 0;
          foreach (var stringNumber in stringNumbers)
          {
              int number;
              // Codes that are not numbers, negative, or larger than int are skipped. For example,
              // "0007", "ABC" and "12" give 13.
              if (int.TryParse(stringNumber, out number) && number > highest)
              {
                  highest = number;
              }
          }

          highest++;
          return highest;
      }

      /// <summary>
      /// Gets the next code of a user table padded with leading zeroes.
      /// </summary>
      /// <param name="userTable">The user table written as [@TABLENAME].</param>
      /// <returns></returns>
      public static string GetNextAutoCodeWithLeadingZeroes(string userTable)
      {
          return AddZeroesToNextCode(GetNextAutoCode(userTable));
      }

      /// <summary>
      /// Pads the code with leading zeroes to a length of 8.
      /// </summary>
      /// <param name="nextCode">The next code.</param>
      /// <returns></returns>
      public static string AddZeroesToNextCode(int nextCode)
      {
          // Codes are padded to at least 8 characters: 42 becomes "00000042". Longer numbers are
          // not shortened.
          return nextCode.ToString().PadLeft(8, '0');
      }

      #endregion

      #region Compact lists of Recordsets

       /// <summary>
       /// Browsers
       /// </summary>
      public struct Browsers
      {
         /// <summary>
         /// Gets the warehouses.
         /// </summary>
         /// <value>The warehouses.</value>
         public static Recordset Warehouses { get { return new B1BOB().GetWareHouseList().InnerRecordset; } }

         /// <summary>
         /// Gets the employees.
         /// </summary>
         /// <value>The employees.</value>
         public static Recordset Employees { get { return DoQuery("SELECT empId FROM OHEM").InnerRecordset; } }

         /// <summary>
         /// Gets the itemgroups.
         /// </summary>
         /// <value>The itemgroups.</value>
         public static Recordset Itemgroups { get { return DoQuery("SELECT ItmsGrpCod FROM OITB").InnerRecordset; } }

         /// <summary>
         /// Gets the payment terms.
         /// </summary>
         /// <value>The payment terms.</value>
         public static Recordset PaymentTerms { get { return DoQuery("SELECT GroupNum FROM OCTG").InnerRecordset; } }

         /// <summary>
         /// Gets the items.
         /// </summary>
         /// <value>The items.</value>
         public static Recordset Items { get { return new B1BOB().GetItemList().InnerRecordset; } }

         /// <summary>
         /// Gets the business partners.
         /// </summary>
         /// <value>The business partners.</value>
         public static Recordset BusinessPartners { get { return DoQuery("SELECT CardCode, CardName, CardType FROM OCRD").InnerRecordset; } }

         /// <summary>
         /// Gets the business partners.
         /// </summary>
         /// <value>The business partners.</value>
         public static Recordset GetBusinessPartners(BoCardTypes fpType)
         {
            return new B1BOB().GetBpList(fpType).InnerRecordset;
         }

         /// <summary>
         /// Gets the gl accounts.
         /// </summary>
         /// <value>The gl accounts.</value>
         public static Recordset GlAccounts { get { return DoQuery("SELECT AcctCode FROM OACT").InnerRecordset; } }

         /// <summary>
         /// Gets the users.
         /// </summary>
         /// <value>The users.</value>
         public static Recordset Users { get { return new B1BOB().GetUserList().InnerRecordset; } }

         /// <summary>
         /// Gets the pricelists.
         /// </summary>
         /// <value>The pricelists.</value>
         public static Recordset Pricelists { get { return DoQuery("SELECT ListNum FROM OPLN").InnerRecordset; } }

         /// <summary>
         /// Gets the query groups.
         /// </summary>
         /// <value>The query groups.</value>
         public static Recordset QueryGroups { get { return DoQuery("SELECT CategoryId FROM OQCN").InnerRecordset; } }
      }


      public struct Lists
      {
         /// <summary>
         /// Gets the length UoM.
         /// </summary>
         /// <value>The length UoM.</value>
         public static B1Recordset LengthAndWidthUoM
         {
            get
            {
                return
                    DoQuery("SELECT UnitCode AS Code, UnitName AS Name FROM OLGT ORDER BY UnitCode");
            }
         }

         /// <summary>
         /// Gets the weight UoM.
         /// </summary>
         /// <value>The weight UoM.</value>
         public static B1Recordset WeightUoM { get { return DoQuery("SELECT UnitCode AS Code, UnitName AS Name FROM OWGT ORDER BY UnitCode"); } }

         /// <summary>
         /// Gets the inventory cycles.
         /// </summary>
         /// <value>The inventory cycles.</value>
         public static B1Recordset InventoryCycles { get { return DoQuery("SELECT Code, Name FROM OCYC"); } }

         /// <summary>
         /// Gets the pricelists.
         /// </summary>
         /// <value>The pricelists.</value>
         public static B1Recordset Pricelists { get { return DoQuery("SELECT ListNum AS Code, ListName AS Name FROM OPLN"); } }

         /// <summary>
         /// Gets the territories.
         /// </summary>
         /// <value>The territories.</value>
         public static B1Recordset Territories { get { return DoQuery("SELECT territryID AS Code, descript AS Name FROM OTER ORDER BY territryID"); } }

         /// <summary>
         /// Gets the customs groups.
         /// </summary>
         /// <value>The customs groups.</value>
         public static B1Recordset CustomsGroups { get { return DoQuery("SELECT CstGrpCode AS Code, CstGrpName AS Name FROM OARG ORDER BY CstGrpCode"); } }

         /// <summary>
         /// Gets the bp properties.
         /// </summary>
         /// <value>The bp properties.</value>
         public static B1Recordset BpProperties { get { return DoQuery("SELECT GroupCode AS Code, GroupName AS Name FROM OCQG ORDER BY GroupCode"); } }

         /// <summary>
         /// Gets the item properties.
         /// </summary>
         /// <value>The item properties.</value>
         public static B1Recordset ItemProperties { get { return DoQuery("SELECT ItmsTypCod AS Code, ItmsGrpNam AS Name FROM OITG ORDER BY ItmsTypCod"); } }

         /// <summary>
         /// Gets the user query groups.
         /// </summary>
         /// <value>The user query groups.</value>
         public static B1Recordset UserQueryGroups { get { return DoQuery("SELECT CategoryId AS Code, CatName AS Name FROM OQCN"); } }

         /// <summary>
         /// Gets the holidays.
         /// </summary>
         /// <value>The holidays.</value>
         public static B1Recordset Holidays { get { return DoQuery("SELECT HldCode AS Code, HldCode AS Name FROM OHLD"); } }

         /// <summary>
         /// Gets the dunning terms.
         /// </summary>
         /// <value>The dunning terms.</value>
         public static B1Recordset DunningTerms { get { return DoQuery("SELECT TermCode AS Code, TermName AS Name FROM ODUT"); } }

         /// <summary>
         /// Gets the gl accounts.
         /// </summary>
         /// <value>The gl accounts.</value>
         public static B1Recordset GlAccounts { get { return DoQuery("SELECT AcctCode AS Code, AcctName AS Name FROM OACT"); } }

         /// <summary>
         /// Gets the countries.
         /// </summary>
         /// <value>The countries.</value>
         public static B1Recordset Countries { get { return DoQuery("SELECT Code, Name FROM OCRY"); } }

         /// <summary>
         /// Gets the business partners.
         /// </summary>
         /// <value>The business partners.</value>
         public static B1Recordset BusinessPartners { get { return DoQuery("SELECT CardCode AS Code, CardName AS Name FROM OCRD"); } }

         /// <summary>
         /// Gets the customers.
         /// </summary>
         /// <value>The customers.</value>
         public static B1Recordset Customers { get { return DoQuery("SELECT CardCode AS Code, CardName AS Name FROM OCRD WHERE CardType='C'"); } }

         /// <summary>
         /// Gets the suppliers.
         /// </summary>
         /// <value>The suppliers.</value>
         public static B1Recordset Suppliers { get { return DoQuery("SELECT CardCode AS Code, CardName AS Name FROM OCRD WHERE CardType='S'"); } }

         /// <summary>
         /// Gets the leads.
         /// </summary>
         /// <value>The leads.</value>
         public static B1Recordset Leads { get { return DoQuery("SELECT CardCode AS Code, CardName AS Name FROM OCRD WHERE CardType='L'"); } }

         /// <summary>
         /// Gets the items.
         /// </summary>
         /// <value>The items.</value>
         public static B1Recordset Items { get { return DoQuery("SELECT ItemCode AS Code, ItemName AS Name FROM OITM"); } }

         /// <summary>
         /// Gets the item groups.
         /// </summary>
         /// <value>The item groups.</value>
         public static B1Recordset ItemGroups { get { return DoQuery("SELECT ItmsGrpCod AS Code, ItmsGrpNam AS Name FROM OITB"); } }

         /// <summary>
         /// Gets the payment terms.
         /// </summary>
         /// <value>The payment terms.</value>
         public static B1Recordset PaymentTerms { get { return DoQuery("SELECT GroupNum AS Code, PymntGroup AS Name FROM OCTG"); } }

         /// <summary>
         /// Gets the currencies.
         /// </summary>
         /// <value>The currencies.</value>
         public static B1Recordset Currencies { get { return DoQuery("SELECT CurrCode AS Code, CurrName AS Name FROM OCRN"); } }

         /// <summary>
         /// Gets the sales employees.
         /// </summary>
         /// <value>The sales employees.</value>
         public static B1Recordset SalesEmployees { get { return DoQuery("SELECT SlpCode AS Code, SlpName AS Name FROM OSLP ORDER BY SlpCode"); } }

         /// <summary>
         /// Gets the business partner groups.
         /// </summary>
         /// <value>The business partner groups.</value>
         public static B1Recordset BusinessPartnerGroups { get { return DoQuery("SELECT GroupCode AS Code, GroupName AS Name FROM OCRG"); } }

         /// <summary>
         /// Gets the customer groups.
         /// </summary>
         /// <value>The customer groups.</value>
         public static B1Recordset CustomerGroups { get { return DoQuery("SELECT GroupCode AS Code, GroupName AS Name FROM OCRG WHERE GroupType='C'"); } }

         /// <summary>
         /// Gets the supplier groups.
         /// </summary>
         /// <value>The supplier groups.</value>
         public static B1Recordset SupplierGroups { get { return DoQuery("SELECT GroupCode AS Code, GroupName AS Name FROM OCRG WHERE GroupType='S'"); } }

         /// <summary>
         /// Gets the bp priorities.
         /// </summary>
         /// <value>The bp priorities.</value>
         public static B1Recordset BpPriorities { get { return DoQuery("SELECT PrioCode AS Code, PrioDesc AS Name FROM OBPP"); } }

         /// <summary>
         /// Gets the tax groups eu.
         /// </summary>
         /// <value>The tax groups eu.</value>
         public static B1Recordset TaxGroupsEu { get { return DoQuery("SELECT Code, Name FROM OVTG"); } }

         /// <summary>
         /// Gets the languages.
         /// </summary>
         /// <value>The languages.</value>
         public static B1Recordset Languages { get { return DoQuery("SELECT Code, Name FROM OLNG"); } }

         /// <summary>
         /// Gets the manufacturers.
         /// </summary>
         /// <value>The manufacturers.</value>
         public static B1Recordset Manufacturers { get { return DoQuery("SELECT FirmCode AS Code, FirmName AS Name FROM OMRC"); } }

         /// <summary>
         /// Gets the tax groups sales.
         /// </summary>
         /// <value>The tax groups sales.</value>
         public static B1Recordset TaxGroupsSales { get { return DoQuery("SELECT Code, Name FROM OVTG WHERE Category='O'"); } }

         /// <summary>
         /// Gets the tax groups sales us.
         /// </summary>
         /// <value>The tax groups sales us.</value>
         public static B1Recordset TaxGroupsSalesUs { get { return DoQuery("SELECT Code, Name FROM OSTC WHERE ValidForAR='Y'"); } }

         /// <summary>
         /// Gets the tax groups purchase.
         /// </summary>
         /// <value>The tax groups purchase.</value>
         public static B1Recordset TaxGroupsPurchase { get { return DoQuery("SELECT Code, Name FROM OVTG WHERE Category='I'"); } }

         /// <summary>
         /// Gets the journal entry series.
         /// </summary>
         /// <value>The journal entry series.</value>
         public static B1Recordset JournalEntrySeries { get { return DoQuery(@"SELECT Series AS Code, SeriesName AS Name FROM NNM1 WHERE ObjectCode='30' ORDER BY Series"); } }

         /// <summary>
         /// Gets the projects.
         /// </summary>
         /// <value>The projects.</value>
         public static B1Recordset Projects { get { return DoQuery("SELECT PrjCode AS Code, PrjName AS Name FROM OPRJ"); } }

         /// <summary>
         /// Gets the distribution rules.
         /// </summary>
         /// <value>The distribution rules.</value>
         public static B1Recordset DistributionRules { get { return DoQuery("SELECT OcrCode AS Code, OcrName AS Name FROM OOCR"); } }

         /// <summary>
         /// Gets the shipping types.
         /// </summary>
         /// <value>The shipping types.</value>
         public static B1Recordset ShippingTypes { get { return DoQuery("SELECT TrnspCode AS Code, TrnspName AS Name FROM OSHP"); } }

         /// <summary>
         /// Gets the factoring indicators.
         /// </summary>
         /// <value>The factoring indicators.</value>
         public static B1Recordset FactoringIndicators { get { return DoQuery("SELECT Code, Name FROM OIDC"); } }

         /// <summary>
         /// Gets the payment methods.
         /// </summary>
         /// <value>The payment methods.</value>
         public static B1Recordset PaymentMethods { get { return DoQuery("SELECT PayMethCod, Descript FROM OPYM"); } }

         /// <summary>
         /// Gets the payment methods in.
         /// </summary>
         /// <value>The payment methods in.</value>
         public static B1Recordset PaymentMethodsIn { get { return DoQuery("SELECT PayMethCod, Descript FROM OPYM WHERE Type='I'"); } }

         /// <summary>
         /// Gets the payment methods out.
         /// </summary>
         /// <value>The payment methods out.</value>
         public static B1Recordset PaymentMethodsOut { get { return DoQuery("SELECT PayMethCod, Descript FROM OPYM WHERE Type='O'"); } }

         /// <summary>
         /// Gets the activity types.
         /// </summary>
         /// <value>The activity types.</value>
         public static B1Recordset ActivityTypes { get { return DoQuery("SELECT Code, Name FROM OCLT"); } }

         /// <summary>
         /// Gets the activity assigned to.
         /// </summary>
         /// <value>The activity assigned to.</value>
         public static B1Recordset ActivityAssignedTo { get { return DoQuery("SELECT T0.INTERNAL_K, T0.U_NAME FROM OUSR T0 WHERE T0.GROUPS!='99'"); } }

         /// <summary>
         /// Gets the employee departments.
         /// </summary>
         /// <value>The employee departments.</value>
         public static B1Recordset EmployeeDepartments { get { return DoQuery("SELECT Code, Name FROM OUDP"); } }

         /// <summary>
         /// Gets the employee termination reason.
         /// </summary>
         /// <value>The employee termination reason.</value>
         public static B1Recordset EmployeeTerminationReason { get { return DoQuery("SELECT reasonID AS Code, name AS Name FROM OHTR"); } }

         /// <summary>
         /// Gets the employee branches.
         /// </summary>
         /// <value>The employee branches.</value>
         public static B1Recordset EmployeeBranches { get { return DoQuery("SELECT Code, Name  FROM OUBR"); } }

         /// <summary>
         /// Gets the employee roles.
         /// </summary>
         /// <value>The employee roles.</value>
         public static B1Recordset EmployeeRoles { get { return DoQuery("SELECT typeID AS Code, name AS Name FROM OHTY ORDER BY name"); } }

         /// <summary>
         /// Gets the employee teams.
         /// </summary>
         /// <value>The employee teams.</value>
         public static B1Recordset EmployeeTeams { get { return DoQuery("SELECT teamID AS Code, name AS Name FROM OHTM ORDER BY name"); } }

         /// <summary>
         /// Gets the employee position.
         /// </summary>
         /// <value>The employee position.</value>
         public static B1Recordset EmployeePosition { get { return DoQuery("SELECT posID AS Code, name AS Name FROM OHPS"); } }

         /// <summary>
         /// Gets the employee status.
         /// </summary>
         /// <value>The employee status.</value>
         public static B1Recordset EmployeeStatus { get { return DoQuery("SELECT statusID AS Code, name AS Name FROM OHST"); } }

         /// <summary>
         /// Gets the type of the employee education.
         /// </summary>
         /// <value>The type of the employee education.</value>
         public static B1Recordset EmployeeEducationType { get { return DoQuery("SELECT edType AS Code, name AS Name FROM OHED"); } }

         /// <summary>
         /// Gets the budget distribution methods.
         /// </summary>
         /// <value>The budget distribution methods.</value>
         public static B1Recordset BudgetDistributionMethods { get { return DoQuery("SELECT BgdCode AS Code, BgdName AS Name FROM OBGD Order BY BgdCode "); } }

         /// <summary>
         /// Gets the users.
         /// </summary>
         /// <value>The users.</value>
         public static B1Recordset Users { get { return DoQuery("SELECT USER_CODE AS Code, U_NAME AS Name FROM OUSR Order BY U_NAME"); } }

         /// <summary>
         /// Gets the warehouses.
         /// </summary>
         /// <value>The warehouses.</value>
         public static B1Recordset Warehouses { get { return DoQuery("SELECT WhsCode AS Code, WhsName AS Name FROM OWHS"); } }

         /// <summary>
         /// Gets the freight.
         /// </summary>
         /// <value>The freight.</value>
         public static B1Recordset Freight { get { return DoQuery("SELECT ExpnsCode AS Code, ExpnsName AS Name FROM OEXD"); } }
      }
      #endregion

      #region SBO DI API

      /// <summary>
      /// Getter object for object generation
      /// </summary>
      /// <typeparam name="T"><see cref="IB1Object"/></typeparam>
        /// <remarks>Should not be used directly anymore. Use Addon.DataLayer.ObjectGenerator instead</remarks>
      public static class ObjectGenerator<T> where T : IB1Object, new()
      {
         /// <summary>
         /// Gets the user table record.
         /// </summary>
         /// <param name="code">The code.</param>
         /// <returns></returns>
         /// <remarks>Should not be used directly anymore. Use Addon.DataLayer.ObjectGenerator instead</remarks>
         public static T GetUserTableRecord(string code)
         {
             if (Addon.IsHanaConnection)
             {
                 // HANA needs double-quoted identifiers, and SQL Server uses brackets. In both,
                 // single quotes in the code are doubled, and FirstOrDefault gives default(T) when
                 // no row matches.
                 return GetUserTableRecords(" WHERE \"Code\" = N'" + code.Replace("'", "''") + "' ").FirstOrDefault();
             }
             else
             {
                 return GetUserTableRecords(" WHERE [Code] = N'" + code.Replace("'", "''") + "' ").FirstOrDefault();
             }
         }

         /// <summary>
         /// Gets all records from the database
         /// </summary>
         /// <returns>List of type of the class with data</returns>
         /// <remarks>Should not be used directly anymore. Use Addon.DataLayer.ObjectGenerator instead</remarks>
         public static List<T> GetRecords()
         {
             return GetUserTableRecords(null);
         }

         /// <summary>
         /// Gets all records from the datase satisfying the condition
         /// </summary>
         /// <returns>List of type of the class with data</returns>
         /// <remarks>Should not be used directly anymore. Use Addon.DataLayer.ObjectGenerator instead</remarks>
         [Obsolete("20191012: Warning - This method might not work on HANA. Ask TLK for more info")]
         public static List<T> GetRecords(string whereCondition)
         {
             return GetUserTableRecords(whereCondition);
         }

         /// <summary>
         /// Gets all records from the datase satisfying the condition
         /// </summary>
         /// <returns>List of type of the class with data</returns>
         /// <remarks>Should not be used directly anymore. Use Addon.DataLayer.ObjectGenerator instead</remarks>
         [Obsolete("20191012: Warning - This method might not work on HANA. Ask TLK for more info")]
         public static List<T> GetRecords(string whereCondition, List<B1RecordsetCommandParameter> parameters)
         {
             return GetUserTableRecords(whereCondition, parameters);
         }

         private static List<T> GetUserTableRecords(string whereCondition, List<B1RecordsetCommandParameter> parameters = null)
         {
             var results = new Dictionary<string, object>();
             var container = new T();

             var classMap = ObjectGeneratorHelper.GetInformationFromClassAttribute(container.GetType());
             var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(container.GetType());
             var propertySubTableMaps = ObjectGeneratorHelper.GetB1PropertySubTableMap(container.GetType());
             var propertySubObjectMaps = ObjectGeneratorHelper.GetB1PropertySubObjectMap(container.GetType());

             // Headers are queried only when T has mapped fields or sub-objects. Otherwise the
             // result is an empty list.
             if ((propertyMap.Count > 0) || (propertySubObjectMaps.Count > 0))
             {
                 var header = ObjectGeneratorHelper.BuildHeaderSql(Addon.IsHanaConnection, whereCondition, propertyMap, classMap, propertySubObjectMaps);
                 if (parameters != null)
                 {
                     var recordsetCommand = new B1RecordsetCommand(header, QueryParsingOptions.None)
                                                {
                                                   Parameters = parameters
                                                };
                     // With parameters, the command builds the final SQL text. Without them, the
                     // built header SQL runs as is.
                     B1RecordSetObjectGeneratorHelper.MapHeaderIntoRecords(typeof(T), recordsetCommand.GetSqlToExecute(), propertyMap, propertySubTableMaps, results, propertySubObjectMaps);
                 }
                 else
                 {
                     B1RecordSetObjectGeneratorHelper.MapHeaderIntoRecords(typeof(T), header, propertyMap, propertySubTableMaps, results, propertySubObjectMaps);
                 }
             }

             // Lines are loaded by a separate query per sub-table, only after all headers exist,
             // because each line is attached by looking up its header's key.
             if (propertySubTableMaps.Count > 0 && results.Count > 0)
             {
                 B1RecordSetObjectGeneratorHelper.CollectSubTableData(propertySubTableMaps, results);
             }

             return results.Values.Select(x => (T)x).ToList();
         }

          /// <summary>
          /// Gets the records from query.
          /// </summary>
          /// <param name="command">The command.</param>
          /// <returns></returns>
          /// <remarks>Should not be used directly anymore. Use Addon.DataLayer.ObjectGenerator instead</remarks>
          public static List<T> GetRecordsFromQuery(B1RecordsetCommand command)
          {
              return GetRecordsFromQuery(command.GetSqlToExecute().ToString());
          }

          /// <summary>
          /// Gets the records from query.
          /// </summary>
          /// <param name="sql">The SQL.</param>
          /// <returns></returns>
          /// <remarks>Should not be used directly anymore. Use Addon.DataLayer.ObjectGenerator instead</remarks>
          public static List<T> GetRecordsFromQuery(string sql)
          {
              var results = new Dictionary<string, object>();
              var container = new T();
              var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(container.GetType());
              var propertySubTableMaps = ObjectGeneratorHelper.GetB1PropertySubTableMap(container.GetType());
              var propertySubObjectMaps = ObjectGeneratorHelper.GetB1PropertySubObjectMap(container.GetType());

              if ((propertyMap.Count > 0) || (propertySubObjectMaps.Count > 0))
              {
                  B1RecordSetObjectGeneratorHelper.MapHeaderIntoRecords(typeof (T), new StringBuilder(sql),
                                                                        propertyMap, propertySubTableMaps, results,
                                                                        propertySubObjectMaps);
              }

              if (propertySubTableMaps.Count > 0 && results.Count > 0)
              {
                  B1RecordSetObjectGeneratorHelper.CollectSubTableData(propertySubTableMaps, results);
              }

              return results.Values.Select(x => (T) x).ToList();
          }
      }

      internal static class B1RecordSetObjectGeneratorHelper
      {
          internal static void MapHeaderIntoRecords(Type type, StringBuilder sql, List<ObjectGeneratorHelper.PropertyMap> fieldPropertyMap, List<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap, Dictionary<string, object> results, List<ObjectGeneratorHelper.SubObjectMap> subObjectMaps)
          {
              var linesMaps = new Dictionary<ObjectGeneratorHelper.SubTablePropertyMap, Dictionary<string, object>>();

              var data = new B1Recordset(sql, QueryParsingOptions.ExpectMultiLine);
              while (!data.EoF)
              {
                  // Get mapped properties
                  var objectToApplyDataTo = Activator.CreateInstance(type);
                  // The key is upper-cased so that lines, whose key MapLinesIntoRecords also
                  // upper-cases, match headers regardless of case. When no property matches the
                  // link uid, GetValues returns a fresh GUID, so each row gets its own key and
                  // duplicates are never detected.
                  var key = GetValues(data, objectToApplyDataTo, fieldPropertyMap, GetHeaderPropertyUid(subTablePropertyMap, fieldPropertyMap)).ToUpperInvariant();

                  // Instantiate subobjects
                  foreach (var subObjectMap in subObjectMaps)
                  {
                      // A sub-object whose include condition is not met stays null on the header.
                      // The condition field must be among the mapped header fields, otherwise
                      // First throws.
                      if (!string.IsNullOrEmpty(subObjectMap.OnlyIncludeIfHeaderFieldName) && !string.IsNullOrEmpty(subObjectMap.OnlyIncludeIfHeaderFieldHasValue)
                          && fieldPropertyMap.First(x => x.PropertyIdentifier.Uid == subObjectMap.OnlyIncludeIfHeaderFieldName).PropertyInfo.GetValue(objectToApplyDataTo,null).ToString() != subObjectMap.OnlyIncludeIfHeaderFieldHasValue)
                      {
                          continue;
                      }
                      var subObjectInstance = Activator.CreateInstance(subObjectMap.PropertyInfo.PropertyType);
                      subObjectMap.PropertyInfo.SetValue(objectToApplyDataTo, subObjectInstance, null);
                      var subObjectPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObjectInstance.GetType());
                      GetValues(data, subObjectInstance, subObjectPropertyMap, GetHeaderPropertyUid(subTablePropertyMap, fieldPropertyMap));

                      var subObjectTablePropertyMap = ObjectGeneratorHelper.GetB1PropertySubTableMap(subObjectInstance.GetType());
                      if (subObjectTablePropertyMap.Count > 0)
                      {
                          // A sub-object's lines are collected after all headers have been read,
                          // using the same row key as the header.
                          InstantiateSubLinesProperties(subObjectInstance, subObjectTablePropertyMap);
                          // Build dictionary to collect sub line data
                          GetSubObjectLineMap(subObjectTablePropertyMap, linesMaps, key, subObjectInstance);
                      }
                  }

                  // All header fields are collected, and all subobjects are instantiated
                  InstantiateSubLinesProperties(objectToApplyDataTo, subTablePropertyMap);

                  // The cursor advances before the duplicate check, so a duplicate-key exception
                  // leaves the recordset one row further on. Nothing below reads from the
                  // recordset, so this order does not affect the mapped values.
                  data.MoveNext();

                  // Two header rows with the same link key would make line rows ambiguous, so
                  // duplicates throw instead of being overwritten.
                  if (results.ContainsKey(key))
                  {
                      throw new SboDataAccessDuplicateKeyException(
                          "Duplicate Key '" + key + "' found for object '" + type.FullName +
                          "' while reading data from the database. Please follow online article https://support.example/Link/DuplicateKey on how to remove the duplicates");
                  }

                  results.Add(key, objectToApplyDataTo);
              }
              // Free B1 objects
              data = null;

              // Since all records are created, collect all sub data from following records
              CollectSubTableFromLineMap(linesMaps);

              GC.Collect();
          }

          private static void CollectSubTableFromLineMap(Dictionary<ObjectGeneratorHelper.SubTablePropertyMap, Dictionary<string, object>> linesMaps)
          {
              foreach (var kvp in linesMaps)
              {
                  CollectSubTableData(new List<ObjectGeneratorHelper.SubTablePropertyMap> {kvp.Key}, kvp.Value);
              }
          }

          private static void GetSubObjectLineMap(List<ObjectGeneratorHelper.SubTablePropertyMap> subObjectTablePropertyMap, Dictionary<ObjectGeneratorHelper.SubTablePropertyMap, Dictionary<string, object>> linesMaps, string keyToUpper, object subObjectInstance)
          {
              // Build dictionary to collect sub line data
              foreach (var subTableMap in subObjectTablePropertyMap)
              {
                  // Sub-line maps are grouped by Uid, not by map instance, because every header
                  // row returns new map objects for the same sub-table. Adding the same header key
                  // twice for one Uid throws from Dictionary.Add.
                  if (linesMaps.All(x => x.Key.Uid != subTableMap.Uid))
                  {
                      linesMaps.Add(subTableMap, new Dictionary<string, object> { { keyToUpper, subObjectInstance } });
                  }
                  else
                  {
                      linesMaps.First(x => x.Key.Uid == subTableMap.Uid).Value.Add(keyToUpper, subObjectInstance);
                  }
              }
          }

          private static string GetHeaderPropertyUid(List<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap, List<ObjectGeneratorHelper.PropertyMap> fieldPropertyMap)
          {
              // Determinw which key should be used for linking lines (Could be either from a subtable or main table)
              return subTablePropertyMap.Count > 0 ? subTablePropertyMap[0].HeaderPropertyUidToMatch : fieldPropertyMap.FirstOrDefault(x => x.PropertyIdentifier.Options.HasFlag(B1PropertyOptions.PrimaryKey))?.PropertyIdentifier.Uid;
          }

          internal static void CollectSubTableData(IEnumerable<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap, Dictionary<string, object> results)
          {
             foreach (var submap in subTablePropertyMap)
             {
                // The sub-table property must be a generic collection; its first type argument is
                // the line type.
                Type subMapType = submap.PropertyInfo.PropertyType.GetGenericArguments()[0];
                List<ObjectGeneratorHelper.PropertyMap> linesFieldPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subMapType);
                List<ObjectGeneratorHelper.SubObjectMap> linesPropertySubObjectMaps = ObjectGeneratorHelper.GetB1PropertySubObjectMap(subMapType);

                if ((linesFieldPropertyMap.Count > 0) || (linesPropertySubObjectMaps.Count > 0))
                {
                    var sqlLines = ObjectGeneratorHelper.BuildLineSql(Addon.IsHanaConnection, results, linesFieldPropertyMap, submap, linesPropertySubObjectMaps);
                    MapLinesIntoRecords(results, sqlLines, subMapType, linesFieldPropertyMap, submap, linesPropertySubObjectMaps);
                }
             }
          }

          private static void MapLinesIntoRecords(Dictionary<string, object> results, StringBuilder sqlLines, Type genericArgumentType, List<ObjectGeneratorHelper.PropertyMap> linesFieldPropertyMap, ObjectGeneratorHelper.SubTablePropertyMap subTableMap, List<ObjectGeneratorHelper.SubObjectMap> subObjectMaps)
          {
              // Line SQL is built from every header key in the results, so one query fetches the
              // lines of all headers.
              var data = new B1Recordset(sqlLines, QueryParsingOptions.ExpectMultiLine);
              // Handle lines
              while (!data.EoF)
              {
                  // Get mapped properties
                  var objectToApplyDataTo = Activator.CreateInstance(genericArgumentType);
                  string key = GetValues(data, objectToApplyDataTo, linesFieldPropertyMap, subTableMap.LinesPropertyUidToMatch);

                  // Instantiate subobjects
                  foreach (var subObjectMap in subObjectMaps)
                  {
                      object subObjectInstance = Activator.CreateInstance(subObjectMap.PropertyInfo.PropertyType);
                      subObjectMap.PropertyInfo.SetValue(objectToApplyDataTo, subObjectInstance, null);
                      var subObjectPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObjectInstance.GetType());
                      GetValues(data, subObjectInstance, subObjectPropertyMap, subTableMap.LinesPropertyUidToMatch);
                  }

                  // Every line row must belong to a header read earlier. A line key that has no
                  // header means the line query and the header query disagree, so this throws
                  // rather than dropping the line.
                  if (!results.ContainsKey(key.ToUpperInvariant()))
                  {
                      throw new Exception("Could not map lines data as header result did not contain key: " + key);
                  }

                  // Add to all the previously genereated lines
                  var lines = subTableMap.PropertyInfo.GetValue(results[key.ToUpperInvariant()], null);

                  // The list type is found only at run time, so Add is called by reflection. If
                  // the property type has no Add method, the line is built and then silently
                  // dropped.
                  var addMethod = subTableMap.PropertyInfo.PropertyType.GetMethod("Add");
                  addMethod?.Invoke(lines, new[]{objectToApplyDataTo});

                  data.MoveNext();
              }
              // Free B1 objects
              data = null;

              GC.Collect();
          }

          private static void InstantiateSubLinesProperties(object objectToApplyDataTo, ICollection<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap)
          {
              if (subTablePropertyMap.Count == 0)
              {
                  return;
              }
              foreach (var subtablemap in subTablePropertyMap)
              {
                  // Any list already set on the property is replaced with a new, empty instance.
                  subtablemap.PropertyInfo.SetValue(objectToApplyDataTo, Activator.CreateInstance(subtablemap.PropertyInfo.PropertyType), null);
              }
          }

          private static string GetValues(B1Recordset rs, object @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap, string headerPropertyUid)
          {
              // The GUID default keeps rows unique when no mapped property is the link field. Only
              // a string, integer, enum or UoMEntry link field replaces it; any other type used as
              // the link field throws.
              var primaryKeyValue = Guid.NewGuid().ToString();
              foreach (ObjectGeneratorHelper.PropertyMap map in propertyMap)
              {
                  var mapValueType = map.ValueType;
                  try
                  {
                      switch (mapValueType)
                      {
                         case B1ValueType.String:
                         case B1ValueType.DataSource:
                            var value = rs.GetValueAsString(map.PropertyIdentifier.Uid);
                            map.PropertyInfo.SetValue(@object, value, null);
                            // The uid comparison ignores case, so attribute uids and header uids
                            // may differ in case.
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                primaryKeyValue = value;
                            }
                               break;
                           case B1ValueType.Integer:
                           case B1ValueType.Enum:
                         case B1ValueType.UoMEntry:
                            var valueint32 = rs.GetValueAsInteger(map.PropertyIdentifier.Uid);
                            map.PropertyInfo.SetValue(@object, valueint32, null);
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                primaryKeyValue = valueint32.ToString(CultureInfo.InvariantCulture);
                            }
                               break;
                           case B1ValueType.UoMDouble:
                           case B1ValueType.Double:
                            var valuedouble = rs.GetValueAsDouble(map.PropertyIdentifier.Uid);
                            map.PropertyInfo.SetValue(@object, valuedouble, null);
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                            }
                               break;
                           case B1ValueType.UoMDecimal:
                           case B1ValueType.Decimal:
                            var valuedecimal = rs.GetValueAsDecimal(map.PropertyIdentifier.Uid);
                            map.PropertyInfo.SetValue(@object, valuedecimal, null);
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                            }
                               break;
                           case B1ValueType.DateTime:
                            var valuedatetime = rs.GetValueAsDateTimeEx(map.PropertyIdentifier.Uid);
                            map.PropertyInfo.SetValue(@object, valuedatetime, null);
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                            }
                               break;
                           case B1ValueType.Time:
                            var valueTime = rs.GetValueAsB1Time(map.PropertyIdentifier.Uid);
                            map.PropertyInfo.SetValue(@object, valueTime, null);
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                            }
                               break;
                           case B1ValueType.Bool:
                         case B1ValueType.YesNo:
                            var valuebool = rs.GetValueAsBoolean(map.PropertyIdentifier.Uid);
                            map.PropertyInfo.SetValue(@object, valuebool, null);
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                            }
                               break;
                           default:
                              // A value type with no mapping stops the whole read instead of
                              // leaving the property at its default.
                              throw new ArgumentOutOfRangeException("mapValueType");
                        }
                  }
                  catch (Exception e)
                  {
                      // Resolving the table name is only for the error text. If it fails, "???" is
                      // kept so the original value error is still reported.
                      var databaseTable = "???";
                      try
                      {
                          databaseTable = ObjectGeneratorHelper.GetInformationFromClassAttribute(@object.GetType()).Uid;
                      }
                      catch{}

                      // The field, table and value type are added to the message, and the cause is
                      // kept as the inner exception.
                      throw new Exception(string.Format("Error getting value from database field '{0}' in table '{1}' of valuetype '{2}' (Please check for odd values in this column): {3}", map.PropertyIdentifier.Uid, databaseTable, mapValueType, e.Message), e);
                  }
                  
              }

              return primaryKeyValue;
          }
      }

      #endregion
   }
}
