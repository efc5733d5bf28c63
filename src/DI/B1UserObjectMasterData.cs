/*
 * Specialises B1UserObject for objects keyed by their Code field, with a lookup, an add that
 * returns the new Code, and an existence test.
 */
using System.Runtime.InteropServices;

namespace SBO.DI
{
    public class B1UserObjectMasterData : B1UserObject
    {
        public B1UserObjectMasterData(string uid)
            : base(uid)
        {
        }

        public void GetByKey(string code)
        {
            GetByKey("Code", code);
        }

        public string Add()
        {
            var ret = base.Add().GetProperty("Code").ToString();
            return ret;
        }

        /// <summary>
        /// Any COMException from the lookup counts as not found, and other exceptions propagate.
        /// </summary>
        public bool ExistRecord(string code)
        {
            try
            {
                GetByKey(code);
                return true;
            }
            catch (COMException)
            {
                return false;
            }
        }
    }
}
