// Stand-in for the add-on's elevated file helper: does the file action it is given, without elevation.
using System.IO;

namespace UacFileWriter
{
    public static class Program
    {
        // Arguments: action (1 = create the file with the given content, 2 = remove it), path, content.
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                return 1;
            }

            if (args[0] == "1")
            {
                File.WriteAllText(args[1], args.Length > 2 ? args[2] : string.Empty);
            }
            else if (args[0] == "2")
            {
                File.Delete(args[1]);
            }

            return 0;
        }
    }
}
