using System;
using System.Collections.Generic;
using System.Globalization;
using SBO.DataAccess;

namespace SBO.DI
{
    /// <summary>
    /// Abstract, with a protected constructor and only nested types as members, so it is never
    /// instantiated here; it acts as the root that groups the per-object lookup structs under one
    /// name.
    /// </summary>
    public abstract class B1BusinessObjects
    {
        /// <summary>
        /// Empty and protected: only a derived class can call it, and it has no state to set up
        /// because every member below is static.
        /// </summary>
        protected B1BusinessObjects()
        {
        }

        /// <summary>
        /// Categories are addressed by a two-part key, a segment number plus a code string, and
        /// both parts go to the DI API GetByKey unchanged; Exist(2, "100") is true only when
        /// segment 2 holds a category with code "100".
        /// </summary>
        public struct AccountSegmentationCategories
        {
            /// <summary>
            /// Each read of this property calls GetBusinessObject again, so two reads give two
            /// separate objects; a caller that loads a record and then edits it must keep the one
            /// instance it received.
            /// </summary>
            public static SAPbobsCOM.AccountSegmentationCategories TemplateObject
            {
                get { return (SAPbobsCOM.AccountSegmentationCategories)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oAccountSegmentationCategories); }
            }

            /// <summary>
            /// Loads the record into a throwaway object just to read the found flag; the object is
            /// neither returned nor followed by a collection here.
            /// </summary>
            public static bool Exist(int segmentId, string bstrCode)
            {
                return TemplateObject.GetByKey(segmentId, bstrCode);
            }

