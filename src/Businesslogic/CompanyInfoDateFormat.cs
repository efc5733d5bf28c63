namespace SBO.Businesslogic
{
        /// <summary>
        /// Date formats from TSQL
        /// </summary>
        public enum CompanyInfoDateFormat
        {
            /// <summary>
            /// 23/02/99 [DD/MM/YY]
            /// </summary>
            DD_MM_YY,
            
            /// <summary>
            /// 23/02/1999 [DD/MM/CCYY]
            /// </summary>
            DD_MM_CCYY,
            
            /// <summary>
            /// 02/23/99 [MM/DD/YY]
            /// </summary>
            MM_DD_YY,
            
            /// <summary>
            /// 02/23/1999 [MM/DD/CCYY]
            /// </summary>
            MM_DD_CCYY,
            
            /// <summary>
            /// 1999/23/02 [CCYY/MM/DD]
            /// </summary>
            CCYY_MM_DD,
            
            ///<summary>
            /// 23 February 1999 [DD Month CCYY]
            ///</summary>
            DD_Month_YYYY
        }
}
