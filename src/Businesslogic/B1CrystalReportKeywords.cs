/*
 * Finds the value that identifies the record behind an SBO form, to use as a Crystal Report
 * document key, and looks up the report object id for a form type. One overload reads the key from
 * the live form's database data sources, choosing a table and field by form type. The other parses
 * the same kind of key out of a form-data object key string through a B1FormDataEvent. Both check
 * the sales/purchase document test first, then switch on the form type string and return null for
 * any type they do not list.
 */
using System;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;

namespace SBO.Businesslogic
{
    public static class B1CrystalReportKeywords
    {
        /// <summary>
        /// The return type is object because some cases read the key with GetValueAsInteger and
        /// others with GetValueAsString. Sales and purchase documents take one shared path whose
        /// table comes from the form type, while every other form type uses a fixed table and field
        /// in the switch.
        /// </summary>
        public static object GetCrystalReportDocKey(B1Form eventForm)
        {
            string formtype = eventForm.TypeEx;

            #region Sales documents
            if (FormType.IsSalesOrPurchaseDocument(formtype))
            {
                string tablename = Table.GetFromFormType(formtype);
                // A null table name means the form type passed the sales/purchase check but has no
                // table mapping. Throwing here stops the data source indexer below from being
                // called with null.
                if (tablename == null)
                {
                    throw new Exception("Error getting tablename from method GetTableNameFromFormType (Formtype '" + formtype +
                                        "' is not yet implemented)");
                }
                return eventForm.DBDatasources[tablename].GetValueAsInteger("DocEntry");
            }
            #endregion

            // Several form types can share one case because they read the same table and field.
            // For example, "392" and "390" both return TransId from OJDT, and "85" and "60020"
            // both return AbsEntry from OPKL.
            switch (formtype)
            {
                #region Marketing documents (Sales invoices, purchase invoices, inventory reports, pickllist, delivery notes...)

                #region Incoming Payments
                case "170":
                    return eventForm.DBDatasources["ORCT"].GetValueAsInteger("DocEntry");
                #endregion

                #region Outgoing Payments
                case "426":
                    return eventForm.DBDatasources["OVPM"].GetValueAsInteger("DocEntry");
                #endregion

                #region Journal entry
                case "392":
                case "390":
                    return eventForm.DBDatasources["OJDT"].GetValueAsInteger("TransId");
                #endregion
                #endregion

                #region Human Resource
                case "60100":
                    return eventForm.DBDatasources["OHEM"].GetValueAsInteger("empID");
                #endregion

                #region Business partners
                case "134":
                    // The business partner, item, warehouse and bill of materials cases read their
                    // key with GetValueAsString. The other cases in this switch read theirs with
                    // GetValueAsInteger.
                    return eventForm.DBDatasources["OCRD"].GetValueAsString("CardCode");
                #endregion

                #region Items manager
                case "150":
                    return eventForm.DBDatasources["OITM"].GetValueAsString("ItemCode");
                #endregion

                #region Inventory transfer
                case "940":
                    return eventForm.DBDatasources["OWTR"].GetValueAsInteger("DocEntry");
                #endregion

                #region Inventory transfer request
                case "1250000940":
                    return eventForm.DBDatasources["OWTQ"].GetValueAsInteger("DocEntry");
                #endregion

                #region Packaging
                case "85":
                case "60020":
                    return eventForm.DBDatasources["OPKL"].GetValueAsInteger("AbsEntry");
                #endregion

                #region Warehouse journal
                case "62":
                    return eventForm.DBDatasources["OWHS"].GetValueAsString("WhsCode");
                #endregion

                #region Manufacturing
                case "672":
                    return eventForm.DBDatasources["OITT"].GetValueAsString("Code");
                case "65211":
                    return eventForm.DBDatasources["OWOR"].GetValueAsInteger("DocEntry");
                case "65213":
                case "720":
                    return eventForm.DBDatasources["OIGE"].GetValueAsInteger("DocEntry");
                case "721":
                case "65214":
                    return eventForm.DBDatasources["OIGN"].GetValueAsInteger("DocEntry");
                case "65201":
                    return eventForm.DBDatasources["OFCT"].GetValueAsInteger("AbsID");
                #endregion

                #region Landed costs
                case "992":
                    return eventForm.DBDatasources["OIPF"].GetValueAsInteger("DocEntry");
                #endregion

                #region CRM

                #region Service
                case "60150":
                    return eventForm.DBDatasources["OINS"].GetValueAsInteger("insID");
                case "60110":
                    return eventForm.DBDatasources["OSCL"].GetValueAsInteger("callID");
                case "60126":
                    return eventForm.DBDatasources["OCTR"].GetValueAsInteger("ContractID");
                case "60120":
                    return eventForm.DBDatasources["OSLT"].GetValueAsInteger("SltCode");
                #endregion

                #region Marketing
                case "651":
                    return eventForm.DBDatasources["OCLG"].GetValueAsInteger("ClgCode");

                case "320":
                    return eventForm.DBDatasources["OOPR"].GetValueAsInteger("OpprId");
                #endregion
                #endregion

                case "854":
                    return eventForm.DBDatasources["OCHO"].GetValueAsInteger("CheckKey");
            }
            // Null is the result for any form type that matches neither the sales/purchase check
            // nor a case above, so callers must handle it.
            return null;
        }

