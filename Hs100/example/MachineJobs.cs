// The machine jobs (H1-H5, H9-H11, H18): the host's machine, machine manager, access, tool data,
// PLC data, task coordination, NC element and machine data, handed to the module's entry points.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static MachineHost;
using static Module1;

/// <summary>What the host sets up for the machine jobs, and how they read and print values.</summary>
internal static unsafe class MachineHost
{
    /// <summary>
    /// A machine made by the module with work units of the listed types ("1,5"; "-" for none);
    /// the machine manager (pGlobalMachineManager) holds it unless it is a second machine.
    /// </summary>
    internal static CMachine* Machine(string types, bool managed = true)
    {
        // Types are split on commas, and empty entries and "-" are dropped. "1,5" adds units of
        // type 1 then 5, while "-" adds none.
        CMachine* machine = (CMachine*)CreateMachineHs100();
        foreach (string type in types.Split(',', StringSplitOptions.RemoveEmptyEntries).Where(t => t != "-"))
        {
            CMachine_AddWorkUnit(machine, int.Parse(type));
        }
        // Creating the manager replaces pGlobalMachineManager. H11 passes false for its second
        // machine, so the manager keeps the first one.
        if (managed)
        {
            pGlobalMachineManager = CGlobalMachineManager_Create(machine);
        }
        return machine;
    }

    /// <summary>
    /// Returns the fallback value when index i is past the end of the arguments.
    /// </summary>
    internal static string At(string[] a, int i, string value) => i < a.Length ? a[i] : value;

    /// <summary>
    /// Only the exact strings "1" and "true" count as set; "True" or "yes" do not.
    /// </summary>
    internal static bool Flag(string value) => value is "1" or "true";

    /// <summary>
    /// Each line is formatted with the invariant culture and ends with a newline, so doubles print
    /// with '.'.
    /// </summary>
    internal static string Lines(IEnumerable<FormattableString> lines) => string.Concat(lines.Select(l => FormattableString.Invariant(l) + "\n"));

    /// <summary>The name of the object's runtime class, if its vtable gives one.</summary>
    internal static string ClassName(void* o)
    {
        // If the vtable has no GetRuntimeClass entry, AfxVirtual gives null and no call is made.
        var getRuntimeClass = (delegate*<CObject*, CRuntimeClass*>)AfxVirtual((CObject*)o, AfxVtbl.GetRuntimeClass);
        return getRuntimeClass == null ? "no runtime class" : Name(getRuntimeClass((CObject*)o));
    }

    internal static string Name(CRuntimeClass* c) => NarrowText(c->m_lpszClassName);

    /// <summary>A product table (ProdTableItemArray) as index:text:number items.</summary>
    internal static string Table(CPLC_Daten_Hs100* plc)
    {
        // The product table sits at +8 of the PLC data, so its data pointer is at +12 and its size
        // at +16. Items are 12 bytes, with the text at +4 and the number at +8.
        int data = *(int*)((nint)plc + 12);
        return string.Join(" ", Enumerable.Range(0, *(int*)((nint)plc + 16)).Select(i =>
            i + ":" + CStringGet((ATL.CStringA*)(data + i * 12 + 4)) + ":" + *(int*)(data + i * 12 + 8)));
    }
}

