// The Hs100 module's start: plays the CAM host for the job named on the command line, calls the
// module's entry points with the values given there and prints what comes back.
using System;
using System.Collections.Generic;
using System.Globalization;

internal static partial class Program
{
    private static readonly Dictionary<string, Func<string[], string>> Jobs = new Dictionary<string, Func<string[], string>>
    {
        ["H1"] = H1, ["H2"] = H2, ["H3"] = H3, ["H4"] = H4, ["H5"] = H5, ["H9"] = H9, ["H10"] = H10, ["H11"] = H11, ["H18"] = H18,
        ["H6"] = H6, ["H7"] = H7, ["H8"] = H8, ["H17"] = H17, ["H22"] = H22,
        ["H12"] = H12, ["H13"] = H13, ["H14"] = H14, ["H15"] = H15, ["H16"] = H16, ["H19"] = H19, ["H20"] = H20, ["H21"] = H21,
    };

    internal static double Num(string s) => double.Parse(s, CultureInfo.InvariantCulture);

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
