/*
 * Reads a job file through NCXParser and writes what it holds to the console: first the job, then
 * for each bar its supports, its ColBoxes and its elements. An element that is a CWork gets its
 * points, its nine parameter slots, its depth entries and its user parameters printed. Any other
 * element is shown through its simple getters, and a Cut also gets its user parameters listed. The
 * file path is taken from args[0].
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NCXNet;

// Loads the job file named on the command line and prints what the parser read.
class Program
{
    static void Main(string[] args)
    {
        // Makes every number concatenated into the output use invariant formatting, so 1.5 prints
        // as 1.5 and not as 1,5.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        NCXParser parser = new NCXParser();
        parser.loadNCXFile(args[0]);
        CJob job = parser.getJob();

        Console.WriteLine("Job: " + values(job));
        foreach (NCXNetBar bar in job.getBars())
        {
            Console.WriteLine("Bar: " + values(bar));
            // Each support comes as a key and a value, and the value is printed through values.
            foreach (var support in bar.getSupports())
                Console.WriteLine("  Support " + support.Key + ": " + values(support.Value));
            foreach (double[] box in bar.getColBoxes())
                Console.WriteLine("  ColBox: " + string.Join(" ", box));
            foreach (object elem in bar.getBarElems())
            {
                CWork work = elem as CWork;
                if (work == null)
                {
                    Console.WriteLine("  " + elem.GetType().Name + ": " + values(elem));
                    // Of the elements that are not works, only a Cut gets its user parameters
                    // listed.
                    if (elem is Cut)
                        printUserParams(((Cut)elem).getUserParams());
                    continue;
                }
                // A null work type prints as "no type".
                Console.WriteLine("  Work " + work.GetType().Name + " (" + (work.getWorkType()?.ToString() ?? "no type") + ")");
                Console.WriteLine("    Points: P1=" + point(work.getPoint1()) + " P2=" + point(work.getPoint2()) + " PM=" + point(work.getPointM()));
                Console.WriteLine("    " + values(work));
                // getArrParam always returns a nine-slot array, so this line always shows nine
                // numbers.
                Console.WriteLine("    ww1..ww9: " + string.Join(" ", work.getArrParam()));
                foreach (DepthEntry entry in work.getDepthList())
                    Console.WriteLine("    Depth entry: " + values(entry));
                printUserParams(work.getUserParams());
            }
        }
    }

    /// <summary>
    /// A SortedDictionary enumerates by ascending key, so the parameters print in number order.
    /// </summary>
    static void printUserParams(SortedDictionary<int, double> userParams)
    {
        foreach (var param in userParams)
            Console.WriteLine("    UserParam " + param.Key + ": " + param.Value);
    }

    static string point(CPoint p)
    {
        return "(" + p.getX() + ", " + p.getY() + ")";
    }

    // Every getter without arguments that returns a number, flag or text, as name=value.
    static string values(object o)
    {
        // GetMethods returns public methods, inherited ones included, and the ordinal "get" test
        // is case-sensitive, so GetType and GetHashCode are skipped. Enum, CPoint and collection
        // getters drop out by their return type. Substring(3) removes the prefix: getJobNo
        // returning 7 prints JobNo=7, a string value is quoted, and a null string prints as "".
        return string.Join(" ", o.GetType().GetMethods()
            .Where(m => m.Name.StartsWith("get", StringComparison.Ordinal) && m.GetParameters().Length == 0
                        && (m.ReturnType.IsPrimitive || m.ReturnType == typeof(string)))
            .Select(m => m.Name.Substring(3) + "=" + (m.ReturnType == typeof(string) ? "\"" + m.Invoke(o, null) + "\"" : m.Invoke(o, null))));
    }
}
