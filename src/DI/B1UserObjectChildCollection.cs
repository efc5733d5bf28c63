/*
 * Looks up child tables of one UDO record by table code, removing the table prefix from the code
 * first and delegating the lookup to the record.
 */
using SBO.DI.Metadata;

namespace SBO.DI
{
    public class B1UserObjectChildCollection
    {
        private readonly B1UserObjectLine _innerRecord;

        public B1UserObjectChildCollection(B1UserObjectLine record)
        {
            _innerRecord = record;
        }

        public B1UserObjectChild this[string childUid]
        {
            get
            {
                // The prefix is removed here as well, so both "@MYLINES" and "MYLINES" reach the
                // record in the same form.
                childUid = MetaDataHelper.RemoveTablePrefix(childUid);
                return _innerRecord.Child(childUid);
            }
        }
    }
}
