// Stand-in for the add-on maker's feedback sender: sends nothing, only prints what it was handed.
using System;
using System.IO;

namespace SendFeedback
{
    public static class Program
    {
        // Arguments: report file (the encrypted report), use proxy, proxy address, proxy port.
        public static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                return 1;
            }

            var file = new FileInfo(args[0]);
            Console.WriteLine("SendFeedback: report {0} ({1} bytes), use proxy {2}, proxy address {3}, proxy port {4}; nothing sent",
                file.FullName, file.Exists ? file.Length : 0, args[1], args[2], args[3]);
            return 0;
        }
    }
}
