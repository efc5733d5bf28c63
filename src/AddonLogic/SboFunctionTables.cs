/*
 * Keeps the names of user tables and their fields as const strings. Each table is a nested struct
 * with a Uid constant and a Fields struct, so callers refer to names by member instead of
 * literals. Regions group the licensing, EULA and last-value tables. Several field names repeat
 * across tables, so a field constant only has meaning together with its own table's Uid.
 */
using System;

namespace SBO.AddonLogic
{
    /// <summary>
    /// Pure namespace struct: it has no instance fields, only nested structs holding constants.
    /// </summary>
    public struct SboFunctionTables
    {
        #region System

        #region LICENSING

        // --------------------------------------------------------------------------
        //  Action ( U ) => D       created on 02-10-2007
        //  Parameters : ( UUID BOY_SBO_LICCONF TABLE ) 
        //  Return     : void
        //  Description: Creates new tables to hold license configuration info
        // --------------------------------------------------------------------------
        public struct LicenseConfig
        {
            /// <summary>
            /// Table holding the license configuration; its only field stores a URL.
            /// </summary>
            public const string Uid = "BOY_SBO_LICCONF";

            public struct Fields
            {
                public const string Url = "BOY_URL";
            }
        }


        // --------------------------------------------------------------------------
        //  Action ( U ) => D       created on 02-10-2007
        //  Parameters : ( UUID BOY_SBO_LICDATA TABLE ) 
        //  Return     : void
        //  Description: Creates new tables to hold license data
        // --------------------------------------------------------------------------
        public struct LicenseEncryptedData
        {
            /// <summary>
            /// Table holding license data; its fields record an identifier, the data, the last
            /// update and an installation number.
            /// </summary>
            public const string Uid = "BOY_SBO_LICDATA";

            public struct Fields
            {
                public const string Identifier = "BOY_ID";
                public const string Data = "BOY_DAT";
                public const string LastUpdated = "BOY_LASTU";
                public const string InstallationNumber = "BOY_INSTALNO";
            }
        }

        /// <summary>
        /// Action ( U ) => D created on 20180104
        /// Description: Creates new tables to hold license assignments
        /// </summary>
        public struct LicenseAssignments
        {
            /// <summary>
            /// Its Identifier has the same field name as LicenseEncryptedData.Fields.Identifier,
            /// and it pairs that identifier with a user name, one row per assignment.
            /// </summary>
            public const string Uid = "BOY_SBO_LICASSN";

            public struct Fields
            {
                public const string Identifier = "BOY_ID";
                public const string Username = "BOY_USR";
            }
        }
        #endregion

        /// <summary>
        /// Stores a license and an SQL schema version per product identifier.
        /// </summary>
        public struct SchemaVersions
        {
            public const string Uid = "BOY_SBO_SVERSIONS";
            public struct Fields
            {
                public const string ProductIdentifier = "BOY_IDENTI";
                public const string License = "BOY_LIC_V";
                public const string Sql = "BOY_SQL_V";
            }
        }
        /// <summary>
        /// Splits the add-on version into four fields, matching the four levels of
        /// AddonVersionCheckStrategyEnum from major.minor up to revision.
        /// </summary>
        public struct AddonVersions
        {
            public const string Uid = "BOY_SBO_AVERSIONS";
            public struct Fields
            {
                public const string ProductIdentifier = "BOY_IDENTI";
                public const string Major = "BOY_MAJOR";
                public const string Minor = "BOY_MINOR";
                public const string Build = "BOY_BUILD";
                public const string Revision = "BOY_REVISION";
            }
        }

        /// <summary>
        /// Log of server component check-ins: last time, IP address, machine, component name and
        /// version.
        /// </summary>
        public struct ServerComponentCheckInLog
        {
            public const string Uid = "BOY_SBO_SCALOG";