            /// <summary>
            /// Returns the very object that GetByKey filled, so the caller receives a loaded record
            /// ready to read or update, or null when no category matches both key parts.
            /// </summary>
            public static SAPbobsCOM.AccountSegmentationCategories GetByKey(int segmentId, string bstrCode)
            {
                // The instance is held in a local because calling GetByKey on the property itself
                // would load into an object that could not be handed back afterwards.
                SAPbobsCOM.AccountSegmentationCategories categories = TemplateObject;
                if (categories.GetByKey(segmentId, bstrCode))
                    return categories;
                // On a miss the object is dropped and a full garbage collection runs before null
                // is returned, so every failed lookup pays the cost of a collection.
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Segmentations are keyed by a single integer, handed straight to the DI API GetByKey.
        /// </summary>
        public struct AccountSegmentations
        {
            public static SAPbobsCOM.AccountSegmentations TemplateObject
            {
                get { return (SAPbobsCOM.AccountSegmentations)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oAccountSegmentations); }
            }

            /// <summary>
            /// True when a segmentation with this number exists; the loaded object is discarded
            /// once the flag has been read.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The returned object stays loaded with the record for key, so the caller can read its
            /// fields or call Update on it without another lookup.
            /// </summary>
            public static SAPbobsCOM.AccountSegmentations GetByKey(int key)
            {
                SAPbobsCOM.AccountSegmentations segmentations = TemplateObject;
                if (segmentations.GetByKey(key))
                    return segmentations;
                // Only the miss path collects; the hit path returns immediately, leaving the
                // object alive under the caller's reference.
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Activity locations use the same integer-key lookup as the structs around it: build a
        /// fresh object, load by key, return it or null.
        /// </summary>
        public struct ActivityLocations
        {
            public static SAPbobsCOM.ActivityLocations TemplateObject
            {
                get { return (SAPbobsCOM.ActivityLocations)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oActivityLocations); }
            }

            /// <summary>
            /// Costs a full record load even though only the boolean is used; a caller that also
            /// needs the data should call GetByKey once and test for null instead of calling both.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Null means the key was not found; no exception is raised for a missing location.
            /// </summary>
            public static SAPbobsCOM.ActivityLocations GetByKey(int key)
            {
                SAPbobsCOM.ActivityLocations locations = TemplateObject;
                if (locations.GetByKey(key))
                    return locations;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Activity statuses are looked up by integer key through a fresh business object each
        /// time.
        /// </summary>
        public struct ActivityStatus
        {
            public static SAPbobsCOM.ActivityStatus TemplateObject
            {
                get { return (SAPbobsCOM.ActivityStatus)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oActivityStatus); }
            }

            /// <summary>
            /// Each call creates and loads its own object, so calling Exist and then GetByKey
            /// performs two separate loads of the same record.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// On success the status object is returned already positioned on the requested record.
            /// </summary>
            public static SAPbobsCOM.ActivityStatus GetByKey(int key)
            {
                SAPbobsCOM.ActivityStatus status = TemplateObject;
                if (status.GetByKey(key))
                    return status;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Activity types follow the integer-key pattern; nothing is cached between calls, so a
        /// changed type is seen on the next lookup.
        /// </summary>
        public struct ActivityTypes
        {
            public static SAPbobsCOM.ActivityTypes TemplateObject
            {
                get { return (SAPbobsCOM.ActivityTypes)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oActivityTypes); }
            }

            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded types object, or null after a forced collection when the key is
            /// unknown.
            /// </summary>
            public static SAPbobsCOM.ActivityTypes GetByKey(int key)
            {
                SAPbobsCOM.ActivityTypes types = TemplateObject;
                if (types.GetByKey(key))
                    return types;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Additional expenses are addressed by an integer code passed unchanged to GetByKey.
        /// </summary>
        public struct AdditionalExpenses
        {
            public static SAPbobsCOM.AdditionalExpenses TemplateObject
            {
                get { return (SAPbobsCOM.AdditionalExpenses)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oAdditionalExpenses); }
            }

            /// <summary>
            /// The answer reflects the database at the moment of the call; a later GetByKey can
            /// still miss if the record is removed in between.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// A hit returns the filled object; a miss drops it, collects, and yields null.
            /// </summary>
            public static SAPbobsCOM.AdditionalExpenses GetByKey(int key)
            {
                SAPbobsCOM.AdditionalExpenses expenses = TemplateObject;
                if (expenses.GetByKey(key))
                    return expenses;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Alternate catalog numbers are keyed by three strings together, item code, business
        /// partner code and the substitute number, so all three must match for a hit.
        /// </summary>
        public struct AlternateCatNum
        {
            public static SAPbobsCOM.AlternateCatNum TemplateObject
            {
                get { return (SAPbobsCOM.AlternateCatNum)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oAlternateCatNum); }
            }

            /// <summary>
            /// Passes the three parts in the order itemCode, cardCode, substitute; swapping item
            /// and partner codes gives a different key and most likely a miss.
            /// </summary>
            public static bool Exist(string itemCode, string cardCode, string substitute)
            {
                return TemplateObject.GetByKey(itemCode, cardCode, substitute);
            }

            /// <summary>
            /// The returned object holds the single catalog entry that matched all three key parts.
            /// </summary>
            public static SAPbobsCOM.AlternateCatNum GetByKey(string itemCode, string cardCode, string substitute)
            {
                SAPbobsCOM.AlternateCatNum catalogNumber = TemplateObject;
                if (catalogNumber.GetByKey(itemCode, cardCode, substitute))
                    return catalogNumber;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Attachments are keyed by the integer entry of the attachment record.
        /// </summary>
        public struct Attachments2
        {
            public static SAPbobsCOM.Attachments2 TemplateObject
            {
                get { return (SAPbobsCOM.Attachments2)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oAttachments2); }
            }

            /// <summary>
            /// True when the attachment entry exists; the object used for the check is discarded.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the attachment object loaded with the entry and its lines, or null after a
            /// collection when the entry is absent.
            /// </summary>
            public static SAPbobsCOM.Attachments2 GetByKey(int key)
            {
                SAPbobsCOM.Attachments2 attachments = TemplateObject;
                if (attachments.GetByKey(key))
                    return attachments;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Bank pages use a composite key of account code and sequence number, so a page is
        /// identified within its account rather than globally.
        /// </summary>
        public struct BankPages
        {
            public static SAPbobsCOM.BankPages TemplateObject
            {
                get { return (SAPbobsCOM.BankPages)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBankPages); }
            }

            /// <summary>
            /// Exist("X", 3) checks only page 3 of account "X"; page 3 of another account does not
            /// count.
            /// </summary>
            public static bool Exist(string accountCode, int sequence)
            {
                return TemplateObject.GetByKey(accountCode, sequence);
            }

            /// <summary>
            /// The returned object is positioned on the page matched by both account code and
            /// sequence.
            /// </summary>
            public static SAPbobsCOM.BankPages GetByKey(string accountCode, int sequence)
            {
                SAPbobsCOM.BankPages pages = TemplateObject;
                if (pages.GetByKey(accountCode, sequence))
                    return pages;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Banks are looked up by an integer key through a fresh Banks object.
        /// </summary>
        public struct Banks
        {
            public static SAPbobsCOM.Banks TemplateObject
            {
                get { return (SAPbobsCOM.Banks)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBanks); }
            }

            /// <summary>
            /// Only the found flag is kept; the loaded bank object goes out of scope at return.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Null means no bank with that key; a hit returns the filled object for reading or
            /// updating.
            /// </summary>
            public static SAPbobsCOM.Banks GetByKey(int key)
            {
                SAPbobsCOM.Banks banks = TemplateObject;
                if (banks.GetByKey(key))
                    return banks;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Bill of exchange transactions are created from the plural object type
        /// oBillOfExchangeTransactions and cast to the singular interface name.
        /// </summary>
        public struct BillOfExchangeTransaction
        {
            public static SAPbobsCOM.BillOfExchangeTransaction TemplateObject
            {
                get { return (SAPbobsCOM.BillOfExchangeTransaction)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBillOfExchangeTransactions); }
            }

            /// <summary>
            /// Loads the transaction by integer key solely to test whether it exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded transaction or null, with the usual collection before the null.
            /// </summary>
            public static SAPbobsCOM.BillOfExchangeTransaction GetByKey(int key)
            {
                SAPbobsCOM.BillOfExchangeTransaction transaction = TemplateObject;
                if (transaction.GetByKey(key))
                    return transaction;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// The struct name differs in case from the DI API type BPPriorities; the key is the
        /// integer priority code.
        /// </summary>
        public struct BpPriorities
        {
            public static SAPbobsCOM.BPPriorities TemplateObject
            {
                get { return (SAPbobsCOM.BPPriorities)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBPPriorities); }
            }

            /// <summary>
            /// True when a priority with this code exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// On success the priorities object carries the matched record.
            /// </summary>
            public static SAPbobsCOM.BPPriorities GetByKey(int key)
            {
                SAPbobsCOM.BPPriorities priorities = TemplateObject;
                if (priorities.GetByKey(key))
                    return priorities;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Budget records are loaded by integer key through a new Budget object on each call.
        /// </summary>
        public struct Budget
        {
            public static SAPbobsCOM.Budget TemplateObject
            {
                get { return (SAPbobsCOM.Budget)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBudget); }
            }

            /// <summary>
            /// A hit here loads the whole budget record only to report true.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the budget object filled with the record, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.Budget GetByKey(int key)
            {
                SAPbobsCOM.Budget budget = TemplateObject;
                if (budget.GetByKey(key))
                    return budget;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Budget distributions are keyed by an integer code like the other simple lookups.
        /// </summary>
        public struct BudgetDistribution
        {
            public static SAPbobsCOM.BudgetDistribution TemplateObject
            {
                get { return (SAPbobsCOM.BudgetDistribution)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBudgetDistribution); }
            }

            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The distribution object is returned only when GetByKey reports a match.
            /// </summary>
            public static SAPbobsCOM.BudgetDistribution GetByKey(int key)
            {
                SAPbobsCOM.BudgetDistribution distribution = TemplateObject;
                if (distribution.GetByKey(key))
                    return distribution;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Budget scenarios are keyed by integer; each call works on its own fresh object.
        /// </summary>
        public struct BudgetScenarios
        {
            public static SAPbobsCOM.BudgetScenarios TemplateObject
            {
                get { return (SAPbobsCOM.BudgetScenarios)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBudgetScenarios); }
            }

            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the scenario object or null; no exception for an unknown scenario.
            /// </summary>
            public static SAPbobsCOM.BudgetScenarios GetByKey(int key)
            {
                SAPbobsCOM.BudgetScenarios scenarios = TemplateObject;
                if (scenarios.GetByKey(key))
                    return scenarios;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Gathers the business partner helpers: object loading by card code, existence checks and
        /// listings that query the OCRD table directly, and browsing objects fed from those
        /// listings. Card types are written as the single letters C, L and S in every query,
        /// matching cCustomer, cLid and cSupplier.
        /// </summary>
        public struct BusinessPartners
        {
            /// <summary>
            /// Every read builds a new BusinessPartners object; GetAll below relies on this to hand
            /// back an object whose Browser is bound to its own recordset.
            /// </summary>
            public static SAPbobsCOM.BusinessPartners TemplateObject
            {
                get { return (SAPbobsCOM.BusinessPartners)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBusinessPartners); }
            }

            /// <summary>
            /// Loads by card code alone, so a partner of any card type is returned; the typed
            /// overload below narrows this.
            /// </summary>
            public static SAPbobsCOM.BusinessPartners GetByKey(string cardCode)
            {
                SAPbobsCOM.BusinessPartners partner = TemplateObject;
                if (partner.GetByKey(cardCode))
                    return partner;
                // Reached only when no partner has this card code.
                GC.Collect();
                return null;
            }

            /// <summary>
            /// Delegates the load to GetByKey(cardCode) and then compares CardType; a partner that
            /// exists with a different type is treated as not found, so GetByKey("C001", cSupplier)
            /// returns null when C001 is a customer.
            /// </summary>
            public static SAPbobsCOM.BusinessPartners GetByKey(string cardCode, SAPbobsCOM.BoCardTypes type)
            {
                SAPbobsCOM.BusinessPartners partner = GetByKey(cardCode);
                // Null from the first lookup means the code is unknown, handled by the last two
                // lines.
                if (partner != null)
                {
                    if (partner.CardType == type)
                        return partner;
                    // The partner was found but is of another type, so the loaded object is
                    // dropped and collected before returning null.
                    GC.Collect();
                    return null;
                }
                // This second collection runs after the inner lookup has already collected once on
                // its own miss path, so an unknown code triggers two collections.
                GC.Collect();
                return null;
            }

            /// <summary>
            /// Checks existence through SQL rather than the DI API, avoiding the load of a full
            /// partner object; the card type enum is first translated to its one-letter code.
            /// </summary>
            public static bool Exist(string cardCode, SAPbobsCOM.BoCardTypes type)
            {
                // Starts at "C", so any card type other than the three handled below is checked as
                // a customer.
                string cardType = "C";
                switch (type)
                {
                    case SAPbobsCOM.BoCardTypes.cCustomer:
                        cardType = "C";
                        break;
                    case SAPbobsCOM.BoCardTypes.cLid:
                        cardType = "L";
                        break;
                    case SAPbobsCOM.BoCardTypes.cSupplier:
                        cardType = "S";
                        break;
                }
                // Both values travel as named parameters, so card codes containing quotes need no
                // escaping here.
                string query = "SELECT Count(*) FROM OCRD WHERE CardCode=@CardCode AND CardType=@CardType";
                DataLayerInstance dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
                DataLayerCommand command = new DataLayerCommand(query);
                command.AddParameter("@CardCode", cardCode);
                command.AddParameter("@CardType", cardType);
                // Requires a count of exactly 1; zero rows gives false, and any other count would
                // too.
                return dataLayer.GetValueAsInteger(command, QueryParsingOptions.None) == 1;
            }

            /// <summary>
            /// Same SQL count check as above without the card type condition, so a lead, customer
            /// or supplier with this code all count.
            /// </summary>
            public static bool Exist(string cardCode)
            {
                DataLayerCommand command = new DataLayerCommand("SELECT Count(*) FROM OCRD WHERE CardCode = @CardCode");
                command.AddParameter("@CardCode", cardCode);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command, QueryParsingOptions.None) == 1;
            }

            /// <summary>
            /// Returns every column of every partner; the caller owns the B1Recordset and its rows.
            /// </summary>
            public static B1Recordset GetAllAsRecordset()
            {
                return new B1Recordset("SELECT * FROM OCRD", QueryParsingOptions.None);
            }

            /// <summary>
            /// Chooses one of three fixed queries by card type; there is no user text in the query,
            /// so nothing needs escaping.
            /// </summary>
            public static B1Recordset GetAllAsRecordset(SAPbobsCOM.BoCardTypes type)
            {
                switch (type)
                {
                    case SAPbobsCOM.BoCardTypes.cCustomer:
                        return new B1Recordset("SELECT * FROM OCRD WHERE CardType='C'", QueryParsingOptions.None);
                    case SAPbobsCOM.BoCardTypes.cLid:
                        return new B1Recordset("SELECT * FROM OCRD WHERE CardType='L'", QueryParsingOptions.None);
                    case SAPbobsCOM.BoCardTypes.cSupplier:
                        return new B1Recordset("SELECT * FROM OCRD WHERE CardType='S'", QueryParsingOptions.None);
                    default:
                        // Any card type outside the three known values stops here with an
                        // exception rather than returning an unfiltered list.
                        throw new Exception("Unknown Business Partner type: " + type);
                }
            }

            /// <summary>
            /// Builds a WHERE clause joining the selected card types with OR; for customers=false,
            /// leads=true, suppliers=true the query ends "WHERE CardType='L' OR CardType='S'".
            /// </summary>
            public static B1Recordset GetAllAsRecordset(bool customers, bool leads, bool suppliers)
            {
                // Rejects the all-false case, which would otherwise leave the query ending in a
                // bare "WHERE ".
                if (!customers && !suppliers && !leads)
                    throw new Exception("At least one of the 3 params should be true");

                string query = "SELECT * FROM OCRD WHERE ";
                // Tracks whether a condition is already in the clause so that " OR " is inserted
                // only between conditions and never before the first one.
                bool hasCondition = false;
                if (customers)
                {
                    query += "CardType='C'";
                    hasCondition = true;
                }
                if (leads)
                {
                    if (hasCondition)
                        query += " OR ";
                    query += "CardType='L'";
                    hasCondition = true;
                }
                // Suppliers are the last condition, so hasCondition is not needed after them.
                if (suppliers)
                {
                    if (hasCondition)
                        query += " OR ";
                    query += "CardType='S'";
                }
                return new B1Recordset(query, QueryParsingOptions.None);
            }

            /// <summary>
            /// Binds the filtered recordset to the object's Browser, so the returned partner object
            /// can be stepped through the selected rows rather than holding one record.
            /// </summary>
            public static SAPbobsCOM.BusinessPartners GetAll(bool customers, bool leads, bool suppliers)
            {
                SAPbobsCOM.BusinessPartners partners = TemplateObject;
                // The recordset comes from a fresh B1Recordset whose inner DI recordset is handed
                // to the Browser; the B1Recordset wrapper itself is not kept.
                partners.Browser.Recordset = GetAllAsRecordset(customers, leads, suppliers).InnerRecordset;
                return partners;
            }

            /// <summary>
            /// Unfiltered version: the Browser steps through every row of OCRD.
            /// </summary>
            public static SAPbobsCOM.BusinessPartners GetAll()
            {
                SAPbobsCOM.BusinessPartners partners = TemplateObject;
                partners.Browser.Recordset = GetAllAsRecordset().InnerRecordset;
                return partners;
            }

            /// <summary>
            /// Filters by one card type; an unknown type throws from GetAllAsRecordset before the
            /// object is returned.
            /// </summary>
            public static SAPbobsCOM.BusinessPartners GetAll(SAPbobsCOM.BoCardTypes type)
            {
                SAPbobsCOM.BusinessPartners partners = TemplateObject;
                partners.Browser.Recordset = GetAllAsRecordset(type).InnerRecordset;
                return partners;
            }

            /// <summary>
            /// Calls the full overload with -1, the value that switches the group filter off.
            /// </summary>
            public static B1Recordset GetFromToAsRecordset(string fromCardCode, string toCardCode, SAPbobsCOM.BoCardTypes type)
            {
                return GetFromToAsRecordset(fromCardCode, toCardCode, type, -1);
            }

            /// <summary>
            /// Builds a range query over card codes: both bounds empty lists all partners, equal
            /// bounds match one code, one empty bound gives an open range, otherwise both bounds
            /// apply inclusively. Card type and, optionally, group are then appended as further
            /// conditions.
            /// </summary>
            public static B1Recordset GetFromToAsRecordset(string fromCardCode, string toCardCode, SAPbobsCOM.BoCardTypes type, int bpGroupCode)
            {
                // -1 is the sentinel for no group filter; any other number, including 0, adds a
                // GroupCode condition.
                bool filterByGroup = bpGroupCode != -1;
                string query;
                bool withoutWhere = false;
                // Both lengths are read directly, so a null bound throws a NullReferenceException
                // instead of being treated as empty.
                if (fromCardCode.Length == 0 && toCardCode.Length == 0)
                {
                    query = "SELECT cardCode, CardName, CardType FROM OCRD";
                    // Remembers that no WHERE exists yet, so the card type condition below must
                    // start one instead of joining with AND.
                    withoutWhere = true;
                }
                else if (fromCardCode.Equals(toCardCode))
                {
                    // Card codes are inlined as N-prefixed Unicode literals, with each single
                    // quote doubled so the value stays inside the literal: "A'B" becomes N'A''B'.
                    query = "SELECT cardCode, CardName, CardType FROM OCRD WHERE cardCode = N'" + fromCardCode.Replace("'", "''") + "'";
                }
                else if (fromCardCode.Length == 0 && toCardCode.Length > 0)
                {
                    // Only an upper bound: every code that sorts at or below toCardCode, using the
                    // database's string ordering.
                    query = "SELECT cardCode, CardName, CardType FROM OCRD WHERE cardCode <= N'" + toCardCode.Replace("'", "''") + "'";
                }
                else if (fromCardCode.Length > 0 && toCardCode.Length == 0)
                {
                    // Only a lower bound: from "C100" and an empty to give cardCode >= N'C100'.
                    query = "SELECT cardCode, CardName, CardType FROM OCRD WHERE cardCode >= N'" + fromCardCode.Replace("'", "''") + "'";
                }
                else
                {
                    // Both bounds inclusive; if from sorts after to, the query is still valid and
                    // returns no rows.
                    query = "SELECT cardCode, CardName, CardType FROM OCRD WHERE cardCode >= N'" + fromCardCode.Replace("'", "''") + "' AND cardCode <= N'" + toCardCode.Replace("'", "''") + "'";
                }

                // Joins the card type condition to whatever the range step produced, opening a
                // WHERE only in the no-range case.
                if (withoutWhere)
                    query += " WHERE ";
                else
                    query += " AND ";

                // Appends the one-letter code for the requested card type.
                switch (type)
                {
                    case SAPbobsCOM.BoCardTypes.cCustomer:
                        query += "CardType = 'C'";
                        break;
                    case SAPbobsCOM.BoCardTypes.cLid:
                        query += "CardType = 'L'";
                        break;
                    case SAPbobsCOM.BoCardTypes.cSupplier:
                        query += "CardType = 'S'";
                        break;
                }

                // With bpGroupCode 100 the query gains " AND GroupCode ='100'"; the number is
                // written as a quoted literal.
                if (filterByGroup)
                    query = query + " AND GroupCode ='" + bpGroupCode + "'";

                // The caller owns the returned recordset and reads the cardCode, CardName and
                // CardType columns from it.
                return new B1Recordset(query, QueryParsingOptions.None);
            }

            /// <summary>
            /// Each read runs a fresh query and builds a new list; nothing is cached, so repeated
            /// reads cost a round trip each.
            /// </summary>
            public static List<string> AllBusinessPartnerCodes
            {
                get { return DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfStrings("SELECT cardCode FROM OCRD", QueryParsingOptions.None); }
            }

            /// <summary>
            /// Customer codes only, selected by the one-letter card type C.
            /// </summary>
            public static List<string> AllCustomerCodes
            {
                get { return DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfStrings("SELECT cardCode FROM OCRD WHERE CardType='C'", QueryParsingOptions.None); }
            }

            /// <summary>
            /// Lead codes only, selected by card type L.
            /// </summary>
            public static List<string> AllLeadCodes
            {
                get { return DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfStrings("SELECT cardCode FROM OCRD WHERE CardType='L'", QueryParsingOptions.None); }
            }

            /// <summary>
            /// Supplier codes only, selected by card type S.
            /// </summary>
            public static List<string> AllSupplierCodes
            {
                get { return DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfStrings("SELECT cardCode FROM OCRD WHERE CardType='S'", QueryParsingOptions.None); }
            }
        }

        /// <summary>
        /// Business partner groups are keyed by their integer group code.
        /// </summary>
        public struct BusinessPartnerGroups
        {
            public static SAPbobsCOM.BusinessPartnerGroups TemplateObject
            {
                get { return (SAPbobsCOM.BusinessPartnerGroups)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBusinessPartnerGroups); }
            }

            /// <summary>
            /// True when a group with this code exists; the same codes appear as GroupCode in the
            /// range query above.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the group object filled with the matched group, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.BusinessPartnerGroups GetByKey(int key)
            {
                SAPbobsCOM.BusinessPartnerGroups groups = TemplateObject;
                if (groups.GetByKey(key))
                    return groups;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Business places use the integer-key lookup pattern.
        /// </summary>
        public struct BusinessPlaces
        {
            public static SAPbobsCOM.BusinessPlaces TemplateObject
            {
                get { return (SAPbobsCOM.BusinessPlaces)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBusinessPlaces); }
            }

            /// <summary>
            /// The loaded place object is discarded once the found flag is read.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// A hit returns the filled object; an unknown key returns null.
            /// </summary>
            public static SAPbobsCOM.BusinessPlaces GetByKey(int key)
            {
                SAPbobsCOM.BusinessPlaces places = TemplateObject;
                if (places.GetByKey(key))
                    return places;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Accounts are addressed by their string account code; existence is checked in SQL while
        /// loading still goes through the DI API.
        /// </summary>
        public struct ChartOfAccounts
        {
            public static SAPbobsCOM.ChartOfAccounts TemplateObject
            {
                get { return (SAPbobsCOM.ChartOfAccounts)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oChartOfAccounts); }
            }

            /// <summary>
            /// Counts matching rows in OACT with a parameterized code instead of loading a
            /// ChartOfAccounts object; the result is true only for a count of exactly 1.
            /// </summary>
            public static bool Exist(string accountCode)
            {
                DataLayerCommand command = new DataLayerCommand("SELECT Count(*) FROM OACT WHERE AcctCode = @AcctCode");
                command.AddParameter("@AcctCode", accountCode);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command, QueryParsingOptions.None) == 1;
            }

            /// <summary>
            /// Loads the account by the same code; the returned object can be read or updated
            /// directly.
            /// </summary>
            public static SAPbobsCOM.ChartOfAccounts GetByKey(string accountCode)
            {
                SAPbobsCOM.ChartOfAccounts account = TemplateObject;
                if (account.GetByKey(accountCode))
                    return account;
                // An unknown account code ends here with a collection and null.
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Checks for payment are keyed by an integer entry.
        /// </summary>
        public struct ChecksforPayment
        {
            public static SAPbobsCOM.ChecksforPayment TemplateObject
            {
                get { return (SAPbobsCOM.ChecksforPayment)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oChecksforPayment); }
            }

            /// <summary>
            /// Loads the check record only to learn whether it exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded check object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.ChecksforPayment GetByKey(int key)
            {
                SAPbobsCOM.ChecksforPayment checks = TemplateObject;
                if (checks.GetByKey(key))
                    return checks;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Choose-from-list records are keyed by a string rather than a number.
        /// </summary>
        public struct ChooseFromList
        {
            public static SAPbobsCOM.ChooseFromList TemplateObject
            {
                get { return (SAPbobsCOM.ChooseFromList)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oChooseFromList); }
            }

            /// <summary>
            /// The string key is passed unchanged, so any case or spacing rules are those of the DI
            /// API lookup.
            /// </summary>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// On success the object holds the list matched by the string key.
            /// </summary>
            public static SAPbobsCOM.ChooseFromList GetByKey(string key)
            {
                SAPbobsCOM.ChooseFromList list = TemplateObject;
                if (list.GetByKey(key))
                    return list;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Closing date procedures are keyed by integer.
        /// </summary>
        public struct ClosingDateProcedure
        {
            public static SAPbobsCOM.ClosingDateProcedure TemplateObject
            {
                get { return (SAPbobsCOM.ClosingDateProcedure)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oClosingDateProcedure); }
            }

            /// <summary>
            /// True when the procedure record exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded procedure, or null after a forced collection.
            /// </summary>
            public static SAPbobsCOM.ClosingDateProcedure GetByKey(int key)
            {
                SAPbobsCOM.ClosingDateProcedure procedure = TemplateObject;
                if (procedure.GetByKey(key))
                    return procedure;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Commission groups are looked up by integer code.
        /// </summary>
        public struct CommissionGroups
        {
            public static SAPbobsCOM.CommissionGroups TemplateObject
            {
                get { return (SAPbobsCOM.CommissionGroups)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCommissionGroups); }
            }

            /// <summary>
            /// A new object is built for this check and discarded afterwards.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The returned object is loaded with the group for key; null means no such group.
            /// </summary>
            public static SAPbobsCOM.CommissionGroups GetByKey(int key)
            {
                SAPbobsCOM.CommissionGroups groups = TemplateObject;
                if (groups.GetByKey(key))
                    return groups;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Contacts are keyed by an integer contact code through a Contacts object.
        /// </summary>
        public struct Contacts
        {
            public static SAPbobsCOM.Contacts TemplateObject
            {
                get { return (SAPbobsCOM.Contacts)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oContacts); }
            }

            /// <summary>
            /// Each call loads the full contact just to return the boolean.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the contact object loaded for key, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.Contacts GetByKey(int key)
            {
                SAPbobsCOM.Contacts contacts = TemplateObject;
                if (contacts.GetByKey(key))
                    return contacts;
                GC.Collect();
                return null;
            }
        }

        public struct Activity
        {
            public static SAPbobsCOM.Contacts TemplateObject
            {
                get { return (SAPbobsCOM.Contacts)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oContacts); }
            }

            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded object for key, or null, with the same miss handling as the other
            /// single-key lookups.
            /// </summary>
            public static SAPbobsCOM.Contacts GetByKey(int key)
            {
                SAPbobsCOM.Contacts activity = TemplateObject;
                if (activity.GetByKey(key))
                    return activity;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Contract templates are keyed by their template name string.
        /// </summary>
        public struct ContractTemplates
        {
            public static SAPbobsCOM.ContractTemplates TemplateObject
            {
                get { return (SAPbobsCOM.ContractTemplates)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oContractTemplates); }
            }

            /// <summary>
            /// True when a template with exactly this name is found by the DI API.
            /// </summary>
            public static bool Exist(string templateName)
            {
                return TemplateObject.GetByKey(templateName);
            }

            /// <summary>
            /// Returns the template object loaded by name, or null when no template has that name.
            /// </summary>
            public static SAPbobsCOM.ContractTemplates GetByKey(string templateName)
            {
                SAPbobsCOM.ContractTemplates templates = TemplateObject;
                if (templates.GetByKey(templateName))
                    return templates;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Credit card payments are keyed by a string code.
        /// </summary>
        public struct CreditCardPayments
        {
            public static SAPbobsCOM.CreditCardPayments TemplateObject
            {
                get { return (SAPbobsCOM.CreditCardPayments)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCreditCardPayments); }
            }

            /// <summary>
            /// The key is passed through as text; no conversion or trimming happens here.
            /// </summary>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// A hit returns the payment object; a miss collects and returns null.
            /// </summary>
            public static SAPbobsCOM.CreditCardPayments GetByKey(string key)
            {
                SAPbobsCOM.CreditCardPayments payments = TemplateObject;
                if (payments.GetByKey(key))
                    return payments;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Credit cards are keyed by an integer card code.
        /// </summary>
        public struct CreditCards
        {
            public static SAPbobsCOM.CreditCards TemplateObject
            {
                get { return (SAPbobsCOM.CreditCards)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCreditCards); }
            }

            /// <summary>
            /// Loads and discards a CreditCards object just to report whether the code exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the credit card object loaded for key, or null.
            /// </summary>
            public static SAPbobsCOM.CreditCards GetByKey(int key)
            {
                SAPbobsCOM.CreditCards cards = TemplateObject;
                if (cards.GetByKey(key))
                    return cards;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Credit payment methods are keyed by integer.
        /// </summary>
        public struct CreditPaymentMethods
        {
            public static SAPbobsCOM.CreditPaymentMethods TemplateObject
            {
                get { return (SAPbobsCOM.CreditPaymentMethods)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCreditPaymentMethods); }
            }

            /// <summary>
            /// True when the payment method exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The returned object holds the matched payment method; null on a miss.
            /// </summary>
            public static SAPbobsCOM.CreditPaymentMethods GetByKey(int key)
            {
                SAPbobsCOM.CreditPaymentMethods methods = TemplateObject;
                if (methods.GetByKey(key))
                    return methods;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Currencies come from the object type oCurrencyCodes and are keyed by the currency code
        /// string.
        /// </summary>
        public struct Currencies
        {
            public static SAPbobsCOM.Currencies TemplateObject
            {
                get { return (SAPbobsCOM.Currencies)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCurrencyCodes); }
            }

            /// <summary>
            /// Exist("EUR") is true only when a currency with that exact code is defined in the
            /// company.
            /// </summary>
            public static bool Exist(string currency)
            {
                return TemplateObject.GetByKey(currency);
            }

            /// <summary>
            /// Returns the currency object loaded for the code, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.Currencies GetByKey(string currency)
            {
                SAPbobsCOM.Currencies currencies = TemplateObject;
                if (currencies.GetByKey(currency))
                    return currencies;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Equipment cards are keyed by integer; existence is checked in SQL against OINS, loading
        /// through the DI API.
        /// </summary>
        public struct CustomerEquipmentCards
        {
            public static SAPbobsCOM.CustomerEquipmentCards TemplateObject
            {
                get { return (SAPbobsCOM.CustomerEquipmentCards)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCustomerEquipmentCards); }
            }

            /// <summary>
            /// Counts rows in OINS whose insID equals key, so no equipment card object is created
            /// for the check; true only for a count of exactly 1.
            /// </summary>
            public static bool Exist(int key)
            {
                DataLayerCommand command = new DataLayerCommand("SELECT Count(*) FROM OINS WHERE insID = @insId");
                command.AddParameter("@insId", key);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command, QueryParsingOptions.None) == 1;
            }

            /// <summary>
            /// Loads the card by the same integer used as insID in the count above.
            /// </summary>
            public static SAPbobsCOM.CustomerEquipmentCards GetByKey(int key)
            {
                SAPbobsCOM.CustomerEquipmentCards cards = TemplateObject;
                if (cards.GetByKey(key))
                    return cards;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Customs groups are keyed by integer.
        /// </summary>
        public struct CustomsGroups
        {
            public static SAPbobsCOM.CustomsGroups TemplateObject
            {
                get { return (SAPbobsCOM.CustomsGroups)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCustomsGroups); }
            }

            /// <summary>
            /// True when the customs group exists; the checking object is dropped.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded group, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.CustomsGroups GetByKey(int key)
            {
                SAPbobsCOM.CustomsGroups groups = TemplateObject;
                if (groups.GetByKey(key))
                    return groups;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Deduction tax groups are keyed by integer.
        /// </summary>
        public struct DeductionTaxGroups
        {
            public static SAPbobsCOM.DeductionTaxGroups TemplateObject
            {
                get { return (SAPbobsCOM.DeductionTaxGroups)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDeductionTaxGroups); }
            }

            /// <summary>
            /// Each call creates its own object for the load.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the tax group object or null.
            /// </summary>
            public static SAPbobsCOM.DeductionTaxGroups GetByKey(int key)
            {
                SAPbobsCOM.DeductionTaxGroups groups = TemplateObject;
                if (groups.GetByKey(key))
                    return groups;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Deduction tax hierarchies are keyed by integer.
        /// </summary>
        public struct DeductionTaxHierarchies
        {
            public static SAPbobsCOM.DeductionTaxHierarchies TemplateObject
            {
                get { return (SAPbobsCOM.DeductionTaxHierarchies)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDeductionTaxHierarchies); }
            }

            /// <summary>
            /// Only the found flag survives the call.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The hierarchy object is returned loaded, or null on a miss.
            /// </summary>
            public static SAPbobsCOM.DeductionTaxHierarchies GetByKey(int key)
            {
                SAPbobsCOM.DeductionTaxHierarchies hierarchies = TemplateObject;
                if (hierarchies.GetByKey(key))
                    return hierarchies;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Dunning letters are keyed by integer.
        /// </summary>
        public struct DunningLetters
        {
            public static SAPbobsCOM.DunningLetters TemplateObject
            {
                get { return (SAPbobsCOM.DunningLetters)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDunningLetters); }
            }

            /// <summary>
            /// True when a letter with this key exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded letter object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.DunningLetters GetByKey(int key)
            {
                SAPbobsCOM.DunningLetters letters = TemplateObject;
                if (letters.GetByKey(key))
                    return letters;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Dynamic system strings are keyed by three strings, form type, item identifier and column
        /// identifier, which together pick one string entry.
        /// </summary>
        public struct DynamicSystemStrings
        {
            public static SAPbobsCOM.DynamicSystemStrings TemplateObject
            {
                get { return (SAPbobsCOM.DynamicSystemStrings)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDynamicSystemStrings); }
            }

            /// <summary>
            /// All three parts must match; the same item with a different column gives a separate
            /// key.
            /// </summary>
            public static bool Exist(string formType, string itemUid, string columnUid)
            {
                return TemplateObject.GetByKey(formType, itemUid, columnUid);
            }

            /// <summary>
            /// Returns the entry matched by all three parts, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.DynamicSystemStrings GetByKey(string formType, string itemUid, string columnUid)
            {
                SAPbobsCOM.DynamicSystemStrings strings = TemplateObject;
                if (strings.GetByKey(formType, itemUid, columnUid))
                    return strings;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Employees are keyed by their integer employee identifier.
        /// </summary>
        public struct EmployeesInfo
        {
            public static SAPbobsCOM.EmployeesInfo TemplateObject
            {
                get { return (SAPbobsCOM.EmployeesInfo)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oEmployeesInfo); }
            }

            /// <summary>
            /// Loads the employee record only to learn whether the identifier exists.
            /// </summary>
            public static bool Exist(int employeeId)
            {
                return TemplateObject.GetByKey(employeeId);
            }

            /// <summary>
            /// Returns the employee object loaded for employeeId, ready for reading or updating, or
            /// null.
            /// </summary>
            public static SAPbobsCOM.EmployeesInfo GetByKey(int employeeId)
            {
                SAPbobsCOM.EmployeesInfo employee = TemplateObject;
                if (employee.GetByKey(employeeId))
                    return employee;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Factoring indicators are keyed by a string code.
        /// </summary>
        public struct FactoringIndicators
        {
            public static SAPbobsCOM.FactoringIndicators TemplateObject
            {
                get { return (SAPbobsCOM.FactoringIndicators)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oFactoringIndicators); }
            }

            /// <summary>
            /// The string is passed unchanged to GetByKey.
            /// </summary>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the indicator object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.FactoringIndicators GetByKey(string key)
            {
                SAPbobsCOM.FactoringIndicators indicators = TemplateObject;
                if (indicators.GetByKey(key))
                    return indicators;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Formatted searches are keyed by integer.
        /// </summary>
        public struct FormattedSearches
        {
            public static SAPbobsCOM.FormattedSearches TemplateObject
            {
                get { return (SAPbobsCOM.FormattedSearches)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oFormattedSearches); }
            }

            /// <summary>
            /// True when the formatted search entry exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded search object, or null.
            /// </summary>
            public static SAPbobsCOM.FormattedSearches GetByKey(int key)
            {
                SAPbobsCOM.FormattedSearches searches = TemplateObject;
                if (searches.GetByKey(key))
                    return searches;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// 1099 forms are keyed by integer.
        /// </summary>
        public struct Forms1099
        {
            public static SAPbobsCOM.Forms1099 TemplateObject
            {
                get { return (SAPbobsCOM.Forms1099)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oForms1099); }
            }

            /// <summary>
            /// Each check loads a fresh Forms1099 object and discards it.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded form object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.Forms1099 GetByKey(int key)
            {
                SAPbobsCOM.Forms1099 forms = TemplateObject;
                if (forms.GetByKey(key))
                    return forms;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// House bank accounts are keyed by integer.
        /// </summary>
        public struct HouseBankAccounts
        {
            public static SAPbobsCOM.HouseBankAccounts TemplateObject
            {
                get { return (SAPbobsCOM.HouseBankAccounts)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oHouseBankAccounts); }
            }

            /// <summary>
            /// True when the account entry exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded account object or null.
            /// </summary>
            public static SAPbobsCOM.HouseBankAccounts GetByKey(int key)
            {
                SAPbobsCOM.HouseBankAccounts accounts = TemplateObject;
                if (accounts.GetByKey(key))
                    return accounts;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Industries are keyed by integer.
        /// </summary>
        public struct Industries
        {
            public static SAPbobsCOM.Industries TemplateObject
            {
                get { return (SAPbobsCOM.Industries)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oIndustries); }
            }

            /// <summary>
            /// Only the boolean result of the load is kept.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the industry object for key, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.Industries GetByKey(int key)
            {
                SAPbobsCOM.Industries industries = TemplateObject;
                if (industries.GetByKey(key))
                    return industries;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Inventory cycles are keyed by integer.
        /// </summary>
        public struct InventoryCycles
        {
            public static SAPbobsCOM.InventoryCycles TemplateObject
            {
                get { return (SAPbobsCOM.InventoryCycles)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oInventoryCycles); }
            }

            /// <summary>
            /// True when the cycle exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded cycle object, or null.
            /// </summary>
            public static SAPbobsCOM.InventoryCycles GetByKey(int key)
            {
                SAPbobsCOM.InventoryCycles cycles = TemplateObject;
                if (cycles.GetByKey(key))
                    return cycles;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Item groups are keyed by their integer group code, the same value Items exposes as
        /// ItemsGroupCode and uses in GetItemGlAccount.
        /// </summary>
        public struct ItemGroups
        {
            public static SAPbobsCOM.ItemGroups TemplateObject
            {
                get { return (SAPbobsCOM.ItemGroups)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oItemGroups); }
            }

            /// <summary>
            /// True when the group code exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the group object loaded for key, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.ItemGroups GetByKey(int key)
            {
                SAPbobsCOM.ItemGroups groups = TemplateObject;
                if (groups.GetByKey(key))
                    return groups;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Item properties are keyed by integer.
        /// </summary>
        public struct ItemProperties
        {
            public static SAPbobsCOM.ItemProperties TemplateObject
            {
                get { return (SAPbobsCOM.ItemProperties)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oItemProperties); }
            }

            /// <summary>
            /// The property object is loaded only for the check and then dropped.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded property object, or null.
            /// </summary>
            public static SAPbobsCOM.ItemProperties GetByKey(int key)
            {
                SAPbobsCOM.ItemProperties properties = TemplateObject;
                if (properties.GetByKey(key))
                    return properties;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Item helpers: SQL existence checks on OITM, object loading by item code, browsing all
        /// items, and resolving a G/L account for an item according to the item's G/L method.
        /// </summary>
        public struct Items
        {
            public static SAPbobsCOM.Items TemplateObject
            {
                get { return (SAPbobsCOM.Items)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oItems); }
            }

            /// <summary>
            /// Counts OITM rows with this parameterized item code instead of loading an Items
            /// object; true only when the count is exactly 1.
            /// </summary>
            public static bool Exist(string itemCode)
            {
                DataLayerCommand command = new DataLayerCommand("SELECT Count(*) FROM OITM WHERE ItemCode = @ItemCode");
                command.AddParameter("@ItemCode", itemCode);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command, QueryParsingOptions.None) == 1;
            }

            /// <summary>
            /// Loads the item by code; the returned object carries its warehouse lines in WhsInfo,
            /// which GetItemGlAccount scans.
            /// </summary>
            public static SAPbobsCOM.Items GetByKey(string itemCode)
            {
                SAPbobsCOM.Items item = TemplateObject;
                if (item.GetByKey(itemCode))
                    return item;
                GC.Collect();
                return null;
            }

            /// <summary>
            /// Binds the shared item list recordset, B1Recordset.Lists.Items, to the new object's
            /// Browser so the caller can step through the items it selects.
            /// </summary>
            public static SAPbobsCOM.Items GetAll()
            {
                SAPbobsCOM.Items items = TemplateObject;
                items.Browser.Recordset = B1Recordset.Lists.Items.InnerRecordset;
                return items;
            }

            /// <summary>
            /// Resolves one G/L account for an item in a warehouse by following the item's G/L
            /// method: warehouse-level accounts come from the Warehouses object, item-group
            /// accounts from ItemGroups, and item-level accounts from the item's own warehouse
            /// line. Any miss along the way, or an account with no mapping, returns null rather
            /// than throwing.
            /// </summary>
            public static string GetItemGlAccount(string itemCode, string warehouseCode, ItemGlAccounts itemAccount)
            {
                // The SQL check runs first, so an unknown item returns null without ever building
                // an Items object.
                if (!Exist(itemCode))
                    return null;

                SAPbobsCOM.Items item = GetByKey(itemCode);
                // Guards against the object load missing even though the count found exactly one
                // row.
                if (item == null)
                    return null;

                // Methods other than the three handled below fall to the default branch and return
                // null.
                switch (item.GLMethod)
                {
                    // Warehouse method: the item must still have a line for the warehouse, but the
                    // account itself is read from the warehouse master data.
                    case SAPbobsCOM.BoGLMethods.glm_WH:
                        {
                            SAPbobsCOM.ItemWarehouseInfo warehouseInfo = item.WhsInfo;
                            bool found = false;
                            for (int line = 0; !found && line < warehouseInfo.Count; line++)
                            {
                                warehouseInfo.SetCurrentLine(line);
                                if (warehouseInfo.WarehouseCode == warehouseCode)
                                    found = true;
                            }
                            // An item with no line for this warehouse yields null even if the
                            // warehouse itself exists.
                            if (!found)
                                return null;

                            // A separate Warehouses object is created here because the accounts
                            // under this method live on the warehouse, not on the item.
                            SAPbobsCOM.Warehouses warehouse = (SAPbobsCOM.Warehouses)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWarehouses);
                            warehouse.GetByKey(warehouseCode);
                            // Maps each enum value to the Warehouses field of the matching
                            // account; several field names differ from the enum names, for example
                            // AllocationAccount reads TransfersAcc and StockOffsetDecrease reads
                            // DecreasingAccount.
                            switch (itemAccount)
                            {
                                case ItemGlAccounts.ExpenseAccount:
                                    return warehouse.ExpenseAccount;
                                case ItemGlAccounts.RevenuesAccount:
                                    return warehouse.RevenuesAccount;
                                case ItemGlAccounts.StockAccount:
                                    return warehouse.StockAccount;
                                case ItemGlAccounts.CostOfGoodsSold:
                                    return warehouse.CostOfGoodsSold;
                                case ItemGlAccounts.AllocationAccount:
                                    return warehouse.TransfersAcc;
                                case ItemGlAccounts.VarianceAccount:
                                    return warehouse.VarianceAccount;
                                case ItemGlAccounts.PriceDifferencesAccount:
                                    return warehouse.PriceDifferencesAccount;
                                case ItemGlAccounts.StockOffsetDecrease:
                                    return warehouse.DecreasingAccount;
                                case ItemGlAccounts.StockOffsetIncrease:
                                    return warehouse.IncreasingAcc;
                                case ItemGlAccounts.SalesReturns:
                                    return warehouse.ReturningAccount;
                                case ItemGlAccounts.SalesRevenuesEu:
                                    return warehouse.EURevenuesAccount;
                                case ItemGlAccounts.EuExpensesAccount:
                                    return warehouse.EUExpensesAccount;
                                case ItemGlAccounts.SalesRevenueForeign:
                                    return warehouse.ForeignRevenuesAcc;
                                case ItemGlAccounts.ForeignExpensesAccount:
                                    return warehouse.ForeignExpensesAccount;
                                case ItemGlAccounts.ExchangeRateDifferences:
                                    return warehouse.ExchangeRateDifferencesAccount;
                                case ItemGlAccounts.GoodsClearingAccount:
                                    return warehouse.GoodsClearingAcc;
                                case ItemGlAccounts.DecreaseGlAccount:
                                    return warehouse.DecreaseGLAccount;
                                case ItemGlAccounts.IncreaseGlAccount:
                                    return warehouse.IncreaseGLAccount;
                                case ItemGlAccounts.WipMaterialAccount:
                                    return warehouse.WIPMaterialAccount;
                                case ItemGlAccounts.WipMaterialVarianceAccount:
                                    return warehouse.WIPMaterialVarianceAccount;
                                case ItemGlAccounts.ExpensesClearingAccount:
                                    return warehouse.ExpensesClearingAccount;
                                default:
                                    return null;
                            }
                        }
                    // Item group method: the accounts come from the item group named by the item's
                    // ItemsGroupCode, and the warehouse code is not consulted.
                    case SAPbobsCOM.BoGLMethods.glm_ItemClass:
                        {
                            // A fresh ItemGroups object is loaded here rather than through the
                            // ItemGroups struct, so no collection runs on a miss.
                            SAPbobsCOM.ItemGroups group = (SAPbobsCOM.ItemGroups)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oItemGroups);
                            // A group code that no longer resolves returns null.
                            if (!group.GetByKey(item.ItemsGroupCode))
                                return null;

                            // Same enum-to-field mapping as the warehouse branch, against the
                            // ItemGroups field names; for example StockAccount reads
                            // InventoryAccount and CostOfGoodsSold reads CostAccount.
                            switch (itemAccount)
                            {
                                case ItemGlAccounts.ExpenseAccount:
                                    return group.ExpensesAccount;
                                case ItemGlAccounts.RevenuesAccount:
                                    return group.RevenuesAccount;
                                case ItemGlAccounts.StockAccount:
                                    return group.InventoryAccount;
                                case ItemGlAccounts.CostOfGoodsSold:
                                    return group.CostAccount;
                                case ItemGlAccounts.AllocationAccount:
                                    return group.TransfersAccount;
                                case ItemGlAccounts.VarianceAccount:
                                    return group.VarianceAccount;
                                case ItemGlAccounts.PriceDifferencesAccount:
                                    return group.PriceDifferencesAccount;
                                case ItemGlAccounts.StockOffsetDecrease:
                                    return group.DecreasingAccount;
                                case ItemGlAccounts.StockOffsetIncrease:
                                    return group.IncreasingAccount;
                                case ItemGlAccounts.SalesReturns:
                                    return group.ReturningAccount;
                                case ItemGlAccounts.SalesRevenuesEu:
                                    return group.EURevenuesAccount;
                                case ItemGlAccounts.EuExpensesAccount:
                                    return group.EUExpensesAccount;
                                case ItemGlAccounts.SalesRevenueForeign:
                                    return group.ForeignRevenuesAccount;
                                case ItemGlAccounts.ForeignExpensesAccount:
                                    return group.ForeignExpensesAccount;
                                case ItemGlAccounts.ExchangeRateDifferences:
                                    return group.ExchangeRateDifferencesAccount;
                                case ItemGlAccounts.GoodsClearingAccount:
                                    return group.GoodsClearingAccount;
                                case ItemGlAccounts.DecreaseGlAccount:
                                    return group.DecreaseGLAccount;
                                case ItemGlAccounts.IncreaseGlAccount:
                                    return group.IncreaseGLAccount;
                                case ItemGlAccounts.WipMaterialAccount:
                                    return group.WIPMaterialAccount;
                                case ItemGlAccounts.WipMaterialVarianceAccount:
                                    return group.WIPMaterialVarianceAccount;
                                case ItemGlAccounts.ExpensesClearingAccount:
                                    return group.ExpenseClearingAct;
                                default:
                                    return null;
                            }
                        }
                    // Item-level method: the accounts are stored on the item's own warehouse line,
                    // so the lookup reads the row found by the scan below.
                    case SAPbobsCOM.BoGLMethods.glm_ItemLevel:
                        {
                            SAPbobsCOM.ItemWarehouseInfo warehouseInfo = item.WhsInfo;
                            bool found = false;
                            // Same stop-on-match scan as the warehouse branch; the switch that
                            // follows reads fields from whichever line the loop left current.
                            for (int line = 0; !found && line < warehouseInfo.Count; line++)
                            {
                                warehouseInfo.SetCurrentLine(line);
                                if (warehouseInfo.WarehouseCode == warehouseCode)
                                    found = true;
                            }
                            // No line for the warehouse means no item-level accounts, so null.
                            if (!found)
                                return null;

                            // Five accounts have no item-level source and return null directly;
                            // DecreaseGlAccount and IncreaseGlAccount reuse the decreasing and
                            // increasing fields that StockOffsetDecrease and StockOffsetIncrease
                            // also return.
                            switch (itemAccount)
                            {
                                case ItemGlAccounts.ExpenseAccount:
                                    return warehouseInfo.ExpensesAccount;
                                case ItemGlAccounts.RevenuesAccount:
                                    return warehouseInfo.RevenuesAccount;
                                case ItemGlAccounts.StockAccount:
                                    return warehouseInfo.InventoryAccount;
                                case ItemGlAccounts.CostOfGoodsSold:
                                    return warehouseInfo.CostAccount;
                                case ItemGlAccounts.AllocationAccount:
                                    return warehouseInfo.TransferAccount;
                                case ItemGlAccounts.VarianceAccount:
                                    return warehouseInfo.VarienceAccount;
                                case ItemGlAccounts.PriceDifferencesAccount:
                                    return warehouseInfo.PriceDifferenceAcc;
                                case ItemGlAccounts.StockOffsetDecrease:
                                    return warehouseInfo.DecreasingAccount;
                                case ItemGlAccounts.StockOffsetIncrease:
                                    return warehouseInfo.IncreasingAccount;
                                case ItemGlAccounts.SalesReturns:
                                    return warehouseInfo.ReturningAccount;
                                case ItemGlAccounts.SalesRevenuesEu:
                                    return warehouseInfo.EURevenuesAccount;
                                case ItemGlAccounts.EuExpensesAccount:
                                    return warehouseInfo.EUExpensesAccount;
                                case ItemGlAccounts.SalesRevenueForeign:
                                    return warehouseInfo.ForeignRevenueAcc;
                                case ItemGlAccounts.ForeignExpensesAccount:
                                    return warehouseInfo.ForeignExpensAcc;
                                case ItemGlAccounts.ExchangeRateDifferences:
                                    return null;
                                case ItemGlAccounts.GoodsClearingAccount:
                                    return null;
                                case ItemGlAccounts.DecreaseGlAccount:
                                    return warehouseInfo.DecreasingAccount;
                                case ItemGlAccounts.IncreaseGlAccount:
                                    return warehouseInfo.IncreasingAccount;
                                case ItemGlAccounts.WipMaterialAccount:
                                    return null;
                                case ItemGlAccounts.WipMaterialVarianceAccount:
                                    return null;
                                case ItemGlAccounts.ExpensesClearingAccount:
                                    return warehouseInfo.ExpenseClearingAct;
                                default:
                                    return null;
                            }
                        }
                    default:
                        return null;
                }
            }

            /// <summary>
            /// Selects which G/L account GetItemGlAccount returns; the explicit values 0 to 20 let
            /// the enum be stored or passed as an integer, and any value outside the listed names
            /// reaches the default branches and yields null.
            /// </summary>
            public enum ItemGlAccounts
            {
                ExpenseAccount = 0,
                RevenuesAccount = 1,
                StockAccount = 2,
                CostOfGoodsSold = 3,
                AllocationAccount = 4,
                VarianceAccount = 5,
                PriceDifferencesAccount = 6,
                StockOffsetDecrease = 7,
                StockOffsetIncrease = 8,
                SalesReturns = 9,
                SalesRevenuesEu = 10,
                EuExpensesAccount = 11,
                SalesRevenueForeign = 12,
                ForeignExpensesAccount = 13,
                ExchangeRateDifferences = 14,
                GoodsClearingAccount = 15,
                DecreaseGlAccount = 16,
                IncreaseGlAccount = 17,
                WipMaterialAccount = 18,
                WipMaterialVarianceAccount = 19,
                ExpensesClearingAccount = 20,
            }
        }

        /// <summary>
        /// Journal entries are loaded by TransId through the DI API, with helpers translating
        /// between TransId and the entry Number in OJDT.
        /// </summary>
        public struct JournalEntries
        {
            public static SAPbobsCOM.JournalEntries TemplateObject
            {
                get { return (SAPbobsCOM.JournalEntries)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oJournalEntries); }
            }

            /// <summary>
            /// Loads the entry with this TransId only to report whether it exists.
            /// </summary>
            public static bool Exist(int entryNumber)
            {
                return TemplateObject.GetByKey(entryNumber);
            }

            /// <summary>
            /// Returns the journal entry object loaded for entryNumber, which is passed to GetByKey
            /// and so is the TransId, not the Number shown in OJDT.
            /// </summary>
            public static SAPbobsCOM.JournalEntries GetByKey(int entryNumber)
            {
                SAPbobsCOM.JournalEntries entries = TemplateObject;
                if (entries.GetByKey(entryNumber))
                    return entries;
                GC.Collect();
                return null;
            }

            /// <summary>
            /// Reads Number for a TransId; the integer is written into the query text, so only
            /// digits and a possible minus sign can appear there.
            /// </summary>
            public static int GetDocNumFromDocEntry(int docEntry)
            {
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT Number FROM OJDT WHERE TransId = " + docEntry, QueryParsingOptions.None);
            }

            /// <summary>
            /// The reverse lookup, Number to TransId, sent as a named parameter.
            /// </summary>
            public static int GetDocEntryFromDocNum(int docNum)
            {
                DataLayerCommand command = new DataLayerCommand("SELECT TransId FROM OJDT WHERE Number = @DocNum");
                command.AddParameter("@DocNum", docNum);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command, QueryParsingOptions.None);
            }

            /// <summary>
            /// Adds a Series condition, so the same Number can be resolved in the series chosen;
            /// series is written as a quoted literal, for example Series = '12'.
            /// </summary>
            public static int GetDocEntryFromDocNum(int docNum, int series)
            {
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT TransId FROM OJDT WHERE Number=" + docNum + " AND Series = '" + series + "'", QueryParsingOptions.None);
            }
        }

        /// <summary>
        /// Only the template property is provided; vouchers are created here but not looked up by
        /// key.
        /// </summary>
        public struct JournalVouchers
        {
            public static SAPbobsCOM.JournalVouchers TemplateObject
            {
                get { return (SAPbobsCOM.JournalVouchers)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oJournalVouchers); }
            }
        }

        /// <summary>
        /// Knowledge base solutions are keyed by integer.
        /// </summary>
        public struct KnowledgeBaseSolutions
        {
            public static SAPbobsCOM.KnowledgeBaseSolutions TemplateObject
            {
                get { return (SAPbobsCOM.KnowledgeBaseSolutions)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oKnowledgeBaseSolutions); }
            }

            /// <summary>
            /// True when the solution exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded solution object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.KnowledgeBaseSolutions GetByKey(int key)
            {
                SAPbobsCOM.KnowledgeBaseSolutions solutions = TemplateObject;
                if (solutions.GetByKey(key))
                    return solutions;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Landed cost codes are keyed by a string code.
        /// </summary>
        public struct LandedCostsCodes
        {
            public static SAPbobsCOM.LandedCostsCodes TemplateObject
            {
                get { return (SAPbobsCOM.LandedCostsCodes)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oLandedCostsCodes); }
            }

            /// <summary>
            /// The code string is passed to GetByKey unchanged.
            /// </summary>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the code object loaded for key, or null.
            /// </summary>
            public static SAPbobsCOM.LandedCostsCodes GetByKey(string key)
            {
                SAPbobsCOM.LandedCostsCodes codes = TemplateObject;
                if (codes.GetByKey(key))
                    return codes;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Length measures are keyed by integer.
        /// </summary>
        public struct LengthMeasures
        {
            public static SAPbobsCOM.LengthMeasures TemplateObject
            {
                get { return (SAPbobsCOM.LengthMeasures)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oLengthMeasures); }
            }

            /// <summary>
            /// Loads a fresh LengthMeasures object only for the found flag.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the measure object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.LengthMeasures GetByKey(int key)
            {
                SAPbobsCOM.LengthMeasures measures = TemplateObject;
                if (measures.GetByKey(key))
                    return measures;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Local eras are keyed by a string.
        /// </summary>
        public struct LocalEra
        {
            public static SAPbobsCOM.LocalEra TemplateObject
            {
                get { return (SAPbobsCOM.LocalEra)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oLocalEra); }
            }

            /// <summary>
            /// True when an era with this key exists.
            /// </summary>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded era object, or null.
            /// </summary>
            public static SAPbobsCOM.LocalEra GetByKey(string key)
            {
                SAPbobsCOM.LocalEra era = TemplateObject;
                if (era.GetByKey(key))
                    return era;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Manufacturers are keyed by integer code.
        /// </summary>
        public struct Manufacturers
        {
            public static SAPbobsCOM.Manufacturers TemplateObject
            {
                get { return (SAPbobsCOM.Manufacturers)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oManufacturers); }
            }

            /// <summary>
            /// Only the boolean result survives the call.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the manufacturer object for key, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.Manufacturers GetByKey(int key)
            {
                SAPbobsCOM.Manufacturers manufacturers = TemplateObject;
                if (manufacturers.GetByKey(key))
                    return manufacturers;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Material revaluations are keyed by integer document entry.
        /// </summary>
        public struct MaterialRevaluation
        {
            public static SAPbobsCOM.MaterialRevaluation TemplateObject
            {
                get { return (SAPbobsCOM.MaterialRevaluation)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oMaterialRevaluation); }
            }

            /// <summary>
            /// True when the revaluation entry exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded revaluation, or null.
            /// </summary>
            public static SAPbobsCOM.MaterialRevaluation GetByKey(int key)
            {
                SAPbobsCOM.MaterialRevaluation revaluation = TemplateObject;
                if (revaluation.GetByKey(key))
                    return revaluation;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Only the template is offered: a fresh Messages object for composing a message, with no
        /// lookup by key.
        /// </summary>
        public struct Messages
        {
            public static SAPbobsCOM.Messages TemplateObject
            {
                get { return (SAPbobsCOM.Messages)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oMessages); }
            }
        }

        /// <summary>
        /// Multi-language translations are keyed by integer.
        /// </summary>
        public struct MultiLanguageTranslations
        {
            public static SAPbobsCOM.MultiLanguageTranslations TemplateObject
            {
                get { return (SAPbobsCOM.MultiLanguageTranslations)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oMultiLanguageTranslations); }
            }

            /// <summary>
            /// Loads the translation only to report its existence.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the translation object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.MultiLanguageTranslations GetByKey(int key)
            {
                SAPbobsCOM.MultiLanguageTranslations translations = TemplateObject;
                if (translations.GetByKey(key))
                    return translations;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// CFOP records are keyed by integer; the struct name uses different capitals from the DI
        /// API type NotaFiscalCFOP.
        /// </summary>
        public struct NotaFiscalCfop
        {
            public static SAPbobsCOM.NotaFiscalCFOP TemplateObject
            {
                get { return (SAPbobsCOM.NotaFiscalCFOP)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oNotaFiscalCFOP); }
            }

            /// <summary>
            /// True when the record exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded CFOP object, or null.
            /// </summary>
            public static SAPbobsCOM.NotaFiscalCFOP GetByKey(int key)
            {
                SAPbobsCOM.NotaFiscalCFOP cfop = TemplateObject;
                if (cfop.GetByKey(key))
                    return cfop;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// CST records are keyed by integer, through the DI API type NotaFiscalCST.
        /// </summary>
        public struct NotaFiscalCst
        {
            public static SAPbobsCOM.NotaFiscalCST TemplateObject
            {
                get { return (SAPbobsCOM.NotaFiscalCST)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oNotaFiscalCST); }
            }

            /// <summary>
            /// Loads and discards the object to report existence.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded CST object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.NotaFiscalCST GetByKey(int key)
            {
                SAPbobsCOM.NotaFiscalCST cst = TemplateObject;
                if (cst.GetByKey(key))
                    return cst;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Usage records are keyed by integer.
        /// </summary>
        public struct NotaFiscalUsage
        {
            public static SAPbobsCOM.NotaFiscalUsage TemplateObject
            {
                get { return (SAPbobsCOM.NotaFiscalUsage)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oNotaFiscalUsage); }
            }

            /// <summary>
            /// True when the usage record exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the usage object, or null.
            /// </summary>
            public static SAPbobsCOM.NotaFiscalUsage GetByKey(int key)
            {
                SAPbobsCOM.NotaFiscalUsage usage = TemplateObject;
                if (usage.GetByKey(key))
                    return usage;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Package types are keyed by integer.
        /// </summary>
        public struct PackagesTypes
        {
            public static SAPbobsCOM.PackagesTypes TemplateObject
            {
                get { return (SAPbobsCOM.PackagesTypes)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPackagesTypes); }
            }

            /// <summary>
            /// Each check uses its own PackagesTypes object.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded package type, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.PackagesTypes GetByKey(int key)
            {
                SAPbobsCOM.PackagesTypes types = TemplateObject;
                if (types.GetByKey(key))
                    return types;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Payment run exports are keyed by integer.
        /// </summary>
        public struct PaymentRunExport
        {
            public static SAPbobsCOM.PaymentRunExport TemplateObject
            {
                get { return (SAPbobsCOM.PaymentRunExport)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPaymentRunExport); }
            }

            /// <summary>
            /// True when the export entry exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the export object loaded for key, or null.
            /// </summary>
            public static SAPbobsCOM.PaymentRunExport GetByKey(int key)
            {
                SAPbobsCOM.PaymentRunExport export = TemplateObject;
                if (export.GetByKey(key))
                    return export;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Pick lists are keyed by integer absolute entry.
        /// </summary>
        public struct PickLists
        {
            public static SAPbobsCOM.PickLists TemplateObject
            {
                get { return (SAPbobsCOM.PickLists)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPickLists); }
            }

            /// <summary>
            /// Loads the pick list only to test for it.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded pick list, ready for reading or updating, or null after a
            /// collection.
            /// </summary>
            public static SAPbobsCOM.PickLists GetByKey(int key)
            {
                SAPbobsCOM.PickLists lists = TemplateObject;
                if (lists.GetByKey(key))
                    return lists;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Payment terms are keyed by integer group number.
        /// </summary>
        public struct PaymentTermsTypes
        {
            public static SAPbobsCOM.PaymentTermsTypes TemplateObject
            {
                get { return (SAPbobsCOM.PaymentTermsTypes)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPaymentTermsTypes); }
            }

            /// <summary>
            /// True when the payment terms record exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the terms object, or null.
            /// </summary>
            public static SAPbobsCOM.PaymentTermsTypes GetByKey(int key)
            {
                SAPbobsCOM.PaymentTermsTypes terms = TemplateObject;
                if (terms.GetByKey(key))
                    return terms;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Price lists are keyed here by a string, passed as-is to GetByKey.
        /// </summary>
        public struct PriceLists
        {
            public static SAPbobsCOM.PriceLists TemplateObject
            {
                get { return (SAPbobsCOM.PriceLists)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPriceLists); }
            }

            /// <summary>
            /// True when the DI API finds a price list for this string key.
            /// </summary>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the price list object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.PriceLists GetByKey(string key)
            {
                SAPbobsCOM.PriceLists priceLists = TemplateObject;
                if (priceLists.GetByKey(key))
                    return priceLists;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Production orders are loaded by DocEntry, with helpers that first resolve DocNum,
        /// optionally within a series, through the OWOR table.
        /// </summary>
        public struct ProductionOrders
        {
            public static SAPbobsCOM.ProductionOrders TemplateObject
            {
                get { return (SAPbobsCOM.ProductionOrders)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oProductionOrders); }
            }

            /// <summary>
            /// Loads by DocEntry only to learn whether the order exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// key is the DocEntry; use GetByDocNum for the user-visible document number.
            /// </summary>
            public static SAPbobsCOM.ProductionOrders GetByKey(int key)
            {
                SAPbobsCOM.ProductionOrders order = TemplateObject;
                if (order.GetByKey(key))
                    return order;
                GC.Collect();
                return null;
            }

            /// <summary>
            /// Two steps: find the DocEntry for the document number in OWOR, then load that entry,
            /// so a document number that matches nothing ends in a GetByKey miss and null.
            /// </summary>
            public static SAPbobsCOM.ProductionOrders GetByDocNum(int docNumber)
            {
                SAPbobsCOM.ProductionOrders order = TemplateObject;
                // The document number is an integer written into the query text; if several series
                // share the number, which DocEntry comes back depends on the data layer and the
                // database.
                int docEntry = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT DocEntry FROM OWOR WHERE DocNum = " + docNumber, QueryParsingOptions.None);
                if (order.GetByKey(docEntry))
                    return order;
                GC.Collect();
                return null;
            }

            /// <summary>
            /// Narrows the translation to one series so duplicate document numbers across series
            /// resolve to a single order.
            /// </summary>
            public static SAPbobsCOM.ProductionOrders GetByDocNum(int docNumber, int series)
            {
                SAPbobsCOM.ProductionOrders order = TemplateObject;
                int docEntry = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT DocEntry FROM OWOR WHERE DocNum = " + docNumber + " AND Series = '" + series + "'", QueryParsingOptions.None);
                if (order.GetByKey(docEntry))
                    return order;
                GC.Collect();
                return null;
            }

            /// <summary>
            /// Reads DocNum for a DocEntry with the integer written into the query.
            /// </summary>
            public static int GetDocNumFromDocEntry(int docEntry)
            {
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT DocNum FROM OWOR WHERE DocEntry = " + docEntry, QueryParsingOptions.None);
            }

            /// <summary>
            /// Parameterized translation from DocNum to DocEntry with no series condition.
            /// </summary>
            public static int GetDocEntryFromDocNum(int docNum)
            {
                DataLayerCommand command = new DataLayerCommand("SELECT DocEntry FROM OWOR WHERE DocNum = @DocNum");
                command.AddParameter("@DocNum", docNum);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command, QueryParsingOptions.None);
            }

            /// <summary>
            /// Adds the series as a quoted literal; docNum 42 in series 7 gives "DocNum = 42 AND
            /// Series = '7'".
            /// </summary>
            public static int GetDocEntryFromDocNum(int docNum, int series)
            {
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT DocEntry FROM OWOR WHERE DocNum = " + docNum + " AND Series = '" + series + "'", QueryParsingOptions.None);
            }
        }

        /// <summary>
        /// Product trees are keyed by the parent item code string.
        /// </summary>
        public struct ProductTrees
        {
            public static SAPbobsCOM.ProductTrees TemplateObject
            {
                get { return (SAPbobsCOM.ProductTrees)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oProductTrees); }
            }

            /// <summary>
            /// True when a tree exists for this item code.
            /// </summary>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the tree object loaded for key, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.ProductTrees GetByKey(string key)
            {
                SAPbobsCOM.ProductTrees trees = TemplateObject;
                if (trees.GetByKey(key))
                    return trees;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Query categories are keyed by integer.
        /// </summary>
        public struct QueryCategories
        {
            public static SAPbobsCOM.QueryCategories TemplateObject
            {
                get { return (SAPbobsCOM.QueryCategories)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oQueryCategories); }
            }

            /// <summary>
            /// Loads the category only for the found flag.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the category object, or null.
            /// </summary>
            public static SAPbobsCOM.QueryCategories GetByKey(int key)
            {
                SAPbobsCOM.QueryCategories categories = TemplateObject;
                if (categories.GetByKey(key))
                    return categories;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Queue entries are keyed by a string.
        /// </summary>
        public struct Queue
        {
            public static SAPbobsCOM.Queue TemplateObject
            {
                get { return (SAPbobsCOM.Queue)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oQueue); }
            }

            /// <summary>
            /// The string key goes to GetByKey without conversion.
            /// </summary>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the queue object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.Queue GetByKey(string key)
            {
                SAPbobsCOM.Queue queue = TemplateObject;
                if (queue.GetByKey(key))
                    return queue;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Relationships are keyed by integer.
        /// </summary>
        public struct Relationships
        {
            public static SAPbobsCOM.Relationships TemplateObject
            {
                get { return (SAPbobsCOM.Relationships)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oRelationships); }
            }

            /// <summary>
            /// True when the relationship exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded relationship, or null.
            /// </summary>
            public static SAPbobsCOM.Relationships GetByKey(int key)
            {
                SAPbobsCOM.Relationships relationships = TemplateObject;
                if (relationships.GetByKey(key))
                    return relationships;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Sales forecasts are keyed by integer.
        /// </summary>
        public struct SalesForecast
        {
            public static SAPbobsCOM.SalesForecast TemplateObject
            {
                get { return (SAPbobsCOM.SalesForecast)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesForecast); }
            }

            /// <summary>
            /// Loads and discards a SalesForecast object to test for the key.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the forecast object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.SalesForecast GetByKey(int key)
            {
                SAPbobsCOM.SalesForecast forecast = TemplateObject;
                if (forecast.GetByKey(key))
                    return forecast;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Sales opportunities are keyed by integer sequence number.
        /// </summary>
        public struct SalesOpportunities
        {
            public static SAPbobsCOM.SalesOpportunities TemplateObject
            {
                get { return (SAPbobsCOM.SalesOpportunities)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesOpportunities); }
            }

            /// <summary>
            /// True when the opportunity exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the opportunity object, ready for reading or updating, or null.
            /// </summary>
            public static SAPbobsCOM.SalesOpportunities GetByKey(int key)
            {
                SAPbobsCOM.SalesOpportunities opportunities = TemplateObject;
                if (opportunities.GetByKey(key))
                    return opportunities;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Sales persons are keyed by integer code.
        /// </summary>
        public struct SalesPersons
        {
            public static SAPbobsCOM.SalesPersons TemplateObject
            {
                get { return (SAPbobsCOM.SalesPersons)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesPersons); }
            }

            /// <summary>
            /// Only the found flag is kept.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the sales person object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.SalesPersons GetByKey(int key)
            {
                SAPbobsCOM.SalesPersons persons = TemplateObject;
                if (persons.GetByKey(key))
                    return persons;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Sales stages are keyed by integer.
        /// </summary>
        public struct SalesStages
        {
            public static SAPbobsCOM.SalesStages TemplateObject
            {
                get { return (SAPbobsCOM.SalesStages)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesStages); }
            }

            /// <summary>
            /// True when the stage exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded stage, or null.
            /// </summary>
            public static SAPbobsCOM.SalesStages GetByKey(int key)
            {
                SAPbobsCOM.SalesStages stages = TemplateObject;
                if (stages.GetByKey(key))
                    return stages;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Sales tax authorities need both a code and an integer type; the same code under a
        /// different type is a different record.
        /// </summary>
        public struct SalesTaxAuthorities
        {
            public static SAPbobsCOM.SalesTaxAuthorities TemplateObject
            {
                get { return (SAPbobsCOM.SalesTaxAuthorities)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesTaxAuthorities); }
            }

            /// <summary>
            /// Exist("X", 1) and Exist("X", 2) check two separate records.
            /// </summary>
            public static bool Exist(string code, int type)
            {
                return TemplateObject.GetByKey(code, type);
            }

            /// <summary>
            /// Returns the authority matched by both code and type, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.SalesTaxAuthorities GetByKey(string code, int type)
            {
                SAPbobsCOM.SalesTaxAuthorities authorities = TemplateObject;
                if (authorities.GetByKey(code, type))
                    return authorities;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Authority types are keyed by integer.
        /// </summary>
        public struct SalesTaxAuthoritiesTypes
        {
            public static SAPbobsCOM.SalesTaxAuthoritiesTypes TemplateObject
            {
                get { return (SAPbobsCOM.SalesTaxAuthoritiesTypes)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesTaxAuthoritiesTypes); }
            }

            /// <summary>
            /// True when the type exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the type object, or null.
            /// </summary>
            public static SAPbobsCOM.SalesTaxAuthoritiesTypes GetByKey(int key)
            {
                SAPbobsCOM.SalesTaxAuthoritiesTypes types = TemplateObject;
                if (types.GetByKey(key))
                    return types;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Sales tax codes are keyed by string.
        /// </summary>
        public struct SalesTaxCodes
        {
            public static SAPbobsCOM.SalesTaxCodes TemplateObject
            {
                get { return (SAPbobsCOM.SalesTaxCodes)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesTaxCodes); }
            }

            /// <summary>
            /// The code string is passed to GetByKey unchanged.
            /// </summary>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the tax code object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.SalesTaxCodes GetByKey(string key)
            {
                SAPbobsCOM.SalesTaxCodes codes = TemplateObject;
                if (codes.GetByKey(key))
                    return codes;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Service calls are keyed by callID; existence is checked in SQL on OSCL, and a helper
        /// reads the DocNum shown for a call.
        /// </summary>
        public struct ServiceCalls
        {
            public static SAPbobsCOM.ServiceCalls TemplateObject
            {
                get { return (SAPbobsCOM.ServiceCalls)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oServiceCalls); }
            }

            /// <summary>
            /// Counts OSCL rows with this callID as a named parameter, avoiding a ServiceCalls
            /// load; true only for a count of exactly 1.
            /// </summary>
            public static bool Exist(int key)
            {
                DataLayerCommand command = new DataLayerCommand("SELECT Count(*) FROM OSCL WHERE callID = @callId");
                command.AddParameter("@callId", key);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command, QueryParsingOptions.None) == 1;
            }

            /// <summary>
            /// Loads by the same callID used in the count above.
            /// </summary>
            public static SAPbobsCOM.ServiceCalls GetByKey(int key)
            {
                SAPbobsCOM.ServiceCalls calls = TemplateObject;
                if (calls.GetByKey(key))
                    return calls;
                GC.Collect();
                return null;
            }

            public static int GetDocNumberFromDocEntry(int docEntry)
            {
                DataLayerCommand command = new DataLayerCommand("SELECT DocNum FROM OSCL WHERE callID=@DocEntry");
                command.AddParameter("@DocEntry", docEntry);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command, QueryParsingOptions.None);
            }
        }

        /// <summary>
        /// Service contracts are keyed by integer contract identifier.
        /// </summary>
        public struct ServiceContracts
        {
            public static SAPbobsCOM.ServiceContracts TemplateObject
            {
                get { return (SAPbobsCOM.ServiceContracts)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oServiceContracts); }
            }

            /// <summary>
            /// Loads the contract only to report its existence.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the contract object, or null.
            /// </summary>
            public static SAPbobsCOM.ServiceContracts GetByKey(int key)
            {
                SAPbobsCOM.ServiceContracts contracts = TemplateObject;
                if (contracts.GetByKey(key))
                    return contracts;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Shipping types are keyed by integer.
        /// </summary>
        public struct ShippingTypes
        {
            public static SAPbobsCOM.ShippingTypes TemplateObject
            {
                get { return (SAPbobsCOM.ShippingTypes)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oShippingTypes); }
            }

            /// <summary>
            /// True when the shipping type exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the shipping type object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.ShippingTypes GetByKey(int key)
            {
                SAPbobsCOM.ShippingTypes types = TemplateObject;
                if (types.GetByKey(key))
                    return types;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Special prices are keyed by item code and business partner code together.
        /// </summary>
        public struct SpecialPrices
        {
            public static SAPbobsCOM.SpecialPrices TemplateObject
            {
                get { return (SAPbobsCOM.SpecialPrices)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSpecialPrices); }
            }

            /// <summary>
            /// Both codes must match; a special price for the same item and another partner does
            /// not count.
            /// </summary>
            public static bool Exist(string itemCode, string cardCode)
            {
                return TemplateObject.GetByKey(itemCode, cardCode);
            }

            /// <summary>
            /// Returns the price object for the item and partner pair, or null.
            /// </summary>
            public static SAPbobsCOM.SpecialPrices GetByKey(string itemCode, string cardCode)
            {
                SAPbobsCOM.SpecialPrices prices = TemplateObject;
                if (prices.GetByKey(itemCode, cardCode))
                    return prices;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Stock taking records are keyed by item code and warehouse code together.
        /// </summary>
        public struct StockTaking
        {
            public static SAPbobsCOM.StockTaking TemplateObject
            {
                get { return (SAPbobsCOM.StockTaking)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oStockTaking); }
            }

            /// <summary>
            /// Exist("A1", "01") checks only item A1 in warehouse 01.
            /// </summary>
            public static bool Exist(string itemCode, string warehouseCode)
            {
                return TemplateObject.GetByKey(itemCode, warehouseCode);
            }

            /// <summary>
            /// Returns the record matched by both codes, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.StockTaking GetByKey(string itemCode, string warehouseCode)
            {
                SAPbobsCOM.StockTaking stockTaking = TemplateObject;
                if (stockTaking.GetByKey(itemCode, warehouseCode))
                    return stockTaking;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Stock transfers are keyed by integer document entry.
        /// </summary>
        public struct StockTransfer
        {
            public static SAPbobsCOM.StockTransfer TemplateObject
            {
                get { return (SAPbobsCOM.StockTransfer)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oStockTransfer); }
            }

            /// <summary>
            /// Loads the transfer only for the found flag.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the loaded transfer document, or null.
            /// </summary>
            public static SAPbobsCOM.StockTransfer GetByKey(int key)
            {
                SAPbobsCOM.StockTransfer transfer = TemplateObject;
                if (transfer.GetByKey(key))
                    return transfer;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Teams are keyed by integer.
        /// </summary>
        public struct Teams
        {
            public static SAPbobsCOM.Teams TemplateObject
            {
                get { return (SAPbobsCOM.Teams)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oTeams); }
            }

            /// <summary>
            /// True when the team exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the team object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.Teams GetByKey(int key)
            {
                SAPbobsCOM.Teams teams = TemplateObject;
                if (teams.GetByKey(key))
                    return teams;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Territories are keyed by integer.
        /// </summary>
        public struct Territories
        {
            public static SAPbobsCOM.Territories TemplateObject
            {
                get { return (SAPbobsCOM.Territories)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oTerritories); }
            }

            /// <summary>
            /// Each check builds its own Territories object.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the territory object, or null.
            /// </summary>
            public static SAPbobsCOM.Territories GetByKey(int key)
            {
                SAPbobsCOM.Territories territories = TemplateObject;
                if (territories.GetByKey(key))
                    return territories;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// User default groups are keyed by string code.
        /// </summary>
        public struct UserDefaultGroups
        {
            public static SAPbobsCOM.UserDefaultGroups TemplateObject
            {
                get { return (SAPbobsCOM.UserDefaultGroups)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserDefaultGroups); }
            }

            /// <summary>
            /// True when the group code exists.
            /// </summary>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the group object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.UserDefaultGroups GetByKey(string key)
            {
                SAPbobsCOM.UserDefaultGroups groups = TemplateObject;
                if (groups.GetByKey(key))
                    return groups;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// User languages are keyed by integer.
        /// </summary>
        public struct UserLanguages
        {
            public static SAPbobsCOM.UserLanguages TemplateObject
            {
                get { return (SAPbobsCOM.UserLanguages)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserLanguages); }
            }

            /// <summary>
            /// Loads the language entry only to test for it.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the language object, or null.
            /// </summary>
            public static SAPbobsCOM.UserLanguages GetByKey(int key)
            {
                SAPbobsCOM.UserLanguages languages = TemplateObject;
                if (languages.GetByKey(key))
                    return languages;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Permission tree entries are keyed by a string permission identifier.
        /// </summary>
        public struct UserPermissionTree
        {
            public static SAPbobsCOM.UserPermissionTree TemplateObject
            {
                get { return (SAPbobsCOM.UserPermissionTree)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserPermissionTree); }
            }

            /// <summary>
            /// True when the identifier exists in the tree.
            /// </summary>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the tree entry object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.UserPermissionTree GetByKey(string key)
            {
                SAPbobsCOM.UserPermissionTree tree = TemplateObject;
                if (tree.GetByKey(key))
                    return tree;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// User queries are keyed by the query number together with its category number.
        /// </summary>
        public struct UserQueries
        {
            public static SAPbobsCOM.UserQueries TemplateObject
            {
                get { return (SAPbobsCOM.UserQueries)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserQueries); }
            }

            /// <summary>
            /// The same query number under another category is a different key.
            /// </summary>
            public static bool Exist(int key, int queryCategory)
            {
                return TemplateObject.GetByKey(key, queryCategory);
            }

            /// <summary>
            /// Returns the query matched by both numbers, or null.
            /// </summary>
            public static SAPbobsCOM.UserQueries GetByKey(int key, int queryCategory)
            {
                SAPbobsCOM.UserQueries queries = TemplateObject;
                if (queries.GetByKey(key, queryCategory))
                    return queries;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Users are loaded by internal integer key, or by user code through a lookup of that key
        /// in OUSR.
        /// </summary>
        public struct Users
        {
            public static SAPbobsCOM.Users TemplateObject
            {
                get { return (SAPbobsCOM.Users)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUsers); }
            }

            /// <summary>
            /// key is the internal user key, not the login code.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the user object for the internal key, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.Users GetByKey(int key)
            {
                SAPbobsCOM.Users users = TemplateObject;
                if (users.GetByKey(key))
                    return users;
                GC.Collect();
                return null;
            }

            /// <summary>
            /// Resolves the user code to INTERNAL_K with a parameterized query and then loads by
            /// that key, so an unknown code only shows up as a miss on the object load.
            /// </summary>
            public static SAPbobsCOM.Users GetByKey(string userName)
            {
                SAPbobsCOM.Users users = TemplateObject;
                DataLayerInstance dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
                DataLayerCommand command = new DataLayerCommand("SELECT INTERNAL_K FROM OUSR WHERE USER_CODE = @UserName");
                command.AddParameter("@UserName", userName);
                int internalKey = dataLayer.GetValueAsInteger(command, QueryParsingOptions.None);
                if (users.GetByKey(internalKey))
                    return users;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// VAT groups are keyed by their string code.
        /// </summary>
        public struct VatGroups
        {
            public static SAPbobsCOM.VatGroups TemplateObject
            {
                get { return (SAPbobsCOM.VatGroups)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oVatGroups); }
            }

            /// <summary>
            /// True when the VAT group code exists.
            /// </summary>
            public static bool Exist(string code)
            {
                return TemplateObject.GetByKey(code);
            }

            /// <summary>
            /// Returns the VAT group object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.VatGroups GetByKey(string code)
            {
                SAPbobsCOM.VatGroups groups = TemplateObject;
                if (groups.GetByKey(code))
                    return groups;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Warehouse locations are keyed by integer.
        /// </summary>
        public struct WarehouseLocations
        {
            public static SAPbobsCOM.WarehouseLocations TemplateObject
            {
                get { return (SAPbobsCOM.WarehouseLocations)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWarehouseLocations); }
            }

            /// <summary>
            /// Loads the location only to report its existence.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the location object, or null.
            /// </summary>
            public static SAPbobsCOM.WarehouseLocations GetByKey(int key)
            {
                SAPbobsCOM.WarehouseLocations locations = TemplateObject;
                if (locations.GetByKey(key))
                    return locations;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Warehouses are keyed by warehouse code string, the same code GetItemGlAccount matches
        /// against item lines.
        /// </summary>
        public struct Warehouses
        {
            public static SAPbobsCOM.Warehouses TemplateObject
            {
                get { return (SAPbobsCOM.Warehouses)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWarehouses); }
            }

            /// <summary>
            /// True when a warehouse with exactly this code exists.
            /// </summary>
            public static bool Exist(string code)
            {
                return TemplateObject.GetByKey(code);
            }

            /// <summary>
            /// Returns the warehouse object loaded for code, ready for reading or updating, or null
            /// after a collection.
            /// </summary>
            public static SAPbobsCOM.Warehouses GetByKey(string code)
            {
                SAPbobsCOM.Warehouses warehouse = TemplateObject;
                if (warehouse.GetByKey(code))
                    return warehouse;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Weight measures are keyed by integer.
        /// </summary>
        public struct WeightMeasures
        {
            public static SAPbobsCOM.WeightMeasures TemplateObject
            {
                get { return (SAPbobsCOM.WeightMeasures)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWeightMeasures); }
            }

            /// <summary>
            /// True when the unit exists.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the measure object, or null.
            /// </summary>
            public static SAPbobsCOM.WeightMeasures GetByKey(int key)
            {
                SAPbobsCOM.WeightMeasures measures = TemplateObject;
                if (measures.GetByKey(key))
                    return measures;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Withholding tax codes are keyed by string.
        /// </summary>
        public struct WithholdingTaxCodes
        {
            public static SAPbobsCOM.WithholdingTaxCodes TemplateObject
            {
                get { return (SAPbobsCOM.WithholdingTaxCodes)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWithholdingTaxCodes); }
            }

            /// <summary>
            /// The code goes to GetByKey unchanged.
            /// </summary>
            public static bool Exist(string code)
            {
                return TemplateObject.GetByKey(code);
            }

            /// <summary>
            /// Returns the tax code object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.WithholdingTaxCodes GetByKey(string code)
            {
                SAPbobsCOM.WithholdingTaxCodes codes = TemplateObject;
                if (codes.GetByKey(code))
                    return codes;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Wizard payment methods are keyed by a string method code.
        /// </summary>
        public struct WizardPaymentMethods
        {
            public static SAPbobsCOM.WizardPaymentMethods TemplateObject
            {
                get { return (SAPbobsCOM.WizardPaymentMethods)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWizardPaymentMethods); }
            }

            /// <summary>
            /// True when the method code exists.
            /// </summary>
            public static bool Exist(string code)
            {
                return TemplateObject.GetByKey(code);
            }

            /// <summary>
            /// Returns the method object, or null.
            /// </summary>
            public static SAPbobsCOM.WizardPaymentMethods GetByKey(string code)
            {
                SAPbobsCOM.WizardPaymentMethods methods = TemplateObject;
                if (methods.GetByKey(code))
                    return methods;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Work orders are keyed by integer.
        /// </summary>
        public struct WorkOrders
        {
            public static SAPbobsCOM.WorkOrders TemplateObject
            {
                get { return (SAPbobsCOM.WorkOrders)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWorkOrders); }
            }

            /// <summary>
            /// Loads the work order only to report its existence.
            /// </summary>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the work order object, or null after a collection.
            /// </summary>
            public static SAPbobsCOM.WorkOrders GetByKey(int key)
            {
                SAPbobsCOM.WorkOrders orders = TemplateObject;
                if (orders.GetByKey(key))
                    return orders;
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Marketing document helpers that work from a BoObjectTypes value: they create the
        /// document object, translate DocNum to DocEntry via the header table chosen by
        /// GetTableNameFromDocumentType, and check for existence. Nested structs below fix the
        /// object type for specific document kinds.
        /// </summary>
        public struct Documents
        {
            /// <summary>
            /// The cast to Documents succeeds only for object types whose business object is a
            /// document; any other type fails at the cast.
            /// </summary>
            public static SAPbobsCOM.Documents GetTemplateObject(SAPbobsCOM.BoObjectTypes type)
            {
                return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(type);
            }

            /// <summary>
            /// Unlike the per-type structs, a miss returns null without forcing a collection.
            /// </summary>
            public static SAPbobsCOM.Documents GetDocumentByDocEntry(SAPbobsCOM.BoObjectTypes type, int docEntry)
            {
                SAPbobsCOM.Documents document = GetTemplateObject(type);
                if (!document.GetByKey(docEntry))
                    return null;
                return document;
            }

            /// <summary>
            /// Converts the number to an invariant-culture string, resolves DocEntry from the
            /// header table, then loads it; an object type missing from the table map throws from
            /// GetTableNameFromDocumentType.
            /// </summary>
            public static SAPbobsCOM.Documents GetDocumentByDocNumber(SAPbobsCOM.BoObjectTypes type, int docNumber)
            {
                SAPbobsCOM.Documents document = GetTemplateObject(type);
                // Invariant culture keeps the number free of group separators, so 1234 is sent as
                // "1234" whatever the thread culture.
                if (!document.GetByKey(GetDocEntryFromDocNumber(type, docNumber.ToString(CultureInfo.InvariantCulture))))
                    return null;
                return document;
            }

            /// <summary>
            /// Restricts the DocNum lookup to one series so duplicate document numbers across
            /// series pick the intended document.
            /// </summary>
            public static SAPbobsCOM.Documents GetDocumentByDocNumber(SAPbobsCOM.BoObjectTypes type, int docNumber, int series)
            {
                SAPbobsCOM.Documents document = GetTemplateObject(type);
                if (!document.GetByKey(GetDocEntryFromDocNumber(type, docNumber.ToString(CultureInfo.InvariantCulture), series)))
                    return null;
                return document;
            }

            /// <summary>
            /// Delegates the form-type-to-table mapping to SBO.ID.Table.GetFromFormType.
            /// </summary>
            public static string GetTableNameFromFormType(string formTypeEx)
            {
                return SBO.ID.Table.GetFromFormType(formTypeEx);
            }

            /// <summary>
            /// Maps each supported document type to its header table name for the SQL helpers
            /// below; unsupported types throw instead of returning a default.
            /// </summary>
            public static string GetTableNameFromDocumentType(SAPbobsCOM.BoObjectTypes type)
            {
                string tableName;
                switch (type)
                {
                    case SAPbobsCOM.BoObjectTypes.oInvoices:
                        tableName = "OINV";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oCreditNotes:
                        tableName = "ORIN";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oDeliveryNotes:
                        tableName = "ODLN";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oReturns:
                        tableName = "ORDN";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oOrders:
                        tableName = "ORDR";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oQuotations:
                        tableName = "OQUT";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oPurchaseInvoices:
                        tableName = "OPCH";
                        break;
                    // Both correction purchase invoice types share the purchase invoice header
                    // table with oPurchaseInvoices, so DocNum lookups for them run against the
                    // same table.
                    case SAPbobsCOM.BoObjectTypes.oCorrectionPurchaseInvoice:
                        tableName = "OPCH";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oCorrectionPurchaseInvoiceReversal:
                        tableName = "OPCH";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oPurchaseCreditNotes:
                        tableName = "ORPC";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oPurchaseDeliveryNotes:
                        tableName = "OPDN";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oPurchaseReturns:
                        tableName = "ORPD";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oPurchaseOrders:
                        tableName = "OPOR";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oInventoryGenEntry:
                        tableName = "OIGN";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oInventoryGenExit:
                        tableName = "OIGE";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oDrafts:
                        tableName = "ODRF";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oDownPayments:
                        tableName = "ODPI";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oPurchaseDownPayments:
                        tableName = "ODPO";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oPurchaseQuotations:
                        tableName = "OPQT";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oStockTransfer:
                        tableName = "OWTR";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oInventoryTransferRequest:
                        tableName = "OWTQ";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oProductionOrders:
                        tableName = "OWOR";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oPurchaseRequest:
                        tableName = "OPRQ";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oReturnRequest:
                        tableName = "ORRR";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oGoodsReturnRequest:
                        tableName = "OPRR";
                        break;
                    default:
                        // Every helper that builds SQL from a type calls this first, so an
                        // unlisted type fails before any query is sent.
                        throw new Exception("Document type not implemented in SBO_Functions Yet: " + type);
                }
                return tableName;
            }

            /// <summary>
            /// Parallel to GetTableNameFromDocumentType, giving the line table for the same set of
            /// types; the two switches must list the same types to keep header and line lookups
            /// consistent.
            /// </summary>
            public static string GetLinesTableFromDocumentType(SAPbobsCOM.BoObjectTypes type)
            {
                string tableName;
                switch (type)
                {
                    case SAPbobsCOM.BoObjectTypes.oInvoices:
                        tableName = "INV1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oCreditNotes:
                        tableName = "RIN1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oDeliveryNotes:
                        tableName = "DLN1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oReturns:
                        tableName = "RDN1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oOrders:
                        tableName = "RDR1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oQuotations:
                        tableName = "QUT1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oPurchaseInvoices:
                        tableName = "PCH1";
                        break;
                    // As in the header map, both correction purchase invoice types share the
                    // purchase invoice lines table.
                    case SAPbobsCOM.BoObjectTypes.oCorrectionPurchaseInvoice:
                        tableName = "PCH1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oCorrectionPurchaseInvoiceReversal:
                        tableName = "PCH1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oPurchaseCreditNotes:
                        tableName = "RPC1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oPurchaseDeliveryNotes:
                        tableName = "PDN1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oPurchaseReturns:
                        tableName = "RPD1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oPurchaseOrders:
                        tableName = "POR1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oInventoryGenEntry:
                        tableName = "IGN1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oInventoryGenExit:
                        tableName = "IGE1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oDrafts:
                        tableName = "DRF1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oDownPayments:
                        tableName = "DPI1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oPurchaseDownPayments:
                        tableName = "DPO1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oPurchaseQuotations:
                        tableName = "PQT1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oStockTransfer:
                        tableName = "WTR1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oInventoryTransferRequest:
                        tableName = "WTQ1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oProductionOrders:
                        tableName = "WOR1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oPurchaseRequest:
                        tableName = "PRQ1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oReturnRequest:
                        tableName = "RRR1";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oGoodsReturnRequest:
                        tableName = "PRR1";
                        break;
                    default:
                        // Same exception text as the header map, so an unsupported type fails the
                        // same way in both.
                        throw new Exception("Document type not implemented in SBO_Functions Yet: " + type);
                }
                return tableName;
            }

            /// <summary>
            /// Maps a form type string to its lines table; unlike the type-based maps it never
            /// throws, returning an empty string for null or an unlisted form type, so callers must
            /// test for the empty result.
            /// </summary>
            public static string GetLinesTableFromFormType(string formTypeEx)
            {
                string tableName = string.Empty;
                if (formTypeEx != null)
                {
                    // Several form types share one table, for example "133", "60090" and "60091"
                    // all give "INV1".
                    switch (formTypeEx)
                    {
                        case "133":
                            tableName = "INV1";
                            break;
                        case "60090":
                            tableName = "INV1";
                            break;
                        case "179":
                            tableName = "RIN1";
                            break;
                        case "140":
                            tableName = "DLN1";
                            break;
                        case "180":
                            tableName = "RDN1";
                            break;
                        case "139":
                            tableName = "RDR1";
                            break;
                        case "149":
                            tableName = "QUT1";
                            break;
                        case "65308":
                            tableName = "DPI1";
                            break;
                        case "65300":
                            tableName = "DPI1";
                            break;
                        case "60091":
                            tableName = "INV1";
                            break;
                        case "141":
                            tableName = "PCH1";
                            break;
                        case "65309":
                            tableName = "DPO1";
                            break;
                        case "65301":
                            tableName = "DPO1";
                            break;
                        case "181":
                            tableName = "RPC1";
                            break;
                        case "143":
                            tableName = "PDN1";
                            break;
                        case "182":
                            tableName = "RPD1";
                            break;
                        case "540000988":
                            tableName = "PQT1";
                            break;
                        case "142":
                            tableName = "POR1";
                            break;
                        case "60092":
                            tableName = "PCH1";
                            break;
                        case "721":
                            tableName = "IGN1";
                            break;
                        case "720":
                            tableName = "IGE1";
                            break;
                    }
                }
                return tableName;
            }

            /// <summary>
            /// Reads DocNum for a DocEntry from the header table; the table name is inlined from
            /// the fixed map while the entry goes as a parameter.
            /// </summary>
            public static int GetDocNumberFromDocEntry(SAPbobsCOM.BoObjectTypes type, string docEntry)
            {
                DataLayerCommand command = new DataLayerCommand("SELECT DocNum FROM " + GetTableNameFromDocumentType(type) + " WHERE DocEntry= @DocEntry");
                command.AddParameter("@DocEntry", docEntry);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command, QueryParsingOptions.None);
            }

            /// <summary>
            /// Reads DocNum and Series in one query; when no row matches, both the return value and
            /// series stay 0.
            /// </summary>
            public static int GetDocNumberFromDocEntry(SAPbobsCOM.BoObjectTypes type, string docEntry, out int series)
            {
                // The out parameter must be assigned on every path, so it starts at 0 before the
                // query.
                series = 0;
                int docNumber = 0;
                DataLayerCommand command = new DataLayerCommand("SELECT DocNum, Series FROM " + GetTableNameFromDocumentType(type) + " WHERE DocEntry= @DocEntry");
                command.AddParameter("@DocEntry", docEntry);
                // The using block disposes the record once both values are read, before the
                // collection below runs.
                using (IDataLayerRecord record = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(command, QueryParsingOptions.None))
                {
                    if (record.HasRow)
                    {
                        series = record.GetValueAsInteger("Series");
                        docNumber = record.GetValueAsInteger("DocNum");
                    }
                }
                // Collects on every call, hit or miss, unlike the GetByKey helpers which collect
                // only on a miss.
                GC.Collect();
                return docNumber;
            }

            /// <summary>
            /// Translates a DocNum to DocEntry without a series condition; this is the lookup
            /// GetDocumentByDocNumber uses.
            /// </summary>
            public static int GetDocEntryFromDocNumber(SAPbobsCOM.BoObjectTypes type, string docNumber)
            {
                DataLayerCommand command = new DataLayerCommand("SELECT DocEntry FROM " + GetTableNameFromDocumentType(type) + " WHERE DocNum= @DocNum");
                command.AddParameter("@DocNum", docNumber);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command, QueryParsingOptions.None);
            }

            /// <summary>
            /// The series is converted to an invariant-culture string before binding, unlike the
            /// Payments version which binds the integer.
            /// </summary>
            public static int GetDocEntryFromDocNumber(SAPbobsCOM.BoObjectTypes type, string docNumber, int series)
            {
                DataLayerCommand command = new DataLayerCommand("SELECT DocEntry FROM " + GetTableNameFromDocumentType(type) + " WHERE DocNum = @DocNum AND Series = @Series");
                command.AddParameter("@DocNum", docNumber);
                command.AddParameter("@Series", series.ToString(CultureInfo.InvariantCulture));
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command, QueryParsingOptions.None);
            }

            /// <summary>
            /// Tests for any document with this DocNum; the count is compared with != 0, so numbers
            /// repeated across series still count as existing.
            /// </summary>
            public static bool ExistDocumentWithDocNum(SAPbobsCOM.BoObjectTypes type, string docNum)
            {
                DataLayerCommand command = new DataLayerCommand("SELECT count(*) FROM " + GetTableNameFromDocumentType(type) + " WHERE DocNum=@DocNum");
                command.AddParameter("@DocNum", docNum);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command, QueryParsingOptions.None) != 0;
            }

            /// <summary>
            /// Same non-zero count test keyed by DocEntry.
            /// </summary>
            public static bool ExistDocumentWithDocEntry(SAPbobsCOM.BoObjectTypes type, string docEntry)
            {
                DataLayerCommand command = new DataLayerCommand("SELECT count(*) FROM " + GetTableNameFromDocumentType(type) + " WHERE DocEntry=@DocEntry");
                command.AddParameter("@DocEntry", docEntry);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command, QueryParsingOptions.None) != 0;
            }

            /// <summary>
            /// Drafts share the Documents interface with the other document kinds and are keyed by
            /// DocEntry.
            /// </summary>
            public struct Drafts
            {
                public static SAPbobsCOM.Documents TemplateObject
                {
                    get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDrafts); }
                }

                /// <summary>
                /// Loads the draft only to report whether the entry exists.
                /// </summary>
                public static bool Exist(int docEntry)
                {
                    return TemplateObject.GetByKey(docEntry);
                }

                /// <summary>
                /// Returns the draft loaded for docEntry, or null after a collection.
                /// </summary>
                public static SAPbobsCOM.Documents GetByKey(int docEntry)
                {
                    SAPbobsCOM.Documents document = TemplateObject;
                    if (document.GetByKey(docEntry))
                        return document;
                    GC.Collect();
                    return null;
                }
            }

            /// <summary>
            /// Groups the inventory document kinds; this struct holds only the two nested lookups.
            /// </summary>
            public struct Inventory
            {
                /// <summary>
                /// Goods issues through oInventoryGenExit, keyed by DocEntry.
                /// </summary>
                public struct InventoryGenExit
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oInventoryGenExit); }
                    }

                    /// <summary>
                    /// True when an inventory exit document has this entry.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the exit document, or null after a collection.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Goods receipts through oInventoryGenEntry, keyed by DocEntry.
                /// </summary>
                public struct InventoryGenEntry
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oInventoryGenEntry); }
                    }

                    /// <summary>
                    /// True when an inventory entry document has this entry.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the entry document, or null.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }
            }

            /// <summary>
            /// Groups the purchasing document kinds, each a Documents object of a fixed type keyed
            /// by DocEntry.
            /// </summary>
            public struct Purchase
            {
                /// <summary>
                /// Purchase requests through oPurchaseRequest.
                /// </summary>
                public struct Request
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseRequest); }
                    }

                    /// <summary>
                    /// Loads the request only for the found flag.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the loaded request, or null after a collection.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Purchase down payments through oPurchaseDownPayments.
                /// </summary>
                public struct DownPayment
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseDownPayments); }
                    }

                    /// <summary>
                    /// True when the down payment entry exists.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the down payment document, or null.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Purchase credit notes through oPurchaseCreditNotes.
                /// </summary>
                public struct CreditNotes
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseCreditNotes); }
                    }

                    /// <summary>
                    /// Loads and discards the document to test for the entry.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the credit note, or null after a collection.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Goods return requests through oGoodsReturnRequest.
                /// </summary>
                public struct GoodsReturnRequest
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oGoodsReturnRequest); }
                    }

                    /// <summary>
                    /// True when the request entry exists.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the loaded request, or null.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Purchase delivery notes through oPurchaseDeliveryNotes.
                /// </summary>
                public struct DeliveryNotes
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseDeliveryNotes); }
                    }

                    /// <summary>
                    /// Only the found flag is kept from the load.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the delivery note, or null after a collection.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Purchase invoices through oPurchaseInvoices.
                /// </summary>
                public struct Invoices
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseInvoices); }
                    }

                    /// <summary>
                    /// True when an invoice with this DocEntry exists; DocNum lookups go through
                    /// the Documents helpers instead.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the invoice, or null.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Purchase orders through oPurchaseOrders.
                /// </summary>
                public struct Orders
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseOrders); }
                    }

                    /// <summary>
                    /// Loads the order only to report its existence.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the order document, ready for reading or updating, or null after a
                    /// collection.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Purchase quotations through oPurchaseQuotations.
                /// </summary>
                public struct Quotations
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseQuotations); }
                    }

                    /// <summary>
                    /// True when the quotation entry exists.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the quotation, or null.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Purchase returns through oPurchaseReturns.
                /// </summary>
                public struct Returns
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseReturns); }
                    }

                    /// <summary>
                    /// Loads the return only for the found flag.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the return document, or null after a collection.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Correction purchase invoices through oCorrectionPurchaseInvoice.
                /// </summary>
                public struct CorrectionInvoice
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCorrectionPurchaseInvoice); }
                    }

                    /// <summary>
                    /// True when the correction entry exists.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the correction document, or null.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Reversals of correction purchase invoices through
                /// oCorrectionPurchaseInvoiceReversal.
                /// </summary>
                public struct CorrectionInvoiceReversal
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCorrectionPurchaseInvoiceReversal); }
                    }

                    /// <summary>
                    /// Loads the reversal only to test for it.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the reversal document, or null after a collection.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }
            }

            /// <summary>
            /// Groups the sales document kinds, each a Documents object of a fixed type keyed by
            /// DocEntry.
            /// </summary>
            public struct Sales
            {
                /// <summary>
                /// Sales down payments through oDownPayments.
                /// </summary>
                public struct DownPayment
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDownPayments); }
                    }

                    /// <summary>
                    /// True when the down payment entry exists.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the down payment, or null.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Sales returns through oReturns.
                /// </summary>
                public struct Returns
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oReturns); }
                    }

                    /// <summary>
                    /// Loads the return only for the found flag.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the return document, or null after a collection.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Sales orders through oOrders.
                /// </summary>
                public struct Orders
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oOrders); }
                    }

                    /// <summary>
                    /// True when the order entry exists.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the order, ready for reading or updating, or null.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Sales quotations through oQuotations.
                /// </summary>
                public struct Quotations
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oQuotations); }
                    }

                    /// <summary>
                    /// Loads and discards the quotation to test for the entry.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the quotation, or null after a collection.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Sales invoices through oInvoices.
                /// </summary>
                public struct Invoices
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oInvoices); }
                    }

                    /// <summary>
                    /// True when an invoice with this DocEntry exists.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the invoice, or null.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Sales delivery notes through oDeliveryNotes.
                /// </summary>
                public struct DeliveryNotes
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDeliveryNotes); }
                    }

                    /// <summary>
                    /// Loads the delivery note only for the found flag.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the delivery note, or null after a collection.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Sales return requests through oReturnRequest.
                /// </summary>
                public struct ReturnRequest
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oReturnRequest); }
                    }

                    /// <summary>
                    /// True when the request entry exists.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the request document, or null.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Sales correction invoices through oCorrectionInvoice.
                /// </summary>
                public struct CorrectionInvoice
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCorrectionInvoice); }
                    }

                    /// <summary>
                    /// Loads the correction only to test for it.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the correction document, or null after a collection.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Reversals of sales correction invoices through oCorrectionInvoiceReversal.
                /// </summary>
                public struct CorrectionInvoiceReversal
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCorrectionInvoiceReversal); }
                    }

