/*
 * Declares command parameter types, database operation outcomes and field value types. Decimal is
 * 4 in the parameter enum but 3 in FieldValueType, so the two cannot be cast into each other by
 * number.
 */
using System;
using System.Data.Common;
using SAPbobsCOM;
using SBO.Logging;

namespace SBO.DI
{
    /// <summary>
    /// Users of B1RecordsetCommandParameter
    /// 
    /// -DynamicItemDataController
    /// </summary>
    public enum B1RecordsetCommandParameterType
    {
        String,
        Integer,
        Double,
        DateTime,

        Decimal,
    }

    public enum DatabaseOperationResultType
    {
        Success,

        Failure,

        SuccessButRollback,
    }

    public enum FieldValueType
    {
        String,
        Integer,
        Double,
        Decimal,
        DateTime,
        B1Time,
        Boolean,
    }
}
