using System.Text;
using SBO.DataAccess;

namespace SBO.Businesslogic
{
    /// <summary>
    /// This controller has been created to ease the handling of account segmentation - the controller offers some advanced functionality with account codes - such as translating from a short account code to the full length account code.
    /// </summary>
    public static class AccountSegmentationController
    {
        /// <summary>
        /// This function translates an account code like 1001 into an account code such as 1001-00-00.
        /// </summary>
        public static string GetAccountSegmentsByCode(string accountCode, bool addSeperator)
        {
            StringBuilder sql = new StringBuilder();
            
            // Collect segment-seperator
            sql.AppendFormat(" SELECT ");
            // The separator comes from the company settings rather than being hard-coded, so the
            // result follows the current configuration.
            sql.AppendFormat(" (SELECT TOP 1 ActSep FROM OADM) AS ActSep,");

            // Build account result string
            const string key = "_ELDERIX_ACCOUNT_SEPERATOR_KEYWORD_";
            // The ten segments are joined with a placeholder token, so C# code can later choose
            // either the real separator or none at all.
            sql.AppendFormat(" ISNULL(Segment_0,'')+'{0}'+", key);
            sql.AppendFormat(" ISNULL(Segment_1,'')+'{0}'+", key);
            sql.AppendFormat(" ISNULL(Segment_2,'')+'{0}'+", key);
            sql.AppendFormat(" ISNULL(Segment_3,'')+'{0}'+", key);
            sql.AppendFormat(" ISNULL(Segment_4,'')+'{0}'+", key);
            sql.AppendFormat(" ISNULL(Segment_5,'')+'{0}'+", key);
            sql.AppendFormat(" ISNULL(Segment_6,'')+'{0}'+", key);
            sql.AppendFormat(" ISNULL(Segment_7,'')+'{0}'+", key);
            sql.AppendFormat(" ISNULL(Segment_8,'')+'{0}'+", key);
            sql.AppendFormat(" ISNULL(Segment_9,'') AS Account");

            sql.AppendFormat(" FROM OACT ");

            sql.AppendFormat(" WHERE AcctCode = @Code");

            // The account code is passed as a parameter, not spliced into the SQL text.
            DataLayerInstance i = DataLayerHelper.GetBestPossibleDataLayerInstance();

            var command = new DataLayerCommand(sql.ToString());
            command.AddParameter("@Code", accountCode);

            using (IDataLayerRecord reader = i.GetRecord(command))
            {
                if (reader.HasRow)
                {
                    // Retrieve the account seperator
                    string accountSeperator = reader.GetValueAsString("ActSep");

                    // Get converted account
                    string result = reader.GetValueAsString("Account");
                    
                    // String will contain a key like _ELDERIX_ACCOUNT_SEPERATOR_KEYWORD_ - with this we can switch the seperator - for the current configuration
                    string finalResult;

                    // Example: with separator "-", segments "1001","00","00" and seven empty
                    // segments give "1001-00-00"; trailing separators left by the empty segments
                    // are trimmed.
                    if (addSeperator)
                    {
                        // Replace account seperator keyword with the current account seperator and trim trailing seperators
                        finalResult = result.Replace(key, accountSeperator).TrimEnd(accountSeperator.ToCharArray());
                    }
                    else
                    {
                        // Remove the account seperator keyword and trim trailing seperators
                        finalResult = result.Replace(key, string.Empty).TrimEnd(accountSeperator.ToCharArray());
                    }

                    if (!string.IsNullOrEmpty(finalResult))
                    {
                        return finalResult;
                    }
                    // If every segment is empty, the input code is returned unchanged.
                    return accountCode;
                }
            }

            // An empty string means no account matched the given code.
            return string.Empty;
        }
    }
}
