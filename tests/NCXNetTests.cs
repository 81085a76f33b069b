/*
 * Tests the NCX job parser end to end with xUnit. Each test joins text lines into a job file,
 * writes it to a temporary file, loads it with NCXParser, and checks the job, bars and elements it
 * returns. Load, LoadText and LoadWork all go through the same load path. LoadWork puts the given
 * lines inside a work block of a bar whose identno is B, so a test can check one work element
 * directly. The tests cover header blocks, bar values, macros, work types, cuts, numbered prefix
 * keys, comments, depth entries and unknown headers.
 */
using System;
using System.IO;
using System.Linq;
using NCXNet;
using Xunit;

public class NCXNetTests
{
    // Writes the lines as a job file ending in a blank line and loads it.
    static CJob Load(params string[] lines)
    {
        // The trailing "\n\n" closes the last block with an empty line. Tests that need the file
        // to end right after a data line call LoadText directly.
        return LoadText(string.Join("\n", lines) + "\n\n");
    }

    static CJob LoadText(string text)
    {
        // GetTempFileName creates an empty file with a unique name. The finally block deletes it
        // even when loading or getJob throws.
        string file = Path.GetTempFileName();
        try
        {
            File.WriteAllText(file, text);
            NCXParser parser = new NCXParser();
            parser.loadNCXFile(file);
            return parser.getJob();
        }
        finally { File.Delete(file); }
    }

    static CWork LoadWork(params string[] lines)
    {
        // The blank line after the bar header ends that block, so the given lines form the work
        // block. Single fails the test if the bar holds no element or more than one.
        CJob job = Load(new[] { ":bar", "identno=B", "", ":work" }.Concat(lines).ToArray());
        return (CWork)job.getBars()[0].getBarElems().Single();
    }

    [Fact]
    public void N1_JobBlockSetsHeader()
    {
        // The key names contain spaces, hyphens and dots. The expected "urgent" shows that spaces
        // inside the quotes are trimmed as well as the quotes themselves.
        CJob job = Load(":job", "info = \"Demo job\"", "Jon-Nr. = 42", "Auftrags-Nr. = \"A-7\"",
                        "Auftrags-Bemerkung = \" urgent \"", "");
        Assert.Equal("Demo job", job.getInfo());
        Assert.Equal(42, job.getJobNo());
        Assert.Equal("A-7", job.getIdentNo());
        Assert.Equal("urgent", job.getUserString());
        // The job block's last line is read, also where it ends the file.
        job = LoadText(":bar\n:job\ninfo = J\nJon-Nr. = 7");
        // Packing both values into object arrays checks them in one assertion. The 7 stays an int
        // to match getJobNo.
        Assert.Equal(new object[] { "J", 7 }, new object[] { job.getInfo(), job.getJobNo() });
        // Lines before the first header are not read, also where no header follows.
        Assert.Null(LoadText("info = J\n\n").getInfo());
    }

    [Fact]
    public void N2_BarsInFileOrderWithValuesSupportsAndColBoxes()
    {
        // The length 6000.1234 is expected back as 6000.123, so values are rounded to three
        // decimals. Of the two colbox lines, only the one with four numbers ends up in
        // getColBoxes.
        CJob job = Load(":bar", "identno = P1", "description = \"Frame\"", "surface = raw", "color = white",
                        "count = 3", "length = 6000.1234", "width = 60", "height = 80", "maxDistMid = 1200",
                        "maxDistEnd = 300", "userString = u", "fileDB = db", "bft1offset0x = 10.5",
                        "colbox = 1 2 3 4", "colbox = 1 2 3", "", ":bar", "identno = P2");
        Assert.Equal(new[] { "P1", "P2" }, job.getBars().Select(b => b.getIdentNo()));
        NCXNetBar bar = job.getBars()[0];
        Assert.Equal(new object[] { "Frame", "raw", "white", 3, 6000.123, 60.0, 80.0, 1200.0, 300.0, "u", "db" },
                     new object[] { bar.getDescription(), bar.getSurface(), bar.getColor(), bar.getCount(),
                                    bar.getLength(), bar.getWidth(), bar.getHeight(), bar.getMaxDistMid(),
                                    bar.getMaxDistEnd(), bar.getUserString(), bar.getFileDB() });
        // The digit after "bft" picks the support entry: bft1offset0x fills the offset X of
        // support 1.
        Assert.Equal(10.5, bar.getSupportEntry(1).getOffsetX());
        Assert.Equal(new[] { 1.0, 2, 3, 4 }, Assert.Single(bar.getColBoxes()));
    }

