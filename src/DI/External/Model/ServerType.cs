/*
 * Pairs a string code and display name with a BoDataServerTypes value; the code is what gets
 * stored, and ToString makes lists show the name.
 */
using SAPbobsCOM;

namespace SBO.DI.External.Model
{
    public class ServerType
    {
        public string Code { get; }

        public string Name { get; }

        public BoDataServerTypes DataServerType { get; }

        public ServerType(string code, string name, BoDataServerTypes dataServerTypes)
        {
            Name = name;
            DataServerType = dataServerTypes;
            Code = code;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
