/*
 * Turns an application business object into an SAP Business One DI API document and saves it. Add
 * asks GetBusinessObject for a filled IDocuments object. That object comes from a normal or draft
 * template chosen by the generation type and the document type. Header fields, address codes,
 * address extension values, lines, special lines and additional expenses are then copied onto it
 * through property maps read by reflection. Sub-objects such as lines, expenses, user fields and
 * the address extension are fetched lazily and cached in fields tied to the current SapObject, so
 * they are cleared whenever a new document is built and again after each Add.
 */
using System;
using System.Linq;
using SAPbobsCOM;
using SBO.Businesslogic;
using SBO.DI.BusinessObjectGenerators.Common;
using SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes;

namespace SBO.DI.BusinessObjectGenerators.Documents
{
    public class B1DocumentGenerator : B1BusinessObjectGenerator<IDocuments>
    {
        /// <summary>
        /// Chooses which template GetNormalDocument returns, or which object code string
        /// GetDraftDocument writes onto a draft.
        /// </summary>
        private readonly B1DocumentType _documentType;
        /// <summary>
        /// Either Normal or Draft; any other value makes GetDocumentsObject throw
        /// ArgumentOutOfRangeException before any data is copied.
        /// </summary>
        private readonly B1DocumentGenerationType _generationType;
        /// <summary>
        /// Lazily fetched sub-objects of the current SapObject, each filled by its Get method on
        /// first use. They belong to one document only, so ClearCachedSubObjects must reset them
        /// whenever SapObject changes, or values would be written into a previous document.
        /// </summary>
        private AddressExtension _adressExtensionObject;
        private Fields _headerUdfFieldsObject;
        private Document_Lines _linesObject;
        private Fields _lineUdfFieldsObject;
        private Document_SpecialLines _specialLinesObject;
        private DocumentsAdditionalExpenses _additionalExpensesObject;
        private Fields _additionalExpensesUdfFieldsObject;

        /// <summary>
        /// The generation type defaults to Normal, so only drafts need it passed. The base class
        /// receives the header property enum type.
        /// </summary>
        public B1DocumentGenerator(B1DocumentType documentType, B1DocumentGenerationType generationType = B1DocumentGenerationType.Normal)
            : base(typeof(B1DocumentPropertyType))
        {
            _documentType = documentType;
            _generationType = generationType;
        }

        public override void Add(IB1BusinessObject businessObject)
        {
            try
            {
                // Building and filling happen inside the try, so an exception from any Set step is
                // wrapped the same way as a failed save.
                SapObject = GetBusinessObject(businessObject);

                // The DI API returns 0 on success; any other result is turned into an exception
                // carrying the last error number and description.
                var res = SapObject.Add();
                if (res != 0)
                {
                    throw new Exception(GetLastError.ErrorNumberAndDescription);
                }
            }
            catch (Exception genException)
            {
                // Every failure, including the one thrown just above, is wrapped once with this
                // prefix and keeps the original exception as InnerException.
                throw new Exception(string.Format("Error generating document with BusinessObjectGenerator ({0})",
                    genException.Message), genException);
            }
            finally
            {
                // Runs on success and on failure alike, dropping the document and its cached
                // sub-objects so the next call starts from nothing. GC.Collect then forces a full
                // garbage collection after every Add.
                SapObject = null;
                ClearCachedSubObjects();
                GC.Collect();
            }
        }

        /// <summary>
        /// Only drops the references. The next Get call for each sub-object reads it again from
        /// whatever SapObject is current at that moment.
        /// </summary>
        private void ClearCachedSubObjects()
        {
            _headerUdfFieldsObject = null;
            _adressExtensionObject = null;
            _linesObject = null;
            _lineUdfFieldsObject = null;
            _specialLinesObject = null;
            _additionalExpensesObject = null;
            _additionalExpensesUdfFieldsObject = null;
        }

