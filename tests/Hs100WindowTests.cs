/*
 * Drives the Hs100 dialog pages through the reports of Program's H6, H7, H8, H17 and H22. Each
 * test splits a step line into words, runs it, and checks fragments of the report with Contains,
 * so other report lines may change freely. Field lines read name, control ID, stored value, then
 * the control's text in brackets.
 */
using System;
using Xunit;

// The module's windows driven as MFC would: text typed into a control, its notification sent to the page.
public class Hs100WindowTests
{
    /// <summary>
    /// RemoveEmptyEntries keeps repeated spaces from producing empty steps.
    /// </summary>
    private static string[] Args(string line) => line.Split(' ', StringSplitOptions.RemoveEmptyEntries);

    [Fact]
    public void DiscCutterDimensionEditsGiveTheOverallValueAndMarkTheDialog()
    {
        string s = Program.H6(Args("disc base 20 first 100 second 80 third 5"));
        // The typed 100 is stored as 100, and the control shows it with two decimals.
        Assert.Contains("first (0x419) = 100 [100.00]", s);
        Assert.Contains("overall +0x100 = 115", s);
        Assert.Contains("dialog modified +0x204 = 1", s);
    }

    [Theory]
    [InlineData("disc count 5 count 151", "count (0x50d) = 5 [151]", "1")]
    [InlineData("disc limit 50 first 60", "first (0x419) = 0 [60]", "0")]
    [InlineData("disc first 12x", "first (0x419) = 0 [12x]", "0")]
    [InlineData("milling count 151", "count (0x50d) = 0 [151]", "0")]
    public void RefusedValueKeepsTheOldOne(string steps, string field, string modified)
    {
        // A refused entry keeps the last accepted value while the control keeps the typed text.
        // Count 151 after 5 leaves 5, with the dialog marked by the first edit. 60 over a limit of
        // 50 and the non-numeric 12x both leave 0.
        string s = Program.H6(Args(steps));
        Assert.Contains(field, s);
        Assert.Contains("dialog modified +0x204 = " + modified, s);
    }

    [Theory]
    [InlineData("disc first 0.0005", "overall +0x100 = 0\n", "0")]
    [InlineData("disc first 0.002", "overall +0x100 = 0.001\n", "1")]
    [InlineData("milling base 20 length1 0.0009", "+0x100 = 0\n", "0")]
    public void DimensionChangeUnder0001IsNoChange(string steps, string result, string modified)
    {
        // A change smaller than 0.001 counts as none. 0.0005 leaves the overall value at 0 and the
        // dialog unmarked, while 0.002 marks it.
        string s = Program.H6(Args(steps));
        Assert.Contains(result, s);
        Assert.Contains("dialog modified +0x204 = " + modified, s);
    }

    [Theory]
    [InlineData("disc state 4", "disabled: 0x4d3 0x7a6\nread-only: 0x417\n", "disabled")]
    [InlineData("disc state 3", "disabled: 0x7a6\nread-only:\n", "enabled")]
    [InlineData("milling state 4", "disabled: 0x4d3 0x7a6 0x915\nread-only:\n", "disabled")]
    [InlineData("cross state 4", "disabled:\nread-only:\n", "enabled")]
    [InlineData("disc lock 1", "disabled: 0x4d3 0x7a3 0x7a5 0x549 0x473 0x7a6\nread-only: 0x8fb 0x7a4 0x8d7 0x419 0x8ff 0x900 0x411 0x417 0x50d\n", "enabled")]
    [InlineData("cross lock 1", "disabled: 0x8fb\nread-only: 0x7a4\n", "enabled")]
    public void ShownPageLocksItsControlsByLockAndStateAndState4TheDialogElement(string steps, string locked, string element)
    {
        // State 4 disables the dialog element; state 3 and lock 1 leave it enabled. Each page
        // disables and locks its own set of control IDs.
        string s = Program.H6(Args(steps));
        Assert.Contains(locked, s);
        Assert.Contains("dialog element 0x11c: " + element, s);
    }

    [Theory]
    [InlineData("disc option 1", "read-only:\n")]
    [InlineData("disc option 1 option 0", "read-only: 0x50d\n")]
    [InlineData("milling option 1 option 0", "read-only: 0x50d\n")]
    public void OptionClickMakesTheCountWritableOrReadOnly(string steps, string readOnly)
    {
        // Option 1 leaves no control read-only, and option 0 makes the count 0x50d read-only
        // again.
        Assert.Contains(readOnly, Program.H6(Args(steps)));
    }