        /// <summary>
        /// Works without a form. It wraps the object key string in a B1FormDataEvent and calls the
        /// GetObjectKeyAs parser that fits the form type. This case list is not the same as the
        /// data-source overload's: "85", "992", "854" and "65201" are not listed here, so they
        /// return null.
        /// </summary>
        public static object GetCrystalReportDocKey(string formType, string formDataObjectKey)
        {
            // Besides formDataObjectKey, the event gets false flags, null arguments and the
            // all-events type. In this method it is used only to call its object-key parsing
            // methods.
            B1FormDataEvent bfde = new B1FormDataEvent(false, false, SAPbouiCOM.BoEventTypes.et_ALL_EVENTS, null, null, formDataObjectKey, null, false);

            if (FormType.IsSalesOrPurchaseDocument(formType))
            {
                return bfde.GetObjectKeyAsDocEntry();
            }

            switch (formType)
            {
                // These form types all share the DocEntry parser, the same one used for sales and
                // purchase documents above.
                case "65213":
                case "65214":
                case "720":
                case "721":
                case "940":
                case "1250000940":
                    return bfde.GetObjectKeyAsDocEntry();
                case "134":
                    return bfde.GetObjectKeyAsCardCode();
                case "60100":
                    return bfde.GetObjectKeyAsEmployeeId();
                case "150":
                    return bfde.GetObjectKeyAsItemCode();
                case "392":
                case "390":
                    return bfde.GetObjectKeyAsJdtNum();
                #region CRM
                case "60150":
                    return bfde.GetObjectKeyAsCustomerEquipmentCardId();
                case "60126":
                    return bfde.GetObjectKeyAsServiceContractId();
                case "60120":
                    return bfde.GetObjectKeyAsSolutionKnowledgeBaseId();
                case "651":
                    return bfde.GetObjectKeyAsActivityCode();
                case "320":
                    return bfde.GetObjectKeyAsSalesOpportunity();
                #endregion
                case "170":
                case "426":
                    return bfde.GetObjectKeyAsDocEntry();
                case "672":
                    return bfde.GetObjectKeyAsBillOfMaterialsProductId();
                // This case parses an absolute entry, whereas the data-source overload reads
                // DocEntry from OWOR for the same form type.
                case "65211":
                    return bfde.GetObjectKeyAsAbsoluteEntry();
                case "60110":
                    return bfde.GetObjectKeyAsServiceCallId();
                case "60020":
                    return bfde.GetObjectKeyAsPickListId();
                case "62":
                    return bfde.GetObjectKeyAsWarehouseCode();
            }

            return null;
        }
        /// <summary>
        /// Passes the form type straight to ObjectType.GetFromFormType. Nothing here checks for
        /// null or unknown form types.
        /// </summary>
        public static object GetCrystalReportObjectId(string formType)
        {
            return ObjectType.GetFromFormType(formType);
        }
    }
}
