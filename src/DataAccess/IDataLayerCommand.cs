/*
 * Declares a query text with an ordered list of named, typed parameters; the parameter interface
 * exposes each entry's name, value, recordset type and date options.
 */
using System;
using System.Collections.Generic;
using SBO.DI;

namespace SBO.DataAccess
{
    public interface IDataLayerCommand
    {
        string CommandText { get; set; }

        List<IDataLayerCommandParameter> Parameters { get; }

        void AddParameter(string name, string value);

        void AddParameter(string name, int value);

        void AddParameter(string name, double value);

        void AddParameter(string name, decimal value);

        /// <summary>
        /// Only date parameters carry conversion options, which default to the general converter.
        /// </summary>
        void AddParameter(string name, DateTime value, DateTimeParameterOptions options = DateTimeParameterOptions.GeneralConverter);
    }

    /// <summary>
    /// One named, typed value of a command; the types are the recordset command's.
    /// </summary>
    public interface IDataLayerCommandParameter
    {
        string Name { get; }

        object Value { get; }

        B1RecordsetCommandParameterType ParameterType { get; }

        DateTimeParameterOptions DateTimeOptions { get; }
    }
}
