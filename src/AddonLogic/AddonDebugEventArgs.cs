/*
 * Holds a module name and a description string, both fixed when the object is constructed.
 */
namespace SBO.AddonLogic
{
    public class AddOnDebugEventArgs
    {
        public string Module { get; }
        public string Description { get; }

        public AddOnDebugEventArgs(string module, string description)
        {
            Module = module;
            Description = description;
        }
    }
}
