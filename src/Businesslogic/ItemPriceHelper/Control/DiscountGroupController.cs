/*
 * Computes the discount a business partner gets on an item from OSPG rows matched by the partner's
 * card code and discount group object type. GetDiscountToApply builds the SQL filter from the item
 * (its enabled property numbers, its manufacturer or its item group), reads every matching
 * Discount value and hands the list to GetDiscount, which combines them. Only the Properties type
 * uses the partner's relation code to pick average, highest, lowest or sum; Manufacturer and
 * ItemGroup take the first row. When no rows match, the result is 0.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Control
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using DataAccess;
    using Model;

    [Obsolete("20171020 - Pending Removal - Use new SBO.Businesslogic.SpecialPricesController().GetItemPrice() instead")]
    public static class DiscountGroupController
    {
        public static double GetDiscountToApply(BusinessPartner businessPartner, Item item)
        {
            var discountGroupObject = businessPartner.DiscountGroupObject;

            var sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("T0.Discount ");
            sb.AppendFormat("FROM {0} T0 ", "OSPG");
            sb.Append("WHERE T0.CardCode = @cardCode ");
            // The enum's integer value is written into the SQL text as ObjType; only the card code
            // is passed as a parameter.
            sb.AppendFormat("AND T0.ObjType = {0} ", Convert.ToInt32(discountGroupObject));

            switch (discountGroupObject)
            {
                case DiscountGroupObject.Properties:
                    // Only properties flagged true take part; with none set, "AND 1 = 0" keeps the
                    // query valid but returns no rows, which leads to a discount of 0.
                    if (item.Properties.Any(property => property.Value))
                    {
                        sb.Append("AND (");
                        foreach (var property in item.Properties.Where(property => property.Value))
                        {
                            sb.AppendFormat("T0.ObjKey = {0} OR ", property.Key);
                        }
                        // Drops the " OR" of the last clause and keeps its trailing space; for
                        // properties 3 and 7 the filter reads "AND (T0.ObjKey = 3 OR T0.ObjKey = 7
                        // )".
                        sb.Remove(sb.Length - 4, 3);
                        sb.Append(")");
                    }
                    else
                        sb.Append("AND 1 = 0 ");
                    break;
                case DiscountGroupObject.Manufacturer:
                    sb.AppendFormat("AND T0.ObjKey = {0}", item.Manufacturer);
                    break;
                case DiscountGroupObject.ItemGroup:
                    sb.AppendFormat("AND T0.ObjKey = {0}", item.ItemGroup);
                    break;
                default:
                    // Any other enum value, including one cast from an unexpected database
                    // integer, throws before a query runs.
                    throw new ArgumentOutOfRangeException("discountGroupObject");
            }


            var discounts = new List<double>();

            var cmd = new DataLayerCommand(sb.ToString());
            cmd.AddParameter("@cardCode", businessPartner.BpCardCode);
            using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(cmd))
            {
                discounts.AddRange(reader.Rows.Select(row => row.GetValueAsDouble("Discount")));
            }

            GC.Collect();
            return GetDiscount(businessPartner, discounts);
        }

        /// <summary>
        /// Returns 0 for an empty list without looking at the partner's settings, so an unknown
        /// relation code only throws when at least one discount was found.
        /// </summary>
        private static double GetDiscount(BusinessPartner businessPartner, IList<double> discounts)
        {
            if (discounts.Count > 0)
            {
                var discountGroupObject = businessPartner.DiscountGroupObject;

                switch (discountGroupObject)
                {
                    case DiscountGroupObject.Properties:
                        switch (businessPartner.DiscountGroupRelation)
                        {
                            case BusinessPartner.DiscountGroupRelationAvarage:
                                // Average of the found rows: discounts 10, 20 and 30 give 60 / 3 =
                                // 20.
                                return GetTotal(discounts) / discounts.Count;
                            case BusinessPartner.DiscountGroupRelationHighest:
                                return GetHighest(discounts);
                            case BusinessPartner.DiscountGroupRelationLowest:
                                return GetLowest(discounts);
                            case BusinessPartner.DiscountGroupRelationTotal:
                                return GetTotal(discounts);
                        }
                        // Reached for any relation code other than A, H, L or S, including null.
                        throw new ArgumentOutOfRangeException("groupRelation");
                    case DiscountGroupObject.Manufacturer:
                    case DiscountGroupObject.ItemGroup:
                        return discounts[0]; // There should only be one discount found. 
                    default:
                        throw new ArgumentOutOfRangeException("discountGroupObject");
                }
            }
            return 0;
        }

        /// <summary>
        /// Starts at double.MinValue and keeps each larger value, so for 5, 12 and 8 it returns 12;
        /// GetDiscount only calls it with a non-empty list.
        /// </summary>
        private static double GetHighest(IEnumerable<double> discounts)
        {
            var favurableDiscount = double.MinValue;
            foreach (var discount in discounts.Where(discount => discount > favurableDiscount))
            {
                favurableDiscount = discount;
            }
            return favurableDiscount;
        }

        /// <summary>
        /// Mirror of GetHighest starting at double.MaxValue; for 5, 12 and 8 it returns 5.
        /// </summary>
        private static double GetLowest(IEnumerable<double> discounts)
        {
            var favurableDiscount = double.MaxValue;
            foreach (var discount in discounts.Where(discount => discount < favurableDiscount))
            {
                favurableDiscount = discount;
            }
            return favurableDiscount;
        }

        private static double GetTotal(IEnumerable<double> discounts)
        {
            return discounts.Sum();
        }
    }
}