        /// <summary>
        /// Builds the document object without saving it; Add calls this and then saves. Each call
        /// starts with fresh cached sub-objects for the new document.
        /// </summary>
        public override IDocuments GetBusinessObject(IB1BusinessObject businessObject)
        {
            // BusinessObject and SapObject are shared state read by every Set method below, so
            // both must be assigned before those methods run.
            BusinessObject = businessObject;
            SapObject = GetDocumentsObject();
            // Cleared after the new SapObject is assigned, so no cached sub-object can still point
            // at a document built by an earlier call.
            ClearCachedSubObjects();
            // Maps are computed on the first call only, from that business object's runtime type.
            // Every later call on this generator reuses them.
            if (HeaderPropertyMaps == null)
            {
                var bizType = businessObject.GetType();
                var propEnumType = typeof(B1DocumentPropertyType);
                var headerPropInfo = B1BusinessObjectController.GetAllB1BusinessObjectPropertyInformation(propEnumType);
                HeaderPropertyMaps = B1BusinessObjectController.GetPropertyMaps(bizType, headerPropInfo, propEnumType, true);
            }

            // Set all header data (includes UDF)
            SetAddressCodes();
            // SetBasicHeaderData skips the address-code, address-extension and collection entries
            // that the neighbouring Set calls handle, so each map entry is written by exactly one
            // of these methods.
            SetBasicHeaderData();
            SetAddressExtensions();
            SetLinesData();
            SetSpecialLines();
            SetAdditionalExpensesData();
            return SapObject;
        }

        /// <summary>
        /// Writes each element of the mapped special-lines list onto the document's SpecialLines
        /// collection. It uses the same first-item pattern as SetLinesData, but without a
        /// user-defined-field branch.
        /// </summary>
        private void SetSpecialLines()
        {
            var specialLineEntry =
                B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps,
                    (int) B1DocumentPropertyType.SpecialLines);
            // The business object type has no special-lines mapping, so there is nothing to write.
            if (specialLineEntry == null)
            {
                return;
            }

            var specialLines = B1BusinessObjectController.GetValueAsList(specialLineEntry, BusinessObject);
            // A null list is skipped here; an empty list also writes nothing because the loop
            // below runs zero times.
            if (specialLines == null)
            {
                return;
            }

            // Maps for each element's properties are materialized once, so they can be enumerated
            // again for every element.
            var lineMaps =
                B1BusinessObjectController.GetPropertyMapFromMapEntry(specialLineEntry,
                    typeof(B1DocumentPropertyTypeSpecialLines), true).ToList();

            // A new document's collection already holds one row. The first item fills that row,
            // and each later item calls Add first to append a row and move onto it. For three
            // items, Add runs twice.
            var first = true;
            foreach (IB1BusinessObject lineData in specialLines)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    GetSpecialLinesObject().Add();
                }

