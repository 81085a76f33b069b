internal partial class Module1
{
    /// <summary>
    /// Cache slot passed by reference to AfxMakeVtable when a disc milling cutter page is
    /// constructed. The value returned is what the constructor stores in the page's first word.
    /// </summary>
    private static int discMillingCutterPageVtable;
    /// <summary>
    /// Same kind of slot, used by ConstructDoubleCrossHeadPage.
    /// </summary>
    private static int doubleCrossHeadPageVtable;
    /// <summary>
    /// Same kind of slot, used by ConstructMillingCutterPage.
    /// </summary>
    private static int millingCutterPageVtable;
    /// <summary>
    /// Same kind of slot, used by ConstructPageCalcWorkTime.
    /// </summary>
    private static int pageCalcWorkTimeVtable;
    /// <summary>
    /// Same kind of slot, used by ConstructGLViewDxfHs100, whose table gets neither a message map
    /// nor a data exchange entry.
    /// </summary>
    private static int glViewDxfHs100Vtable;
    /// <summary>
    /// Built by MakeMessageMap on the first call to PageCalcWorkTimeHs100GetThisMessageMap, then
    /// handed back unchanged on every later call. The next three map fields work the same way with
    /// their own getters.
    /// </summary>
    private static unsafe AFX_MSGMAP* pageCalcWorkTimeMessageMap;
    private static unsafe AFX_MSGMAP* discMillingCutterPageMessageMap;
    private static unsafe AFX_MSGMAP* doubleCrossHeadPageMessageMap;
    private static unsafe AFX_MSGMAP* millingCutterPageMessageMap;
    /// <summary>
    /// Filled on the first call to GLViewDxfHs100GetThisClass and returned from then on.
    /// pageCalcWorkTimeClass does the same for PageCalcWorkTimeHs100GetThisClass.
    /// </summary>
    private static unsafe CRuntimeClass* glViewDxfHs100Class;
    private static unsafe CRuntimeClass* pageCalcWorkTimeClass;

    /// <summary>
    /// Builds a disc milling cutter page in memory the caller supplies, in this order: the base
    /// part, then the member windows, then the table pointer in the first word. That last store
    /// replaces whatever the base constructor left in that word. The handler pointers are cast from
    /// the page type to CObject* so that one AfxMakeVtable signature serves every page type.
    /// </summary>
    internal static unsafe CToolDataPageDiscMillingCutter_Hs100* ConstructDiscMillingCutterPage(
        CToolDataPageDiscMillingCutter_Hs100* page
    )
    {
        CToolDataPage_ctor((CToolDataPage*)page);
        // Constructs five CWnd members 0x74 bytes apart, at 0x1030, 0x10a4, 0x1118, 0x118c and
        // 0x1200. The loop stops before 0x1274 because (0x1274 - 0x1030) / 0x74 is 5.
        for (int offset = 0x1030; offset < 0x1274; offset += 0x74)
        {
            CWnd_ctor((CWnd*)((int)page + offset));
        }
        *(int*)page = AfxMakeVtable(ref discMillingCutterPageVtable, &ToolDataPageGetRuntimeClass,
                (delegate*<CObject*, AFX_MSGMAP*>)(delegate*<CToolDataPageDiscMillingCutter_Hs100*, AFX_MSGMAP*>)&DiscMillingCutterPageGetMessageMap,
                (delegate*<CObject*, CDataExchange*, void>)(delegate*<CToolDataPageDiscMillingCutter_Hs100*, CDataExchange*, void>)&DiscMillingCutterPageDoDataExchange);
        // Hands back the same pointer it was given, since the page allocates nothing for itself
        // here.
        return page;
    }

    /// <summary>
    /// Follows the same three steps as the disc cutter page, but builds only one member window.
    /// </summary>
    internal static unsafe CToolDataPageDoubleCrossHead_Hs100* ConstructDoubleCrossHeadPage(
        CToolDataPageDoubleCrossHead_Hs100* page
    )
    {
        // The tool data blocks of both heads (0x1030, 0x1268) start empty, as the memory comes.
        CToolDataPage_ctor((CToolDataPage*)page);
        CWnd_ctor((CWnd*)((int)page + 0x14a0));
        *(int*)page = AfxMakeVtable(ref doubleCrossHeadPageVtable, &ToolDataPageGetRuntimeClass,
                (delegate*<CObject*, AFX_MSGMAP*>)(delegate*<CToolDataPageDoubleCrossHead_Hs100*, AFX_MSGMAP*>)&DoubleCrossHeadPageGetMessageMap,
                (delegate*<CObject*, CDataExchange*, void>)(delegate*<CToolDataPageDoubleCrossHead_Hs100*, CDataExchange*, void>)&DoubleCrossHeadPageDoDataExchange);
        return page;
    }

    internal static unsafe CToolDataPageMillingCutter_Hs100* ConstructMillingCutterPage(
        CToolDataPageMillingCutter_Hs100* page
    )
    {
        CToolDataPage_ctor((CToolDataPage*)page);
        // Constructs seven CWnd members from 0x1030 to 0x12e8, since (0x135c - 0x1030) / 0x74 is
        // 7. MillingCutterPageDoDataExchange binds all seven, and the doubles it exchanges start
        // at 0x1360, just past the last one.
        for (int offset = 0x1030; offset < 0x135c; offset += 0x74)
        {
            CWnd_ctor((CWnd*)((int)page + offset));
        }
        *(int*)page = AfxMakeVtable(ref millingCutterPageVtable, &ToolDataPageGetRuntimeClass,
                (delegate*<CObject*, AFX_MSGMAP*>)(delegate*<CToolDataPageMillingCutter_Hs100*, AFX_MSGMAP*>)&MillingCutterPageGetMessageMap,
                (delegate*<CObject*, CDataExchange*, void>)(delegate*<CToolDataPageMillingCutter_Hs100*, CDataExchange*, void>)&MillingCutterPageDoDataExchange);
        return page;
    }

    /// <summary>
    /// Ignores its argument. All three tool data page constructors install this method, so each of
    /// those pages reports the class ToolDataPageGetThisClass returns rather than a class of its
    /// own.
    /// </summary>
    internal static unsafe CRuntimeClass* ToolDataPageGetRuntimeClass(
        CObject* page
    )
    {
        return ToolDataPageGetThisClass();
    }

    /// <summary>
    /// Builds the work time page on the common config page base and then stores its own table in
    /// the first word. Unlike the tool data pages, it has no member windows to construct.
    /// </summary>
    internal static unsafe CPageCalcWorkTime_Hs100* ConstructPageCalcWorkTime(
        CPageCalcWorkTime_Hs100* page
    )
    {
        CCommonConfigPage_ctor((CCommonConfigPage*)page);
        *(int*)page = AfxMakeVtable(ref pageCalcWorkTimeVtable, &PageCalcWorkTimeGetRuntimeClass,
                (delegate*<CObject*, AFX_MSGMAP*>)(delegate*<CPageCalcWorkTime_Hs100*, AFX_MSGMAP*>)&GetPageCalcWorkTimeMessageMap,
                (delegate*<CObject*, CDataExchange*, void>)(delegate*<CPageCalcWorkTime_Hs100*, CDataExchange*, void>)&DoDataExchangePageCalcWorkTime);
        return page;
    }

    /// <summary>
    /// Ignores its argument and defers to the lazily created class below.
    /// </summary>
    internal static unsafe CRuntimeClass* PageCalcWorkTimeGetRuntimeClass(
        CObject* page
    )
    {
        return PageCalcWorkTimeHs100GetThisClass();
    }

    /// <summary>
    /// Creates the class description with the name, 240 and the two function pointers on the first
    /// call, and returns that same pointer on every later call.
    /// </summary>
    internal static unsafe CRuntimeClass* PageCalcWorkTimeHs100GetThisClass()
    {
        if (pageCalcWorkTimeClass == null)
        {
            pageCalcWorkTimeClass = AfxMakeRuntimeClass("CPageCalcWorkTime_Hs100", 240, &CreatePageCalcWorkTime, &GetPageCalcWorkTimeRuntimeClass);
        }
        return pageCalcWorkTimeClass;
    }

    /// <summary>
    /// pParent arrives as an int and is cast to a CWnd pointer for the base constructor. Nothing of
    /// the Hs100 dialog itself is set up here.
    /// </summary>
    internal static unsafe CToolDataDlg_Hs100* ConstructToolDataDlg(
        CToolDataDlg_Hs100* dialog,
        int                 pParent
    )
    {
        // The page shown in the frame (offset 0x4d4) is set by whoever fills the dialog.
        CToolDataDlg_ctor((CToolDataDlg*)dialog,(CWnd*)pParent);
        return dialog;
    }

    /// <summary>
    /// Fits the current page into the frame rectangle stored at dialog + 0x98 as left, top, right
    /// and bottom, turning it into a position and a size. For a rectangle of 10, 20, 410, 320 the
    /// page moves to (10, 20) with width 400 and height 300 and is repainted. With 0 at 0x4d4,
    /// nothing happens.
    /// </summary>
    internal static unsafe void ToolDataDlgPlacePage(
        CToolDataDlg_Hs100* dialog
    )
    {
        int page = *(int*)((int)dialog + 0x4d4);
        if (page != 0)
        {
            int* rect = (int*)((int)dialog + 0x98);
            // The window handle passed to MoveWindow is read from offset 0x20 of the page object.
            MoveWindow(*(int*)(page + 0x20),rect[0],rect[1],rect[2] - rect[0],rect[3] - rect[1],1);
        }
    }

    /// <summary>
    /// Runs the base dialog constructor first, then builds the two CProfilDaten members at 1336 and
    /// 4696, which lie 3360 bytes apart.
    /// </summary>
    internal static unsafe CProfilVergleichDlg_Hs100* ConstructProfilVergleichDlg(
        CProfilVergleichDlg_Hs100* dialog
    )
    {
        CProfilVergleichDlg_ctor((CProfilVergleichDlg*)dialog);
        CProfilDaten_ctor((CProfilDaten*)((int)dialog + 1336));
        CProfilDaten_ctor((CProfilDaten*)((int)dialog + 4696));
        return dialog;
    }

    /// <summary>
    /// Builds the base view first, then constructs a profile manager on a fresh 32-byte allocation
    /// and keeps only its pointer at offset 6696. The table pointer is stored last, with null for
    /// both the message map and the data exchange entry.
    /// </summary>
    internal static unsafe CGLViewDxfHs100* ConstructGLViewDxfHs100(
        CGLViewDxfHs100* view
    )
    {
        CGLViewDxf_ctor((CGLViewDxf*)view);
        *(int*)((int)view + 6696) = (int)CGlModeProfileManager_ctor((CGlModeProfileManager*)@new(32));
        *(int*)view = AfxMakeVtable(ref glViewDxfHs100Vtable, &GLViewDxfHs100GetRuntimeClass,null,null);
        return view;
    }

    internal static unsafe CRuntimeClass* GLViewDxfHs100GetRuntimeClass(
        CObject* view
    )
    {
        return GLViewDxfHs100GetThisClass();
    }

    /// <summary>
    /// Creates the runtime class with the name, 8816, a create function and a getter on the first
    /// call, and returns the cached pointer after that.
    /// </summary>
    internal static unsafe CRuntimeClass* GLViewDxfHs100GetThisClass()
    {
        if (glViewDxfHs100Class == null)
        {
            glViewDxfHs100Class = AfxMakeRuntimeClass("CGLViewDxfHs100", 8816, &CreateGLViewDxfHs100, &GetGLViewDxfHs100RuntimeClass);
        }
        return glViewDxfHs100Class;
    }

    /// <summary>
    /// Builds three WM_COMMAND entries that all go to one handler: EN_CHANGE (0x300) from IDs 2587
    /// to 2591 and from 2593, and BN_CLICKED (0) from 2596 and 2597. IDs 2592, 2594 and 2595 are
    /// not routed.
    /// </summary>
    internal static unsafe AFX_MSGMAP* PageCalcWorkTimeHs100GetThisMessageMap()
    {
        // Every edit and check that UpdateModifiedPageCalcWorkTime reads marks the page on a change.
        if (pageCalcWorkTimeMessageMap == null)
        {
            // Stored once as void* so that the same pointer fills all three entries.
            void* onOk = (delegate*<CPageCalcWorkTime_Hs100*, void>)&OnOkPageCalcWorkTime;
            pageCalcWorkTimeMessageMap = MakeMessageMap(
                CommandEntry(0x300,2587,2591,onOk),
                CommandEntry(0x300,2593,2593,onOk),
                CommandEntry(0,2596,2597,onOk));
        }
        return pageCalcWorkTimeMessageMap;
    }

    /// <summary>
    /// Routes WM_SHOWWINDOW to the show handler. EN_CHANGE from 0x419, 0x8ff, 0x900 and 0x50d each
    /// goes to its own handler, and BN_CLICKED from 0x549 goes to the option handler.
    /// </summary>
    internal static unsafe AFX_MSGMAP* DiscMillingCutterPageGetThisMessageMap()
    {
        if (discMillingCutterPageMessageMap == null)
        {
            discMillingCutterPageMessageMap = MakeMessageMap(
                ShowWindowEntry((delegate*<CToolDataPageDiscMillingCutter_Hs100*, int, uint, void>)&DiscMillingCutterPageOnShowWindow),
                CommandEntry(0x300,0x419,0x419, (delegate*<CToolDataPageDiscMillingCutter_Hs100*, void>)&DiscMillingCutterPageOnChangeFirstDimension),
                CommandEntry(0x300,0x8ff,0x8ff, (delegate*<CToolDataPageDiscMillingCutter_Hs100*, void>)&DiscMillingCutterPageOnChangeSecondDimension),
                CommandEntry(0x300,0x900,0x900, (delegate*<CToolDataPageDiscMillingCutter_Hs100*, void>)&DiscMillingCutterPageOnChangeThirdDimension),
                CommandEntry(0,0x549,0x549, (delegate*<CToolDataPageDiscMillingCutter_Hs100*, void>)&DiscMillingCutterPageOnClickOption),
                CommandEntry(0x300,0x50d,0x50d, (delegate*<CToolDataPageDiscMillingCutter_Hs100*, void>)&DiscMillingCutterPageOnChangeCount));
        }
        return discMillingCutterPageMessageMap;
    }

    /// <summary>
    /// Besides the show entry, one range entry covers twelve IDs, 0x901 through 0x90c inclusive,
    /// and a BN_CLICKED entry covers 0x7a6.
    /// </summary>
    internal static unsafe AFX_MSGMAP* DoubleCrossHeadPageGetThisMessageMap()
    {
        // Any edit of a head field (0x901 to 0x90c) updates the stock of both heads.
        if (doubleCrossHeadPageMessageMap == null)
        {
            doubleCrossHeadPageMessageMap = MakeMessageMap(
                ShowWindowEntry((delegate*<CToolDataPageDoubleCrossHead_Hs100*, int, uint, void>)&DoubleCrossHeadPageOnShowWindow),
                CommandEntry(0x300,0x901,0x90c, (delegate*<CToolDataPageDoubleCrossHead_Hs100*, void>)&DoubleCrossHeadPageOnUpdateStock),
                CommandEntry(0,0x7a6,0x7a6, (delegate*<CToolDataPageDoubleCrossHead_Hs100*, void>)&DoubleCrossHeadPageOnClickPlace));
        }
        return doubleCrossHeadPageMessageMap;
    }

    /// <summary>
    /// EN_CHANGE (0x300) from each of 0x910, 0x911 and 0x912 has its own handler, while
    /// EN_KILLFOCUS (0x200) from the same three IDs shares one range entry. Because the
    /// notification codes differ, the entries do not overlap.
    /// </summary>
    internal static unsafe AFX_MSGMAP* MillingCutterPageGetThisMessageMap()
    {
        // Leaving a length or the diameter (EN_KILLFOCUS) recomputes all three derived values.
        if (millingCutterPageMessageMap == null)
        {
            millingCutterPageMessageMap = MakeMessageMap(
                ShowWindowEntry((delegate*<CToolDataPageMillingCutter_Hs100*, int, uint, void>)&MillingCutterPageOnShowWindow),
                CommandEntry(0x300,0x910,0x910, (delegate*<CToolDataPageMillingCutter_Hs100*, void>)&MillingCutterPageOnChangeFirstLength),
                CommandEntry(0x300,0x911,0x911, (delegate*<CToolDataPageMillingCutter_Hs100*, void>)&MillingCutterPageOnChangeSecondLength),
                CommandEntry(0x300,0x912,0x912, (delegate*<CToolDataPageMillingCutter_Hs100*, void>)&MillingCutterPageOnChangeDiameter),
                CommandEntry(0x200,0x910,0x912, (delegate*<CToolDataPageMillingCutter_Hs100*, void>)&MillingCutterPageOnChange),
                CommandEntry(0,0x549,0x549, (delegate*<CToolDataPageMillingCutter_Hs100*, void>)&MillingCutterPageOnClickOption),
                CommandEntry(0x300,0x50d,0x50d, (delegate*<CToolDataPageMillingCutter_Hs100*, void>)&MillingCutterPageOnChangeCount));
        }
        return millingCutterPageMessageMap;
    }

    /// <summary>
    /// Builds a WM_COMMAND (0x111) entry for notification code nCode from any control ID from nID
    /// to nLastID inclusive; a single control passes the same ID twice. AfxSig_vv calls the handler
    /// with no arguments besides the object.
    /// </summary>
    internal static unsafe AFX_MSGMAP_ENTRY CommandEntry(
        uint  nCode  ,
        uint  nID    ,
        uint  nLastID,
        void* pfn
    )
    {
        return new AFX_MSGMAP_ENTRY { nMessage = 0x111, nCode = nCode, nID = nID, nLastID = nLastID, nSig = AfxSig.AfxSig_vv, pfn = pfn };
    }

    /// <summary>
    /// Builds a WM_SHOWWINDOW (0x18) entry. AfxSig_vbh calls the handler with the show flag and the
    /// status value, which matches the (int, uint) handler pointers passed in. The code and the ID
    /// stay zero.
    /// </summary>
    internal static unsafe AFX_MSGMAP_ENTRY ShowWindowEntry(
        void* pfn
    )
    {
        return new AFX_MSGMAP_ENTRY { nMessage = 0x18, nSig = AfxSig.AfxSig_vbh, pfn = pfn };
    }

    /// <summary>
    /// A static message map without a base map; the zeroed entry after the given ones ends it.
    /// </summary>
    internal static unsafe AFX_MSGMAP* MakeMessageMap(
        params AFX_MSGMAP_ENTRY[] entries
    )
    {
        // One zero-filled block holds the header plus entries.Length + 1 entries. Three entries
        // give the header and four entry slots, with the fourth left all zero; an empty array
        // leaves only that zeroed slot.
        AFX_MSGMAP* map = (AFX_MSGMAP*)System.Runtime.InteropServices.NativeMemory.AllocZeroed((nuint)(sizeof(AFX_MSGMAP) + (entries.Length + 1) * sizeof(AFX_MSGMAP_ENTRY)));
        // map + 1 steps past one AFX_MSGMAP, so the entries start right after the header in the
        // same block.
        map->lpEntries = (AFX_MSGMAP_ENTRY*)(map + 1);
        for (int i = 0; i < entries.Length; i++)
        {
            map->lpEntries[i] = entries[i];
        }
        return map;
    }

    /// <summary>
    /// Runs the base exchange before binding this page's own controls and values.
    /// </summary>
    internal static unsafe void MillingCutterPageDoDataExchange(
        CToolDataPageMillingCutter_Hs100* page,
        CDataExchange*   pDX
    )
    {
        // The controls that MillingCutterPageUpdateControls locks keep the IDs the disc cutter
        // page gives them; those only this page has get 0x910 to 0x915.
        ToolDataPageDoDataExchange((CToolDataPage*)page,pDX);
        DDX_Control(pDX,0x4d3,(CWnd*)((int)page + 0x318));
        DDX_Control(pDX,0x8d7,(CWnd*)((int)page + 0x4e8));
        DDX_Control(pDX,0x419,(CWnd*)((int)page + 0x644));
        DDX_Control(pDX,0x913,(CWnd*)((int)page + 0x72c));
        DDX_Control(pDX,0x411,(CWnd*)((int)page + 0x814));
        DDX_Control(pDX,0x914,(CWnd*)((int)page + 0x9e4));
        DDX_Control(pDX,0x7a3,(CWnd*)((int)page + 0xbb4));
        DDX_Control(pDX,0x7a4,(CWnd*)((int)page + 0xc9c));
        DDX_Control(pDX,0x473,(CWnd*)((int)page + 0xd10));
        DDX_Control(pDX,0x7a6,(CWnd*)((int)page + 0xd84));
        DDX_Control(pDX,0x8fb,(CWnd*)((int)page + 0x1030));
        DDX_Control(pDX,0x915,(CWnd*)((int)page + 0x1200));
        DDX_Control(pDX,0x910,(CWnd*)((int)page + 0x10a4));
        // The three doubles at 0x1360, 0x1368 and 0x1370 are the inputs that
        // MillingCutterPageRecalculate reads.
        DDX_DoubleTextNachkomma2(pDX,0x910,(double*)((int)page + 0x1360));
        DDX_Control(pDX,0x911,(CWnd*)((int)page + 0x1118));
        DDX_DoubleTextNachkomma2(pDX,0x911,(double*)((int)page + 0x1368));
        DDX_Control(pDX,0x912,(CWnd*)((int)page + 0x118c));
        DDX_DoubleTextNachkomma2(pDX,0x912,(double*)((int)page + 0x1370));
        DDX_Control(pDX,0x549,(CWnd*)((int)page + 0x1274));
        // The check state of 0x549 goes into the int at 0x170.
        DDX_Check(pDX,0x549,(int*)((int)page + 0x170));
        DDX_Control(pDX,0x50d,(CWnd*)((int)page + 0x12e8));
        DDX_Text(pDX,0x50d,(int*)((int)page + 0x16c));
        // Checks the count just exchanged into 0x16c against 0 to 0x96 (150) inclusive. It must
        // follow the DDX_Text for 0x50d, because MFC's validation reports against the control
        // exchanged last.
        DDV_MinMaxInt(pDX,*(int *)((int)page + 0x16c),0,0x96);
    }

    /// <summary>
    /// Copies by value from the page's own fields into the two head blocks, the first at 0x1030 and
    /// the second at 0x1268. It exchanges nothing with the controls, so it copies whatever the
    /// fields hold at the time of the call.
    /// </summary>
    internal static unsafe void DoubleCrossHeadPageCopyToToolData(
        CToolDataPageDoubleCrossHead_Hs100* page
    )
    {
        // The head fields that are not exchanged straight into a tool data block: the text of
        // 0x903/0x904 goes to +0x9c and the value of 0x909/0x90a to +0x1a0 of each head's block.
        StringAssign((ATL.CStringA*)((int)page + 0x1030 + 0x9c),(ATL.CStringA*)((int)page + 0x1514));
        *(double*)((int)page + 0x1030 + 0x1a0) = *(double*)((int)page + 0x1518);
        // The second head is fed from the page fields at 0x1520 and 0x1528.
        StringAssign((ATL.CStringA*)((int)page + 0x1268 + 0x9c),(ATL.CStringA*)((int)page + 0x1520));
        *(double*)((int)page + 0x1268 + 0x1a0) = *(double*)((int)page + 0x1528);
    }

    /// <summary>
    /// Sets three derived doubles. First 0x100 = 0x140 + first length (0x1360); then 0x108 = 0x100
    /// - 0x140 - second length (0x1368), which comes down to first length minus second length; then
    /// 0x118 = half the diameter (0x1370). With 50 at 0x140, lengths 30 and 10 and diameter 12, the
    /// results are 80, 20 and 6. 0x100 must be written before 0x108 reads it.
    /// </summary>
    internal static unsafe void MillingCutterPageRecalculate(
        CToolDataPageMillingCutter_Hs100* page
    )
    {
        *(double*)((int)page + 0x100) =
             *(double*)((int)page + 0x140) + *(double*)((int)page + 0x1360);
        *(double*)((int)page + 0x108) =
             *(double*)((int)page + 0x100) -
             *(double*)((int)page + 0x140) -
             *(double*)((int)page + 0x1368);
        *(double*)((int)page + 0x118) = *(double*)((int)page + 0x1370) * 0.5;
    }
}
