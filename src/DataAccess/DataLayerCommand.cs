/*
 * Holds a query text with its named, typed parameters for a provider to run. Each AddParameter
 * overload appends one DataLayerCommandParameter tagged with the recordset parameter type of its
 * overload, so the value's CLR type and the tag always agree.
 */
using System;
using System.Collections.Generic;
using SBO.DI;

namespace SBO.DataAccess
{
    /// <summary>
    /// A query with named parameters (e.g. "@Code"), run by whichever provider the data layer uses.
    /// </summary>
    public class DataLayerCommand : IDataLayerCommand
    {
        public DataLayerCommand(string commandText)
        {
            CommandText = commandText;
            // Starts empty, so a command built from text alone runs without parameters; the list
            // is never replaced, only added to.
            Parameters = new List<IDataLayerCommandParameter>();
        }

        public string CommandText { get; set; }

        public List<IDataLayerCommandParameter> Parameters { get; private set; }

        /// <summary>
        /// Names are neither checked nor de-duplicated; a second call with the same name adds a
        /// second entry.
        /// </summary>
        public void AddParameter(string name, string value)
        {
            Parameters.Add(new DataLayerCommandParameter(name, value, B1RecordsetCommandParameterType.String));
        }

        public void AddParameter(string name, int value)
        {
            Parameters.Add(new DataLayerCommandParameter(name, value, B1RecordsetCommandParameterType.Integer));
        }

        public void AddParameter(string name, double value)
        {
            Parameters.Add(new DataLayerCommandParameter(name, value, B1RecordsetCommandParameterType.Double));
        }

        public void AddParameter(string name, decimal value)
        {
            Parameters.Add(new DataLayerCommandParameter(name, value, B1RecordsetCommandParameterType.Decimal));
        }

        /// <summary>
        /// The options travel with the parameter and are given only for dates; every other overload
        /// keeps the default.
        /// </summary>
        public void AddParameter(string name, DateTime value, DateTimeParameterOptions options = DateTimeParameterOptions.GeneralConverter)
        {
            Parameters.Add(new DataLayerCommandParameter(name, value, B1RecordsetCommandParameterType.DateTime, options));
        }
    }

    /// <summary>
    /// A name, value and type fixed at construction; the value is kept as the object passed in.
    /// </summary>
    public class DataLayerCommandParameter : IDataLayerCommandParameter
    {
        public DataLayerCommandParameter(string name, object value, B1RecordsetCommandParameterType parameterType, DateTimeParameterOptions dateTimeOptions = DateTimeParameterOptions.GeneralConverter)
        {
            Name = name;
            Value = value;
            ParameterType = parameterType;
            DateTimeOptions = dateTimeOptions;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }

        public B1RecordsetCommandParameterType ParameterType { get; private set; }

        public DateTimeParameterOptions DateTimeOptions { get; private set; }
    }
}