                foreach (var lineMap in lineMaps)
                {
                    // Every map entry is set as a property on the special line the collection
                    // currently points to.
                    B1BusinessObjectController.SetPropertyViaReflection(lineData, lineMap,
                        GetSpecialLinesObject());
                }
            }
        }

        /// <summary>
        /// Cached per document, so repeated calls while filling return the same collection object.
        /// </summary>
        private Document_SpecialLines GetSpecialLinesObject()
        {
            return _specialLinesObject ?? (_specialLinesObject = SapObject.SpecialLines);
        }

        /// <summary>
        /// Writes each element of the mapped additional-expenses list onto the document's Expenses
        /// collection. User-defined fields go to the expense user fields, and all other entries
        /// become properties of the current expense row.
        /// </summary>
        private void SetAdditionalExpensesData()
        {
            var expenseEntry =
                B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps,
                    (int)B1DocumentPropertyType.AdditionExpenses);
            if (expenseEntry == null)
            {
                return;
            }

            // Null means the property has no list value, so no expense rows are touched.
            var expenses = B1BusinessObjectController.GetValueAsList(expenseEntry, BusinessObject);
            if (expenses == null)
            {
                return;
            }

            // Expense property maps are built once and reused for every element of the list.
            var lineMaps =
                B1BusinessObjectController.GetPropertyMapFromMapEntry(expenseEntry,
                    typeof(B1DocumentPropertyTypeAdditionalExpenses), true).ToList();

            // Same first-item rule as the lines: the first expense fills the existing row, and
            // later ones call Add before writing.
            var first = true;
            foreach (IB1BusinessObject lineData in expenses)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    GetAdditionalExpensesObject().Add();
                }

                foreach (var lineMap in lineMaps)
                {
                    // UDF entries are routed to the expense user fields. Every other entry is set
                    // by reflection on the expenses object itself.
                    if (lineMap.TypeAsInteger == (int)B1DocumentPropertyTypeAdditionalExpenses.UserDefinedField)
                    {
                        B1BusinessObjectController.SetUdfViaReflection(lineData, lineMap, UdfAdditionalExpensesUdfFieldsObject());
                    }
                    else
                    {
                        B1BusinessObjectController.SetPropertyViaReflection(lineData, lineMap,
                            GetAdditionalExpensesObject());
                    }
                }
            }
        }

        /// <summary>
        /// Cached like the other sub-objects. It is reached through GetAdditionalExpensesObject, so
        /// it fetches and caches the expenses object as well if needed.
        /// </summary>
        private Fields UdfAdditionalExpensesUdfFieldsObject()
        {
            return _additionalExpensesUdfFieldsObject ??
                   (_additionalExpensesUdfFieldsObject = GetAdditionalExpensesObject().UserFields.Fields);
        }

        private DocumentsAdditionalExpenses GetAdditionalExpensesObject()
        {
            return _additionalExpensesObject ?? (_additionalExpensesObject = SapObject.Expenses);
        }

        /// <summary>
        /// Writes each element of the mapped lines list onto the document's Lines collection. For
        /// example, two line objects fill the existing first row, call Add once, then fill the
        /// second row. User-defined fields on each element go to the line user fields.
        /// </summary>
        private void SetLinesData()
        {
            var lineEntry =
                B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps,
                    (int)B1DocumentPropertyType.Lines);

            // The business object type has no lines mapping, so the document keeps its default
            // lines.
            if (lineEntry == null)
            {
                return;
            }

            var lines = B1BusinessObjectController.GetValueAsList(lineEntry, BusinessObject);
            if (lines == null)
            {
                return;
            }

            // Line maps come from the element type of the lines property and are materialized so
            // they can be enumerated for every line.
            var lineMaps =
                B1BusinessObjectController.GetPropertyMapFromMapEntry(lineEntry,
                    typeof(B1DocumentPropertyTypeLines), true).ToList();

            var first = true;
            foreach (IB1BusinessObject lineData in lines)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    GetLinesObject().Add();
                }

                foreach (var lineMap in lineMaps)
                {
                    // Line UDFs go through the line user fields, and all other entries become
                    // properties of the current line.
                    if (lineMap.TypeAsInteger == (int)B1DocumentPropertyTypeLines.UserDefinedField)
                    {
                        B1BusinessObjectController.SetUdfViaReflection(lineData, lineMap, GetLineUdfFieldsObject());
                    }
                    else
                    {
                        B1BusinessObjectController.SetPropertyViaReflection(lineData, lineMap,
                            GetLinesObject());
                    }
                }
            }
        }

        /// <summary>
        /// Reached through GetLinesObject, so asking for line user fields first also caches the
        /// lines collection.
        /// </summary>
        private Fields GetLineUdfFieldsObject()
        {
            return _lineUdfFieldsObject ?? (_lineUdfFieldsObject = GetLinesObject().UserFields.Fields);
        }

        private Document_Lines GetLinesObject()
        {
            return _linesObject ?? (_linesObject = SapObject.Lines);
        }

        /// <summary>
        /// Copies every header map entry except those owned by other Set methods. UDFs go to the
        /// header user fields, and everything else is set by reflection directly on the document.
        /// </summary>
        private void SetBasicHeaderData()
        {
            foreach (var map in HeaderPropertyMaps)
            {
                switch ((B1DocumentPropertyType) map.TypeAsInteger)
                {
                    case B1DocumentPropertyType.UserDefinedField:
                        // Header UDFs are written to the document's own user fields, not to any
                        // line or expense.
                        B1BusinessObjectController.SetUdfViaReflection(BusinessObject, map, GetHeaderUdfFieldsObject());
                        break;
                    // Any new address or collection value added to B1DocumentPropertyType must be
                    // listed here as well as in its handling method. Otherwise the default branch
                    // would also try to set it by reflection on the document.
                    case B1DocumentPropertyType.BillToAddressType:
                    case B1DocumentPropertyType.BillToBlock:
                    case B1DocumentPropertyType.BillToBuilding:
                    case B1DocumentPropertyType.BillToCity:
                    case B1DocumentPropertyType.BillToCountry:
                    case B1DocumentPropertyType.BillToCounty:
                    case B1DocumentPropertyType.BillToState:
                    case B1DocumentPropertyType.BillToStreet:
                    case B1DocumentPropertyType.BillToStreetNo:
                    case B1DocumentPropertyType.BillToZipCode:
                    case B1DocumentPropertyType.ShipToAddressType:
                    case B1DocumentPropertyType.ShipToBlock:
                    case B1DocumentPropertyType.ShipToBuilding:
                    case B1DocumentPropertyType.ShipToCity:
                    case B1DocumentPropertyType.ShipToCountry:
                    case B1DocumentPropertyType.ShipToCounty:
                    case B1DocumentPropertyType.ShipToState:
                    case B1DocumentPropertyType.ShipToStreet:
                    case B1DocumentPropertyType.ShipToStreetNo:
                    case B1DocumentPropertyType.ShipToZipCode:
                    case B1DocumentPropertyType.BillToCode:
                    case B1DocumentPropertyType.ShipToCode:
                    case B1DocumentPropertyType.Lines:
                    case B1DocumentPropertyType.AdditionExpenses:
                    case B1DocumentPropertyType.SpecialLines:
                        // Skip these as they are handled elsewhere
                        break;
                    default:
                        // All remaining header entries are copied by reflection from the business
                        // object onto the same-named document property the map describes.
                        B1BusinessObjectController.SetPropertyViaReflection(BusinessObject, map, SapObject);
                        break;
                }
            }
        }

        /// <summary>
        /// Cached per document, so every header UDF entry writes to the same Fields object.
        /// </summary>
        private Fields GetHeaderUdfFieldsObject()
        {
            return _headerUdfFieldsObject ?? (_headerUdfFieldsObject = SapObject.UserFields.Fields);
        }

        /// <summary>
        /// Copies each mapped bill-to and ship-to field, read as a string, into the document's
        /// AddressExtension. Entries of any other type fall through the switch untouched. The
        /// extension object is fetched only when at least one address field is mapped.
        /// </summary>
        private void SetAddressExtensions()
        {
            foreach (var map in HeaderPropertyMaps)
            {
                switch ((B1DocumentPropertyType)map.TypeAsInteger)
                {
                    case B1DocumentPropertyType.BillToAddressType:
                        GetAdressExtensionObject().BillToAddressType = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToBlock:
                        GetAdressExtensionObject().BillToBlock = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToBuilding:
                        GetAdressExtensionObject().BillToBuilding = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToCity:
                        GetAdressExtensionObject().BillToCity = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToCountry:
                        GetAdressExtensionObject().BillToCountry = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToCounty:
                        GetAdressExtensionObject().BillToCounty = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToState:
                        GetAdressExtensionObject().BillToState = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToStreet:
                        GetAdressExtensionObject().BillToStreet = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToStreetNo:
                        GetAdressExtensionObject().BillToStreetNo = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToZipCode:
                        GetAdressExtensionObject().BillToZipCode = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToAddressType:
                        GetAdressExtensionObject().ShipToAddressType = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToBlock:
                        GetAdressExtensionObject().ShipToBlock = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToBuilding:
                        GetAdressExtensionObject().ShipToBuilding = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToCity:
                        GetAdressExtensionObject().ShipToCity = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToCountry:
                        GetAdressExtensionObject().ShipToCountry = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToCounty:
                        GetAdressExtensionObject().ShipToCounty = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToState:
                        GetAdressExtensionObject().ShipToState = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToStreet:
                        GetAdressExtensionObject().ShipToStreet = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToStreetNo:
                        GetAdressExtensionObject().ShipToStreetNo = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToZipCode:
                        GetAdressExtensionObject().ShipToZipCode = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                }
            }
        }

        /// <summary>
        /// Cached per document, so all twenty address fields in SetAddressExtensions write to one
        /// extension object.
        /// </summary>
        private AddressExtension GetAdressExtensionObject()
        {
            return _adressExtensionObject ?? (_adressExtensionObject = SapObject.AddressExtension);
        }

        /// <summary>
        /// Copies the two address code entries onto the document: BillToCode is written to
        /// PayToCode, and ShipToCode to ShipToCode. Every other entry is ignored here and handled
        /// by the other Set methods.
        /// </summary>
        private void SetAddressCodes()
        {
            foreach (var map in HeaderPropertyMaps)
            {
                switch ((B1DocumentPropertyType)map.TypeAsInteger)
                {
                    case B1DocumentPropertyType.BillToCode:
                        // The business object's bill-to code lands in the document's PayToCode
                        // property, since the names differ between the two sides.
                        SapObject.PayToCode = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToCode:
                        SapObject.ShipToCode = B1BusinessObjectController.GetValueAsString(map, BusinessObject);
                        break;
                }
            }
        }

        /// <summary>
        /// Picks the document to fill from the generation type. Normal uses the template of the
        /// specific document type, and Draft uses the drafts template marked with that type.
        /// </summary>
        private IDocuments GetDocumentsObject()
        {
            SAPbobsCOM.Documents doc;
            switch (_generationType)
            {
                case B1DocumentGenerationType.Normal:
                    doc = GetNormalDocument();
                    break;
                case B1DocumentGenerationType.Draft:
                    doc = GetDraftDocument();
                    break;
                default:
                    // Reached for a generation type that is neither Normal nor Draft.
                    throw new ArgumentOutOfRangeException();
            }
            return doc;
        }

        /// <summary>
        /// Each of the fourteen document types, seven sales and seven purchase, returns the
        /// TemplateObject of its own document group. An unlisted type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private SAPbobsCOM.Documents GetNormalDocument()
        {
            switch (_documentType)
            {
                case B1DocumentType.SalesQuotation:
                    return B1BusinessObjects.Documents.Sales.Quotations.TemplateObject;
                case B1DocumentType.SalesOrder:
                    return  B1BusinessObjects.Documents.Sales.Orders.TemplateObject;
                case B1DocumentType.SalesDelivery:
                    return  B1BusinessObjects.Documents.Sales.DeliveryNotes.TemplateObject;
                case B1DocumentType.SalesReturn:
                    return  B1BusinessObjects.Documents.Sales.Returns.TemplateObject;
                case B1DocumentType.SalesDownpayment:
                    return  B1BusinessObjects.Documents.Sales.DownPayment.TemplateObject;
                case B1DocumentType.SalesInvoice:
                    return  B1BusinessObjects.Documents.Sales.Invoices.TemplateObject;
                case B1DocumentType.SalesCreditMemo:
                    return  B1BusinessObjects.Documents.Sales.CreditNotes.TemplateObject;
                case B1DocumentType.PurchaseQuotation:
                    return B1BusinessObjects.Documents.Purchase.Quotations.TemplateObject;
                case B1DocumentType.PurchaseOrder:
                    return B1BusinessObjects.Documents.Purchase.Orders.TemplateObject;
                case B1DocumentType.PurchaseDelivery:
                    return B1BusinessObjects.Documents.Purchase.DeliveryNotes.TemplateObject;
                case B1DocumentType.PurchaseReturn:
                    return B1BusinessObjects.Documents.Purchase.Returns.TemplateObject;
                case B1DocumentType.PurchaseDownpayment:
                    return B1BusinessObjects.Documents.Purchase.DownPayment.TemplateObject;
                case B1DocumentType.PurchaseInvoice:
                    return B1BusinessObjects.Documents.Purchase.Invoices.TemplateObject;
                case B1DocumentType.PurchaseCreditMemo:
                    return B1BusinessObjects.Documents.Purchase.CreditNotes.TemplateObject;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Every type shares the drafts template. DocObjectCodeEx is then set to the object code
        /// string paired below with the document type, so the draft records which kind of document
        /// it represents.
        /// </summary>
        private SAPbobsCOM.Documents GetDraftDocument()
        {
            var doc = B1BusinessObjects.Documents.Drafts.TemplateObject;
            switch (_documentType)
            {
                case B1DocumentType.SalesQuotation:
                    doc.DocObjectCodeEx = "23";
                    break;
                case B1DocumentType.SalesOrder:
                    doc.DocObjectCodeEx = "17";
                    break;
                case B1DocumentType.SalesDelivery:
                    doc.DocObjectCodeEx = "15";
                    break;
                case B1DocumentType.SalesReturn:
                    doc.DocObjectCodeEx = "16";
                    break;
                case B1DocumentType.SalesDownpayment:
                    doc.DocObjectCodeEx = "203";
                    break;
                case B1DocumentType.SalesInvoice:
                    doc.DocObjectCodeEx = "13";
                    break;
                case B1DocumentType.SalesCreditMemo:
                    doc.DocObjectCodeEx = "14";
                    break;
                case B1DocumentType.PurchaseQuotation:
                    doc.DocObjectCodeEx = "540000006";
                    break;
                case B1DocumentType.PurchaseOrder:
                    doc.DocObjectCodeEx = "22";
                    break;
                case B1DocumentType.PurchaseDelivery:
                    doc.DocObjectCodeEx = "20";
                    break;
                case B1DocumentType.PurchaseReturn:
                    doc.DocObjectCodeEx = "21";
                    break;
                case B1DocumentType.PurchaseDownpayment:
                    doc.DocObjectCodeEx = "204";
                    break;
                case B1DocumentType.PurchaseInvoice:
                    doc.DocObjectCodeEx = "18";
                    break;
                case B1DocumentType.PurchaseCreditMemo:
                    doc.DocObjectCodeEx = "19";
                    break;
                default:
                    // Reached for a document type not listed above. The drafts template has
                    // already been fetched at this point, but no object code has been set on it.
                    throw new ArgumentOutOfRangeException();
            }
            return doc;
        }

    }
}
