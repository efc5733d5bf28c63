/*
 * Converts T-SQL text to HANA SQL through the external converter. When casing correction is
 * requested, it first takes the current server, database, user and password from
 * DatabaseInformationController and passes them to the converter. Without casing correction, no
 * database details are used.
 */
using Elderix.TSQLToHANA;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.Model;

namespace SBO.AddonLogic.Control
{
    public static class TsqlToHanaConverter
    {
        /// <summary>
        /// Without casing correction, parameter declarations are never replaced; the three-argument
        /// overload lets the caller choose.
        /// </summary>
        public static string ConvertTsqlToHana(string tsql, bool fixCasing)
        {
            if (fixCasing)
            {
                DatabaseInformation databaseInformation = DatabaseInformationController.GetDatabaseInformation();
                var result = Converter.ConverToHanaWithCasingCorrection(
                    tsql, true, databaseInformation.Server, databaseInformation.Database, databaseInformation.DatabaseUsername, 
                    databaseInformation.DatabasePassword);
                return result;
            }

            return Converter.ConvertToHANA(tsql, true, false);
        }

        /// <summary>
        /// Same as the two-argument overload, except that the replaceParameterDeclaration flag is
        /// passed through on both paths.
        /// </summary>
        public static string ConvertTsqlToHana(string tsql, bool fixCasing, bool replaceParameterDeclaration)
        {
            if (fixCasing)
            {
                DatabaseInformation databaseInformation = DatabaseInformationController.GetDatabaseInformation();

                var result = Converter.ConverToHanaWithCasingCorrection(
                    tsql, true, replaceParameterDeclaration, databaseInformation.Server, databaseInformation.Database, databaseInformation.DatabaseUsername,
                    databaseInformation.DatabasePassword);

                return result;
            }

            return Converter.ConvertToHANA(tsql, true, replaceParameterDeclaration);
        }
    }
}