                    /// <summary>
                    /// True when the reversal entry exists.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the reversal document, or null.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }

                /// <summary>
                /// Sales credit notes through oCreditNotes.
                /// </summary>
                public struct CreditNotes
                {
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get { return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCreditNotes); }
                    }

                    /// <summary>
                    /// Loads the credit note only for the found flag.
                    /// </summary>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// Returns the credit note, or null after a collection.
                    /// </summary>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents document = TemplateObject;
                        if (document.GetByKey(docEntry))
                            return document;
                        GC.Collect();
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Payment helpers built like the document ones: a table map for incoming and vendor
        /// payments, DocNum and DocEntry translations on those tables, and fixed-type lookups by
        /// entry.
        /// </summary>
        public struct Payments
        {
            /// <summary>
            /// Only incoming and vendor payments have a table here; any other type, including
            /// oPaymentsDrafts, throws, so the translation helpers below work only for those two.
            /// </summary>
            public static string GetTableNameFromDocumentType(SAPbobsCOM.BoObjectTypes type)
            {
                string tableName;
                switch (type)
                {
                    case SAPbobsCOM.BoObjectTypes.oIncomingPayments:
                        tableName = "ORCT";
                        break;
                    case SAPbobsCOM.BoObjectTypes.oVendorPayments:
                        tableName = "OVPM";
                        break;
                    default:
                        throw new Exception("Document type not implemented in SBO_Functions Yet: " + type);
                }
                return tableName;
            }

            /// <summary>
            /// Reads DocNum for a DocEntry from ORCT or OVPM, with the entry bound as a parameter.
            /// </summary>
            public static int GetDocNumberFromDocEntry(SAPbobsCOM.BoObjectTypes type, string docEntry)
            {
                DataLayerCommand command = new DataLayerCommand("SELECT DocNum FROM " + GetTableNameFromDocumentType(type) + " WHERE DocEntry = @DocEntry");
                command.AddParameter("@DocEntry", docEntry);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command, QueryParsingOptions.None);
            }

            /// <summary>
            /// The reverse translation without a series condition.
            /// </summary>
            public static int GetDocEntryFromDocNumber(SAPbobsCOM.BoObjectTypes type, string docNumber)
            {
                DataLayerCommand command = new DataLayerCommand("SELECT DocEntry FROM " + GetTableNameFromDocumentType(type) + " WHERE DocNum = @DocNum");
                command.AddParameter("@DocNum", docNumber);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command, QueryParsingOptions.None);
            }

            /// <summary>
            /// Binds the series as an integer, where the Documents version binds it as an invariant
            /// string.
            /// </summary>
            public static int GetDocEntryFromDocNumber(SAPbobsCOM.BoObjectTypes type, string docNumber, int series)
            {
                DataLayerCommand command = new DataLayerCommand("SELECT DocEntry FROM " + GetTableNameFromDocumentType(type) + " WHERE DocNum = @DocNum AND Series = @Series");
                command.AddParameter("@DocNum", docNumber);
                command.AddParameter("@Series", series);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command, QueryParsingOptions.None);
            }

            /// <summary>
            /// Vendor payments through oVendorPayments, keyed by the payment's DocEntry.
            /// </summary>
            public struct VendorPayments
            {
                public static SAPbobsCOM.Payments TemplateObject
                {
                    get { return (SAPbobsCOM.Payments)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oVendorPayments); }
                }

                /// <summary>
                /// Loads the payment only to report whether the entry exists.
                /// </summary>
                public static bool Exist(int rctEntry)
                {
                    return TemplateObject.GetByKey(rctEntry);
                }

                /// <summary>
                /// Returns the payment object, or null after a collection.
                /// </summary>
                public static SAPbobsCOM.Payments GetByKey(int rctEntry)
                {
                    SAPbobsCOM.Payments payment = TemplateObject;
                    if (payment.GetByKey(rctEntry))
                        return payment;
                    GC.Collect();
                    return null;
                }
            }

            /// <summary>
            /// Payment drafts through oPaymentsDrafts; they have a lookup by entry but no table in
            /// the map above.
            /// </summary>
            public struct PaymentsDrafts
            {
                public static SAPbobsCOM.Payments TemplateObject
                {
                    get { return (SAPbobsCOM.Payments)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPaymentsDrafts); }
                }

                /// <summary>
                /// True when the draft entry exists.
                /// </summary>
                public static bool Exist(int rctEntry)
                {
                    return TemplateObject.GetByKey(rctEntry);
                }

                /// <summary>
                /// Returns the draft payment, or null.
                /// </summary>
                public static SAPbobsCOM.Payments GetByKey(int rctEntry)
                {
                    SAPbobsCOM.Payments payment = TemplateObject;
                    if (payment.GetByKey(rctEntry))
                        return payment;
                    GC.Collect();
                    return null;
                }
            }

            /// <summary>
            /// Incoming payments through oIncomingPayments, keyed by DocEntry.
            /// </summary>
            public struct IncomingPayments
            {
                public static SAPbobsCOM.Payments TemplateObject
                {
                    get { return (SAPbobsCOM.Payments)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oIncomingPayments); }
                }

                /// <summary>
                /// Loads the payment only for the found flag.
                /// </summary>
                public static bool Exist(int rctEntry)
                {
                    return TemplateObject.GetByKey(rctEntry);
                }

                /// <summary>
                /// Returns the payment object, ready for reading or updating, or null after a
                /// collection.
                /// </summary>
                public static SAPbobsCOM.Payments GetByKey(int rctEntry)
                {
                    SAPbobsCOM.Payments payment = TemplateObject;
                    if (payment.GetByKey(rctEntry))
                        return payment;
                    GC.Collect();
                    return null;
                }
            }
        }

        /// <summary>
        /// Groups the two tax invoice kinds, both exposed through the TaxInvoices interface and
        /// keyed by DocEntry.
        /// </summary>
        public struct TaxInvoices
        {
            /// <summary>
            /// Sales tax invoices through oSalesTaxInvoice.
            /// </summary>
            public struct SalesTaxInvoice
            {
                public static SAPbobsCOM.TaxInvoices TemplateObject
                {
                    get { return (SAPbobsCOM.TaxInvoices)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesTaxInvoice); }
                }

                /// <summary>
                /// True when the sales tax invoice entry exists.
                /// </summary>
                public static bool Exist(int docEntry)
                {
                    return TemplateObject.GetByKey(docEntry);
                }

                /// <summary>
                /// Returns the tax invoice, or null after a collection.
                /// </summary>
                public static SAPbobsCOM.TaxInvoices GetByKey(int docEntry)
                {
                    SAPbobsCOM.TaxInvoices invoice = TemplateObject;
                    if (invoice.GetByKey(docEntry))
                        return invoice;
                    GC.Collect();
                    return null;
                }
            }

            /// <summary>
            /// Purchase tax invoices through oPurchaseTaxInvoice.
            /// </summary>
            public struct PurchaseTaxInvoice
            {
                public static SAPbobsCOM.TaxInvoices TemplateObject
                {
                    get { return (SAPbobsCOM.TaxInvoices)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseTaxInvoice); }
                }

                /// <summary>
                /// Loads the invoice only to test for the entry.
                /// </summary>
                public static bool Exist(int docEntry)
                {
                    return TemplateObject.GetByKey(docEntry);
                }

                /// <summary>
                /// Returns the purchase tax invoice, or null after a collection.
                /// </summary>
                public static SAPbobsCOM.TaxInvoices GetByKey(int docEntry)
                {
                    SAPbobsCOM.TaxInvoices invoice = TemplateObject;
                    if (invoice.GetByKey(docEntry))
                        return invoice;
                    GC.Collect();
                    return null;
                }
            }
        }
    }
}
