/*
 * Looks up a business partner's price list number, discount group object and discount group
 * relation by card code. It reads one row from OCRD through the data layer and keeps the result in
 * a static per-process dictionary. Later calls with the same code return the cached instance
 * without querying, and ClearCache drops the whole dictionary so the next lookup reads again.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Control
{
    using System;
    using System.Collections.Generic;
    using DataAccess;
    using Model;

    [Obsolete("20171020 - Pending Removal - Use new SBO.Businesslogic.SpecialPricesController().GetItemPrice() instead")]
    public static class BusinessPartnerController
    {
        /// <summary>
        /// Created lazily by GetBusinessPartner and set back to null by ClearCache; keys are card
        /// codes compared case-sensitively by the default string comparer.
        /// </summary>
        private static Dictionary<string, BusinessPartner> _cachedBusinesspartners;

        public static void ClearCache()
        {
            _cachedBusinesspartners = null;
        }

        public static BusinessPartner GetBusinessPartner(string bpCardCode)
        {
            if (string.IsNullOrEmpty(bpCardCode))
                throw new ArgumentException("bpCardCode was null or empty string");

            if (_cachedBusinesspartners == null)
                _cachedBusinesspartners = new Dictionary<string, BusinessPartner>();

            if (_cachedBusinesspartners.ContainsKey(bpCardCode))
                return _cachedBusinesspartners[bpCardCode];

            var cmd = new DataLayerCommand("SELECT TOP 1 T0.ListNum, T0.DscntObjct, T0.DscntRel FROM OCRD T0 WHERE T0.CardCode = @cardCode ");
            cmd.AddParameter("@cardCode", bpCardCode);

            int priceList;
            string discountGroupRelation;
            DiscountGroupObject discountGroupObject;

            using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(cmd))
            {
                // An unknown card code throws here before anything is added to the cache, so a
                // failed lookup goes to the database again on the next call.
                if (!reader.HasRow)
                {
                    GC.Collect();
                    throw new ArgumentException(string.Format("BusinessPartner with CardCode: {0} was not found", bpCardCode));
                }

                priceList = reader.GetValueAsInteger("ListNum");
                discountGroupRelation = reader.GetValueAsString("DscntRel");
                // The stored integer is cast straight to the enum without a range check; an
                // undefined value only surfaces later, when DiscountGroupController switches on it
                // and throws.
                discountGroupObject = (DiscountGroupObject)reader.GetValueAsInteger("DscntObjct");
            }

            GC.Collect();
            var businesspartner = new BusinessPartner(bpCardCode, priceList, discountGroupObject, discountGroupRelation);
            _cachedBusinesspartners.Add(bpCardCode, businesspartner);

            return businesspartner;
        }
    }
}
