// The module's helpers (jobs H12-H16, H19-H21): archives, arrays, strings and variants, XML checks,
// coordinate systems and geometry copies, managed roots, start-up and shut-down, STL containers.
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using static HelperHost;
using static Module1;

/// <summary>The host's side of the helper jobs: blocks on the module heap and what it reads from them.</summary>
internal static unsafe class HelperHost
{
    /// <summary>
    /// Formats with the invariant culture, so every printed number uses '.' as its decimal
    /// separator: 2.5 prints "2.5" in every locale, never "2,5".
    /// </summary>
    internal static string Str(double x) => x.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// The size is a byte count, not an element count. For example, New&lt;double&gt;(32) gives
    /// room for four doubles, v[0] to v[3], which is what Vektor relies on.
    /// </summary>
    internal static T* New<T>(uint size) where T : unmanaged => (T*)@new(size);

    /// <summary>
    /// Writes the text into a CStringA placed at the given address and returns that same address
    /// typed as a string. Callers use it both to fill a string field inside a larger block
    /// (Identifier's id + 2) and to fill a block of its own.
    /// </summary>
    internal static ATL.CStringA* CString(nint at, string text)
    {
        CStringSet((ATL.CStringA*)at, text);
        return (ATL.CStringA*)at;
    }

    /// <summary>
    /// Reads back a CStringA written by CString or by the module, at any address, including a field
    /// inside a larger block such as Text(e + 4).
    /// </summary>
    internal static string Text(nint at) => CStringGet((ATL.CStringA*)at);

    /// <summary>The elements of a CArray (data +4, size +8) of the stride, each shown by show.</summary>
    internal static string List(void* array, int stride, Func<nint, string> show) =>
        string.Join(" ", Enumerable.Range(0, *(int*)((nint)array + 8)).Select(i => show(*(int*)((nint)array + 4) + i * stride)));

    /// <summary>Runs the call; the message of what it raises, else "".</summary>
    internal static string Raises(Action call)
    {
        // Success returns the empty string, so callers tell an error apart by testing for "". The
        // exception is turned into text, so a failing call becomes part of the output instead of
        // ending the job.
        try
        {
            call();
            return "";
        }
        catch (Exception e)
        {
            return e.Message;
        }
    }

    /// <summary>
    /// Each array is read with its own stride. Bools are one byte each and print as 0 or 1.
    /// Elements are 4-byte pointers, each printed as the int at +4 of the block it points to.
    /// Products are 12 bytes each, with a CStringA at +4 and an int at +8, printed as
    /// "text=number".
    /// </summary>
    internal static string Arrays(BoolArray* b, ElementBasisEintragPtrArray* p, ProdTableItemArray* t) => $"bools {List(b, 1, e => *(byte*)e + "")}, elements {List(p, 4, e => *(int*)(*(int*)e + 4) + "")}, products {List(t, 12, e => Text(e + 4) + "=" + *(int*)(e + 8))}";

    /// <summary>The doubles at +8 of a CArray's elements.</summary>
    internal static string Values(void* array, int stride) => List(array, stride, e => Str(*(double*)(e + 8)));

    /// <summary>
    /// A CVektor is 32 bytes, that is four doubles, with x in v[1] at byte offset 8. This is the
    /// offset that Values and H13's pointer listing read back.
    /// </summary>
    internal static CVektor* Vektor(double x)
    {
        double* v = New<double>(32);
        v[1] = x;
        return (CVektor*)v;
    }

    /// <summary>A VARIANT as "vt value".</summary>
    internal static string Variant(nint v) => ("vt " + *(ushort*)v + " " + *(ushort*)v switch
    {
        3 => *(int*)(v + 8) + "",
        5 => Str(*(double*)(v + 8)),
        8 => "\"" + Marshal.PtrToStringUni(*(int*)(v + 8)) + "\"",
        11 => *(short*)(v + 8) + "",
        _ => "",
    }).TrimEnd();

    /// <summary>
    /// Parses "A,B,TEXT" into a 12-byte identifier: two ints at +0 and +4, then a CStringA at +8.
    /// For example, "1,2,X" gives id[0] = 1, id[1] = 2 and the string "X". Fewer than three
    /// comma-separated parts, or a non-integer in the first two, makes the parse throw. Parts after
    /// the third are ignored.
    /// </summary>
    internal static CCoordinateSystemIdentifer* Identifier(string text)
    {
        string[] parts = text.Split(',');
        int* id = New<int>(12);
        id[0] = int.Parse(parts[0]);
        id[1] = int.Parse(parts[1]);
        CString((nint)(id + 2), parts[2]);
        return (CCoordinateSystemIdentifer*)id;
    }

