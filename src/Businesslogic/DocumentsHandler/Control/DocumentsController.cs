/*
 * Turns model documents into SAP Business One DI API document objects and reads stored documents
 * back into the model. CreateSboDocuments runs CreateSboDocument on each input and collects
 * failures as text. CreateSboDocument asks for a template DI object of the document's object type,
 * copies header fields and then line fields into it, and calls Add. GetDocument goes the other
 * way: it picks the header and row tables for an object-type code through
 * GetRelatedTableNamesFromObjectType and hands them to the data extractors. The XML helpers save
 * one model document, or load one or many, with XmlSerializer. The class keeps no state between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SAPbobsCOM;
using SBO.Businesslogic.DocumentsHandler.Model;
using SBO.DI;
using static SBO.DI.B1BusinessObjects;

namespace SBO.Businesslogic.DocumentsHandler.Control
{
    /// <summary>
    /// Every member is static and works only on its arguments and on the DI objects it obtains, so
    /// the methods can be called in any order.
    /// </summary>
    public static class DocumentsController
    {
        /// <summary>
        /// Adds each document in list order and does not stop on a failure. Every exception from
        /// CreateSboDocument becomes one entry in the returned list, so success shows up as an
        /// empty list. Example: with three documents where the second fails on Add, the first and
        /// third are still attempted and the result holds one message naming the second document's
        /// DocEntry. An empty input gives an empty result. A null list throws before the loop
        /// starts.
        /// </summary>
        public static List<string> CreateSboDocuments(List<Model.Document> documents)
        {
            List<string> errorList = new List<string>();

            foreach (var document in documents)
            {
                try
                {
                    // Each call builds its own DI object, so a failure on one document does not
                    // carry into the next.
                    CreateSboDocument(document);
                }
                catch (Exception ex)
                {
                    // The message uses the exception's full ToString, so it carries the exception
                    // type, message and stack trace. DocEntry comes from the model document, so it
                    // names the input that failed.
                    errorList.Add(string.Format("Error adding document [{0}]: {1}", document.DocEntry, ex));
                    continue;
                }
            }

            // Forces a full garbage collection once the whole batch is done, after every DI
            // document object created in the loop has gone out of scope.
            GC.Collect();
            return errorList;
        }

        /// <summary>
        /// Builds and adds one document. When Add returns a non-zero code, it throws with the DI
        /// API's last error number and description, so callers learn of a failure only through the
        /// exception.
        /// </summary>
        public static void CreateSboDocument(Model.Document document)
        {
            // ObjectType must hold an integer. For example, "13" parses to 13 and is cast straight
            // to BoObjectTypes with no range check, while text such as "ABC" makes Convert.ToInt32
            // throw FormatException before any DI object exists.
            var doc = SBO.DI.B1BusinessObjects.Documents.GetTemplateObject((BoObjectTypes)Convert.ToInt32(document.ObjectType));

            // Header fields go in first and lines second. Both steps only change the in-memory
            // object, and nothing is sent until Add below, so an exception in either step means
            // Add is never called.
            AddHeaderDataToDocument(document, doc);
            AddLineDataToDocument(document, doc);

            // Add document to sbo
            if (doc.Add() != 0)
                throw new Exception(string.Format("Could not add document [{0}]: {1}",
                    document.DocEntry, GetLastError.ErrorNumberAndDescription));

            return;
        }

        /// <summary>
        /// The enum is turned into its integer text and the string overload does the lookup. For
        /// example, an enum whose value is 17 becomes "17".
        /// </summary>
        public static Model.Document GetDocument(BoObjectTypes objectType, int docEntry)
        {
            return GetDocument(Convert.ToInt32(objectType).ToString(), docEntry);
        }

        /// <summary>
        /// Resolves the table names for the object type, then reads the header by docEntry and
        /// attaches the rows read with the same docEntry. A code that
        /// GetRelatedTableNamesFromObjectType does not know throws ArgumentOutOfRangeException
        /// before any data is read. Example: "17" with docEntry 42 reads header table ORDR and row
        /// table RDR1 for entry 42.
        /// </summary>
        public static Model.Document GetDocument(string objectType, int docEntry)
        {
            DocumentTableNames tableName = GetRelatedTableNamesFromObjectType(objectType);
            // The header extractor creates the model document itself from the header table for
            // docEntry.
            var doc = DocumentHeaderDataExtractor.GetDocumentHeaderData(tableName.Header, docEntry);
            // The line list replaces whatever Lines the header extractor returned, so the result's
            // lines always come from the rows table.
            doc.Lines = DocumentLineDataExtractor.GetDocumentLineData(tableName.Rows, docEntry);

            return doc;
        }

        /// <summary>
        /// Copies header values from the model onto the DI document. A string field is copied only
        /// when it is non-empty, a nullable number only when it has a value, and a date only when
        /// it is set and not DateTime.MinValue. A missing value therefore keeps the DI default, and
        /// this method cannot clear a field. Yes/no flags map "Y" to tYES and any other non-empty
        /// text, including lowercase "y", to tNO.
        /// </summary>
        private static void AddHeaderDataToDocument(Model.Document document, IDocuments doc)
        {
            if (!string.IsNullOrEmpty(document.Address))
                doc.Address = document.Address;

            if (!string.IsNullOrEmpty(document.Address2))
                doc.Address2 = document.Address2;

            if (!string.IsNullOrEmpty(document.AgentCode))
                doc.AgentCode = document.AgentCode;

            if (!string.IsNullOrEmpty(document.ApplyTaxOnFirstInstallment))
                doc.ApplyTaxOnFirstInstallment = (document.ApplyTaxOnFirstInstallment == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (!string.IsNullOrEmpty(document.ArchiveNonremovableSalesQuotation))
                doc.ArchiveNonremovableSalesQuotation = (document.ArchiveNonremovableSalesQuotation == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (!string.IsNullOrEmpty(document.BlockDunning))
                doc.BlockDunning = (document.BlockDunning == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (!string.IsNullOrEmpty(document.Box1099))
                doc.Box1099 = document.Box1099;

            if (!string.IsNullOrEmpty(document.BpChannelCode))
                doc.BPChannelCode = document.BpChannelCode;

            // The cast to the DI type runs only after the null check, so a missing value never
            // reaches it.
            if (document.BpChannelContact != null)
                doc.BPChannelContact = (int)document.BpChannelContact;

            if (document.BpLIdAssignedToInvoice != null)
                doc.BPL_IDAssignedToInvoice = (int)document.BpLIdAssignedToInvoice;

            // Both null and DateTime.MinValue count as unset, and either one leaves the DI default
            // in place.
            if (document.CancelDate != null)
                if (document.CancelDate != DateTime.MinValue)
                    doc.CancelDate = (DateTime)document.CancelDate;

            if (!string.IsNullOrEmpty(document.CardCode))
                doc.CardCode = document.CardCode;

            if (!string.IsNullOrEmpty(document.CardName))
                doc.CardName = document.CardName;

            if (!string.IsNullOrEmpty(document.CentralBankIndicator))
                doc.CentralBankIndicator = document.CentralBankIndicator;

            if (document.ClosingDate != null)
                if (document.ClosingDate != DateTime.MinValue)
                    doc.ClosingDate = (DateTime)document.ClosingDate;

            if (!string.IsNullOrEmpty(document.ClosingRemarks))
                doc.ClosingRemarks = document.ClosingRemarks;

            if (!string.IsNullOrEmpty(document.Comments))
                doc.Comments = document.Comments;

            if (!string.IsNullOrEmpty(document.Confirmed))
                doc.Confirmed = document.Confirmed == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

            if (document.ContactPersonCode != null)
                doc.ContactPersonCode = (int)document.ContactPersonCode;

            if (!string.IsNullOrEmpty(document.ControlAccount))
                doc.ControlAccount = document.ControlAccount;

            if (!string.IsNullOrEmpty(document.DeferredTax))
                doc.DeferredTax = document.DeferredTax == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

            // Numbers are copied whenever they have a value, so an explicit 0 does overwrite the
            // DI default. The exceptions are DocumentsOwner, GtsChecker and GtsPayee, where 0 is
            // also skipped.
            if (document.DiscountPercent != null)
                doc.DiscountPercent = (double)document.DiscountPercent;

            if (!string.IsNullOrEmpty(document.DocCurrency))
                doc.DocCurrency = document.DocCurrency;

            // DocDate and DocDueDate get the same double check as the other dates and are set only
            // when they carry a real value.
            if (document.DocDate != null)
                if (document.DocDate != DateTime.MinValue)
                    doc.DocDate = (DateTime)document.DocDate;
            if (document.DocDueDate != null)
                if (document.DocDueDate != DateTime.MinValue)
                    doc.DocDueDate = (DateTime)document.DocDueDate;

            // HandWritten decides how the document is numbered. "Y" takes DocNum from the model
            // and sets Series to -1. DocNum must then have a value, because casting a null
            // nullable throws InvalidOperationException. Any other non-empty value sets tNO and
            // copies Series when it is present. An empty HandWritten skips this whole block, so
            // Series is not copied even when it is set.
            if (!string.IsNullOrEmpty(document.HandWritten))
            {
                //HandWritten
                if (document.HandWritten == "Y")
                {
                    doc.HandWritten = BoYesNoEnum.tYES;
                    doc.DocNum = (int)document.DocNum;
                    doc.Series = -1;
                }
                else
                {
                    doc.HandWritten = BoYesNoEnum.tNO;
                    if (document.Series != null)
                        doc.Series = (int)document.Series;
                }
            }

            //Set object type
            if (!string.IsNullOrEmpty(document.ObjectType))
                doc.DocObjectCodeEx = document.ObjectType;

            if (document.DocRate != null)
                doc.DocRate = (double)document.DocRate;

            // Unlike the neighbouring fields, DocTime is always assigned: its string form is
            // parsed by B1Time and the result becomes the DI time, so there is no unset case here.
            doc.DocTime = new B1Time(document.DocTime.ToString()).GetAsDateTime();

            if (document.DocTotal != null)
                doc.DocTotal = (double)document.DocTotal;

            if (document.DocTotalFc != null)
                doc.DocTotalFc = (double)document.DocTotalFc;

            // Every document built here is an item document. DocType is not taken from the model.
            doc.DocType = BoDocumentTypes.dDocument_Items;

            // DocumentsOwner treats 0 as unset as well as null, so an owner id of 0 is never
            // written. GtsChecker and GtsPayee below do the same.
            if (document.DocumentsOwner != null)
                if (document.DocumentsOwner != 0)
                    doc.DocumentsOwner = (int)document.DocumentsOwner;

            if (document.DownPaymentAmount != null)
                doc.DownPaymentAmount = (double)document.DownPaymentAmount;

            if (document.DownpaymentAmountFc != null)
                doc.DownPaymentAmountFC = (double)document.DownpaymentAmountFc;

            if (document.DownpaymentAmountSc != null)
                doc.DownPaymentAmountSC = (double)document.DownpaymentAmountSc;

            if (document.DownPaymentPercentage != null)
                doc.DownPaymentPercentage = (double)document.DownPaymentPercentage;

            // Only "0" selects dptRequest. Any other non-empty text, such as "1" or "X", selects
            // dptInvoice.
            if (!string.IsNullOrEmpty(document.DownPaymentType))
                doc.DownPaymentType = (document.DownPaymentType == "0" ? DownPaymentTypeEnum.dptRequest : DownPaymentTypeEnum.dptInvoice);

            if (document.ExemptionValidityDateFrom != null)
                if (document.ExemptionValidityDateFrom != DateTime.MinValue)
                    doc.ExemptionValidityDateFrom = (DateTime)document.ExemptionValidityDateFrom;

            if (document.ExemptionValidityDateTo != null)
                if (document.ExemptionValidityDateTo != DateTime.MinValue)
                    doc.ExemptionValidityDateTo = (DateTime)document.ExemptionValidityDateTo;

            if (!string.IsNullOrEmpty(document.ExternalCorrectedDocNum))
                doc.ExternalCorrectedDocNum = document.ExternalCorrectedDocNum;

            if (document.ExtraDays != null)
                doc.ExtraDays = (int)document.ExtraDays;

            if (document.ExtraMonth != null)
                doc.ExtraMonth = (int)document.ExtraMonth;

            if (!string.IsNullOrEmpty(document.FederalTaxId))
                doc.FederalTaxID = document.FederalTaxId;

            if (document.FolioNumber != null)
                doc.FolioNumber = (int)document.FolioNumber;

            if (!string.IsNullOrEmpty(document.FolioPrefixString))
                doc.FolioPrefixString = document.FolioPrefixString;

            if (document.Form1099 != null)
                doc.Form1099 = (int)document.Form1099;

            if (document.GtsChecker != null)
                if (document.GtsChecker != 0)
                    doc.GTSChecker = (int)document.GtsChecker;

            if (document.GtsPayee != null)
                if (document.GtsPayee != 0)
                    doc.GTSPayee = (int)document.GtsPayee;

            if (document.ImportFileNum != null)
                doc.ImportFileNum = (int)document.ImportFileNum;

            if (!string.IsNullOrEmpty(document.Indicator))
                doc.Indicator = document.Indicator;

            if (!string.IsNullOrEmpty(document.InsuranceOperation347))
                doc.InsuranceOperation347 = document.InsuranceOperation347 == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

            if (!string.IsNullOrEmpty(document.IsPayToBank))
                doc.IsPayToBank = document.IsPayToBank == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

            if (!string.IsNullOrEmpty(document.JournalMemo))
                doc.JournalMemo = document.JournalMemo;

            if (document.LanguageCode != null)
                doc.LanguageCode = (int)document.LanguageCode;

            if (!string.IsNullOrEmpty(document.ManualNumber))
                doc.ManualNumber = document.ManualNumber;

            if (!string.IsNullOrEmpty(document.MaximumCashDiscount))
                doc.MaximumCashDiscount = document.MaximumCashDiscount == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

            if (!string.IsNullOrEmpty(document.NumAtCard))
                doc.NumAtCard = document.NumAtCard;

            if (document.NumberOfInstallments != null)
                doc.NumberOfInstallments = (int)document.NumberOfInstallments;

            if (!string.IsNullOrEmpty(document.OpeningRemarks))
                doc.OpeningRemarks = document.OpeningRemarks;

            if (!string.IsNullOrEmpty(document.PartialSupply))
                doc.PartialSupply = document.PartialSupply == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

            if (!string.IsNullOrEmpty(document.PaymentBlock))
                doc.PaymentBlock = document.PaymentBlock == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

            if (document.PaymentBlockEntry != null)
                doc.PaymentBlockEntry = (int)document.PaymentBlockEntry;

            if (document.PaymentGroupCode != null)
                doc.PaymentGroupCode = (int)document.PaymentGroupCode;

            if (!string.IsNullOrEmpty(document.PaymentMethod))
                doc.PaymentMethod = document.PaymentMethod;

            if (!string.IsNullOrEmpty(document.PaymentReference))
                doc.PaymentReference = document.PaymentReference;

            if (!string.IsNullOrEmpty(document.PayToBankAccountNo))
                doc.PayToBankAccountNo = document.PayToBankAccountNo;

            if (!string.IsNullOrEmpty(document.PayToBankBranch))
                doc.PayToBankBranch = document.PayToBankBranch;

            if (!string.IsNullOrEmpty(document.PayToBankCode))
                doc.PayToBankCode = document.PayToBankCode;

            if (!string.IsNullOrEmpty(document.PayToBankCountry))
                doc.PayToBankCountry = document.PayToBankCountry;

            if (!string.IsNullOrEmpty(document.PayToCode))
                doc.PayToCode = document.PayToCode;

            if (!string.IsNullOrEmpty(document.Pick))
                doc.Pick = document.Pick == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

            if (!string.IsNullOrEmpty(document.PickRemark))
                doc.PickRemark = document.PickRemark;

            // Printed codes map "1" to psYes and "2" to psDelivery. Any other non-empty text falls
            // through to psNo, so an unknown code is treated as not printed instead of being
            // rejected.
            if (!string.IsNullOrEmpty(document.Printed))
            {
                switch (document.Printed)
                {
                    case "1":
                        doc.Printed = PrintStatusEnum.psYes;
                        break;
                    case "2":
                        doc.Printed = PrintStatusEnum.psDelivery;
                        break;
                    default:
                        doc.Printed = PrintStatusEnum.psNo;
                        break;
                }
            }

            if (!string.IsNullOrEmpty(document.Project))
                doc.Project = document.Project;

            if (!string.IsNullOrEmpty(document.Reference1))
                doc.Reference1 = document.Reference1;

            if (!string.IsNullOrEmpty(document.Reference2))
                doc.Reference2 = document.Reference2;

            if (document.RequriedDate != null)
                if (document.RequriedDate != DateTime.MinValue)
                    doc.RequriedDate = (DateTime)document.RequriedDate;

            if (!string.IsNullOrEmpty(document.ReserveInvoice))
                doc.ReserveInvoice = document.ReserveInvoice == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

            if (!string.IsNullOrEmpty(document.RevisionPo))
                doc.RevisionPo = document.RevisionPo == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

            if (!string.IsNullOrEmpty(document.Rounding))
                doc.Rounding = document.Rounding == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

            if (document.RoundingDiffAmount != null)
                doc.RoundingDiffAmount = (double)document.RoundingDiffAmount;

            if (document.SalesPersonCode != null)
                doc.SalesPersonCode = (int)document.SalesPersonCode;

            if (document.SequenceCode != null)
                doc.SequenceCode = (int)document.SequenceCode;

            if (!string.IsNullOrEmpty(document.SequenceModel))
                doc.SequenceModel = document.SequenceModel;

            if (document.SequenceSerial != null)
                doc.SequenceSerial = (int)document.SequenceSerial;

            if (!string.IsNullOrEmpty(document.SeriesString))
                doc.SeriesString = document.SeriesString;

            if (document.ServiceGrossProfitPercent != null)
                doc.ServiceGrossProfitPercent = (double)document.ServiceGrossProfitPercent;

            if (!string.IsNullOrEmpty(document.ShipToCode))
                doc.ShipToCode = document.ShipToCode;

            if (!string.IsNullOrEmpty(document.ShowScn))
                doc.ShowSCN = document.ShowScn == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

            if (!string.IsNullOrEmpty(document.SubSeriesString))
                doc.SubSeriesString = document.SubSeriesString;

            // SummeryType codes follow the same scheme as Printed: "1" means by items, "2" means
            // by documents, and any other non-empty text means no summary.
            if (!string.IsNullOrEmpty(document.SummeryType))
            {
                switch (document.SummeryType)
                {
                    case "1":
                        doc.SummeryType = BoDocSummaryTypes.dByItems;
                        break;
                    case "2":
                        doc.SummeryType = BoDocSummaryTypes.dByDocuments;
                        break;
                    default:
                        doc.SummeryType = BoDocSummaryTypes.dNoSummary;
                        break;
                }
            }

            if (document.TaxDate != null)
                if (document.TaxDate != DateTime.MinValue)
                    doc.TaxDate = (DateTime)document.TaxDate;

            if (!string.IsNullOrEmpty(document.TaxExemptionLetterNum))
                doc.TaxExemptionLetterNum = document.TaxExemptionLetterNum;

            if (!string.IsNullOrEmpty(document.TrackingNumber))
                doc.TrackingNumber = document.TrackingNumber;

            if (document.TransportationsCode != null)
                doc.TransportationCode = (int)document.TransportationsCode;

            if (!string.IsNullOrEmpty(document.UseCorrectionVatGroup))
                doc.UseCorrectionVATGroup = document.UseCorrectionVatGroup == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

            if (!string.IsNullOrEmpty(document.UseShpdGoodsAct))
                doc.UseShpdGoodsAct = document.UseShpdGoodsAct == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

            if (document.VatDate != null)
                if (document.VatDate != DateTime.MinValue)
                    doc.VatDate = (DateTime)document.VatDate;

            if (document.VatPercent != null)
                doc.VatPercent = (double)document.VatPercent;

            // User-defined fields are looked up by id in the DI UserFields collection, and Udfs
            // must not be null because the loop walks it directly. An id without the "U_" prefix
            // gets it added, so "Discount" becomes "U_Discount", while "U_Discount" is left as it
            // is. The prefix is written back onto the model's udf object, so the input document
            // changes in place and a second pass adds nothing more.
            foreach (var udf in document.Udfs)
            {
                if (!udf.Id.StartsWith("U_"))
                    udf.Id = "U_" + udf.Id;

                // The value is converted by GetValueAsObject before it is assigned to the field
                // found by id.
                doc.UserFields.Fields.Item(udf.Id).Value = udf.Value.GetValueAsObject();
            }
        }

        /// <summary>
        /// Writes each model line onto the DI line collection in model order. It follows the same
        /// copy rules as the header: empty strings, null numbers and unset dates are skipped, "Y"
        /// flags become tYES and other non-empty text becomes tNO.
        /// </summary>
        private static void AddLineDataToDocument(Model.Document document, IDocuments doc)
        {
            // The DI line collection starts with one empty current line. The first model line is
            // written into it, and each later line first calls Add to append a new current line.
            // Example: three model lines lead to two Add calls and three filled DI lines. With no
            // model lines, nothing is written.
            Document_Lines oLines = doc.Lines;
            bool firstLine = true;
            foreach (DocumentLine rd in document.Lines)
            {
                if (firstLine)
                    firstLine = false;
                else
                    oLines.Add();

                // Each assignment goes to the current DI line: either the initial line or the one
                // just appended by Add.
                if (!string.IsNullOrEmpty(rd.AccountCode))
                    oLines.AccountCode = rd.AccountCode;

                if (rd.ActualDeliveryDate != null)
                    if (rd.ActualDeliveryDate != DateTime.MinValue)
                        oLines.ActualDeliveryDate = (DateTime)rd.ActualDeliveryDate;

                if (!string.IsNullOrEmpty(rd.Address))
                    oLines.Address = rd.Address;

                if (!string.IsNullOrEmpty(rd.BackOrder))
                    oLines.BackOrder = rd.BackOrder == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

                if (!string.IsNullOrEmpty(rd.BarCode))
                    oLines.BarCode = rd.BarCode;

                // A base document is linked only when BaseEntry is non-null and non-zero. In that
                // case BaseLine and BaseType are cast without checks, so both must have values.
                if (rd.BaseEntry != null)
                    if (rd.BaseEntry != 0)
                    {
                        oLines.BaseEntry = (int)rd.BaseEntry;
                        oLines.BaseLine = (int)rd.BaseLine;
                        oLines.BaseType = (int)rd.BaseType;
                    }
                //Else there is no base document to attach to

                if (!string.IsNullOrEmpty(rd.CfopCode))
                    oLines.CFOPCode = rd.CfopCode;

                if (!string.IsNullOrEmpty(rd.ChangeAssemblyBoMWarehouse))
                    oLines.ChangeAssemlyBoMWarehouse = rd.ChangeAssemblyBoMWarehouse;

                if (!string.IsNullOrEmpty(rd.CogsAccountCode))
                    oLines.COGSAccountCode = rd.CogsAccountCode;

                if (!string.IsNullOrEmpty(rd.CogsCostingCode))
                    oLines.COGSCostingCode = rd.CogsCostingCode;

                if (rd.CommissionPercent != null)
                    oLines.CommisionPercent = (double)rd.CommissionPercent;

                if (!string.IsNullOrEmpty(rd.ConsumerSalesForecast))
                    oLines.ConsumerSalesForecast = rd.ConsumerSalesForecast == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

                // "0" selects ciis_ShouldBe; any other non-empty text selects ciis_Was.
                if (!string.IsNullOrEmpty(rd.CorrectionInvoiceItem))
                    oLines.CorrectionInvoiceItem = rd.CorrectionInvoiceItem == "0" ? BoCorInvItemStatus.ciis_ShouldBe : BoCorInvItemStatus.ciis_Was;

                if (rd.CorrInvAmountToDiffAcct != null)
                    oLines.CorrInvAmountToDiffAcct = (double)rd.CorrInvAmountToDiffAcct;

                if (rd.CorrInvAmountToStock != null)
                    oLines.CorrInvAmountToStock = (double)rd.CorrInvAmountToStock;

                if (!string.IsNullOrEmpty(rd.CostingCode))
                    oLines.CostingCode = rd.CostingCode;

                if (!string.IsNullOrEmpty(rd.CostingCode2))
                    oLines.CostingCode2 = rd.CostingCode2;

                if (!string.IsNullOrEmpty(rd.CostingCode3))
                    oLines.CostingCode3 = rd.CostingCode3;

                if (!string.IsNullOrEmpty(rd.CostingCode4))
                    oLines.CostingCode4 = rd.CostingCode4;

                if (!string.IsNullOrEmpty(rd.CostingCode5))
                    oLines.CostingCode5 = rd.CostingCode5;

                if (!string.IsNullOrEmpty(rd.CountryOrg))
                    oLines.CountryOrg = rd.CountryOrg;

                if (!string.IsNullOrEmpty(rd.CstCode))
                    oLines.CSTCode = rd.CstCode;

                if (!string.IsNullOrEmpty(rd.Currency))
                    oLines.Currency = rd.Currency;

                if (!string.IsNullOrEmpty(rd.DeferredTax))
                    oLines.DeferredTax = rd.DeferredTax == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

                if (rd.DiscountPercent != null)
                    oLines.DiscountPercent = (double)rd.DiscountPercent;

                if (!string.IsNullOrEmpty(rd.DistributeExpense))
                    oLines.DistributeExpense = rd.DistributeExpense == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

                if (rd.ExciseAmount != null)
                    oLines.ExciseAmount = (double)rd.ExciseAmount;

                if (!string.IsNullOrEmpty(rd.ExLineNo))
                    oLines.ExLineNo = rd.ExLineNo;

                if (rd.Factor1 != null)
                    oLines.Factor1 = (double)rd.Factor1;

                if (rd.Factor2 != null)
                    oLines.Factor2 = (double)rd.Factor2;

                if (rd.Factor3 != null)
                    oLines.Factor3 = (double)rd.Factor3;

                if (rd.Factor4 != null)
                    oLines.Factor4 = (double)rd.Factor4;

                if (!string.IsNullOrEmpty(rd.FreeTxt))
                    oLines.FreeText = rd.FreeTxt;

                if (rd.GrossBase != null)
                    oLines.GrossBase = (int)rd.GrossBase;

                if (rd.GrossBuyPrice != null)
                    oLines.GrossBuyPrice = (double)rd.GrossBuyPrice;

                if (rd.GrossProfitTotalBasePrice != null)
                    oLines.GrossProfitTotalBasePrice = (double)rd.GrossProfitTotalBasePrice;

                if (rd.Height1 != null)
                    oLines.Height1 = (double)rd.Height1;

                if (rd.Height2 != null)
                    oLines.Height2 = (double)rd.Height2;

                if (rd.Height1Unit != null)
                    oLines.Hight1Unit = (int)rd.Height1Unit;

                if (rd.Height2Unit != null)
                    oLines.Height2Unit = (int)rd.Height2Unit;

                if (!string.IsNullOrEmpty(rd.ItemCode))
                    oLines.ItemCode = rd.ItemCode;

                if (!string.IsNullOrEmpty(rd.ItemDescription))
                    oLines.ItemDescription = rd.ItemDescription;

                if (!string.IsNullOrEmpty(rd.ItemDetails))
                    oLines.ItemDetails = rd.ItemDetails;

                if (rd.Length1 != null)
                    oLines.Lengh1 = (double)rd.Length1;

                if (rd.Length1Unit != null)
                    oLines.Lengh1Unit = (int)rd.Length1Unit;

                if (rd.Length2 != null)
                    oLines.Lengh2 = (double)rd.Length2;

                if (rd.Length2Unit != null)
                    oLines.Lengh2Unit = (int)rd.Length2Unit;

                // LineStatus codes map "1" to close, "2" to paid and "3" to delivered. Any other
                // non-empty text, including "0", leaves the line open.
                if (!string.IsNullOrEmpty(rd.LineStatus))
                {
                    switch (rd.LineStatus)
                    {
                        case "1":
                            oLines.LineStatus = BoStatus.bost_Close;
                            break;
                        case "2":
                            oLines.LineStatus = BoStatus.bost_Paid;
                            break;
                        case "3":
                            oLines.LineStatus = BoStatus.bost_Delivered;
                            break;
                        default:
                            oLines.LineStatus = BoStatus.bost_Open;
                            break;
                    }
                }

                if (rd.LineTotal != null)
                    oLines.LineTotal = (double)rd.LineTotal;

                // Only "R" gives a regular line; any other non-empty code gives an alternative
                // line.
                if (!string.IsNullOrEmpty(rd.LineType))
                    oLines.LineType = rd.LineType == "R" ? BoDocLineType.dlt_Regular : BoDocLineType.dlt_Alternative;

                if (rd.LocationCode != null)
                    oLines.LocationCode = (int)rd.LocationCode;

                if (!string.IsNullOrEmpty(rd.MessureUnit))
                    oLines.MeasureUnit = rd.MessureUnit;

                if (rd.Price != null)
                    oLines.Price = (double)rd.Price;

                if (rd.PriceAfterVat != null)
                    oLines.PriceAfterVAT = (double)rd.PriceAfterVat;

                if (!string.IsNullOrEmpty(rd.ProjectCode))
                    oLines.ProjectCode = rd.ProjectCode;

                if (rd.Quantity != null)
                    oLines.Quantity = (double)rd.Quantity;

                if (rd.Rate != null)
                    oLines.Rate = (double)rd.Rate;

                if (rd.RowTotalFc != null)
                    oLines.RowTotalFC = (double)rd.RowTotalFc;

                if (rd.SalesPersonCode != null)
                    oLines.SalesPersonCode = (int)rd.SalesPersonCode;

                if (!string.IsNullOrEmpty(rd.SerialNum))
                    oLines.SerialNum = rd.SerialNum;

                if (rd.ShipDate != null)
                    if (rd.ShipDate != DateTime.MinValue)
                        oLines.ShipDate = (DateTime)rd.ShipDate;

                if (rd.ShippingMethod != null)
                    oLines.ShippingMethod = (int)rd.ShippingMethod;

                if (!string.IsNullOrEmpty(rd.ShipToCode))
                    oLines.ShipToCode = rd.ShipToCode;

                if (!string.IsNullOrEmpty(rd.SupplierCatNum))
                    oLines.SupplierCatNum = rd.SupplierCatNum;

                if (!string.IsNullOrEmpty(rd.Sww))
                    oLines.SWW = rd.Sww;

                if (!string.IsNullOrEmpty(rd.TaxCode))
                    oLines.TaxCode = rd.TaxCode;

                // The model's TaxStatus feeds TaxLiable on the DI line, using the usual "Y" test.
                if (!string.IsNullOrEmpty(rd.TaxStatus))
                    oLines.TaxLiable = rd.TaxStatus == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

                if (!string.IsNullOrEmpty(rd.TaxOnly))
                    oLines.TaxOnly = rd.TaxOnly == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

                if (rd.TaxPercentagePerRow != null)
                    oLines.TaxPercentagePerRow = (double)rd.TaxPercentagePerRow;

                // TaxType codes map "1" to tt_Yes and "2" to tt_UseTax; any other non-empty text
                // maps to tt_No.
                if (!string.IsNullOrEmpty(rd.TaxType))
                {
                    switch (rd.TaxType)
                    {
                        case "1":
                            oLines.TaxType = BoTaxTypes.tt_Yes;
                            break;
                        case "2":
                            oLines.TaxType = BoTaxTypes.tt_UseTax;
                            break;
                        default:
                            oLines.TaxType = BoTaxTypes.tt_No;
                            break;
                    }
                }

                // Only "0" gives botrntComplete; any other non-empty text gives botrntReject.
                if (!string.IsNullOrEmpty(rd.TransactionType))
                    oLines.TransactionType = rd.TransactionType == "0" ? BoTransactionTypeEnum.botrntComplete : BoTransactionTypeEnum.botrntReject;

                if (rd.UnitPrice != null)
                    oLines.UnitPrice = (double)rd.UnitPrice;

                if (rd.UnitOfMessure != null)
                    oLines.UnitsOfMeasurment = (double)rd.UnitOfMessure;

                // Usage is written as its string form, because the DI property is assigned text.
                if (rd.Usage != null)
                    oLines.Usage = rd.Usage.ToString();

                if (!string.IsNullOrEmpty(rd.UseBaseUnits))
                    oLines.UseBaseUnits = rd.UseBaseUnits == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

                if (!string.IsNullOrEmpty(rd.VatGroup))
                    oLines.VatGroup = rd.VatGroup;

                if (!string.IsNullOrEmpty(rd.VendorNum))
                    oLines.VendorNum = rd.VendorNum;

                if (rd.Volume != null)
                    oLines.Volume = (double)rd.Volume;

                if (rd.VolumeUnit != null)
                    oLines.VolumeUnit = (int)rd.VolumeUnit;

                if (!string.IsNullOrEmpty(rd.WarehouseCode))
                    oLines.WarehouseCode = rd.WarehouseCode;

                if (rd.Weight1 != null)
                    oLines.Weight1 = (double)rd.Weight1;

                if (rd.Weight1Unit != null)
                    oLines.Weight1Unit = (int)rd.Weight1Unit;

                if (rd.Weight2 != null)
                    oLines.Weight2 = (double)rd.Weight2;

                if (rd.Weight2Unit != null)
                    oLines.Weight2Unit = (int)rd.Weight2Unit;

                if (rd.Width1 != null)
                    oLines.Width1 = (double)rd.Width1;

                if (rd.Width1Unit != null)
                    oLines.Width1Unit = (int)rd.Width1Unit;

                if (rd.Width2 != null)
                    oLines.Width2 = (double)rd.Width2;

                if (rd.Width2Unit != null)
                    oLines.Width2Unit = (int)rd.Width2Unit;

                if (!string.IsNullOrEmpty(rd.WtLiable))
                    oLines.WTLiable = rd.WtLiable == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

                // Line UDF ids are passed to Item exactly as stored, with no prefix added, and
                // each value goes through GetValueAsObject.
                foreach (var udf in rd.Udfs)
                {
                    oLines.UserFields.Fields.Item(udf.Id).Value = udf.Value.GetValueAsObject();
                }
            }
        }

        /// <summary>
        /// Maps a DI object-type code, given as text, to the names of the header table and its
        /// related tables. Each family uses its header name plus tables built from a three-letter
        /// stem and a number: 1 for rows, 2 and 3 for freight, 4 for tax amounts, 5 for withholding
        /// tax, 6 for installments, 7 for packages, 8 for items in a package, 9 for drawn down
        /// payments, 10 for row structure and 12 for tax extension. Properties not set for a code
        /// keep their DocumentTableNames default.
        /// </summary>
        public static DocumentTableNames GetRelatedTableNamesFromObjectType(string objectType)
        {
            var tables = new DocumentTableNames();

            switch (objectType)
            {
                case "23":
                    tables.Header = "OQUT";
                    tables.Rows = "QUT1";
                    tables.FreightRows = "QUT2";
                    tables.Freight = "QUT3";
                    tables.TaxAmountPerDocument = "QUT4";
                    tables.WithHoldingTax = "QUT5";
                    tables.Installments = "QUT6";
                    tables.DeliveryPackages = "QUT7";
                    tables.ItemsInPackage = "QUT8";
                    tables.DrawnDpm = "QUT9";
                    tables.RowStructure = "QUT10";
                    tables.TaxExtension = "QUT12";
                    break;
                case "17":
                    tables.Header = "ORDR";
                    tables.Rows = "RDR1";
                    tables.FreightRows = "RDR2";
                    tables.Freight = "RDR3";
                    tables.TaxAmountPerDocument = "RDR4";
                    tables.WithHoldingTax = "RDR5";
                    tables.Installments = "RDR6";
                    tables.DeliveryPackages = "RDR7";
                    tables.ItemsInPackage = "RDR8";
                    tables.DrawnDpm = "RDR9";
                    tables.RowStructure = "RDR10";
                    tables.TaxExtension = "RDR12";
                    break;
                case "15":
                    tables.Header = "ODLN";
                    tables.Rows = "DLN1";
                    tables.FreightRows = "DLN2";
                    tables.Freight = "DLN3";
                    tables.TaxAmountPerDocument = "DLN4";
                    tables.WithHoldingTax = "DLN5";
                    tables.Installments = "DLN6";
                    tables.DeliveryPackages = "DLN7";
                    tables.ItemsInPackage = "DLN8";
                    tables.DrawnDpm = "DLN9";
                    tables.RowStructure = "DLN10";
                    tables.TaxExtension = "DLN12";
                    break;
                case "16":
                    tables.Header = "ORDN";
                    tables.Rows = "RDN1";
                    tables.FreightRows = "RDN2";
                    tables.Freight = "RDN3";
                    tables.TaxAmountPerDocument = "RDN4";
                    tables.WithHoldingTax = "RDN5";
                    tables.Installments = "RDN6";
                    tables.DeliveryPackages = "RDN7";
                    tables.ItemsInPackage = "RDN8";
                    tables.DrawnDpm = "RDN9";
                    tables.RowStructure = "RDN10";
                    tables.TaxExtension = "RDN12";
                    break;
                // Code "203" sets no TaxExtension table, so that property keeps its default.
                case "203":
                    tables.Header = "ODPI";
                    tables.Rows = "DPI1";
                    tables.FreightRows = "DPI2";
                    tables.Freight = "DPI3";
                    tables.TaxAmountPerDocument = "DPI4";
                    tables.WithHoldingTax = "DPI5";
                    tables.Installments = "DPI6";
                    tables.DeliveryPackages = "DPI7";
                    tables.ItemsInPackage = "DPI8";
                    tables.DrawnDpm = "DPI9";
                    tables.RowStructure = "DPI10";
                    break;
                case "13":
                    tables.Header = "OINV";
                    tables.Rows = "INV1";
                    tables.FreightRows = "INV2";
                    tables.Freight = "INV3";
                    tables.TaxAmountPerDocument = "INV4";
                    tables.WithHoldingTax = "INV5";
                    tables.Installments = "INV6";
                    tables.DeliveryPackages = "INV7";
                    tables.ItemsInPackage = "INV8";
                    tables.DrawnDpm = "INV9";
                    tables.RowStructure = "INV10";
                    // Only code "13" fills DrawnDpmDetail, using its table numbered 11.
                    tables.DrawnDpmDetail = "INV11";
                    tables.TaxExtension = "INV12";
                    break;
                case "14":
                    tables.Header = "ORIN";
                    tables.Rows = "RIN1";
                    tables.FreightRows = "RIN2";
                    tables.Freight = "RIN3";
                    tables.TaxAmountPerDocument = "RIN4";
                    tables.WithHoldingTax = "RIN5";
                    tables.Installments = "RIN6";
                    tables.DeliveryPackages = "RIN7";
                    tables.ItemsInPackage = "RIN8";
                    tables.DrawnDpm = "RIN9";
                    tables.RowStructure = "RIN10";
                    tables.TaxExtension = "RIN12";
                    break;
                // Long codes are matched as exact strings like the short ones, so a code with
                // leading zeros or surrounding spaces does not match.
                case "1470000113":
                    tables.Header = "OPRQ";
                    tables.Rows = "PRQ1";
                    tables.FreightRows = "PRQ2";
                    tables.Freight = "PRQ3";
                    tables.TaxAmountPerDocument = "PRQ4";
                    tables.WithHoldingTax = "PRQ5";
                    tables.Installments = "PRQ6";
                    tables.DeliveryPackages = "PRQ7";
                    tables.ItemsInPackage = "PRQ8";
                    tables.DrawnDpm = "PRQ9";
                    tables.RowStructure = "PRQ10";
                    tables.TaxExtension = "PRQ12";
                    break;
                case "540000006":
                    tables.Header = "OPQT";
                    tables.Rows = "PQT1";
                    tables.FreightRows = "PQT2";
                    tables.Freight = "PQT3";
                    tables.TaxAmountPerDocument = "PQT4";
                    tables.WithHoldingTax = "PQT5";
                    tables.Installments = "PQT6";
                    tables.DeliveryPackages = "PQT7";
                    tables.ItemsInPackage = "PQT8";
                    tables.DrawnDpm = "PQT9";
                    tables.RowStructure = "PQT10";
                    tables.TaxExtension = "PQT12";
                    break;
                case "22":
                    tables.Header = "OPOR";
                    tables.Rows = "POR1";
                    tables.FreightRows = "POR2";
                    tables.Freight = "POR3";
                    tables.TaxAmountPerDocument = "POR4";
                    tables.WithHoldingTax = "POR5";
                    tables.Installments = "POR6";
                    tables.DeliveryPackages = "POR7";
                    tables.ItemsInPackage = "POR8";
                    tables.DrawnDpm = "POR9";
                    tables.RowStructure = "POR10";
                    tables.TaxExtension = "POR12";
                    break;
                case "20":
                    tables.Header = "OPDN";
                    tables.Rows = "PDN1";
                    tables.FreightRows = "PDN2";
                    tables.Freight = "PDN3";
                    tables.TaxAmountPerDocument = "PDN4";
                    tables.WithHoldingTax = "PDN5";
                    tables.Installments = "PDN6";
                    tables.DeliveryPackages = "PDN7";
                    tables.ItemsInPackage = "PDN8";
                    tables.DrawnDpm = "PDN9";
                    tables.RowStructure = "PDN10";
                    tables.TaxExtension = "PDN12";
                    break;
                case "21":
                    tables.Header = "ORPD";
                    tables.Rows = "RPD1";
                    tables.FreightRows = "RPD2";
                    tables.Freight = "RPD3";
                    tables.TaxAmountPerDocument = "RPD4";
                    tables.WithHoldingTax = "RPD5";
                    tables.Installments = "RPD6";
                    tables.DeliveryPackages = "RPD7";
                    tables.ItemsInPackage = "RPD8";
                    tables.DrawnDpm = "RPD9";
                    tables.RowStructure = "RPD10";
                    tables.TaxExtension = "RPD12";
                    break;
                // Code "204", like "203", leaves TaxExtension unset.
                case "204":
                    tables.Header = "ODPO";
                    tables.Rows = "DPO1";
                    tables.FreightRows = "DPO2";
                    tables.Freight = "DPO3";
                    tables.TaxAmountPerDocument = "DPO4";
                    tables.WithHoldingTax = "DPO5";
                    tables.Installments = "DPO6";
                    tables.DeliveryPackages = "DPO7";
                    tables.ItemsInPackage = "DPO8";
                    tables.DrawnDpm = "DPO9";
                    tables.RowStructure = "DPO10";
                    break;
                case "18":
                    tables.Header = "OPCH";
                    tables.Rows = "PCH1";
                    tables.FreightRows = "PCH2";
                    tables.Freight = "PCH3";
                    tables.TaxAmountPerDocument = "PCH4";
                    tables.WithHoldingTax = "PCH5";
                    tables.Installments = "PCH6";
                    tables.DeliveryPackages = "PCH7";
                    tables.ItemsInPackage = "PCH8";
                    tables.DrawnDpm = "PCH9";
                    tables.RowStructure = "PCH10";
                    tables.TaxExtension = "PCH12";
                    break;
                case "19":
                    tables.Header = "ORPC";
                    tables.Rows = "RPC1";
                    tables.FreightRows = "RPC2";
                    tables.Freight = "RPC3";
                    tables.TaxAmountPerDocument = "RPC4";
                    tables.WithHoldingTax = "RPC5";
                    tables.Installments = "RPC6";
                    tables.DeliveryPackages = "RPC7";
                    tables.ItemsInPackage = "RPC8";
                    tables.DrawnDpm = "RPC9";
                    tables.RowStructure = "RPC10";
                    tables.TaxExtension = "RPC12";
                    break;
                // Any code not listed above throws here, so GetDocument stops before it reads any
                // table.
                default:
                    throw new ArgumentOutOfRangeException("objectType");
            }

            return tables;
        }
        
        /// <summary>
        /// Writes one model document as XML with XmlSerializer. A null document or empty path
        /// throws before any file is touched. A missing ".xml" ending is added, so "out" becomes
        /// "out.xml". The check is case-sensitive, so "out.XML" becomes "out.XML.xml". StreamWriter
        /// creates the file or overwrites an existing one.
        /// </summary>
        public static void SerializeDocumentToXml(Model.Document document, string path)
        {
            if (document == null)
                throw new ArgumentNullException("document");

            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path", "Path must not be empty");

            if (!path.EndsWith(".xml"))
                path += ".xml";

            var d = new XmlSerializer(typeof(Model.Document));
            TextWriter xw = new StreamWriter(path);
            d.Serialize(xw, document);
            // Closing the writer flushes buffered text to the file. Without it, the file could be
            // left short of its content.
            xw.Close();
        }

        /// <summary>
        /// Reads one model document from the XML file at path. Unlike the writer, it adds no
        /// extension, so the path must name the file exactly. A missing file makes StreamReader
        /// throw before deserialization, and content that does not match Model.Document makes
        /// Deserialize throw InvalidOperationException.
        /// </summary>
        public static Model.Document DeserializeDocumentFromXml(string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path", "Path must not be empty");
            
            var d = new XmlSerializer(typeof(Model.Document));
            TextReader fs = new StreamReader(path);
            var temp = (Model.Document)d.Deserialize(fs);
            fs.Close();
            return temp;
        }

        /// <summary>
        /// Loads every file in folder that matches searchPattern, and also searches subfolders when
        /// searchOption is AllDirectories. Each file goes through DeserializeDocumentFromXml in
        /// turn, so one unreadable file aborts the whole call and no partial list is returned.
        /// Example: pattern "*.xml" with TopDirectoryOnly reads only the XML files directly in the
        /// folder. A folder with no matches gives an empty list.
        /// </summary>
        public static List<Model.Document> DeserializeDocumentsFromXml(string folder, string searchPattern, SearchOption searchOption)
        {
            if (string.IsNullOrEmpty(folder))
                throw new ArgumentNullException("folder", "Folder must not be empty");

            // A missing folder is reported up front as DirectoryNotFoundException with the folder
            // name, instead of failing inside GetFiles.
            if (!Directory.Exists(folder))
                throw new DirectoryNotFoundException("Folder [" + folder + "] does not exists");

            return Directory.GetFiles(folder, searchPattern, searchOption)
                .Select(DeserializeDocumentFromXml).ToList();
        }
    }
}
