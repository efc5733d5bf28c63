/*
 * Holds a text value from before and after a replacement as a fixed pair.
 */
namespace SBO.AddonLogic
{
    internal class DynamicSyntaxReplaceEventArgs
    {
        public string Before { get; }
        public string After { get; }

        public DynamicSyntaxReplaceEventArgs(string before, string after)
        {
            Before = before;
            After = after;
        }
    }
}
