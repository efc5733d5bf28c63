namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// The kinds of business partner a card code check accepts.
    /// </summary>
    public enum CardCodeFilter
    {
        None,
        Lead,
        Customer,
        Supplier,
        LeadOrCustomer,
        CustomerOrSupplier,
        LeadOrSupplier
    }
}
