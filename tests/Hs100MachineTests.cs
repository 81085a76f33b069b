/*
 * Checks the Hs100 machine rules in two ways. Facts compare the full text reports of Program's H
 * jobs for given argument lists. Theories call Module1 directly on machines built by
 * MachineHost.Machine, pinning bounds such as sides 1 to 6, unit indexes and tool types, including
 * what lands in the output value when a call refuses.
 */
using Xunit;

// The machine jobs (H1-H5, H9-H11, H18) as the example joins them, and the rules they rest on.
public unsafe class Hs100MachineTests
{
    [Fact]
    public void H1AnswersTheMachineRulesForASideAndAWorkUnit()
    {
        Assert.Equal("save-plane offset: True 50\npermitted axes: True 65535\nwork-unit distance: 200\n"
            + "magazine place: True 0 2 0\nclamp contours: True 0 start -1\noffset vector: True 0 0 0\n"
            + "save plane allowed: True\ncheck: True \"\"\nenabled: False\navailable: False\n",
            Program.H1(new[] { "3", "0", "1,5" }));
    }

    [Theory]
    [InlineData(0, false, 999999)]
    [InlineData(1, true, 50)]
    [InlineData(6, true, 150)]
    [InlineData(7, false, 999999)]
    public void SavePlaneOffsetRefusesSidesOutsideOneToSix(int side, bool found, double offset)
    {
        double value;
        // The value is written even on refusal. Sides 0 and 7 leave 999999, while sides 1 and 6
        // give 50 and 150.
        Assert.Equal(found, Module1.GetOffsetUnknownSavePlane((CMachine_Hs100*)MachineHost.Machine("-"), &value, side));
        Assert.Equal(offset, value);
    }

    // Index equal to the count (the inclusive upper bound) is Hs100HeapTests' case.
    [Theory]
    [InlineData(1, true, 65530u)]
    [InlineData(-1, false, 65535u)]
    public void PermittedAxesWithholdAxesZeroAndTwoForTheType5Unit(int unit, bool found, uint axes)
    {
        uint value;
        // For unit 1, 65535 less bit 0 (1) and bit 2 (4) gives 65530. Unit -1 is refused yet still
        // leaves 65535 in the output.
        Assert.Equal(found, Module1.GetPermittedSavePlaneAxes((CMachine_Hs100*)MachineHost.Machine("1,5"), &value, 2, unit));
        Assert.Equal(axes, value);
    }

    [Fact]
    public void H2GivesTheAccessValuesObjectsAndClasses()
    {
        Assert.Equal("values: 12000 1 3 type True 4 True True\ncomparison dialog: no runtime class\n"
            + "profile data: True CProfileDataHs100\nNC program: True CNcProgram_Hs100\nworkflow: True CWorkflow_Hs100\n"
            + "tool data dialog: True no runtime class\nnotch: True\nbar check: True\n"
            + "classes: CCamView CCamView CGLViewDxfHs100 CGlobalMachineAccess CPageCalcWorkTime_Hs100\n",
            Program.H2(new string[0]));
    }

    [Fact]
    public void H3TogglesSettingSevenThenTheManagerFlagPostingToTheFrame()
    {
        // Each toggle posts message 1084 to the frame, so two toggles give two posted entries.
        Assert.Equal("before: setting False flag True\nafter ToggleSaveMachineSetting: setting True flag True\nafter ToggleMachineManagerFlag: setting True flag False\n"
            + "posted: 1084 to the frame\nposted: 1084 to the frame\n", Program.H3(new[] { "0", "1" }));
    }

    [Theory]
    [InlineData("2", "True: 9 2 6 7 4 10")]
    [InlineData("3", "False: 9")]
    public void H4AddsTheUnitsToolTypesAfterTheOnesThere(string unit, string expected)
    {
        // With unit 2, the tool types 2 6 7 4 10 follow the existing 9 in that order. With unit 3
        // the call returns False and the list keeps just 9.
        Assert.Equal(expected + "\n", Program.H4(new[] { unit, "9" }));
    }

