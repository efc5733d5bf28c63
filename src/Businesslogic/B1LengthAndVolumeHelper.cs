/*
 * Converts a length or volume value from one unit code to another. It uses a unit table that is
 * loaded from OLGT on first use and then kept in a static field. GetLengthOrVolumeInSpecificUnit
 * makes sure the table is loaded, looks up both units and scales the value through each unit's
 * size in millimetres. Nothing in this class clears or reloads the cached list once it is filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;

namespace SBO.Businesslogic
{
    public static class B1LengthAndVolumeHelper
    {
        /// <summary>
        /// Null until the first call to GetLengthData; after that it holds every OLGT row for the
        /// rest of the process.
        /// </summary>
        private static List<B1LengthAndVolume> _cachedData;

        public static double GetLengthOrVolumeInSpecificUnit(int unit, double lengthOrVolume, int outputUnit)
        {            
            // Called only for its side effect of filling _cachedData; the lookups below read the
            // field directly.
            GetLengthData();
            B1LengthAndVolume lengthOrVolumeInput = _cachedData.FirstOrDefault(x => x.UnitCode == unit);
            if (lengthOrVolumeInput == null)
            {
                // An unknown unit code ends the conversion with an exception rather than returning
                // a default value.
                throw new Exception("Could not find lenght/volume with unitCode [" + unit + "]");
            }
            B1LengthAndVolume lengthOrVolumeOutput = _cachedData.FirstOrDefault(x => x.UnitCode == outputUnit);
            if (lengthOrVolumeOutput == null)
            {
                throw new Exception("Could not find lenght/volume with unitCode [" + outputUnit + "]");
            }
            // The value is converted into millimetres and then into the output unit. Example: an
            // input unit of size 10, a value of 3 and an output unit of size 1000 give 10*3/1000 =
            // 0.03.
            return lengthOrVolumeInput.SizeInMillimeter*lengthOrVolume/lengthOrVolumeOutput.SizeInMillimeter;
        }

        public static List<B1LengthAndVolume> GetLengthData()
        {
            // The query runs only while the field is null, so every later call returns the same
            // list instance.
            return _cachedData ?? (_cachedData = GetFromDatabase());
        }

        private static List<B1LengthAndVolume> GetFromDatabase()
        {
            List<B1LengthAndVolume> lengthDataObjects = new List<B1LengthAndVolume>();
            using (IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords("SELECT UnitCode, UnitDisply, UnitName, VolDisply, SizeInMM FROM OLGT"))
            {                
                // Each OLGT row becomes one immutable B1LengthAndVolume, with SizeInMM read as a
                // double.
                lengthDataObjects.AddRange(reader.Rows.Select(row => new B1LengthAndVolume(row.GetValueAsInteger("UnitCode"), row.GetValueAsString("UnitDisply"), row.GetValueAsString("UnitName"), row.GetValueAsString("VolDisply"), row.GetValueAsDouble("SizeInMM"))));
            }
            GC.Collect();
            return lengthDataObjects;
        }
    }

    /// <summary>
    /// Holds one OLGT row. The setters are private, so the values cannot change after construction.
    /// </summary>
    public class B1LengthAndVolume
    {
        public int UnitCode { get; private set;}
        public string UnitDisplay { get; private set;}
        public string UnitName { get; private set; }
        public string VolDisplay { get; private set;}
        public double SizeInMillimeter { get; private set;}

        public B1LengthAndVolume(int unitCode, string unitDisplay, string unitName, string volDisplay, double sizeInMillimeter)
        {
            UnitCode = unitCode;
            UnitDisplay = unitDisplay;
            UnitName = unitName;
            VolDisplay = volDisplay;
            SizeInMillimeter = sizeInMillimeter;
        }
    }
}
