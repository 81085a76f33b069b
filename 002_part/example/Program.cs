// The Hs100 module's start: plays the CAM host for the job named on the command line, calls the
// module's entry points with the values given there and prints what comes back.
using System;
using System.Collections.Generic;

internal static partial class Program
{
    private static readonly Dictionary<string, Func<string[], string>> Jobs = new Dictionary<string, Func<string[], string>>
    {
    };

    private static int Main(string[] args)
    {
        if (args.Length == 0 || !Jobs.TryGetValue(args[0], out Func<string[], string> job))
        {
            Console.Error.WriteLine("usage: Hs100Example JOB VALUES...  (jobs: " + string.Join(" ", Jobs.Keys) + ")");
            return 1;
        }
        Console.Write(job(args[1..]));
        return 0;
    }
}