    [Fact]
    public void N3_MacroGoesToLastBar()
    {
        // The macro block comes after bar P2, and the assertions expect it on that last bar while
        // P1 stays empty.
        CJob job = Load(":bar", "identno = P1", "", ":bar", "identno = P2", "", ":macro", "WkzID = \"M1\"",
                        "WpName = P2", "X1 = 10.12345", "Y1 = 20", "Z1 = 5", "Hoehe = 80", "X-Spiegel = 1",
                        "Seite = 2", "");
        Assert.Empty(job.getBars()[0].getBarElems());
        Macro macro = (Macro)Assert.Single(job.getBars()[1].getBarElems());
        Assert.Equal(new object[] { "M1", "P2", 10.123, 20.0, 80.0, 1, 2 },
                     new object[] { macro.getMacroIdent(), macro.getParent(), macro.getX1(), macro.getY1(),
                                    macro.getHeight1(), macro.getXMirror(), macro.getSide() });
        // Here the macro block ends at the next header instead of a blank line, and its Seite
        // value is still read.
        job = LoadText(":bar\n:macro\nSeite = 1\n:cut\n");
        Assert.Equal(1, ((Macro)job.getBars()[0].getBarElems()[0]).getSide());
    }

    [Fact]
    public void N4_WorkTakesItsValues()
    {
        // Values may come before the type line.
        CWork work = LoadWork("X1 = 5", "workType = drill", "Y1 = 6", "x2 = 7", "y2 = 8", "xm = 9", "ym = 10",
                              "WpName = \"B\"", "WpName = other", "Seite = 1", "depth = 12.5", "ww3 = 4",
                              "toolID = T1", "num = 3", "feedrate = 1500", "comment = \"deep hole\"");
        Assert.IsType<Drill>(work);
        Assert.Equal(WorkType.workType.DRILL, work.getWorkType());
        Assert.Equal(new[] { 5.0, 6, 7, 8, 9, 10 },
                     new[] { work.getPoint1().getX(), work.getPoint1().getY(), work.getPoint2().getX(),
                             work.getPoint2().getY(), work.getPointM().getX(), work.getPointM().getY() });
        Assert.Equal(new object[] { "B", 1, 12.5, "T1", 3, 1500.0, "deep hole" },
                     new object[] { work.getParent(), work.getSide(), work.getDepth(), work.getToolID(),
                                    work.getNo(), work.getFeedrate(), work.getComment() });
        // The nine-slot parameter array gets ww3 at index 2, so ww1 would map to index 0. All
        // other slots stay 0.
        Assert.Equal(new[] { 0, 0, 4.0, 0, 0, 0, 0, 0, 0 }, work.getArrParam());
        // getParentBar returns the bar object itself, which here has identno B.
        Assert.Equal("B", work.getParentBar().getIdentNo());
    }

    [Fact]
    public void WorkTypeSelectsClass_UnknownGivesPlainWork_FirstTypeLineWins()
    {
        string[] types = { "drill", "circlePocket", "longhole", "rectanglePocket", "line", "tap", "sawCut",
                           "counterSink", "spiral" };
        // Every work block has a second "workType = tap" line. The expected classes show that the
        // first type line decides the class. "spiral" gives a plain CWork whose getWorkType is
        // null.
        CJob job = Load(new[] { ":bar" }.Concat(types.SelectMany(t => new[] { ":work", "workType = " + t, "workType = tap" }))
                                       .ToArray());
        Assert.Equal(new[] { typeof(Drill), typeof(CirclePocket), typeof(Longhole), typeof(RectanglePocket),
                             typeof(Line), typeof(Tap), typeof(Sawcut), typeof(Countersink), typeof(CWork) },
                     job.getBars()[0].getBarElems().Select(e => e.GetType()));
        Assert.Null(((CWork)job.getBars()[0].getBarElems()[8]).getWorkType());
    }

