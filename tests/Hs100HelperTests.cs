/*
 * Exercises Module1's helper routines on raw blocks from @new. Array objects are laid out by hand,
 * with the element pointer at offset 4 and the size at offset 8. Errors are read either as a
 * CMfcException kind and cause, or as text through Raises, which gives an empty string when
 * nothing is thrown. Freeing is verified by asking @new for blocks of the freed size and expecting
 * the same addresses back. The H12 to H21 facts compare whole Program reports, while the theories
 * probe single bounds, overflow guards and teardown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static HelperHost;
using static Module1;

public unsafe class Hs100HelperTests
{
    [Fact]
    public void H12StoresCountsAndElementsAndLoadsThemIntoFreshArrays()
    {
        // Both passes report 41 bytes, so loading consumes exactly what storing wrote for three
        // bools, two elements and two named products.
        Assert.Equal("stored 41 bytes: bools 1 0 1, elements 4 7, products Saw=2 Drill=5\nloaded 41 bytes: bools 1 0 1, elements 4 7, products Saw=2 Drill=5\n",
            Program.H12(new[] { "1,0,1", "4,7", "Saw:2,Drill:5" }));
    }

    // The count is read whole; the elements that follow are one byte short.
    [Theory]
    [InlineData(0, 3, 2)]
    [InlineData(1, 2, 7)]
    [InlineData(2, 1, 11)]
    public void ElementsCutShortRaiseEndOfFile(int array, int count, int bytes)
    {
        // Two bytes hold the count, low byte first, followed by the given number of element bytes.
        // Three one-byte bools get 2 bytes, two four-byte pointers get 7 of 8, and one table item
        // gets 11, one short of its size.
        byte[] data = new byte[2 + bytes];
        data[0] = (byte)count;
        CArchive* ar = CArchive_Create(true, data);
        // A 20-byte block serves as the array object that each serializer fills.
        void* d = @new(20);
        CMfcException e = Assert.Throws<CMfcException>(() =>
        {
            if (array == 0)
            {
                SerializeBoolArray((BoolArray*)d, ar);
            }
            else if (array == 1)
            {
                SerializePointerArray((ElementBasisEintragPtrArray*)d, ar);
            }
            else
            {
                SerializeProdTable((ProdTableItemArray*)d, ar);
            }
        });
        // Cause 3 is MFC's CArchiveException endOfFile code.
        Assert.Equal(("Archive", 3), (e.Kind, e.Cause));
    }

    [Fact]
    public void H13AddsGrowsAppendsRemovesAndCopies()
    {
        // SetAtGrow(4) on three elements fills index 3 with 0 before storing 1.5 at index 4. GetAt
        // past the size raises instead of reading.
        Assert.Equal("Add, SetAtGrow(4): 1.5 2 3 0 1.5\nAppend at 1: 3 1.5 2 3 0 1.5\nRemoveAt(1): 1.5 3 0 1.5\nGetAt(5): InvalidArg exception, cause 0\n"
            + "menu items Add at 0 1 2: 1.5 2 3\npresetting SetAtGrow(1): clamps 1.5 2 3, their first bytes 0 0 0, machining 1.5 2 3\n"
            + "contour variables SetAtGrow(1): \"\" vt 0 \"1.5\" vt 5 1.5\n", Program.H13(new[] { "1.5", "2", "3" }));
    }

    // Each getter on a two-element array: -1 and 2 lie outside, 1 inside.
    [Theory]
    [InlineData(-1, true)]
    [InlineData(1, false)]
    [InlineData(2, true)]
    public void GettersRaiseInvalidArgumentOutsideTheSize(int index, bool raises)
    {
        // The block at offset 4 has room for two 688-byte elements. The size 2 at offset 8 is what
        // each getter checks the index against.
        int* array = (int*)@new(20);
        array[1] = (int)@new(2 * 688);
        array[2] = 2;
        var getters = new Action[]
        {
            () => GetVektorAt((VektorArray*)array, index), () => GetPresettingAt((PresettingArray*)array, index), () => GetWandungAt((WandungArray*)array, index), () => GetGeoCurveElementAt((GeoCurveElementArray*)array, index),
            () => GetKollQuaderAt((KollQuaderArray*)array, index), () => GetBoolAt((BoolArray*)array, index), () => GetIntAt((IntArray*)array, index), () => ObArrayElementAt((CObArray*)array, index),
            () => StringArrayGetAt((CStringArray*)array, index), () => GetToolDataAt((ToolDataArray*)array, index), () => GetParameterEintragAt((ParameterEintragArray*)array, index),
            () => GetTeilabschnittAt((TeilabschnittArray*)array, index), () => GetGraphikElementAt((GraphikElementArray*)array, index),
        };
        // An in-range read returns normally, and Raises turns that into an empty string.
        Assert.All(getters, g => Assert.Equal(raises ? "InvalidArg exception, cause 0" : "", Raises(g)));
    }

    // On three pointers: the range must lie inside, and an index plus count past int.MaxValue does not wrap into it.
    [Theory]
    [InlineData(0, 2, "", "3")]
    [InlineData(2, 2, "InvalidArg exception, cause 0", "1 2 3")]
    [InlineData(-1, 1, "InvalidArg exception, cause 0", "1 2 3")]
    [InlineData(2, int.MaxValue, "InvalidArg exception, cause 0", "1 2 3")]
    public void RemoveAtMovesLaterEntriesDownWithinTheSize(int index, int count, string error, string left)
    {
        // The size is set to three pointers, which are then set to 1, 2 and 3 through the element
        // pointer at offset 4.
        ElementBasisEintragPtrArray* p = (ElementBasisEintragPtrArray*)@new(20);
        SetElementBasisEintragPtrArraySize(p, 3, -1);
        for (int i = 0; i < 3; i++)
        {
            ((int*)*(int*)((nint)p + 4))[i] = i + 1;
        }
        // With index 2 and count int.MaxValue, index plus count overflows to a negative int. That
        // call must still be refused and must leave all three pointers in place.
        Assert.Equal(error, Raises(() => RemovePointersAt(p, index, count)));
        // Lists the remaining 4-byte entries; a refused removal leaves 1 2 3.
        Assert.Equal(left, List(p, 4, e => *(int*)e + ""));
    }

    [Fact]
    public void SetAtGrowBelowZeroAndAppendToItselfRaiseInvalidArgument()
    {
        // Each call gets index -1, except AppendVektoren, which passes the same array as both
        // source and destination.
        void* d = @new(20), element = @new(688);
        var calls = new Action[]
        {
            () => SetVektorAtGrow((VektorArray*)d, -1, (CVektor*)element), () => SetMachiningSettingAtGrow((MachiningSettingArray*)d, -1, (CMachiningSetting*)element),
            () => SetPresettingAtGrow((PresettingArray*)d, -1, (CPresetting*)element), () => SetCamParameterAtGrow((CamParameterArray*)d, -1, (CCamParameter*)element), () => SetWandungAtGrow((WandungArray*)d, -1, (CWandung*)element),
            () => SetGeoCurveElementAtGrow((GeoCurveElementArray*)d, -1, (CGeoCurveElement*)element), () => SetStoerkonturVariableAtGrow((StoerkonturVariableArray*)d, -1, (CStoerkonturVariable*)element),
            () => SetKollQuaderAtGrow((KollQuaderArray*)d, -1, (CKollQuader*)element), () => SetProdTableItemAtGrow((ProdTableItemArray*)d, -1, (CProdTableItem*)element), () => AppendVektoren((VektorArray*)d, (VektorArray*)d),
        };
        Assert.All(calls, c => Assert.Equal("InvalidArg exception, cause 0", Raises(c)));
        // The size at offset 8 stays 0, so none of the refused calls grew the array.
        Assert.Equal(0, *(int*)((nint)d + 8));
    }

    [Fact]
    public void H14BuildsSharesAndReleasesStringsAndSetsCopiesAndMovesVariants()
    {
        // Sharing raises the reference count to 2 and one release brings it back to 1. The wide
        // form of the five-letter text is 10 bytes, two per UTF-16 character. The vt values are
        // the VARIANT types VT_R8, VT_I4, VT_BOOL (with -1 for true) and VT_BSTR. 4294967280 + 15
        // = 4294967295 is the largest sum that fits in a uint.
        Assert.Equal("_bstr_t \"Hallo\": narrow \"Hallo\", made once True, refs 2, after a release 1\nwide _bstr_t: \"Hallo\", 10 bytes\n"
            + "variant 2.5: vt 5 2.5\nvariant 7: vt 3 7\nvariant True: vt 11 -1\nvariant \"Hallo\": vt 8 \"Hallo\"\ncopy: vt 8 \"Hallo\", own string True\n"
            + "move: vt 8 \"Hallo\", source vt 0\nCOleVariant: vt 8 \"Hallo\"\nAtlAddThrow(4294967280, 15): 4294967295\n",
            Program.H14(new[] { "Hallo", "2.5", "7", "1", "4294967280", "15" }));
    }

    // The last release frees the wide string, the narrow copy and the data block: the next three 12-byte blocks are they.
    [Fact]
    public void BstrDataIsFreedByTheReleaseThatTakesItsCountToZero()
    {
        // Two four-byte _bstr_t holders. The second is made to share the first's data block by
        // copying its pointer and setting the count at data+8 to 2 by hand.
        _bstr_t* first = (_bstr_t*)@new(4), second = (_bstr_t*)@new(4);
        ConstructBstrFromNarrow(first, NarrowAlloc("Hallo"));
        nint data = *(int*)first;
        *(int*)second = (int)data;
        *(int*)(data + 8) = 2;
        // The three blocks are the data block itself, the wide string's allocation, and the narrow
        // copy. The wide string's allocation starts 4 bytes before the pointer stored at the start
        // of the data block.
        nint[] blocks = { data, *(int*)data - 4, (nint)BstrDataGetString((_bstr_t.Data_t*)data) };
        BstrFree(first);
        // BstrFree clears only the holder it is given and drops the shared count to 1.
        Assert.Equal((0, 1), (*(int*)first, *(int*)(data + 8)));
        DestructBstr(second);
        // Order() on both sides compares the addresses as sets, so the result does not depend on
        // the order in which the blocks come back.
        Assert.Equal(blocks.Order(), new[] { (nint)@new(12), (nint)@new(12), (nint)@new(12) }.Order());
    }

    [Theory]
    [InlineData(0xFFFFFFF0u, 0x10u, "Ole", -2147024362)]
    [InlineData(0u, 0xFFFFFFFFu, "", 0)]
    public void GqnRaisesArithmeticOverflowThroughEhv(uint left, uint right, string kind, int cause)
    {
        // sum keeps 0 when AtlAddThrow throws, because the assignment never runs.
        uint sum = 0;
        CMfcException e = Record.Exception(() => sum = AtlAddThrow(left, right)) as CMfcException;
        // With no exception, kind and cause fall back to "" and 0, and the sum must be the plain
        // total: 0 + 0xFFFFFFFF = 4294967295. By contrast, 0xFFFFFFF0 + 0x10 = 2^32 overflows and
        // throws.
        Assert.Equal((kind, cause, kind == "" ? left + right : 0), (e?.Kind ?? "", e?.Cause ?? 0, sum));
    }

    [Theory]
    [InlineData(-2147024882, "Memory", 0)]
    [InlineData(0, "Ole", 0)]
    [InlineData(-2147467259, "Ole", -2147467259)]
    public void EhvRaisesOutOfMemoryAsMemoryAndEveryOtherCodeAsOle(int hr, string kind, int cause)
    {
        // The first code maps to a Memory exception with cause 0. The other two become Ole
        // exceptions: 0 gives cause 0, and the failure code is kept as the cause.
        CMfcException e = Assert.Throws<CMfcException>(() => AtlThrowImpl(hr));
        Assert.Equal((kind, cause), (e.Kind, e.Cause));
    }

    [Fact]
    public void H15ChecksNumbersDomPointersXmlFlagAndOutput()
    {
        // A point is accepted with digits on just one side, so "5." and ".5" pass. A lone point or
        // a lone sign is refused, and so is an exponent.
        Assert.Equal("\" -12.5 \": accepted\n\"5.\": accepted\n\".5\": accepted\n\".\": refused\n\"+\": refused\n\"1e3\": refused\n"
            + "null DOM pointers: COM error 0x80004003, COM error 0x80004003\nDOM pointer returned: True\nXML data flag: False, set True\n"
            + "XML output: False\nprofile data V1 and V2 torn down\n", Program.H15(new[] { " -12.5 ", "5.", ".5", ".", "+", "1e3" }));
    }

    /// <summary>
    /// Surrounding spaces and one leading sign are allowed. Empty or blank text, two signs, a
    /// second point, an inner space and a sign followed only by a point are all refused.
    /// </summary>
    [Theory]
    [InlineData(" -12.5 ", true)]
    [InlineData("+7", true)]
    [InlineData("", false)]
    [InlineData("  ", false)]
    [InlineData("+-1", false)]
    [InlineData("1.2.3", false)]
    [InlineData("1 2", false)]
    [InlineData("-.", false)]
    public void GwkAcceptsOnlyAPlainDecimalNumber(string text, bool accepted)
    {
        // A 44-byte block stands for the parameter, with the tested text as a CString at offset
        // 40, which XmlParameterIsNumeric reads.
        CXmlParameter* parameter = (CXmlParameter*)@new(44);
        CString((nint)parameter + 40, text);
        Assert.Equal(accepted, XmlParameterIsNumeric(parameter));
    }

    [Fact]
    public void NullDomPointersRaiseEPointer()
    {
        // A fresh four-byte block stands for a smart pointer that holds no interface.
        void* pointer = @new(4);
        var checks = new Action[] { () => IXMLDOMDocumentPtrArrow((IXMLDOMDocumentPtr*)pointer), () => IXMLDOMNodePtrArrow((IXMLDOMNodePtr*)pointer), () => IXMLDOMElementPtrArrow((IXMLDOMElementPtr*)pointer), () => IXMLDOMElementPtrDeref((IXMLDOMElementPtr*)pointer) };
        // Each of the four accessors must throw ComIssueException with HResult 0x80004003.
        Assert.All(checks, c => Assert.Equal(unchecked((int)0x80004003), Assert.Throws<ComIssueException>(c).HResult));
    }

    [Fact]
    public void H16ComparesSetsKeepsFlipsAndCopiesByTag()
    {
        // Identifiers that differ only in their third part compare as different. The curve element
        // tag selects which copy runs: 1 the arc, 2 the line, 3 neither.
        Assert.Equal("identifiers 1,2,XY and 1,2,XZ: different\ntwin: origin 100, zero point 50, int at 936 0\nflipped: True True\nline element copied: True\n"
            + "curve element tag 1: arc copied True, line copied False\ncurve element tag 2: arc copied False, line copied True\n"
            + "curve element tag 3: arc copied False, line copied False\n", Program.H16(new[] { "1,2,XY", "1,2,XZ", "100", "50", "1", "2", "3" }));
    }

    [Fact]
    public void H19HoldsReplacesAndFreesRootsAndConvertsAGuid()
    {
        // Both roots report held, replaced and freed, and the GUID text comes back unchanged after
        // conversion.
        Assert.Equal("window positioning: held True, replaced True, freed True\nresolution: held True, replaced True, freed True\n"
            + "GUID 6b29fc40-ca47-1067-b31d-00dd010662da: 6b29fc40-ca47-1067-b31d-00dd010662da\n", Program.H19(new[] { "6b29fc40-ca47-1067-b31d-00dd010662da" }));
    }

    // Only the last domain's unload uninitializes the default domain; the resets leave nothing for the process exit to run.
    [Fact]
    public void H20RunsTheExitCallbacksOnceAndUninitializesWithTheLastDomain()
    {
        // Exit callbacks run in reverse order of registration, second then first, all on the first
        // unload, so later unloads find none.
        Assert.Equal("start-up: NativeDllIsSafeForManagedCode False, DefaultDomainNeedsInitialization True, DoNothing 0\ndefault domain entered: DefaultDomainNeedsInitialization False, DefaultDomainNeedsUninitialization True\n"
            + "error message: The C++ module failed to load during registration for the unload events.\n"
            + "domain 1 unloads: exit callbacks second first, default domain uninitialized False\n"
            + "domain 2 unloads: exit callbacks none, default domain uninitialized False\n"
            + "domain 3 unloads: exit callbacks none, default domain uninitialized True\n"
            + "reset: 0 0 False Uninitialized Uninitialized Uninitialized Uninitialized\n", Program.H20(new[] { "1", "3" }));
        // After the reset no domain is counted and the per-process flag is clear, so later tests
        // start from zero.
        Assert.Equal((0, false), (AllDomainsCount, DefaultDomainInitializedPerProcess));
    }

    [Fact]
    public void H21BuildsWalksAndTearsDownContainers()
    {
        // 153391690 is the same count the node-allocation theory uses for AllocateStringMapNodes,
        // one past its guard, so the report shows bad allocation.
        Assert.Equal("tree: Drill Mill Saw\nmap: 0=Drill 1=Mill 2=Saw\ntool tree: Drill Mill Saw\nlist: Drill Mill Saw\nall torn down\n"
            + "allocation of 153391690 tree nodes: bad allocation\n", Program.H21(new[] { "153391690", "Saw", "Drill", "Mill" }));
    }

    // Each count is one past its allocator's guard: count * node size would wrap to a few bytes.
    [Theory]
    [InlineData(0, 107374183u)]
    [InlineData(1, 153391690u)]
    [InlineData(2, 178956971u)]
    [InlineData(3, 178956971u)]
    [InlineData(4, 178956971u)]
    [InlineData(5, 107374183u)]
    [InlineData(6, 178956971u)]
    public void NodeAllocationRefusesACountPastItsGuard(int allocator, uint count)
    {
        // Each guard is 4294967295 divided by the node size. For 24-byte nodes that is 178956970,
        // and 178956971 × 24 = 4294967304 wraps to 8 in 32 bits. For 28-byte nodes, 153391690 × 28
        // = 4294967320 wraps to 24. 107374183 × 40 gives the same 4294967320.
        var allocators = new Func<uint, nint>[]
        {
            c => (nint)ewn(c, null), c => (nint)AllocateStringMapNodes(c, null), c => (nint)AllocateStringIntMapNodes(c, null), c => (nint)AllocateNodes(c, null),
            c => (nint)AllocateCurveTreeNodes(c, null), c => (nint)AllocateStringTreeNodes(c, null), c => (nint)AllocateToolNodes(c, null),
        };
        // Each allocator must throw OutOfMemoryException rather than return a block sized by the
        // wrapped product.
        Assert.Throws<OutOfMemoryException>(() => allocators[allocator](count));
    }

    // After the teardown the next blocks of the nodes' and of the strings' size are the freed nodes and strings.
    [Theory]
    [InlineData(0, 28u, 16)]
    [InlineData(1, 24u, 20)]
    [InlineData(2, 40u, 16)]
    [InlineData(3, 24u, 16)]
    public void TeardownFreesEveryNodeAndReleasesItsString(int kind, uint size, int offset)
    {
        // An 8-byte block is the container header that the chosen Construct call sets up.
        nint tree = (nint)@new(8);
        new Action[] { () => ConstructStringMapTree((std.StringMapTree*)tree, null, null), () => ConstructMap((std.IntStringMap*)tree, null, null), () => ConstructStringTree((std.StringTree*)tree, null, null),
            () => ConstructToolTree((std.ToolTree*)tree, null, null) }[kind]();
        // The node factory and the subtree eraser must match the container kind. size is the bytes
        // of one node of that kind, and offset is where the node keeps its string pointer.
        Func<nint> node = new Func<nint>[] { () => (nint)AllocateStringMapNodes(1, null), () => (nint)AllocateNodes(1, null), () => (nint)AllocateStringTreeNodes(1, null), () => (nint)AllocateToolNodes(1, null) }[kind];
        Action<int> erase = new Action<int>[] { r => EraseStringMapSubtree((std.StringMapTree*)tree, (std.StringMapNode*)r), r => EraseSubtree((std.IntStringMap*)tree, (std.IntStringMapNode*)r),
            r => StringTreeEraseSubtree((std.StringTree*)tree, (std.StringTreeNode*)r), r => EraseToolSubtree((std.ToolTree*)tree, (std.ToolTreeNode*)r) }[kind];
        var nodes = new List<nint>();
        var strings = new List<nint>();
        // Tree receives the node factory, the string offset and seven names, and hands the root to
        // the callback.
        Tree("", tree, () =>
        {
            nodes.Add(node());
            return (int)nodes[^1];
        }, offset, new[] { "a", "b", "c", "d", "e", "f", "g" }, root =>
        {
            // String pointers are read before the erase, while the nodes are still allocated.
            nodes.ForEach(n => strings.Add(*(int*)(n + offset)));
            erase(root);
        });
        // Every freed node comes back from the next @new of its size, and every string from the
        // next 2-byte @new.
        Assert.Equal(nodes.Order(), nodes.Select(_ => (nint)@new(size)).Order());
        Assert.Equal(strings.Order(), strings.Select(_ => (nint)@new(2)).Order());
    }
}
