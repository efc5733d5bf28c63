using System;
using System.Linq;
using SBO.DI;

namespace SBO.DataAccess.DI
{
    /// <summary>
    /// This class represents the logic for accessing user tables.
    /// </summary>
    public class B1RecordsetDataLayerUserTable : DataLayerUserTable
    {
        /// <summary>
        /// Adds data to a user table. 
        /// </summary>
        public override string AddRecord(IB1Object @object, UserTableAddOption option = UserTableAddOption.InsertAndUseSboSeries)
        {
            // The default option adds the record under its own code and name, taking the next code of
            // the table for whichever is missing; the auto-code options always take the next code, and
            // the GUID option a GUID.
            switch (option)
            {
                case UserTableAddOption.InsertAndUseSboSeries:
                    return B1UserTable.AddRecord(@object, !HasValue(@object, "Code"), !HasValue(@object, "Name"));
                case UserTableAddOption.DoNotReloadTableInformation:
                case UserTableAddOption.AutoIncrementCode:
                case UserTableAddOption.InsertIfNotExists:
                case UserTableAddOption.IgnoreOnDuplicateKey:
                    // The record comes without a code: the next code of the table, which no record
                    // has yet, is taken, and the name is set to it.
                    return B1UserTable.AddRecord(@object, true, true);
                case UserTableAddOption.InsertWithGuid:
                    return B1UserTable.AddRecordWithGuidAsCode(@object, true);
                default:
                    // Any option value outside those handled above is rejected rather than
                    // ignored.
                    throw new ArgumentOutOfRangeException(nameof(option), option, null);
            }
        }

        /// <summary>
        /// add if it doesnt exists
        /// </summary>
        public override void AddRecordIfItDoesNotExist(IB1Object @object)
        {
            // Insert-only helper; the existence check and the key it uses are handled inside
            // B1UserTable.
            B1UserTable.AddRecordIfItDoesNotExist(@object);
        }

        public override void UpdateRecord(IB1Object @object)
        {
            B1UserTable.UpdateRecord(@object);
        }

        public override void RemoveRecord(IB1Object @object)
        {
            B1UserTable.RemoveRecord(@object);
        }

        private static bool HasValue(IB1Object @object, string uid)
        {
            var map = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType())
                .FirstOrDefault(x => string.Equals(x.PropertyIdentifier.Uid, uid, StringComparison.OrdinalIgnoreCase));
            return !string.IsNullOrEmpty(map?.PropertyInfo.GetValue(@object, null) as string);
        }
    }
}