    [Fact]
    public void N5_CutGoesToLastBarWithItsValues()
    {
        // cFindOrigin = 1 and cGenCuts = 1 come back as true. cUserParam2 is stored under key 2.
        // cCutStart1 is read back through getCutStart as 12.
        CJob job = Load(":bar", "", ":cut", "cLength = 1500.5", "cRotation = 180", "cAngleLH = 45", "cFindOrigin = 1",
                        "cUserParam2 = 7.25", "cCutStart1 = 12", "cDescription = \"Top\"",
                        "cGenCuts = 1", "cGenExtr = 2.5");
        Cut cut = (Cut)Assert.Single(job.getBars()[0].getBarElems());
        Assert.Equal(new object[] { 1500.5, 180, 45.0, true, "Top", true, 2.5 },
                     new object[] { cut.getLength(), cut.getRotation(), cut.getAngleLH(), cut.getFindOrigin(),
                                    cut.getDescription(), cut.getGenCuts(), cut.getGenExtr() });
        Assert.Equal(7.25, cut.getUserParams()[2]);
        Assert.Equal(12, cut.getCutStart());
        // A data line that ends the file is read.
        cut = (Cut)LoadText(":bar\n:cut\ncLength = 10\ncCount = 3").getBars()[0].getBarElems()[0];
        Assert.Equal(3, cut.getCount());
    }

    [Fact]
    public void N6_ValueHelpers()
    {
        NCXParser parser = new NCXParser();
        // Outer spaces, quotes and spaces inside the quotes are all removed, and a string of only
        // spaces gives "". valueAsDouble rounds to three places, so 0.12349 becomes 0.123.
        Assert.Equal("Abc", parser.normalizeString("  \"Abc \" "));
        Assert.Equal("", parser.normalizeString("   "));
        Assert.Equal(0.123, parser.valueAsDouble("0.12349"));
    }

    [Fact]
    public void PrefixKeys_FillSupportNAndUserParamN()
    {
        // Lines with the bft1 and bft2 prefixes create supports 1 and 2. Lower-case suffixes such
        // as transzs and heightm still fill TransZS and HeightM.
        CJob job = Load(":bar", "bft = 1", "bft2heightm = 45", "bft2identNo = S2", "bft1transzs = 3", "",
                        ":work", "workType = tap", "wUserParam12 = 1.5", "wuserparam3 = 2");
        NCXNetBar bar = job.getBars()[0];
        Assert.Equal(new[] { 1, 2 }, bar.getSupports().Keys);
        Assert.Equal(3, bar.getSupportEntry(1).getTransZS());
        Assert.Equal(45, bar.getSupportEntry(2).getHeightM());
        Assert.Equal("S2", bar.getSupportEntry(2).getIdentNo());
        CWork work = (CWork)bar.getBarElems()[0];
        // The two keys differ in case, and both are read. They come back as 3, 12 even though 12
        // was written first.
        Assert.Equal(new[] { 3, 12 }, work.getUserParams().Keys);
        Assert.Equal(new[] { 2, 1.5 }, work.getUserParams().Values);
    }

    [Fact]
    public void Comments_DroppedOutsideQuotes_KeptInside()
    {
        // Text after "//" is dropped when it lies outside quotes. Inside quotes it is kept as part
        // of the value, as with "a//b".
        CWork work = LoadWork("workType = line", "X1 = 5 // start", "comment = \"a//b\"");
        Assert.Equal(5, work.getPoint1().getX());
        Assert.Equal("a//b", work.getComment());
        Assert.Equal("plain", LoadWork("workType = line", "comment = plain // dropped").getComment());
        // A key with nothing after "=" gives an empty string, not null.
        Assert.Equal("", LoadWork("workType = line", "comment =").getComment());
    }

    [Fact]
    public void DepthEntries_SameIndexShareOneEntry()
    {
        CWork work = LoadWork("workType = drill", "wdt2d = 5", "wdt1f = 900", "wdt2f = 1500", "wdt2m = 1",
                              "wdt1d = 3", "wdt1m = 2");
        // Entries with the same index are merged into one, and the list follows the order in which
        // each index first appears, so index 2 comes first. An m value of 1 gives True and 2 gives
        // False.
        Assert.Equal(new[] { "2:5:1500:True", "1:3:900:False" },
                     work.getDepthList().Select(e => $"{e.getIndex()}:{e.getDepth()}:{e.getFeedrate()}:{e.getMaterial()}"));
    }

    [Fact]
    public void UnknownHeader_BlockIsSkipped()
    {
        // The unknown :tool block is skipped, so its length of 99 never reaches the bar. The :cut
        // after it is still added to the bar.
        CJob job = Load(":bar", "length = 1", "", ":tool", "length = 99", "", ":cut", "cLength = 2");
        NCXNetBar bar = Assert.Single(job.getBars());
        Assert.Equal(1, bar.getLength());
        Assert.Equal(2, ((Cut)Assert.Single(bar.getBarElems())).getLength());
    }
}
