/*
 * Maps discount group sources to fixed numbers; NoObject uses -1 for none.
 */
using System;

namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    [Obsolete("20171020 - Pending Removal - Use new SBO.Businesslogic.SpecialPricesController().GetItemPrice() instead")]
    public enum DiscountGroupObject
    {
        NoObject = -1,

        Properties = 8,
        Manufacturer = 43,
        ItemGroup = 52,
    }
}
