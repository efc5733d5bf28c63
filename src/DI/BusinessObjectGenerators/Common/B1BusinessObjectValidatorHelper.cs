/*
 * Holds the string length check shared by validators.
 */
using System.Collections.Generic;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    internal static class B1BusinessObjectValidatorHelper
    {
        /// <summary>
        /// Only standard properties that are not user-defined fields are checked. The value is read
        /// as a string and compared with the information's MaxLenght; for example, a 12-character
        /// value against a limit of 10 adds one PropertyValueTooLong error with both lengths.
        /// Errors are appended to the caller's list, and nothing is returned or thrown.
        /// </summary>
        internal static void ValidateDataLenghts(string sourceLocationDetails, IB1BusinessObject businessObject, IB1BusinessObjectPropertyMap map, ref List<BusinessObjectValidationError> result)
        {
            if ((string.IsNullOrEmpty(map.UdfUid)) && (map.ValueType == B1ValueType.Standard))
            {
                var valueAsString = B1BusinessObjectController.GetValueAsString(map, businessObject);
                if (valueAsString.Length > map.B1BusinessObjectPropertyInformation.MaxLenght)
                {
                    result.Add(new BusinessObjectValidationError(ValidationErrorType.PropertyValueTooLong,
                        sourceLocationDetails + " - Value: '" + valueAsString + "' is too long for property '" + map.B1BusinessObjectPropertyInformation.PropertyName + "' (is '" + valueAsString.Length + "' chars but can max be '" + map.B1BusinessObjectPropertyInformation.MaxLenght + "' chars)", null, businessObject, 
                        sourceLocationDetails, 
                        map.B1BusinessObjectPropertyInformation.PropertyName,
                        map.B1BusinessObjectPropertyInformation.ValueType,
                        valueAsString, 
                        valueAsString.Length, 
                        map.B1BusinessObjectPropertyInformation.MaxLenght,
                        map.PropertyInfo.Name));
                }
            }
        }
    }
}
