/*
 * Formats DateTime values as text using the company's configured date and time patterns from
 * B1CompanyInfo, which is read again on every call.
 */
using System;

namespace SBO.Businesslogic
{
    public static class SapDateAndTimeExtensionMethods
    {
        public static string ToSapDateFormatString(this DateTime value)
        {
            var companyInfo = B1CompanyInfo.GetCompanyInfo();
            var netDateFormatString = companyInfo.DateAndTime.GetDotNetDateFormatString();
            // Setting DateSeparator on a new DateTimeFormatInfo makes any '/' in the date pattern
            // print as the company separator.
            var dateTimeFormatInfo =
                new System.Globalization.DateTimeFormatInfo { DateSeparator = companyInfo.DateAndTime.DateSeparator };

            return value.ToString(netDateFormatString, dateTimeFormatInfo);
        }

        public static string ToSapTimeFormatString(this DateTime value)
        {
            var netTimeFormatString = B1CompanyInfo.GetCompanyInfo().DateAndTime.GetDotNetTimeFormatString();
            return value.ToString(netTimeFormatString);
        }
    }
}