            public struct Fields
            {
                public const string LastCheckInTime = "BOY_LASTR";
                public const string IpAddress = "BOY_IP";
                public const string MachineName = "BOY_MCNAME";
                public const string ServerComponentName = "BOY_COMPONAME";
                public const string Version = "BOY_VERS";
            }
        }
        #region EULA

        /// <summary>
        /// Uses the same field names as AddonVersions for product identifier and the four version
        /// parts. User keeps a field name identical to LastValueItems.Fields.UserSign.
        /// </summary>
        public struct EulaVersion
        {
            public const string Uid = "BOY_SBO_EULA";

            public struct Fields
            {
                public const string ProductIdentifier = "BOY_IDENTI";
                public const string User = "BOY_USER"; // deprecated 20180117
                public const string Major = "BOY_MAJOR";
                public const string Minor = "BOY_MINOR";
                public const string Build = "BOY_BUILD";
                public const string Revision = "BOY_REVISION";
            }
        }

        #endregion

        /// <summary>
        /// Connection settings: an integrated-security flag with a database user and password.
        /// </summary>
        public struct DatabaseInformation
        {
            public const string Uid = "BOY_SBO_DBINFO";

            public struct Fields
            {
                public const string UseIntegratedSecurity = "BOY_UIS";
                public const string DatabaseUsername = "BOY_DB_USER";
                public const string DatabasePassword = "BOY_DB_PASS";
            }
        }

        public struct PartnerInformation
        {
            public const string Uid = "BOY_SBO_PARTNER";

            public struct Fields
            {
                public const string Email = "BOY_EMAIL";
            }
        }

        /// <summary>
        /// Has no Uid, unlike its siblings; it only names fields, which are added to an existing
        /// employee table rather than a table of its own.
        /// </summary>
        public struct EmployeeMasterData
        {
            public struct Fields
            {
                public const string BoyumRemoteUser = "BOY_SBO_USER";
                public const string BoyumRemotePass = "BOY_SBO_PASS";
                public const string BoyumRemoteRole = "BOY_SBO_ROLE";
            }
        }

        public struct Feedback
        {
            public const string Uid = "BOY_SBO_FEEDBACK";

            public struct Fields
            {
                public const string UseFeedback = "BOY_USE_FEEDBACK";
            }
        }
        /// <summary>
        /// Stores data under a key, split across several part fields.
        /// </summary>
        public struct ExtendedDataStorage
        {
            public const string Uid = "BOY_SBO_EXTDATA";

            public struct Fields
            {
                public const string Key = "BOY_KEY";
                /// <summary>
                /// Ends in an underscore and is only a prefix; a suffix must be appended to name
                /// each actual part field.
                /// </summary>
                public const string PartPrefix = "BOY_PART_";
            }
        }

        /// <summary>
        /// Keeps two versions of a query text, one for T-SQL and one for SAP HANA, plus a version
        /// field to tell when a cached row is outdated.
        /// </summary>
        public struct QueryCache
        {
            public const string Uid = "BOY_SBO_QUERYCACHE";

            public struct Fields
            {
                public const string Tsql = "BOY_TSQL";
                public const string Hana = "BOY_HANA";
                public const string Version = "BOY_VERSION";
            }
        }

        #region LastValueItems

        /// <summary>
        /// Action ( U ) => D created on 20171013
        /// Description: Holds last value on items - per form/user
        /// </summary>
        public struct LastValueItems
        {
            /// <summary>
            /// Each row is one value keyed by form type, user sign and item uid; ValueType records
            /// how ValueRaw is to be read.
            /// </summary>
            public const string Uid = "BOY_SBO_LASTVALUE";

            public struct Fields
            {
                public const string FormType = "BOY_FORM";
                public const string UserSign = "BOY_USER";
                public const string ItemUid = "BOY_ITEM";
                public const string ValueType = "BOY_TYPE";
                public const string ValueRaw = "BOY_VALUE";
            }
        }
        #endregion
        #endregion
    }
}