    [Theory]
    [InlineData("milling base 20 length1 100 length2 30 diameter 16", "+0x100 = 120\n+0x108 = 70\n+0x118 = 8\n")]
    [InlineData("milling base 20 length2 30 length1 100 diameter 16 leave length1", "+0x100 = 120\n+0x108 = 70\n+0x118 = 8\n")]
    public void MillingCutterLengthsAndDiameterGiveTheDerivedValues(string steps, string results)
    {
        // The expected values match base plus length1, length1 minus length2 and half the
        // diameter: 20+100, 100-30 and 16/2. Entering the fields in another order, or leaving
        // length1 afterwards, gives the same results.
        Assert.Contains(results, Program.H6(Args(steps)));
    }

    [Theory]
    [InlineData("cross h1.9c AB h2.1a0 12.5 place 1", "head 1 +0x9c = \"AB\"\nhead 1 +0x1a0 = 0\nhead 2 +0x9c = \"\"\nhead 2 +0x1a0 = 12.5\nstock updates = 4\nplace +0xd9 = 1\nhead 1 place = 1\nhead 2 place = 1\n", "1")]
    [InlineData("cross place 0", "stock updates = 0\nplace +0xd9 = 0\nhead 1 place = 0\nhead 2 place = 0\n", "0")]
    public void DoubleCrossHeadStockUpdateAndPlaceClick(string steps, string results, string modified)
    {
        // h1.9c writes text at offset 0x9c of head 1 and h2.1a0 writes a number at 0x1a0 of head
        // 2. Both heads' place follows the page's place at 0xd9.
        string s = Program.H6(Args(steps));
        Assert.Contains(results, s);
        Assert.Contains("dialog modified +0x204 = " + modified, s);
    }

    [Fact]
    public void CalcWorkTimeEditsMarkThePageThroughOk()
    {
        // The line gives six values, then two check states.
        string s = Program.H7(Args("ok 1.5 2 3 4 5 6 1 0"));
        Assert.Contains("value1 (0xa1b) = 1.5 [1.5]\nvalue2 (0xa1c) = 2 [2]", s);
        Assert.Contains("check1 (0xa24) = 1 [1]", s);
        Assert.Contains("modified +232 = 1", s);
    }

    [Theory]
    [InlineData("ok 0 0.0005 0 0 0 0 0 0", "0")]
    [InlineData("ok 0 0 0 0 0 0 0 1", "1")]
    [InlineData("kill 0 0 0 0 0 0.0009", "0")]
    [InlineData("kill 0 0 0 0 0 0.002", "1")]
    public void CalcWorkTimeChangeUnder0001IsNoChangeButACheckIs(string line, string modified)
    {
        // 0.0005 and 0.0009 are under the 0.001 threshold and leave the page unmarked, while a
        // changed check marks it.
        Assert.Contains("modified +232 = " + modified, Program.H7(Args(line)));
    }

    [Theory]
    [InlineData("999.9", "1")]
    [InlineData("1000", "0")]
    public void CalcWorkTimeRefusesToLeaveWithAValueOver9999(string value, string result)
    {
        // 999.9 gives kill-active 1 and 1000 gives 0.
        Assert.Contains("kill-active = " + result, Program.H7(Args("kill 0 0 0 0 0 " + value)));
    }

    [Fact]
    public void ToolDataDialogPutsThePageIntoTheShrunkFrame()
    {
        string s = Program.H8(Args("10 20 100 50 300 200"));
        // The first four numbers span 10,20 to 110,70. The frame rectangle at offset 0x98 is that
        // rectangle shrunk by 2 on every side, and the page window is moved onto it.
        Assert.Contains("OnInitDialog = 1\nframe rectangle +0x98 = 12 22 108 68\npage window = 12 22 108 68\n", s);
    }

    [Theory]
    [InlineData("3 1 10 20.5", "profiles = 1\nprofile 1: the profile shown, type 3\n")]
    [InlineData("3 0 10 20.5", "profiles = 0\n")]
    public void GlViewAddsTheProfileOnlyWhenEnabled(string line, string profiles)
    {
        string s = Program.H17(Args(line));
        // The polygon type reports int.MaxValue, 2147483647. The profile line appears only when
        // the second argument is 1.
        Assert.Contains("polygon type = 2147483647\n" + profiles + "position = 10 20.5\n", s);
    }

    [Fact]
    public void AdsDialogCloseRemovesTheNotification()
    {
        // Closing removes notification 7 from the ADS control and zeroes the handle at offset 156
        // and the flag at offset 152.
        Assert.Equal("ADS control holds notification 7: before yes, after no\nhandle +156 = 0\nflag +152 = 0\n", Program.H22(Args("7")));
    }
}