    /// <summary>
    /// Fills every byte with 7, so that Same can check that a copy carries the source's bytes in
    /// the compared range.
    /// </summary>
    internal static nint Block(int size)
    {
        byte* p = New<byte>((uint)size);
        new Span<byte>(p, size).Fill(7);
        return (nint)p;
    }

    /// <summary>
    /// Compares count bytes starting at offset in both blocks and is true only if all of them
    /// match. For example, offset 16 with count 312 covers bytes 16 to 327.
    /// </summary>
    internal static bool Same(nint copy, nint source, int offset, int count) =>
        new ReadOnlySpan<byte>((void*)(copy + offset), count).SequenceEqual(new ReadOnlySpan<byte>((void*)(source + offset), count));

    /// <summary>
    /// Runs one fixed sequence: set the first object, check that get returns that same reference,
    /// set a second object, check that it replaced the first, then free. The slot is the pointer
    /// returned by the root's constructor, read only after free to see whether it was cleared to 0.
    /// Because T is a class, == here compares references.
    /// </summary>
    internal static string Root<T>(Func<T> make, Action<T> set, Func<T> get, Action free, nint* slot) where T : class
    {
        T first = make(), second = make();
        set(first);
        bool held = get() == first;
        set(second);
        bool replaced = get() == second;
        free();
        return $"held {held}, replaced {replaced}, freed {*slot == 0}";
    }

    /// <summary>The texts (in order) in nodes linked below the tree's head, walked and erased; at textOffset 20 a key at +16.</summary>
    internal static string Tree(string name, nint tree, Func<int> node, int textOffset, string[] texts, Action<int> erase)
    {
        // The container's first int is its head node. Tree writes the node count into the second
        // int at +4.
        int head = *(int*)tree;
        // One node is allocated per text. For the map (textOffset 20), the int at +16 is the key,
        // set to the text's index. For the other trees, the 0 lands at +16, where CString then
        // places the text.
        int[] nodes = new int[texts.Length];
        for (int i = 0; i < nodes.Length; i++)
        {
            nodes[i] = node();
            *(int*)(nodes[i] + 16) = textOffset == 20 ? i : 0;
            CString(nodes[i] + textOffset, texts[i]);
        }
        // The head's +4 gets the root, its +0 the leftmost (first) node and its +8 the rightmost
        // (last) node. With no texts, all three point back at the head. An in-order walk follows
        // the order of the array, which is why H21 sorts the texts first.
        int root = *(int*)(head + 4) = Link(head, head, nodes, 0, nodes.Length);
        *(int*)head = nodes.Length == 0 ? head : nodes[0];
        *(int*)(head + 8) = nodes.Length == 0 ? head : nodes[^1];
        *(int*)(tree + 4) = nodes.Length;
        // The walk must run before erase, because erase is handed the root and the nodes are not
        // read after it.
        string s = name + ":" + Walk(root, textOffset) + "\n";
        erase(root);
        return s;
    }

    /// <summary>
    /// Builds a balanced tree by taking the middle node of [lo, hi) as the subtree root, with left
    /// child at +0, parent at +4 and right child at +8. An empty range returns the head, which Walk
    /// treats as the end of a branch. Example with three nodes: m = 1, so nodes[1] is the root,
    /// Link(0, 1) gives nodes[0] on the left, Link(2, 3) gives nodes[2] on the right, and their
    /// children are the head.
    /// </summary>
    internal static int Link(int head, int parent, int[] nodes, int lo, int hi)
    {
        if (lo >= hi)
        {
            return head;
        }
        int m = (lo + hi) / 2, n = nodes[m];
        *(int*)(n + 4) = parent;
        *(int*)n = Link(head, n, nodes, lo, m);
        *(int*)(n + 8) = Link(head, n, nodes, m + 1, hi);
        return n;
    }