internal static partial class Program
{
    /// <summary>H1 SIDE UNIT [TYPES]: the machine's rules for a fallback side and a work unit.</summary>
    internal static unsafe string H1(string[] a)
    {
        // The same side is used for every side argument below, including both side parameters of
        // GetOffsetVektor.
        int side = int.Parse(a[0]), unit = int.Parse(a[1]);
        // Without TYPES, "-" makes a machine with no work units.
        CMachine_Hs100* machine = (CMachine_Hs100*)Machine(At(a, 2, "-"));
        double offset;
        bool offsetFound = GetOffsetUnknownSavePlane(machine, &offset, side);
        uint axes;
        bool axesFound = GetPermittedSavePlaneAxes(machine, &axes, side, unit);
        // The magazine place ident is 16 bytes; its three ints after the first are printed.
        int* ident = (int*)@new(16);
        bool identFound = GetMagazinePlaceIdent(machine, 0, (CMagazinePlaceIdent*)ident);
        // contours[2] is the int at +8, the size of the 20-byte array block.
        int* contours = (int*)@new(20);
        int start;
        bool contoursFound = GetClampContours(machine, (CContourClampArray*)contours, &start, (CProfilDaten_pArray*)@new(20), null);
        // The vector is four doubles; the three after the first are printed.
        double* vector = (double*)@new(32);
        bool vectorFound = GetOffsetVektor(machine, (CVektor*)vector, side, side, null);
        // A stack int serves as the 4-byte CStringA that CheckMachine writes its message into.
        int message = 0;
        bool checkedOk = CheckMachine(machine, (ATL.CStringA*)&message);
        return Lines(new FormattableString[]
        {
            $"save-plane offset: {offsetFound} {offset}",
            $"permitted axes: {axesFound} {axes}",
            $"work-unit distance: {GetWorkUnitDistance(machine, unit)}",
            $"magazine place: {identFound} {ident[1]} {ident[2]} {ident[3]}",
            $"clamp contours: {contoursFound} {contours[2]} start {start}",
            $"offset vector: {vectorFound} {vector[1]} {vector[2]} {vector[3]}",
            $"save plane allowed: {IsSavePlaneAllowed(machine, side)}",
            $"check: {checkedOk} \"{CStringGet((ATL.CStringA*)&message)}\"",
            $"enabled: {IsEnabled(machine)}",
            $"available: {IsAvailable(machine)}",
        });
    }

    /// <summary>H2 [MACRO CURVE]: the machine access's values, objects and checks; 0 hands no macro or notch curve.</summary>
    internal static unsafe string H2(string[] a)
    {
        // The 48-byte access block is passed to every call below.
        CGlobalMachineAccess_Hs100* access = (CGlobalMachineAccess_Hs100*)@new(48);
        // Each int receives an object pointer, which ClassName later reads through.
        int machineType, profile, program, workflow, dialog;
        bool typeFound = GlobalMachineAccessGetMachineTyp(access, &machineType);
        bool profileMade = GlobalMachineAccessCreateProfilDaten(access, (CProfilDaten**)&profile);
        bool programMade = GlobalMachineAccessCreateNcProgram(access, (CNcProgram**)&program);
        bool workflowMade = GlobalMachineAccessCreateWorkflow(access, (CWorkflow**)&workflow);
        bool dialogMade = GlobalMachineAccessCreateToolDataDlg(access, (CToolDataDlg**)&dialog);
        // Both macro and curve default to "1", which allocates a block. "0", or anything Flag
        // rejects, passes null instead.
        void* macro = Flag(At(a, 0, "1")) ? @new(16) : null;
        void* curve = Flag(At(a, 1, "1")) ? @new(16) : null;
        bool notch = GlobalMachineAccessHandleNotch(access, default, (CNewMacro*)macro, (CCoordinateSystem_pArray*)@new(20), 0, 0, (CNotchCurve*)curve, null);
        return Lines(new FormattableString[]
        {
            $"values: {fea(access)} {feb(access)} {fec(access)} type {typeFound} {machineType} {fdy(access)} {fdz(access)}",
            $"comparison dialog: {ClassName(GlobalMachineAccessCreateProfilVergleichDlg(access))}",
            $"profile data: {profileMade} {ClassName((void*)profile)}",
            $"NC program: {programMade} {ClassName((void*)program)}",
            $"workflow: {workflowMade} {ClassName((void*)workflow)}",
            $"tool data dialog: {dialogMade} {ClassName((void*)dialog)}",
            $"notch: {notch}",
            $"bar check: {fey(access, (CBar_pArray*)@new(20))}",
            $"classes: {Name(GlobalMachineAccessGetFirstViewClass(access))} {Name(GlobalMachineAccessGetSecondViewClass(access))} {Name(GlobalMachineAccessGetGLViewDxfClass(access))} {Name(GetGlobalMachineAccessBaseClass())} {Name(GlobalMachineAccessGetPageCalcWorkTimeClass(access))}",
        });
    }

