/*
 * Loads every line row of one document from a given line table and turns each row into a
 * DocumentLine model, including the table's user-defined fields. The single method asks a
 * data-layer helper for an instance and fetches the table's user-defined field list once. It then
 * runs one SELECT filtered by DocEntry and walks the returned rows. Each row is mapped to the
 * fixed set of properties by column name, then extended with one Udf entry per user-defined field.
 * The finished lines are collected in a list in reader order.
 */
namespace SBO.Businesslogic.DocumentsHandler.Control
{
    using SBO.DataAccess;
    using SBO.Businesslogic.DocumentsHandler.Model;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Stateless static class: nothing is cached between calls, so every call opens its own reader
    /// and reloads the user-defined field list for the table it is given.
    /// </summary>
    public static class DocumentLineDataExtractor
    {
        /// <summary>
        /// Takes the name of the line table to read and the DocEntry of the document whose lines
        /// are wanted. It returns one DocumentLine per matching row. The table name is put into the
        /// SQL text as it stands, so it must name a table that has a DocEntry column and the fixed
        /// columns mapped below. If no row matches, the reader yields nothing and the method
        /// returns an empty list rather than null, so callers can iterate the result without a null
        /// check.
        /// </summary>
        public static List<DocumentLine> GetDocumentLineData(string table, int docEntry)
        {
            // The instance comes from the helper and is not disposed here. Only the reader
            // obtained from it below is wrapped in a using block, so this method owns the reader
            // but not the instance.
            DataLayerInstance dataLayerInstance = DataLayerHelper.GetBestPossibleDataLayerInstance();
            // The result list is created up front, so an empty query result still produces a list
            // with zero lines.
            var documentLines = new List<DocumentLine>();
            // The user-defined field descriptors are fetched once, before the query runs, and
            // reused for every row. A document with 20 lines therefore costs one field lookup, not
            // 20. Each descriptor's Alias is used below to build a column name, so the list has to
            // describe the same table that is queried.
            List<UdfHelper.Udf> udfs = UdfHelper.GetUdfsFromTable(table);

            // SELECT * is what lets the fixed mapping and the U_-prefixed user-defined columns be
            // read by name from the same row without listing them. The docEntry integer is turned
            // into text by string concatenation, so 15 gives the filter "WHERE DocEntry = 15". The
            // query has no ORDER BY, so SQL leaves row order up to the database. Callers that need
            // lines in sequence can sort on LineNum or VisualOrder.
            var query = "SELECT * FROM " + table + " WHERE DocEntry = " + docEntry;
            // The using block disposes the reader when the loop ends or when any mapping call
            // throws. If an exception is thrown, no partial list is returned.
            using (IDataLayerReader documentReader = dataLayerInstance.GetRecords(query))
            {
                // Each row becomes exactly one DocumentLine. Rows are not filtered or merged, so
                // duplicate rows in the table would give duplicate lines.
                foreach (IDataLayerReaderRow row in documentReader.Rows)
                {
                    // Each property is filled from a column whose name often differs from the
                    // property name. For example, ItemDescription comes from Dscription,
                    // ItemDetails from Text, UnitPrice from PriceBefDi and RemainingOpenQuantity
                    // from OpenQty. The getter used for each column (string, double, integer or
                    // DateTime) fixes the property's type. A column that is renamed or missing in
                    // the queried table affects only its own assignment line. When adding a
                    // property, match both the column name and the getter to the column's data.
                    var documentLine = new DocumentLine
                    {
                        AccountCode = row.GetValueAsString("AcctCode"),
                        ActualDeliveryDate = row.GetValueAsDateTime("ActDelDate"),
                        Address = row.GetValueAsString("Address"),
                        AppliedTax = row.GetValueAsDouble("VatAppld"),
                        AppliedTaxFc = row.GetValueAsDouble("VatAppldFC"),
                        AppliedTaxSc = row.GetValueAsDouble("VatAppldSC"),
                        AssblValue = row.GetValueAsDouble("AssblValue"),
                        BackOrder = row.GetValueAsString("BackOrdr"),
                        BarCode = row.GetValueAsString("CodeBars"),
                        BaseAtCard = row.GetValueAsString("BaseAtCard"),
                        BaseCard = row.GetValueAsString("BaseCard"),
                        BaseDocNum = row.GetValueAsInteger("BaseDocNum"),
                        BaseEntry = row.GetValueAsInteger("BaseEntry"),
                        BaseLine = row.GetValueAsInteger("BaseLine"),
                        BaseOpenQuantity = row.GetValueAsDouble("BaseOpnQty"),
                        BasePrice = row.GetValueAsString("BasePrice"),
                        BaseQty = row.GetValueAsDouble("BaseQty"),
                        BaseRef = row.GetValueAsString("BaseRef"),
                        BaseType = row.GetValueAsInteger("BaseType"),
                        BlockNum = row.GetValueAsString("BlockNum"),
                        CfopCode = row.GetValueAsString("CfopCode"),
                        ChangeAssemblyBoMWarehouse = row.GetValueAsString("ChgAsmBoMw"),
                        CiOppLineN = row.GetValueAsInteger("CiOppLineN"),
                        CogsAccountCode = row.GetValueAsString("CogsAcct"),
                        CogsCostingCode = row.GetValueAsString("CogsOcrCod"),
                        CogsCostingCode2 = row.GetValueAsString("CogsOcrCo2"),
                        CogsCostingCode3 = row.GetValueAsString("CogsOcrCo3"),
                        CogsCostingCode4 = row.GetValueAsString("CogsOcrCo4"),
                        CogsCostingCode5 = row.GetValueAsString("CogsOcrCo5"),
                        CommissionPercent = row.GetValueAsDouble("Commission"),
                        ConsumerSalesForecast = row.GetValueAsString("ConsumeFct"),
                        CorrectionInvoiceItem = row.GetValueAsString("CeecFlag"),
                        CorrInvAmountToDiffAcct = row.GetValueAsDouble("ToDiff"),
                        CorrInvAmountToStock = row.GetValueAsDouble("ToStock"),
                        CostingCode = row.GetValueAsString("OcrCode"),
                        CostingCode2 = row.GetValueAsString("OcrCode2"),
                        CostingCode3 = row.GetValueAsString("OcrCode3"),
                        CostingCode4 = row.GetValueAsString("OcrCode4"),
                        CostingCode5 = row.GetValueAsString("OcrCode5"),
                        CountryOrg = row.GetValueAsString("CountryOrg"),
                        CstCode = row.GetValueAsString("CstCode"),
                        Cstfcofins = row.GetValueAsString("CSTfCOFINS"),
                        Cstfipi = row.GetValueAsString("CSTfIPI"),
                        Cstfpis = row.GetValueAsString("CSTfPIS"),
                        Currency = row.GetValueAsString("Currency"),
                        DedVatSum = row.GetValueAsDouble("DedVatSum"),
                        DedVatSumF = row.GetValueAsDouble("DedVatSumF"),
                        DedVatSumS = row.GetValueAsDouble("DedVatSumS"),
                        DeferredTax = row.GetValueAsString("DeferrTax"),
                        DeliveredQuantity = row.GetValueAsDouble("DelivrdQty"),
                        DescOw = row.GetValueAsString("DescOw"),
                        DetailsOw = row.GetValueAsString("DetailsOw"),
                        DiscountPercent = row.GetValueAsDouble("DiscPrcnt"),
                        DistribSum = row.GetValueAsDouble("DistribSum"),
                        DistribSumFc = row.GetValueAsDouble("DstrbSumFC"),
                        DistribSumSc = row.GetValueAsDouble("DstrbSumSC"),
                        DistributeExpense = row.GetValueAsString("DistribExp"),
                        DocDate = row.GetValueAsDateTime("DocDate"),
                        DocEntry = row.GetValueAsInteger("DocEntry"),
                        DropShip = row.GetValueAsString("DropShip"),
                        EqualizationTaxPercent = row.GetValueAsDouble("EquVatPer"),
                        Excisable = row.GetValueAsString("Excisable"),
                        ExciseAmount = row.GetValueAsDouble("ExciseAmt"),
                        ExLineNo = row.GetValueAsString("ExLineNo"),
                        Factor1 = row.GetValueAsDouble("Factor1"),
                        Factor2 = row.GetValueAsDouble("Factor2"),
                        Factor3 = row.GetValueAsDouble("Factor3"),
                        Factor4 = row.GetValueAsDouble("Factor4"),
                        FinncPriod = row.GetValueAsInteger("FinncPriod"),
                        Flags = row.GetValueAsInteger("Flags"),
                        FreeTxt = row.GetValueAsString("FreeTxt"),
                        GrossBase = row.GetValueAsInteger("GrossBase"),
                        GrossBuyPrice = row.GetValueAsDouble("GrossBuyPr"),
                        GrossProfit = row.GetValueAsDouble("GrssProfit"),
                        GrossProfitFc = row.GetValueAsDouble("GrssProfFC"),
                        GrossProfitSc = row.GetValueAsDouble("GrssProfSC"),
                        GrossProfitTotalBasePrice = row.GetValueAsDouble("GPTtlBasPr"),
                        GTotal = row.GetValueAsDouble("GTotal"),
                        GTotalFc = row.GetValueAsDouble("GTotalFC"),
                        GTotalSc = row.GetValueAsDouble("GTotalSC"),
                        Height1 = row.GetValueAsDouble("Height1"),
                        Height1Unit = row.GetValueAsInteger("Hght1Unit"),
                        Height2 = row.GetValueAsDouble("Height2"),
                        Height2Unit = row.GetValueAsInteger("Hght2Unit"),
                        ImportLog = row.GetValueAsString("ImportLog"),
                        InmPrice = row.GetValueAsDouble("INMPrice"),
                        InvntSttus = row.GetValueAsString("InvntSttus"),
                        IsAqcuistn = row.GetValueAsString("IsAqcuistn"),
                        IsSrvCall = row.GetValueAsString("IsSrvCall"),
                        ItemCode = row.GetValueAsString("ItemCode"),
                        ItemDescription = row.GetValueAsString("Dscription"),
                        ItemDetails = row.GetValueAsString("Text"),
                        LastBuyDistributeSum = row.GetValueAsDouble("LstByDsSum"),
                        LastBuyDistributeSumFc = row.GetValueAsDouble("LstByDsFc"),
                        LastBuyDistributeSumSc = row.GetValueAsDouble("LstByDsSc"),
                        LastBuyInmPrice = row.GetValueAsDouble("LstBinmPr"),
                        Length1 = row.GetValueAsDouble("Length1"),
                        Length1Unit = row.GetValueAsInteger("Len1Unit"),
                        Length2 = row.GetValueAsDouble("Length2"),
                        Length2Unit = row.GetValueAsInteger("Len2Unit"),
                        LineNum = row.GetValueAsInteger("LineNum"),
                        LineStatus = row.GetValueAsString("LineStatus"),
                        LineTotal = row.GetValueAsDouble("LineTotal"),
                        LineType = row.GetValueAsString("LineType"),
                        LnExcised = row.GetValueAsString("LnExcised"),
                        LocationCode = row.GetValueAsInteger("LocCode"),
                        LogInstanc = row.GetValueAsInteger("LogInstanc"),
                        MessureUnit = row.GetValueAsString("unitMsr"),
                        MessureUnit2 = row.GetValueAsString("unitMsr2"),
                        NetTaxAmount = row.GetValueAsDouble("LineVat"),
                        NetTaxAmountFc = row.GetValueAsDouble("LineVatlF"),
                        NetTaxAmountSc = row.GetValueAsDouble("LineVatS"),
                        ObjType = row.GetValueAsString("ObjType"),
                        OpenAmount = row.GetValueAsDouble("OpenSum"),
                        OpenAmountFc = row.GetValueAsDouble("OpenSumFC"),
                        OpenAmountSc = row.GetValueAsDouble("OpenSumSys"),
                        OpenCreQty = row.GetValueAsDouble("OpenCreQty"),
                        OrderedQty = row.GetValueAsDouble("OrderedQty"),
                        OriginalItem = row.GetValueAsString("OrigItem"),
                        OwnerCode = row.GetValueAsInteger("OwnerCode"),
                        PackageQuantity = row.GetValueAsDouble("PackQty"),
                        PickListIdNumber = row.GetValueAsInteger("PickIdNo"),
                        PickQuantity = row.GetValueAsDouble("PickOty"),
                        PickStatus = row.GetValueAsString("PickStatus"),
                        PostTax = row.GetValueAsString("PostTax"),
                        PoTargetEntry = row.GetValueAsString("PoTrgEntry"),
                        PoTargetNum = row.GetValueAsInteger("PoTrgNum"),
                        PoTargetRowNum = row.GetValueAsInteger("PoLineNum"),
                        Price = row.GetValueAsDouble("Price"),
                        PriceAfterVat = row.GetValueAsDouble("PriceAfVAT"),
                        ProjectCode = row.GetValueAsString("Project"),
                        QtyToShip = row.GetValueAsDouble("QtyToShip"),
                        Quantity = row.GetValueAsDouble("Quantity"),
                        Rate = row.GetValueAsDouble("Rate"),
                        ReleasQtty = row.GetValueAsDouble("ReleasQtty"),
                        RemainingOpenQuantity = row.GetValueAsDouble("OpenQty"),
                        Rg23APart1 = row.GetValueAsInteger("RG23APart1"),
                        Rg23APart2 = row.GetValueAsInteger("RG23APart2"),
                        Rg23CPart1 = row.GetValueAsInteger("RG23CPart1"),
                        Rg23CPart2 = row.GetValueAsInteger("RG23CPart2"),
                        RowTotalFc = row.GetValueAsDouble("TotalFrgn"),
                        RowTotalSc = row.GetValueAsDouble("TotalSumSy"),
                        SalesPersonCode = row.GetValueAsInteger("SlpCode"),
                        SerialNum = row.GetValueAsString("SerialNum"),
                        ShipDate = row.GetValueAsDateTime("ShipDate"),
                        ShippingMethod = row.GetValueAsInteger("TrnsCode"),
                        ShipToCode = row.GetValueAsString("ShipToCode"),
                        ShipToDesc = row.GetValueAsString("ShipToDesc"),
                        SpecPrice = row.GetValueAsString("SpecPrice"),
                        StckAppD = row.GetValueAsDouble("StckAppD"),
                        StckAppDFc = row.GetValueAsDouble("StckAppDFC"),
                        StckAppDSc = row.GetValueAsDouble("StckAppDSC"),
                        StckAppFc = row.GetValueAsDouble("StckAppFC"),
                        StckAppSc = row.GetValueAsDouble("StckAppSC"),
                        StckSumApp = row.GetValueAsDouble("StckSumApp"),
                        StockDistributesum = row.GetValueAsDouble("StckDstSum"),
                        StockDistributesumForeign = row.GetValueAsDouble("StckDstFc"),
                        StockDistributesumSystem = row.GetValueAsDouble("StckDstSc"),
                        StockInmPrice = row.GetValueAsDouble("StckINMPr"),
                        StockPrice = row.GetValueAsDouble("StockPrice"),
                        StockSum = row.GetValueAsDouble("StockSum"),
                        StockSumFc = row.GetValueAsDouble("StockSumFC"),
                        StockSumSc = row.GetValueAsDouble("StockSumSC"),
                        SupplierCatNum = row.GetValueAsString("SubCatNum"),
                        Sww = row.GetValueAsString("Sww"),
                        TargetEntry = row.GetValueAsInteger("TrgetEntry"),
                        TargetType = row.GetValueAsInteger("TargetType"),
                        TaxBeforeDpm = row.GetValueAsDouble("VatWoDpm"),
                        TaxBeforeDpmFc = row.GetValueAsDouble("VatWoDpmFc"),
                        TaxBeforeDpmSc = row.GetValueAsDouble("VatWoDpmSc"),
                        TaxCode = row.GetValueAsString("TaxCode"),
                        TaxDistSFc = row.GetValueAsDouble("TaxDistSFC"),
                        TaxDistSSc = row.GetValueAsDouble("TaxDistSSC"),
                        TaxDistSum = row.GetValueAsDouble("TaxDistSum"),
                        WtLiable = row.GetValueAsString("WtLiable"),
                        TaxOnly = row.GetValueAsString("TaxOnly"),
                        TaxPercentagePerRow = row.GetValueAsDouble("VatPrcnt"),
                        TaxPerUnit = row.GetValueAsDouble("TaxPerUnit"),
                        TaxStatus = row.GetValueAsString("TaxStatus"),
                        TaxTotal = row.GetValueAsDouble("VatSum"),
                        TaxTotalFc = row.GetValueAsDouble("VatSumFrgn"),
                        TaxTotalSc = row.GetValueAsDouble("VatSumSy"),
                        TaxType = row.GetValueAsString("TaxType"),
                        TotalEqualizationTax = row.GetValueAsDouble("EquVatSum"),
                        TotalEqualizationTaxFc = row.GetValueAsDouble("EquVatSumF"),
                        TotalEqualizationTaxSc = row.GetValueAsDouble("EquVatSumS"),
                        TotalInclTax = row.GetValueAsDouble("TotInclTax"),
                        TransactionType = row.GetValueAsString("TranType"),
                        TreeType = row.GetValueAsString("TreeType"),
                        VatDscntPr = row.GetValueAsDouble("VatDscntPr"),
                        VatGroup = row.GetValueAsString("VatGroup"),
                        VendorNum = row.GetValueAsString("VendorNum"),
                        VisualOrder = row.GetValueAsInteger("VisOrder"),
                        Volume = row.GetValueAsDouble("Volume"),
                        VolumeUnit = row.GetValueAsInteger("VolUnit"),
                        WarehouseCode = row.GetValueAsString("WhsCode"),
                        Weight1 = row.GetValueAsDouble("Weight1"),
                        Weight1Unit = row.GetValueAsInteger("Wght1Unit"),
                        Weight2 = row.GetValueAsDouble("Weight2"),
                        Weight2Unit = row.GetValueAsInteger("Wght2Unit"),
                        Width1 = row.GetValueAsDouble("Width1"),
                        Width1Unit = row.GetValueAsInteger("Wdth1Unit"),
                        Width2 = row.GetValueAsDouble("Width2"),
                        Width2Unit = row.GetValueAsInteger("Wdth2Unit"),
                        WtCalced = row.GetValueAsString("WtCalced"),
                        UnitPrice = row.GetValueAsDouble("PriceBefDi")
                    };

                    // Each user-defined field descriptor is projected into a model Udf for the
                    // current row. The Id is the alias with "U_" in front, so an alias of Color
                    // gives the Id and column name U_Color. The value is read with
                    // GetValueAsObject, so no type conversion is forced, and it is wrapped in a
                    // UdfValue. Because Select runs lazily inside this foreach, the projection
                    // reads from the current row on every pass. If the table has no user-defined
                    // fields, the loop body never runs and no Udf entries are added.
                    foreach (Udf u in udfs.Select(sboFunctionsUdf => new Udf
                    {
                        Id = "U_" + sboFunctionsUdf.Alias,
                        Value = new UdfValue(row.GetValueAsObject("U_" + sboFunctionsUdf.Alias))
                    }))
                    {
                        // Entries are added in the order the descriptors came back from UdfHelper,
                        // one per descriptor. Two descriptors with the same alias would add two
                        // entries with the same Id.
                        documentLine.Udfs.Add(u);
                    }

                    // A line is added only after its fixed properties and all its user-defined
                    // fields are set. An exception thrown while mapping a row therefore leaves
                    // that row out of the list, and the exception propagates out of the method.
                    documentLines.Add(documentLine);
                }
            }

            // The return sits after the using block, so the reader is already disposed when the
            // list is handed back. The DocumentLine objects hold only values that were read, not
            // references to the reader or its rows, so callers can keep and change them freely.
            return documentLines;
        }
    }
}