    /// <summary>The texts below n in order; the head (+13 set) ends a branch.</summary>
    internal static string Walk(int n, int textOffset) => *(bool*)(n + 13) ? "" :
        Walk(*(int*)n, textOffset) + " " + (textOffset == 20 ? *(int*)(n + 16) + "=" : "") + Text(n + textOffset) + Walk(*(int*)(n + 8), textOffset);
}

internal static unsafe partial class Program
{
    /// <summary>H12 BOOLS ELEMENTS ITEMS [CUT]: an element has its work unit at +4.</summary>
    internal static string H12(string[] a)
    {
        // Each argument is a comma list: bools like "1,0,1", units like "5,7", items like
        // "a:3,b:4". An empty argument still yields one empty entry, which int.Parse then rejects
        // for units or items.
        string[] bools = a[0].Split(','), units = a[1].Split(','), items = a[2].Split(',');
        // Each array is a 20-byte CArray block whose data pointer is at +4 and size at +8, the
        // offsets List and the loops below read.
        BoolArray* b = New<BoolArray>(20);
        ElementBasisEintragPtrArray* p = New<ElementBasisEintragPtrArray>(20);
        ProdTableItemArray* t = New<ProdTableItemArray>(20);
        // The sizes are set before the loops, so the data buffers already hold every element the
        // loops write into.
        SetBoolArraySize(b, bools.Length, -1);
        SetElementBasisEintragPtrArraySize(p, units.Length, -1);
        SetProdTableItemArraySize(t, items.Length, -1);
        // Only "1" counts as true. Any other text, such as "0" or "yes", stores false.
        for (int i = 0; i < bools.Length; i++)
        {
            *GetBoolAt(b, i) = bools[i] == "1";
        }
        for (int i = 0; i < units.Length; i++)
        {
            // Each element is an 8-byte block with its work unit in the second int (+4), where
            // Arrays reads it. The pointer is stored as a 4-byte int in the pointer array.
            int* element = New<int>(8);
            element[1] = int.Parse(units[i]);
            ((int*)*(int*)((nint)p + 4))[i] = (int)element;
        }
        for (int i = 0; i < items.Length; i++)
        {
            // Item i starts at data + i × 12, with its text at +4 and number at +8. For example,
            // "a:3" stores "a" and 3. An item without ':' makes the index [1] throw.
            nint item = *(int*)((nint)t + 4) + i * 12;
            CString(item + 4, items[i].Split(':')[0]);
            *(int*)(item + 8) = int.Parse(items[i].Split(':')[1]);
        }
        // The three arrays are written to one storing archive in a fixed order. Loading must read
        // them back in the same order, because the archive is read sequentially.
        CArchive* ar = CArchive_Create(false, null);
        SerializeBoolArray(b, ar);
        SerializePointerArray(p, ar);
        SerializeProdTable(t, ar);
        byte[] data = CArchive_Data(ar);
        // The stored size and contents are captured before any bytes are cut off.
        string s = $"stored {data.Length} bytes: {Arrays(b, p, t)}\n";
        // Drops CUT bytes from the end: with 30 stored bytes and CUT = 4, 26 remain. A CUT larger
        // than the data length makes the slice throw.
        data = data[..^(a.Length > 3 ? int.Parse(a[3]) : 0)];
        // Fresh arrays ensure that anything printed after loading came from the archive, not from
        // the stored arrays.
        b = New<BoolArray>(20);
        p = New<ElementBasisEintragPtrArray>(20);
        t = New<ProdTableItemArray>(20);
        ar = CArchive_Create(true, data);
        // A load from cut data may raise. Its message is printed instead of the arrays, because
        // they may be only partly filled.
        string error = Raises(() =>
        {
            SerializeBoolArray(b, ar);
            SerializePointerArray(p, ar);
            SerializeProdTable(t, ar);
        });
        return s + $"loaded {data.Length} bytes: {(error != "" ? error : Arrays(b, p, t))}\n";
    }