    /// <summary>H3 [SETTING FLAG]: ToggleSaveMachineSetting and ToggleMachineManagerFlag from the given setting 7 and manager flag.</summary>
    internal static unsafe string H3(string[] a)
    {
        // Creates a machine without work units only so that pGlobalMachineManager exists.
        Machine("-");
        CGlobalMachineManager* manager = pGlobalMachineManager;
        // Setting 7's flag and the manager's flag are set first, so the before line shows the
        // starting state.
        CSaveMachine* setting = GlobalMachineManagerGetSaveMachine(manager, 7);
        SaveMachineSetFlag(setting, Flag(At(a, 0, "0")));
        GlobalMachineManagerSetFlag(manager, Flag(At(a, 1, "0")));
        // Attach binds the new frame window to a 0x54-byte CWnd block. The toggles are given this
        // frame.
        int frameWindow = CreateWindowExA("Frame", "", 0, 0, 800, 600, 0, 0);
        CFrameWnd* frame = (CFrameWnd*)Attach((CWnd*)@new(0x54), frameWindow);
        // Queued messages are drained first, so the loop at the end lists only what the toggles
        // post.
        while (PeekMessageA(out MSG _))
        {
        }
        var lines = new List<FormattableString> { $"before: setting {SaveMachineGetFlag(setting)} flag {GlobalMachineManagerGetFlag(manager)}" };
        // Each toggle is followed by a print of both flags, so each line shows that toggle's
        // effect.
        ToggleSaveMachineSetting(0, 0, frame);
        lines.Add($"after ToggleSaveMachineSetting: setting {SaveMachineGetFlag(setting)} flag {GlobalMachineManagerGetFlag(manager)}");
        ToggleMachineManagerFlag(0, 0, frame);
        lines.Add($"after ToggleMachineManagerFlag: setting {SaveMachineGetFlag(setting)} flag {GlobalMachineManagerGetFlag(manager)}");
        // The frame's handle is recognised by name; any other target window is printed by its
        // handle.
        while (PeekMessageA(out MSG m))
        {
            lines.Add($"posted: {m.message} to {(m.hwnd == frameWindow ? "the frame" : "window " + m.hwnd)}");
        }
        return Lines(lines);
    }

    /// <summary>H4 UNIT [TYPES...]: the tool types of the work unit, added after the given ones.</summary>
    internal static unsafe string H4(string[] a)
    {
        // Each given type is inserted at the current size, so they keep their order. For example,
        // "3 1 2" puts types 1 and 2 first for unit 3.
        CUIntArray* types = (CUIntArray*)@new(20);
        foreach (string type in a[1..])
        {
            UIntArrayInsertAt(types, *(int*)((nint)types + 8), uint.Parse(type));
        }
        bool found = GetToolTypesForWorkUnit((CToolStockManager_Hs100*)@new(16), int.Parse(a[0]), types);
        // The data pointer is at +4 and the size at +8. The list is read after the call, so it
        // includes what GetToolTypesForWorkUnit added.
        uint* data = (uint*)*(int*)((nint)types + 4);
        string list = string.Join(" ", Enumerable.Range(0, *(int*)((nint)types + 8)).Select(i => data[i]));
        return Lines(new FormattableString[] { $"{found}: {list}" });
    }

    /// <summary>H5 TYPE FEED1 FEED2: the milling and drilling rates of a tool (feeds at 0x70 and 0x78).</summary>
    internal static unsafe string H5(string[] a)
    {
        // The 0xa0-byte tool has its type as an int at 0x98.
        CToolData* tool = (CToolData*)@new(0xa0);
        *(int*)((nint)tool + 0x98) = int.Parse(a[0]);
        *(double*)((nint)tool + 0x70) = Num(a[1]);
        *(double*)((nint)tool + 0x78) = Num(a[2]);
        double milling, drilling;
        // The two rates come back through pointers, next to the returned found flag.
        bool found = GetFeedRates(&milling, &drilling, tool);
        return Lines(new FormattableString[] { $"{found}: milling {milling} drilling {drilling}" });
    }

