/*
 * Checks whether an item's OITM row has TreeType "P", passing the item code as a query parameter
 * to the injected connection context's data layer.
 */
using System;
using SBO.DataAccess;

namespace SBO.Businesslogic
{
    public class ItemMasterDataController
    {
        private readonly IConnectionContext _connectionContext;

        public ItemMasterDataController(IConnectionContext connectionContext)
        {
            _connectionContext = connectionContext;
        }

        public Boolean IsProductionBillOfMaterial(String itemCode)
        {
            var cmd = new DataLayerCommand("SELECT TreeType FROM OITM WHERE ItemCode = @ItemCode");
            cmd.AddParameter("@ItemCode", itemCode);

            // An ordinal, case-sensitive comparison, so any other TreeType text returns false.
            return _connectionContext.GetDataLayerInstance().GetValueAsString(cmd) == "P";
        }
    }
}