    [Fact]
    public void H5RoundsTheFeedsOfATypeTwoTool()
    {
        // A type 2 tool takes its milling feed from the first value and its drilling feed from the
        // second: 0.3 shows as 3.33 and 0.2 as 5.
        Assert.Equal("True: milling 3.33 drilling 5\n", Program.H5(new[] { "2", "0.3", "0.2" }));
    }

    [Theory]
    [InlineData("5", "True: milling 5 drilling 5")]
    [InlineData("6", "True: milling 3.33 drilling 3.33")]
    [InlineData("0", "False: milling 0 drilling 0")]
    [InlineData("8", "False: milling 0 drilling 0")]
    public void FeedRatesTakeTheirFeedByToolTypeAndOtherTypesGiveZeros(string type, string expected)
    {
        // Type 5 uses the second value for both feeds and type 6 the first. Types 0 and 8 return
        // False with both feeds at 0.
        Assert.Equal(expected + "\n", Program.H5(new[] { type, "0.3", "0.2" }));
    }

    [Fact]
    public void H9CopiesStoresAndLoadsTheProductTable()
    {
        // The gap at index 1 between entries 0 and 2 is copied and loaded as an empty name with
        // count 0.
        Assert.Equal("copy: 0:PVC:3 1::0 2:ALU:7\nloaded: 0:PVC:3 1::0 2:ALU:7\nactive: True\nupdate: False (PLC updates 1)\n",
            Program.H9(new[] { "1", "0:PVC:3", "2:ALU:7" }));
    }

    [Fact]
    public void H10ResetWithTheFlagSetIsRefusedAndKeepsTheTaskActive()
    {
        // reset=1 is refused and leaves the task active. reset=0 succeeds and clears it, and a
        // later change=1 does not make it active again.
        Assert.Equal("initial: state 0 active True\nstart: True state 5 active True\nreset=1: False state 5 active True\n"
            + "check: True state 5 active True\nreset=0: True state 5 active False\nchange=1: True state 5 active False\n",
            Program.H10(new[] { "1", "start", "reset=1", "check", "reset=0", "change=1" }));
    }

    [Fact]
    public void H11WritesTheBlockOfTheElementsWorkUnit()
    {
        // Writing the block for block number 10 advances the next block number to 11.
        Assert.Equal("written: True\ntext: (Bearbeitungseinheit 1)\r\nN10 BE1\r\n\nnext block: 11\n",
            Program.H11(new[] { "5", "1", "1", "10", "1", "1,5" }));
    }

    // The writer's machine may be a second one: index 1 equal to its count throws, past it is refused.
    [Theory]
    [InlineData("5", "2", "1", null, "False")]
    [InlineData("5", "1", "0", null, "False")]
    [InlineData("3", "1", "1", null, "False")]
    [InlineData("5", "1", "1", "1", "thrown InvalidArg")]
    [InlineData("5", "1", "1", "-", "False")]
    public void WriteRefusesOtherKindsFlagsUnknownUnitsAndIndexesPastTheWorkUnits(string type, string kind, string flag, string writerUnits, string written)
    {
        // Only type, kind, flag and the optional writer units vary here. args[..6] drops the last
        // argument when no writer machine is wanted.
        string[] args = { type, kind, flag, "10", "0", "1,5", writerUnits };
        // A refusal or a throw writes no text and leaves the next block at 10.
        Assert.Equal("written: " + written + "\ntext: \nnext block: 10\n", Program.H11(writerUnits == null ? args[..6] : args));
    }

    [Fact]
    public void H18CopiesTheSevenValuesAndInitialisesThroughTheAccess()
    {
        // All seven values come through the copy unchanged, including the fractional 3.5 and 7.25.
        Assert.Equal("copied: 1 2 3.5 4 5 6 7.25\ninit: True flag 1 value 100 access kept True contours kept True\n",
            Program.H18(new[] { "1", "2", "3.5", "4", "5", "6", "7.25" }));
    }
}
