/*
 * Holds one named, typed value for B1RecordsetCommand, fixed after construction; the constructor
 * prefixes "@" when the name lacks it, so "code" and "@code" become the same name.
 */
namespace SBO.DI
{
    public class B1RecordsetCommandParameter
    {
        public B1RecordsetCommandParameter(string parameterName, object parameterValue, B1RecordsetCommandParameterType parameterType)
        {
            // A null name throws here, at the StartsWith call.
            if (!parameterName.StartsWith("@")) parameterName = string.Format("@{0}", parameterName);

            ParameterName = parameterName;
            ParameterValue = parameterValue;
            ParameterType = parameterType;
        }

        public string ParameterName
        {
            get;
            private set;
        }
        
        public object ParameterValue
        {
            get;
            private set;
        }

        public B1RecordsetCommandParameterType ParameterType
        {
            get;
            private set;
        }
    }
}