    /// <summary>H9 ACTIVE [INDEX:TEXT:NUMBER...]: PLC data with a product table, copied, stored and loaded.</summary>
    internal static unsafe string H9(string[] a)
    {
        // A managed machine is needed so that UpdatePlc's count can be read from
        // pGlobalMachineManager.
        Machine("-");
        CPLC_Daten_Hs100* plc = (CPLC_Daten_Hs100*)CreatePlcDaten();
        *(bool*)((nint)plc + 68) = Flag(At(a, 0, "0"));
        // One item block is reused for every value and passed to SetAtGrow for each. "2:a:5" sets
        // index 2 to text "a" and number 5, and indices 0 and 1 then come from growing.
        CProdTableItem* item = (CProdTableItem*)@new(12);
        foreach (string value in a.Skip(1))
        {
            string[] parts = value.Split(':');
            CStringSet((ATL.CStringA*)((nint)item + 4), parts[1]);
            *(int*)((nint)item + 8) = int.Parse(parts[2]);
            SetProdTableItemAtGrow((ProdTableItemArray*)((nint)plc + 8), int.Parse(parts[0]), item);
        }
        // The reused item's string is destroyed and the item deleted only after every value has
        // been set.
        DestructString((ATL.CStringA*)((nint)item + 4));
        delete(item);
        // The copy goes into a freshly created PLC data object and is the one stored, checked and
        // updated below.
        CPLC_Daten_Hs100* copy = CopyPlcDaten((CPLC_Daten_Hs100*)CreatePlcDaten(), plc);
        CArchive* store = CArchive_Create(false, null);
        SerializeProdTable((ProdTableItemArray*)((nint)copy + 8), store);
        CPLC_Daten_Hs100* loaded = (CPLC_Daten_Hs100*)CreatePlcDaten();
        // The loaded table comes from the bytes stored from the copy, and is read back into a
        // third PLC data object.
        SerializeProdTable((ProdTableItemArray*)((nint)loaded + 8), CArchive_Create(true, CArchive_Data(store)));
        string text = Lines(new FormattableString[]
        {
            $"copy: {Table(copy)}",
            $"loaded: {Table(loaded)}",
            $"active: {IsPlcActive(copy)}",
            $"update: {UpdatePlc(copy)} (PLC updates {pGlobalMachineManager->m_nPlcUpdates})",
        });
        // The table is stored bytewise, so the loaded items share the copy's strings: only the
        // tables that own theirs are destroyed.
        DestructProdTable((CProdTable*)((nint)plc + 8));
        // The copy's table is destroyed after the text is built, because the loaded items read
        // during building share its strings.
        DestructProdTable((CProdTable*)((nint)copy + 8));
        return text;
    }

    /// <summary>H10 ACTIVE [CALL...]: calls start, reset=FLAG, check, change=LOAD in turn.</summary>
    internal static unsafe string H10(string[] a)
    {
        // The 0x14-byte coordination block has its active flag at 0xc and its state int at 0x10,
        // which State prints.
        CTaskCoordination_Hs100* coordination = (CTaskCoordination_Hs100*)@new(0x14);
        *(bool*)((nint)coordination + 0xc) = Flag(At(a, 0, "0"));
        CToolData* tool = (CToolData*)@new(0xa0);
        // State reads the state at 0x10 and asks IsActive, so each line shows both after the step.
        FormattableString State(string step) => $"{step} state {*(int*)((nint)coordination + 0x10)} active {TaskCoordinationIsActive(coordination)}";
        var lines = new List<FormattableString> { State("initial:") };
        foreach (string call in a.Skip(1))
        {
            // "reset=1" gives flag true. A call without "=" gives false, and the flag is used only
            // by reset and change.
            string[] parts = call.Split('=');
            bool flag = parts.Length > 1 && Flag(parts[1]);
            // An unknown call name throws ArgumentException, which this job does not catch.
            bool result = parts[0] switch
            {
                "start" => TaskCoordinationStart(coordination),
                "reset" => TaskCoordinationReset(coordination, flag),
                "check" => TaskCoordinationCheck(coordination),
                "change" => TaskCoordinationToolChange(coordination, flag, tool),
                _ => throw new ArgumentException("unknown call " + call),
            };
            lines.Add(State(call + ": " + result));
        }
        return Lines(lines);
    }

