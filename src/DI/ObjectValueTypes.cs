using System;
using SBO.Logging;

namespace SBO.DI
{
    /// <summary>
    /// The Object_Value_Types
    /// </summary>
    /// <remarks>Use for area queries etc.</remarks>
    [Obsolete("20110905: Candidate for deletion - Contact JD if you see this message")]
    public enum ObjectValueTypes
    {
        /// <summary>Type of BP</summary>
        BusinesspartnerType,

        /// <summary>BP group</summary>
        BusinesspartnerGroup,

        /// <summary>Currency</summary>
        Currency,

        /// <summary>Shipping type</summary>
        ShippingType,

        /// <summary>Indicator</summary>
        Indicator,

        /// <summary>Project</summary>
        Project,

        /// <summary>Language</summary>
        Language,

        /// <summary>Salesperson</summary>
        SalesEmployee,

        /// <summary>Country</summary>
        Country,

        /// <summary>Payment terms</summary>
        PaymentTerms,

        /// <summary>Pricelist</summary>
        Pricelist,

        /// <summary>Dunning term</summary>
        DunningTerm,

        /// <summary>Credit card type</summary>
        CreditCardType,

        /// <summary>Bank</summary>
        Bank,

        /// <summary>Tax status</summary>
        TaxStatus,

        /// <summary>Business partner</summary>
        Businesspartner,

        /// <summary>All kind of item</summary>
        Item,
    }
}
