/*
 * Converts a weight value from one unit code to another. It uses a unit table that is loaded from
 * OWGT on first use and then kept in a static field. GetWeightInSpecificUnit makes sure the table
 * is loaded, looks up both units and scales the value through each unit's weight in milligrams.
 * Nothing in this class clears or reloads the cached list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;

namespace SBO.Businesslogic
{
    public static class B1WeightHelper
    {
        private static List<B1Weight> _cachedData;

        public static double GetWeightInSpecificUnit(int unit, double weight, int outputUnit)
        {
            // Called only to make sure _cachedData is filled; the lookups read the field directly.
            GetWeightData();
            B1Weight weightInput = _cachedData.FirstOrDefault(x => x.UnitCode == unit);
            if (weightInput == null)
            {
                throw new Exception("Could not find weight with unitCode [" + unit + "]");
            }
            B1Weight weightOutput = _cachedData.FirstOrDefault(x => x.UnitCode == outputUnit);
            if (weightOutput == null)
            {
                throw new Exception("Could not find weight with unitCode [" + outputUnit + "]");
            }
            // The value is converted into milligrams and then into the output unit. Example: an
            // input unit of 1000000 mg, a value of 2 and an output unit of 1000 mg give
            // 1000000*2/1000 = 2000.
            return weightInput.WeightInMilligram*weight/weightOutput.WeightInMilligram;
        }

        public static List<B1Weight> GetWeightData()
        {
            // The database is read only while the field is null, and later calls share the same
            // list.
            return _cachedData ?? (_cachedData = GetFromDatabase());
        }

        private static List<B1Weight> GetFromDatabase()
        {
            List<B1Weight> countryObjects = new List<B1Weight>();
            using (IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords("SELECT UnitCode, UnitDisply, UnitName, WightInMG FROM OWGT"))
            {
                countryObjects.AddRange(reader.Rows.Select(row => new B1Weight(row.GetValueAsInteger("UnitCode"), row.GetValueAsString("UnitDisply"), row.GetValueAsString("UnitName"), row.GetValueAsDouble("WightInMG"))));
            }
            GC.Collect();
            return countryObjects;
        }
    }

    /// <summary>
    /// Holds one OWGT row with values that are fixed at construction.
    /// </summary>
    public class B1Weight
    {
        public int UnitCode { get; private set; }
        public string UnitDisplay { get; private set; }
        public string UnitName { get; private set; }
        public double WeightInMilligram { get; private set; }

        public B1Weight(int unitCode, string unitDisplay, string unitName, double weightInMilligram)
        {
            UnitCode = unitCode;
            UnitDisplay = unitDisplay;
            UnitName = unitName;
            WeightInMilligram = weightInMilligram;
        }
    }
}
