/*
 * Declares the add, change and remove operations on mapped user-table records, and an abstract
 * base that leaves all four to derived classes.
 */
namespace SBO.DataAccess
{
    /// <summary>
    /// Adds, changes and removes the records of user tables from objects mapped by B1Table/B1Field.
    /// </summary>
    public interface IDataLayerUserTable
    {
        string AddRecord(IB1Object @object, UserTableAddOption option = UserTableAddOption.InsertAndUseSboSeries);

        void AddRecordIfItDoesNotExist(IB1Object @object);

        void UpdateRecord(IB1Object @object);

        void RemoveRecord(IB1Object @object);
    }

    public abstract class DataLayerUserTable : IDataLayerUserTable
    {
        /// <summary>
        /// Defaults bind to the caller's static type, so keep this equal to the interface's
        /// default.
        /// </summary>
        public abstract string AddRecord(IB1Object @object, UserTableAddOption option = UserTableAddOption.InsertAndUseSboSeries);

        public abstract void AddRecordIfItDoesNotExist(IB1Object @object);

        public abstract void UpdateRecord(IB1Object @object);

        public abstract void RemoveRecord(IB1Object @object);
    }
}
