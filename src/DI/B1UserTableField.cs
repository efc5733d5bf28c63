using System;
using System.Globalization;
using SBO.Businesslogic;

namespace SBO.DI
{
  /// <summary>
  /// Handles the fields in the SAPbobsCom.Field class and have
  /// get and set functionality that makes returning all data easy
  /// and nice to work with.
  /// </summary>
  public class B1UserTableField
  {
    /// <summary>
    /// Constructor - Takes in the Field to handle for user / userdefined searches
    /// </summary>
    /// <param name="field">Field data</param>
    public B1UserTableField(SAPbobsCOM.Field field)
    {
      // The wrapper never copies the field; every property reads and writes this COM object
      // directly, so changes land in the record that owns it.
      InnerField = field;
    }
    ~B1UserTableField()
    {
      InnerField = null;
      GC.Collect();
    }

    /// <summary>
    /// The inner core field object
    /// </summary>
    public SAPbobsCOM.Field InnerField { get; private set; }

    /// <summary>
    /// Default value of the element if it is a userdefined element
    /// </summary>
    public string DefaultValue { get { return InnerField.DefaultValue; } }

    /// <summary>
    /// Returns the UserTable value as a string
    /// </summary>
    public string ValueAsString
    {
      // Throws NullReferenceException if the field value is null.
      get { return InnerField.Value.ToString(); }
      set { InnerField.Value = value; }
    }

    /// <summary>
    /// Returns the UserTable value as a B1Time
    /// </summary>
    public B1Time ValueAsB1Time
    {
      get { return new B1Time(Convert.ToDateTime(InnerField.Value)); }
      set { InnerField.Value = value.GetAsDateTime(); }
    }

    /// <summary>
    /// Returns the UserTable value as a DateTime
    /// </summary>
    public DateTime ValueAsDateTime
    {
      get { return Convert.ToDateTime(InnerField.Value); }
      set { InnerField.Value = value; }
    }

    /// <summary>
    /// Returns the UserTable value as a DateTime, or DateTime.MinValue in case of DiAPI error
    /// </summary>
    public DateTime ValueAsDateTimeEx
    {
      get {
        var output = Convert.ToDateTime(InnerField.Value);
        // 30 December 1899 is the OLE Automation zero date, so an empty date field comes back as
        // it; it is mapped to DateTime.MinValue so callers can test for "no date".
        return output == new DateTime(1899, 12, 30) ? DateTime.MinValue : output;
      }
      set { InnerField.Value = value; }
    }

    /// <summary>
    /// Returns the UserTable value as Integer
    /// </summary>
    public int ValueAsInteger
    {
      // Invariant culture keeps numeric parsing independent of the machine's regional settings
      // when the value arrives as a string.
      get { return Convert.ToInt32(InnerField.Value, CultureInfo.InvariantCulture); }
      set { InnerField.Value = value; }
    }

    /// <summary>
    /// Returns the UserTable value as a double
    /// </summary>
    public double ValueAsDouble
    {
      get { return Convert.ToDouble(InnerField.Value, CultureInfo.InvariantCulture); }
      set { InnerField.Value = value; }
    }

    /// <summary>
    /// Returns the UserTable value as a decimal (CURRENCY)
    /// </summary>
    public decimal ValueAsDecimal
    {
      // Goes through double, so a currency value keeps only double precision both when read and
      // when written.
      get { return Convert.ToDecimal(ValueAsDouble, CultureInfo.InvariantCulture); }
      set { ValueAsDouble = Convert.ToDouble(value, CultureInfo.InvariantCulture); }
    }

    /// <summary>
    /// Returns the UserTable value as a bool (Y/N)
    /// </summary>
    public bool ValueAsBool
    {
      // Only an exact "Y" counts as true; "N", lowercase "y", an empty value and anything else all
      // read as false.
      get { return InnerField.Value.ToString() == "Y"; }
      // Writes back only "Y" or "N", matching what the getter recognizes.
      set { InnerField.Value = value ? "Y" : "N"; }
    }

    /// <summary>
    /// If field is linked with a table, return the table name, ELSE an empty value
    /// </summary>
    public string LinkedTable { get { return InnerField.LinkedTable; } }

    /// <summary>
    /// Mandatory
    /// </summary>
    public SAPbobsCOM.BoYesNoEnum Mandatory { get { return InnerField.Mandatory; } }

    /// <summary>
    /// Valid values that the user can choose
    /// </summary>
    public SAPbobsCOM.ValidValues ValidValues { get { return InnerField.ValidValues; } }

    /// <summary>
    /// Description of the userdefined field
    /// </summary>
    public string Description { get { return InnerField.Description; } }

    /// <summary>
    /// The size of the userdefined field
    /// </summary>
    public int Size { get { return InnerField.Size; } }


    /// <summary>
    /// The value of this field - Allows User to set value without knowing underlying type
    /// </summary>
    public object Value
    {
      get { return InnerField.Value; }
      set { InnerField.Value = value; }
    }
  }
}
