using System;
using iExec;

namespace iExec.Example
{
    /// <summary>
    /// Usage: example [-r] FILTER PATH...  Fills a grepConf from the arguments, prints whether
    /// fileFilterOk passes each path, and whether a copy of the settings compares equal to them.
    /// </summary>
    public class grepExample
    {
        public static int Main(string[] args)
        {
            grepConf conf = new grepConf();
            int first = 0;
            if (args.Length > 0 && args[0] == "-r")
            {
                conf.ffIsRegex = true;
                first = 1;
            }
            if (args.Length < first + 2)
            {
                Console.Error.WriteLine("usage: example [-r] FILTER PATH...");
                return 2;
            }
            conf.pathFilter = args[first];
            conf.files = args[(first + 1)..];
            foreach (string path in conf.files)
            {
                Console.WriteLine((conf.fileFilterOk(path) ? "passes: " : "fails:  ") + path);
            }
            grepConf copy = new grepConf(conf);
            Console.WriteLine("copy equals settings: " + (copy == conf));
            return 0;
        }
    }
}