    /// <summary>
    /// H11 TYPE KIND FLAG BLOCK COMMENTS UNITS [WRITER_UNITS]: writes the element of the work-unit
    /// type for the manager's machine (UNITS), or for a second machine with WRITER_UNITS.
    /// </summary>
    internal static unsafe string H11(string[] a)
    {
        // The first machine, built from UNITS, becomes the managed one.
        CMachine* machine = Machine(a[5]);
        // With WRITER_UNITS present, the element is written for a second machine that the manager
        // does not hold.
        if (a.Length > 6)
        {
            machine = Machine(a[6], false);
        }
        // The 0x600-byte element has the type at +4, the kind at +0xc and the flag byte at 0x5fe.
        // The flag parses as an sbyte, so it must lie in -128 to 127.
        CElementBasisEintrag_Hs100* element = (CElementBasisEintrag_Hs100*)@new(0x600);
        *(int*)((nint)element + 4) = int.Parse(a[0]);
        *(int*)((nint)element + 0xc) = int.Parse(a[1]);
        *(sbyte*)((nint)element + 0x5fe) = sbyte.Parse(a[2]);
        CFile* file = CFile_Open();
        // The block number is passed by pointer, and its value after the write is printed as the
        // next block.
        int block = int.Parse(a[3]);
        string written;
        // Only CMfcException is caught and printed by kind; any other exception leaves the job.
        try
        {
            written = WriteElementBasisEintrag(element, machine, file, &block, 0, Flag(a[4])).ToString();
        }
        catch (CMfcException e)
        {
            written = "thrown " + e.Kind;
        }
        return Lines(new FormattableString[] { $"written: {written}", $"text: {CFile_Text(file)}", $"next block: {block}" });
    }

    /// <summary>H18 [VALUES...]: machine data with the seven Hs100 values copied, then initialised.</summary>
    internal static unsafe string H18(string[] a)
    {
        // The seven values fill bytes 864 to 919 of the 920-byte block, ending exactly at its end
        // (864 + 7 × 8 = 920). Fewer arguments leave the remaining values unset.
        CMachineData_Hs100* source = (CMachineData_Hs100*)@new(920);
        for (int i = 0; i < 7 && i < a.Length; i++)
        {
            *(double*)((nint)source + 864 + i * 8) = Num(a[i]);
        }
        CMachineData_Hs100* data = CopyMachineData((CMachineData_Hs100*)@new(920), source);
        // The access block's int at +44 points to a 20-byte array, which the contours check below
        // compares against.
        CGlobalMachineAccess* access = (CGlobalMachineAccess*)@new(48);
        *(int*)((nint)access + 44) = (int)@new(20);
        // The init checks read the flag byte at 448, the double at 472, and the pointers at 452
        // and 456. The last two are compared with the access block and its array at +44.
        bool initialised = InitMachineData(data, access);
        string copied = string.Join(" ", Enumerable.Range(0, 7).Select(i => (*(double*)((nint)data + 864 + i * 8)).ToString(CultureInfo.InvariantCulture)));
        return Lines(new FormattableString[]
        {
            $"copied: {copied}",
            $"init: {initialised} flag {*(sbyte*)((nint)data + 448)} value {*(double*)((nint)data + 472)} access kept {*(int*)((nint)data + 452) == (int)access} contours kept {*(int*)((nint)data + 456) == *(int*)((nint)access + 44)}",
        });
    }
}