    /// <summary>H13 VALUES...: the values are the vectors' x and the copies' values.</summary>
    internal static string H13(string[] a)
    {
        // At least one value is needed, since x[0] and x[n - 1] are read below.
        double[] x = a.Select(Num).ToArray();
        int n = x.Length;
        VektorArray* v = New<VektorArray>(20), w = New<VektorArray>(20);
        ElementBasisEintragPtrArray* p = New<ElementBasisEintragPtrArray>(20);
        foreach (double e in x)
        {
            // Each value is added as its own vector, so indices 0 to n − 1 hold the values in
            // argument order.
            AddVektor(v, Vektor(e));
        }
        // SetAtGrow at n + 1 grows v to n + 2 elements. Index n is not set by this job; it is
        // whatever growing leaves there. For example, with values 1 and 2, index 3 holds 1 and
        // index 2 is the grown slot.
        SetVektorAtGrow(v, n + 1, Vektor(x[0]));
        // w already holds one vector (the last value) before the append, and the returned index is
        // printed as where v's vectors begin in w.
        AddVektor(w, Vektor(x[n - 1]));
        int first = AppendVektoren(w, v);
        // Each pointer entry is set to the address GetVektorAt returns for v's element i. The
        // listing below reads the double at +8 through each of these addresses.
        SetElementBasisEintragPtrArraySize(p, n + 2, -1);
        for (int i = 0; i < n + 2; i++)
        {
            ((int*)*(int*)((nint)p + 4))[i] = (int)GetVektorAt(v, i);
        }
        // Removes one entry at index 1, so the listing shows n + 1 values, with v's second vector
        // missing.
        RemovePointersAt(p, 1, 1);
        var s = new StringBuilder($"Add, SetAtGrow({n + 1}): {Values(v, 32)}\nAppend at {first}: {Values(w, 32)}\n");
        // GetAt(n + 2) asks for one index past the last element. Raises prints its message, or
        // nothing if the call returns.
        s.Append($"RemoveAt(1): {List(p, 4, e => Str(*(double*)(*(int*)e + 8)))}\nGetAt({n + 2}): {Raises(() => GetVektorAt(v, n + 2))}\nmenu items Add at");
        // Menu items are 28-byte blocks with the value as a double at +8 (item[1]). The index each
        // AddNewMenuItem returns is printed in turn.
        NewMenuItemArray* menu = New<NewMenuItemArray>(20);
        foreach (double e in x)
        {
            double* item = New<double>(28);
            item[1] = e;
            s.Append(' ').Append(AddNewMenuItem(menu, (CNewMenuItem*)item));
        }
        // Each clamp presetting (16 bytes) starts with 1 and has the value at +8, so have the machining settings (88 bytes).
        nint preset = (nint)New<byte>(44);
        // The 44-byte presetting holds a clamp array at +4, whose data pointer is at +8, and a
        // machining array at +24, whose data pointer is at +28. Both are sized to n so the loop
        // can write into them directly.
        SetPresettingParaArraySize((PresettingParaArray*)(preset + 4), n, -1);
        SetMachiningSettingArraySize((MachiningSettingArray*)(preset + 24), n, -1);
        // Clamp i lies at data + i × 16 and machining setting i at data + i × 88. Both get x[i] in
        // the double at +8; the clamp also gets the long 1 in its first 8 bytes.
        for (int i = 0; i < n; i++)
        {
            *(long*)(*(int*)(preset + 8) + i * 16) = 1;
            *(double*)(*(int*)(preset + 8) + i * 16 + 8) = *(double*)(*(int*)(preset + 28) + i * 88 + 8) = x[i];
        }
        // SetAtGrow at index 1 places the preset into a two-element array. The printed clamps and
        // machining values are read from the stored element at index 1, not from the source block.
        PresettingArray* presets = New<PresettingArray>(20);
        SetPresettingAtGrow(presets, 1, (CPresetting*)preset);
        nint copy = (nint)GetPresettingAt(presets, 1);
        s.Append($": {Values(menu, 28)}\npresetting SetAtGrow(1): clamps {Values((void*)(copy + 4), 16)}, their first bytes {List((void*)(copy + 4), 16, e => *(long*)e + "")}");
        // The 24-byte contour variable holds a CStringA at +4 with the first argument's text and a
        // _variant_t at +8 assigned x[0]. A double prints as vt 5 in Variant.
        nint variable = (nint)New<byte>(24);
        CString(variable + 4, a[0]);
        VariantAssign((_variant_t*)(variable + 8), x[0]);
        StoerkonturVariableArray* variables = New<StoerkonturVariableArray>(20);
        // SetAtGrow(1) yields two elements, and the 24-byte-stride listing prints both, the grown
        // index 0 included.
        SetStoerkonturVariableAtGrow(variables, 1, (CStoerkonturVariable*)variable);
        s.Append($", machining {Values((void*)(copy + 24), 88)}\ncontour variables SetAtGrow(1): {List(variables, 24, e => $"\"{Text(e + 4)}\" {Variant(e + 8)}")}\n");
        return s.ToString();
    }

    /// <summary>H14 TEXT DOUBLE INT BOOL A B.</summary>
    internal static string H14(string[] a)
    {
        // Each _bstr_t is a 4-byte block holding one pointer, to its shared data; the reference
        // count sits at +8 of that data.
        _bstr_t* first = New<_bstr_t>(4), second = New<_bstr_t>(4), wide = New<_bstr_t>(4);
        ConstructBstrFromNarrow(first, NarrowAlloc(a[0]));
        nint data = *(int*)first;
        // The host's _bstr_t copy shares the data and counts one more reference.
        *(int*)second = (int)data;
        *(int*)(data + 8) += 1;
        // The narrow text is fetched twice. Equal pointers mean the second fetch returned the same
        // buffer as the first.
        sbyte* narrow = BstrDataGetString((_bstr_t.Data_t*)data);
        var s = new StringBuilder($"_bstr_t \"{a[0]}\": narrow \"{NarrowText(narrow)}\", made once {BstrDataGetString((_bstr_t.Data_t*)data) == narrow}, refs {*(int*)(data + 8)}");
        // second still holds a reference, so the count printed next shows the drop by one.
        // DestructBstr(second) then releases the remaining one.
        BstrFree(first);
        s.Append($", after a release {*(int*)(data + 8)}\n");
        DestructBstr(second);
        // fixed pins the argument's characters, so the pointer stays valid for the whole wide
        // constructor call.
        fixed (char* chars = a[0])
        {
            ConstructBstr(wide, (ushort*)chars);
        }
        // Two hops, from the _bstr_t to its data and from the data's first int to the BSTR itself.
        // SysStringByteLen counts 2 bytes per character, so "abc" gives 6.
        int bstr = *(int*)*(int*)wide;
        s.Append($"wide _bstr_t: \"{Marshal.PtrToStringUni(bstr)}\", {SysStringByteLen((ushort*)bstr)} bytes\n");
        DestructBstr(wide);
        // v is reassigned four times, and each print reads it right after its own assignment. A
        // bool prints as vt 11 with the short at +8, so true shows as -1, the VARIANT_TRUE value.
        _variant_t* v = New<_variant_t>(16), c = New<_variant_t>(16), m = New<_variant_t>(16);
        s.Append($"variant {a[1]}: {Variant((nint)VariantAssign(v, Num(a[1])))}\nvariant {a[2]}: {Variant((nint)VariantAssign(v, int.Parse(a[2])))}\n");
        s.Append($"variant {a[3] == "1"}: {Variant((nint)VariantAssign(v, a[3] == "1"))}\nvariant \"{a[0]}\": {Variant((nint)VariantAssign(v, NarrowAlloc(a[0])))}\n");
        // At this point v holds the string from the last assignment. "own string" compares the
        // BSTR pointers at +8, so true means the copy points at a different buffer from v.
        ConstructVariant(c, (tagVARIANT*)v);
        s.Append($"copy: {Variant((nint)c)}, own string {*(int*)((nint)c + 8) != *(int*)((nint)v + 8)}\n");
        // Built from v with false as the third argument. The source is printed again afterwards to
        // show what the construction left in it.
        ConstructVariant(m, (tagVARIANT*)v, false);
        s.Append($"move: {Variant((nint)m)}, source {Variant((nint)v)}\n");
        // The COleVariant is built from a CStringA placed in its own 4-byte block, filled with the
        // first argument.
        s.Append($"COleVariant: {Variant((nint)ConstructOleVariant(New<COleVariant>(16), CString((nint)New<int>(4), a[0])))}\n");
        // A raise from AtlAddThrow replaces the sum in the output. Without one, sum holds the
        // value the call returned.
        uint left = uint.Parse(a[4]), right = uint.Parse(a[5]), sum = 0;
        string error = Raises(() => sum = AtlAddThrow(left, right));
        return s.Append($"AtlAddThrow({left}, {right}): {(error != "" ? error : sum)}\n").ToString();
    }

    /// <summary>H15 TEXT...</summary>
    internal static string H15(string[] a)
    {
        var s = new StringBuilder();
        // The text lives as a CStringA at +40 of the 44-byte parameter. It is overwritten for each
        // argument before the numeric check.
        CXmlParameter* parameter = New<CXmlParameter>(44);
        foreach (string text in a)
        {
            CString((nint)parameter + 40, text);
            s.Append($"\"{text}\": {(XmlParameterIsNumeric(parameter) ? "accepted" : "refused")}\n");
        }
        // The output labels these fresh pointer blocks as null and prints what dereferencing each
        // raises, or an empty field if nothing is raised.
        IXMLDOMDocumentPtr* document = New<IXMLDOMDocumentPtr>(4);
        IXMLDOMNodePtr* node = New<IXMLDOMNodePtr>(4);
        s.Append($"null DOM pointers: {Raises(() => IXMLDOMDocumentPtrArrow(document))}, {Raises(() => IXMLDOMNodePtrArrow(node))}\n");
        *(int*)document = (int)New<int>(4);
        s.Append($"DOM pointer returned: {(int)IXMLDOMDocumentPtrArrow(document) == *(int*)document}\n");
        CCamXmlData* xml = New<CCamXmlData>(16);
        // The flag is read once before the set and once after, so both states appear on one line.
        bool flag = CamXmlDataGetFlag(xml);
        CamXmlDataSetFlag(xml);
        s.Append($"XML data flag: {flag}, set {CamXmlDataGetFlag(xml)}\nXML output: {XmlOutputWriteProfiles(New<CXmlOutput_Hs100>(4), null, null, New<ATL.CStringA>(4))}\n");
        // One 64-byte block is passed to both destructors in turn.
        nint profile = (nint)@new(64);
        DestructXmlProfildatenAuflagenV1((CXmlProfildaten_Auflagen_V1*)profile);
        DestructXmlProfildatenAuflagenV2((CXmlProfildaten_Auflagen_V2*)profile);
        return s.Append("profile data V1 and V2 torn down\n").ToString();
    }

    /// <summary>H16 ID ID ORIGIN ZERO TAG...: a system has its value at +8, the zero point also in its int at +456.</summary>
    internal static string H16(string[] a)
    {
        // Both identifiers go through Identifier, so each argument must have the "A,B,TEXT" form.
        var s = new StringBuilder($"identifiers {a[0]} and {a[1]}: {(CoordinateSystemIdentiferEquals(Identifier(a[0]), Identifier(a[1])) ? "equal" : "different")}\n");
        // Each coordinate system is 472 bytes with its value as a double at +8. The zero point
        // also carries its value, truncated to an int, at +456.
        nint twin = (nint)New<byte>(952), origin = (nint)New<byte>(472), zero = (nint)New<byte>(472);
        *(double*)(origin + 8) = Num(a[2]);
        *(double*)(zero + 8) = Num(a[3]);
        *(int*)(zero + 456) = (int)Num(a[3]);
        // The printed offsets show where the twin keeps the two systems, at +8 and +480. The
        // origin's value appears at 8 + 8 = 16, the zero point's at 480 + 8 = 488, and its int at
        // 480 + 456 = 936.
        TwinCoordinateSystemSetOrigin((CTwinCoordinateSystem*)twin, (CCoordinateSystem*)origin);
        TwinCoordinateSystemSetZeroPoint((CTwinCoordinateSystem*)twin, (CCoordinateSystem*)zero);
        s.Append($"twin: origin {Str(*(double*)(twin + 16))}, zero point {Str(*(double*)(twin + 488))}, int at 936 {*(int*)(twin + 936)}\n");
        // The bools printed after the toggle sit at the same offset, 36, into each system: 8 + 36
        // = 44 and 480 + 36 = 516.
        TwinCoordinateSystemToggleFlags((CTwinCoordinateSystem*)twin);
        // The source line is filled with 7s and copied into a separate block. Same then compares
        // all 208 bytes.
        nint line = Block(208), lineCopy = (nint)New<byte>(208);
        CopyGeoLineElement((CGeoLineElement*)lineCopy, (CGeoLineElement*)line);
        s.Append($"flipped: {*(bool*)(twin + 44)} {*(bool*)(twin + 516)}\nline element copied: {Same(lineCopy, line, 0, 208)}\n");
        // Each remaining argument is an int tag written at +8 of a 536-byte curve. The two
        // comparisons cover the arc (bytes 16 to 327) and the line (bytes 328 to 535, ending at
        // 328 + 208 = 536).
        foreach (string tag in a[4..])
        {
            nint curve = Block(536), copy = (nint)New<byte>(536);
            *(int*)(curve + 8) = int.Parse(tag);
            CopyGeoCurveElement((CGeoCurveElement*)copy, (CGeoCurveElement*)curve);
            s.Append($"curve element tag {*(int*)(copy + 8)}: arc copied {Same(copy, curve, 16, 312)}, line copied {Same(copy, curve, 328, 208)}\n");
        }
        return s.ToString();
    }

    /// <summary>H19 GUID.</summary>
    internal static string H19(string[] a)
    {
        // Each root is an 8-byte block. The pointer its constructor returns is the slot that Root
        // reads after free.
        WindowPositioningRoot* positioning = New<WindowPositioningRoot>(8);
        WindowResolutionRoot* resolution = New<WindowResolutionRoot>(8);
        string s = "window positioning: " + Root(() => new CWindowPositioning(), t => AssignWindowPositioningRoot(positioning, t), () => GetWindowPositioningRootTarget(positioning), () => DestructWindowPositioningRoot(positioning), (nint*)ConstructWindowPositioningRoot(positioning));
        // The module has no getter for the resolution: the host reads the handle's target.
        s += "\nresolution: " + Root(() => new WindowResolution(), t => AssignWindowResolutionRoot(resolution, t), () => (WindowResolution)GCHandle.FromIntPtr(*(nint*)resolution).Target,
            () => DestructWindowResolutionRoot(resolution), (nint*)ConstructWindowResolutionRoot(resolution));
        // Guid.ToByteArray gives the 16-byte layout of the Windows GUID structure, copied byte for
        // byte into the block. An unparsable argument makes Guid.Parse throw.
        _GUID* guid = New<_GUID>(16);
        Marshal.Copy(Guid.Parse(a[0]).ToByteArray(), 0, (nint)guid, 16);
        return s + $"\nGUID {a[0]}: {FromGUID(guid)}\n";
    }

    /// <summary>H20 REASON DOMAINS: each domain's unload handler is called twice.</summary>
    internal static string H20(string[] a)
    {
        // The reason is set before the start-up checks, which are printed right after.
        __native_dllmain_reason = uint.Parse(a[0]);
        var s = new StringBuilder($"start-up: NativeDllIsSafeForManagedCode {NativeDllIsSafeForManagedCode()}, DefaultDomainNeedsInitialization {DefaultDomainNeedsInitialization()}, DoNothing {DoNothing(null)}\n");
        // The 8-byte language support's first field is a GCHandle. After InitializeUninitializer,
        // its target is printed as the error message.
        CrtImplementationDetails.LanguageSupport* support = New<CrtImplementationDetails.LanguageSupport>(8);
        ConstructLanguageSupport(support);
        LanguageSupportInitializeDefaultAppDomain(support);
        s.Append($"default domain entered: DefaultDomainNeedsInitialization {DefaultDomainNeedsInitialization()}, DefaultDomainNeedsUninitialization {DefaultDomainNeedsUninitialization()}\n");
        LanguageSupportInitializeUninitializer(support);
        s.Append($"error message: {GCHandle.FromIntPtr(*(nint*)support).Target}");
        DestructLanguageSupport(support);
        // The domain flag and count are set before the two callbacks are registered and the
        // domains are unloaded.
        CurrentDomainInitialized = 1;
        AllDomainsCount = int.Parse(a[1]);
        // Both callbacks append to exits, so the printed order shows the order in which unloading
        // runs them.
        _atexit_m(&FirstAtExit);
        _atexit_m(&SecondAtExit);
        // The domain count is re-parsed on every pass; it is the same DOMAINS argument set as
        // AllDomainsCount above.
        for (int domain = 1; domain <= int.Parse(a[1]); domain++)
        {
            // Each domain has its own unload flag.
            InitCurrentDomainUninitialized();
            // Unload runs twice per domain. exits is cleared after each domain, so each line shows
            // only the callbacks run for that domain, or "none".
            LanguageSupportDomainUnload(null, EventArgs.Empty);
            LanguageSupportDomainUnload(null, EventArgs.Empty);
            s.Append($"domain {domain} unloads: exit callbacks{(exits.Length == 0 ? " none" : exits)}, default domain uninitialized {!DefaultDomainInitializedPerProcess}\n");
            exits.Clear();
        }
        // Each per-domain flag is initialised again, and all seven are printed on one line.
        InitCurrentDomainInitialized();
        InitCurrentDomainUninitialized();
        InitCurrentDomainIsDefaultDomain();
        InitCurrentDomainInitializedVtables();
        InitCurrentDomainInitializedNative();
        InitCurrentDomainInitializedPerProcess();
        InitCurrentDomainInitializedPerAppDomain();
        return s.Append($"reset: {CurrentDomainInitialized} {CurrentDomainUninitialized} {CurrentDomainIsDefaultDomain} {CurrentDomainInitializedVtables} {CurrentDomainInitializedNative} {CurrentDomainInitializedPerProcess} {CurrentDomainInitializedPerAppDomain}\n").ToString();
    }

    /// <summary>
    /// Shared by the two exit callbacks and H20, which prints and clears it per domain. It is
    /// static, so anything left in it carries over between calls.
    /// </summary>
    private static readonly StringBuilder exits = new StringBuilder();

    private static void FirstAtExit() => exits.Append(" first");

    private static void SecondAtExit() => exits.Append(" second");

    /// <summary>H21 COUNT TEXT...</summary>
    internal static string H21(string[] a)
    {
        // Ordinal sorting makes the in-order walk print the texts in sorted order, which Link's
        // balanced build needs. Duplicate texts are kept.
        string[] texts = a[1..].OrderBy(t => t, StringComparer.Ordinal).ToArray();
        std.StringMapTree* tree = ConstructStringMapTree(New<std.StringMapTree>(8), null, null);
        std.IntStringMap* map = ConstructMap(New<std.IntStringMap>(8), null, null);
        std.ToolTree* tools = ConstructToolTree(New<std.ToolTree>(8), null, null);
        // The tree and tool tree keep the text at +16. The map keeps it at +20, with the index key
        // at +16, so its lines print "index=text".
        var s = new StringBuilder(Tree("tree", (nint)tree, () => (int)AllocateStringMapNodes(1, null), 16, texts, root => EraseStringMapSubtree(tree, (std.StringMapNode*)root)));
        s.Append(Tree("map", (nint)map, () => (int)AllocateNodes(1, null), 20, texts, root => EraseSubtree(map, (std.IntStringMapNode*)root)));
        s.Append(Tree("tool tree", (nint)tools, () => (int)AllocateToolNodes(1, null), 16, texts, root => EraseToolSubtree(tools, (std.ToolTreeNode*)root)));
        // The three containers are torn down only after Tree has erased all their nodes.
        DestructStringMapBase((std.StringMapBase*)tree);
        FreeNode((std.IntStringMapNodeHolder*)map);
        DestructToolTreeBase((std.ToolTreeBase*)tools);
        // A list: its head links to itself; a node has the next +0, the previous +4 and the text's index +8.
        int head = (int)ewn(1, null);
        *(int*)head = *(int*)(head + 4) = head;
        // Each node is linked in before the head. Its next is the head, its previous is the old
        // last, and both the old last's next and the head's previous now point at it. For the
        // first node, the old last is the head, so the head's next and previous both become that
        // node.
        for (int i = 0; i < texts.Length; i++)
        {
            int node = (int)ewn(1, null), last = *(int*)(head + 4);
            *(int*)node = head;
            *(int*)(node + 4) = last;
            *(int*)(node + 8) = i;
            *(int*)last = *(int*)(head + 4) = node;
        }
        s.Append("list:");
        // next is read before ety is called on the node, so the walk never reads a node after
        // passing it to ety.
        for (int node = *(int*)head, next; node != head; node = next)
        {
            s.Append(' ').Append(texts[*(int*)(node + 8)]);
            next = *(int*)node;
            ety(null, (std.de*)node);
        }
        // The head is passed to ety last, once the loop has moved past every node.
        ety(null, (std.de*)head);
        // A large COUNT may make the allocation raise; its message is printed in place of "made".
        uint count = uint.Parse(a[0]);
        string error = Raises(() => delete(AllocateStringMapNodes(count, null)));
        return s.Append($"\nall torn down\nallocation of {count} tree nodes: {(error == "" ? "made" : error)}\n").ToString();
    }
}
