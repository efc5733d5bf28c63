/*
 * Translates single-letter codes stored in the database into SAP Business One DI API enum values.
 * The converters are grouped by entity in nested structs that hold only static methods. Matching
 * is exact and case-sensitive. Any other code, including null or an empty string, throws
 * ArgumentOutOfRangeException carrying the offending value. Only the business partner mapping also
 * converts in the reverse direction.
 */
using System;

namespace SBO.Businesslogic
{
    public static class DiValueConverter
    {
        /// <summary>
        /// The struct carries no data and serves only to group the calls by name, as in
        /// DiValueConverter.BusinessPartner.
        /// </summary>
        public struct BusinessPartner
        {
            /// <summary>
            /// "C", "L" and "S" give cCustomer, cLid and cSupplier. The reverse method below must
            /// stay its exact inverse so a value survives a round trip, e.g. "S" to cSupplier and
            /// back to "S".
            /// </summary>
            public static SAPbobsCOM.BoCardTypes ConvertTypeDatabaseValueToBoCardTypesEnum(string businessPartnerType)
            {
                switch ( businessPartnerType )
                {
                    case "C":
                        return SAPbobsCOM.BoCardTypes.cCustomer;
                    case "L":
                        return SAPbobsCOM.BoCardTypes.cLid;
                    case "S":
                        return SAPbobsCOM.BoCardTypes.cSupplier;
                    default:
                        throw new ArgumentOutOfRangeException("businessPartnerType", businessPartnerType, null);
                }
            }

            public static string ConvertBoCardTypesEnumToTypeDatabaseValue(SAPbobsCOM.BoCardTypes cardType )
            {
                switch (cardType)
                {
                    case SAPbobsCOM.BoCardTypes.cCustomer:
                        return "C";
                    case SAPbobsCOM.BoCardTypes.cSupplier:
                        return "S";
                    case SAPbobsCOM.BoCardTypes.cLid:
                        return "L";                        
                    default:
                        // An enum value outside these three, such as an integer cast to
                        // BoCardTypes, throws.
                        throw new ArgumentOutOfRangeException("cardType", cardType, null);
                }
            }
        }

        public struct Activity
        {
            /// <summary>
            /// The letters are not all initials of the enum names: "E" gives cn_Note and "N" gives
            /// cn_Other, so compare against this table before adding a code.
            /// </summary>
            public static SAPbobsCOM.BoActivities ConvertActivityDatabaseValueToBoActivitiesEnum( string activity )
            {
                switch ( activity )
                {
                    case "C":
                        return SAPbobsCOM.BoActivities.cn_Conversation;
                    case "M":
                        return SAPbobsCOM.BoActivities.cn_Meeting;
                    case "T":
                        return SAPbobsCOM.BoActivities.cn_Task;
                    case "E":
                        return SAPbobsCOM.BoActivities.cn_Note;
                    case "P":
                        return SAPbobsCOM.BoActivities.cn_Campaign;
                    case "N":
                        return SAPbobsCOM.BoActivities.cn_Other;
                    default:
                        throw new ArgumentOutOfRangeException("activity", activity, null);
                }
            }
        }

        public struct ProductionOrder
        {
            /// <summary>
            /// The same letter means different things per entity: here "L" is boposClosed and "C"
            /// is boposCancelled, while for business partners they give cLid and cCustomer.
            /// </summary>
            public static SAPbobsCOM.BoProductionOrderStatusEnum ConvertStatusDatabaseValueToBoProductionOrderStatusEnum(string status)
            {
                switch ( status )
                {
                    case "P":
                        return SAPbobsCOM.BoProductionOrderStatusEnum.boposPlanned;
                    case "L":
                        return SAPbobsCOM.BoProductionOrderStatusEnum.boposClosed;
                    case "C":
                        return SAPbobsCOM.BoProductionOrderStatusEnum.boposCancelled;
                    case "R":
                        return SAPbobsCOM.BoProductionOrderStatusEnum.boposReleased;
                    default:
                        throw new ArgumentOutOfRangeException("status", status, null);
                }
            }
        }

        public struct ServiceCall
        {
            /// <summary>
            /// Only uppercase "L", "M" and "H" are accepted; lowercase letters and every other code
            /// throw.
            /// </summary>
            public static SAPbobsCOM.BoSvcCallPriorities ConvertPriorityDatabaseValueToBoSvcCallPrioritiesEnum(string priority)
            {
                switch ( priority )
                {
                    case "L":
                        return SAPbobsCOM.BoSvcCallPriorities.scp_Low;
                    case "M":
                        return SAPbobsCOM.BoSvcCallPriorities.scp_Medium;
                    case "H":
                        return SAPbobsCOM.BoSvcCallPriorities.scp_High;
                    default:
                        throw new ArgumentOutOfRangeException("priority", priority, null);
                }
            }
        }
    }
}
