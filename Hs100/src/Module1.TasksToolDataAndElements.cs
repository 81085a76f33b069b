internal partial class Module1
{
    /// <summary>
    /// Copies nCount elements of 12 bytes each between the buffer and the archive, choosing the
    /// direction from the archive's flag word. The work is split into chunks of at most 178956970
    /// elements. 178956970 * 12 = 2147483640, which stays below int.MaxValue, so every byte count
    /// also fits the signed int casts used to advance the pointer. A count of zero does nothing in
    /// either direction.
    /// </summary>
    internal static unsafe void SerializeProdTableItems(
        CArchive*       ar       ,
        CProdTableItem* pElements,
        int             nCount
    )
    {
        // A null buffer is allowed only together with a zero count. Any nonzero count with a null
        // buffer throws before the archive is touched.
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        // The count is kept unsigned so that the chunk comparison and the subtraction below work
        // on one type.
        uint remaining = (uint)nCount;
        // Bit 0 of the word at offset 0x18 picks the direction. When it is clear, the first loop
        // hands each chunk to ArchiveWrite. When it is set, the second loop checks what ArchiveRead returns.
        if ((*(int*)((int)ar + 0x18) & 1) == 0)
        {
            // The write loop walks the caller's buffer in place. It keeps no copy, so the buffer
            // must stay valid until the loop finishes.
            CProdTableItem* current = pElements;
            if (remaining != 0)
            {
                do
                {
                    // Each chunk is the cap or whatever is left, whichever is smaller. For
                    // example, 200000000 elements go out as 178956970 and then 21043030, and 5
                    // elements go out as one chunk of 5.
                    uint chunk = 178956970;
                    if (remaining < 178956970)
                    {
                        chunk = remaining;
                    }
                    // Twelve bytes per element, so a chunk of 5 elements is 60 bytes.
                    uint byteCount = chunk * 0xc;
                    ArchiveWrite(ar,current,byteCount);
                    remaining = remaining - chunk;
                    // The pointer moves forward by exactly the bytes just written, so the next
                    // chunk starts right after them.
                    current = (CProdTableItem*)((int)byteCount + (int)current);
                } while (remaining != 0);
            }
        }
        else
        {
            // The read loop fills the caller's buffer in place, using the same chunk sizes as the
            // write loop.
            CProdTableItem* current = pElements;
            if (remaining != 0)
            {
                do
                {
                    uint chunk = 178956970;
                    if (remaining < 178956970)
                    {
                        chunk = remaining;
                    }
                    uint byteCount = chunk * 0xc;
                    // A short read throws an archive exception with code 3. Chunks read earlier
                    // stay in the buffer, and elements after the failing chunk are left untouched.
                    if (ArchiveRead(ar,current,byteCount) != byteCount)
                    {
                        AfxThrowArchiveException(3,0);
                        return;
                    }
                    // The count and the pointer advance only after a full chunk has been read.
                    remaining = remaining - chunk;
                    current = (CProdTableItem*)((int)byteCount + (int)current);
                } while (remaining != 0);
            }
        }
    }

    /// <summary>
    /// Only passes the lock to DestructSingleLock and does nothing else.
    /// </summary>
    internal static unsafe void DestroySingleLock(
        CSingleLock* singleLock
    )
    {
        DestructSingleLock(singleLock);
    }

    /// <summary>
    /// Supplies the runtime class from TaskCoordinationGetThisClass.
    /// </summary>
    internal static unsafe CRuntimeClass* GetTaskCoordinationBaseClass()
    {
        return TaskCoordinationGetThisClass();
    }

    /// <summary>
    /// Writes 5 into the int at offset 0x10 of the coordination object and returns true every time.
    /// No other state is checked or changed.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TaskCoordinationStart(
        CTaskCoordination_Hs100* coordination
    )
    {
        *(int*)((int)coordination + 0x10) = 5;
        return true;
    }

    /// <summary>
    /// Returns true without reading bLoad, pToolData or the coordination object.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TaskCoordinationToolChange(
        CTaskCoordination_Hs100* coordination,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bLoad          ,
        CToolData*              pToolData
    )
    {
        return true;
    }

    /// <summary>
    /// With bFlag set it returns false and leaves the object as it was. Otherwise it clears the
    /// byte at 0xc, the same byte TaskCoordinationIsActive reads, so after a successful reset that
    /// method returns false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TaskCoordinationReset(
        CTaskCoordination_Hs100* coordination,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bFlag
    )
    {
        if (bFlag)
        {
            // The flagged case changes nothing, so a caller can retry with bFlag cleared.
            return false;
        }
        *(sbyte*)((int)coordination + 0xc) = 0;
        return true;
    }

    /// <summary>
    /// Returns true every time without inspecting the coordination object.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TaskCoordinationCheck(
        CTaskCoordination_Hs100* coordination
    )
    {
        return true;
    }

    /// <summary>
    /// Reports whether the byte at 0xc is nonzero. TaskCoordinationReset clears that byte when
    /// called with bFlag false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TaskCoordinationIsActive(
        CTaskCoordination_Hs100* coordination
    )
    {
        return *(byte*)((int)coordination + 0xc) != 0;
    }

    /// <summary>
    /// Runs the base dialog initialization first, then computes the page rectangle at 0x98, then
    /// calls ToolDataDlgPlacePage.
    /// </summary>
    internal static unsafe int ToolDataDlgOnInitDialog(
        CToolDataDlg_Hs100* dialog
    )
    {
        DialogOnInitDialog((CDialog*)dialog);
        // The rectangle at 0x98 takes the window rectangle of the handle at offset 200 (0xc8) and
        // goes through WndScreenToClient. It is then shrunk by 2 pixels on each side, so 100 by 50 becomes 96 by
        // 46.
        tagRECT* rect = (tagRECT*)((int)dialog + 0x98);
        GetWindowRect(*(int*)((int)dialog + 200), rect);
        WndScreenToClient((CWnd*)dialog,rect);
        InflateRect(rect,-2,-2);
        // ToolDataDlgPlacePage is called only after the rectangle at 0x98 has been converted to
        // client coordinates and shrunk.
        ToolDataDlgPlacePage(dialog);
        // Returning 1 from dialog initialization tells Windows to give focus to the default
        // control.
        return 1;
    }

    /// <summary>
    /// Copies the first 32-bit word of the list into the iterator and returns the same iterator
    /// pointer the caller passed in.
    /// </summary>
    internal static unsafe std.lt* GetListIterator(
        std.ls* list,
        std.lt* iterator
    )
    {
        *(int*)iterator = *(int*)list;
        return iterator;
    }

    /// <summary>
    /// Two iterators count as equal when their first words match. Nothing else is compared.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ListIteratorEquals(
        std.lq* iterator,
        std.lq* _Right
    )
    {
        return *(int*)iterator == *(int*)_Right;
    }

    /// <summary>
    /// Only the node pointer is stored, in the iterator's first word. _Plist is not recorded.
    /// </summary>
    internal static unsafe std.lw* ConstructListIterator(
        std.lw* iterator,
        std.lu* _Pnode,
        std.lx* _Plist
    )
    {
        *(std.lu**)iterator = _Pnode;
        return iterator;
    }

    /// <summary>
    /// Releases the node with delete and leaves the list itself untouched.
    /// </summary>
    internal static unsafe void FreeListNode(
        std.ls*  list ,
        std.lu* _Newnode
    )
    {
        delete(_Newnode);
    }

    /// <summary>
    /// Allocates a 0x1278-byte block and constructs a disc milling cutter page in it, returning the
    /// page as a CObject*.
    /// </summary>
    internal static unsafe CObject* CreateDiscMillingCutterPage()
    {
        CToolDataPageDiscMillingCutter_Hs100* page = (CToolDataPageDiscMillingCutter_Hs100*)@new(0x1278);
        bool constructed = false;
        CToolDataPageDiscMillingCutter_Hs100* result = null;
        // If the constructor throws, the finally block frees the 0x1278-byte block through OperatorDelete. A
        // null allocation returns null without constructing anything.
        try
        {
            if (page != null)
            {
                result = ConstructDiscMillingCutterPage(page);
            }
            // This flag is set only after the constructor has returned, or when allocation gave
            // null. So the finally block frees the block only when construction threw.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), page);
            }
        }
        // The result is null when the allocation returned null.
        return (CObject*)result;
    }

    /// <summary>
    /// The base class comes from ToolDataPageGetThisClass.
    /// </summary>
    internal static unsafe CRuntimeClass* GetDiscMillingCutterPageBaseClass()
    {
        return ToolDataPageGetThisClass();
    }

    /// <summary>
    /// Base page exchange runs first. Each later control is bound with DDX_Control before its value
    /// is exchanged, and each DDV check follows the value it checks. Limits: the string at 0x1f0
    /// may hold at most 0x28 (40) characters, the double at 0x2f8 must be between 0 and the double
    /// at 0xfe0, and the double at 0x120 must be between 0 and the double at 0xfd0.
    /// </summary>
    internal static unsafe void DiscMillingCutterPageDoDataExchange(
        CToolDataPageDiscMillingCutter_Hs100* page,
        CDataExchange*   pDX
    )
    {
        ToolDataPageDoDataExchange((CToolDataPage*)page,pDX);
        DDX_Text(pDX,0x749,(ATL.CStringA*)((int)page + 0x2f0));
        // ID 0x4d3 is both bound as a control object and exchanged as a combo box string into
        // 0x154.
        DDX_Control(pDX,0x4d3,(CWnd*)((int)page + 0x318));
        DDX_CBString(pDX,0x4d3,(ATL.CStringA*)((int)page + 0x154));
        DDX_Text(pDX,0x40b,(ATL.CStringA*)((int)page + 0x2f4));
        DDX_Control(pDX,0x8fb,(CWnd*)((int)page + 0x1030));
        DDX_Text(pDX,0x8fb,(ATL.CStringA*)((int)page + 0x250));
        DDX_Control(pDX,0x7a4,(CWnd*)((int)page + 0xc9c));
        DDX_Text(pDX,0x7a4,(ATL.CStringA*)((int)page + 0x1f0));
        DDV_MaxChars(pDX,(ATL.CStringA*)((int)page + 0x1f0),0x28);
        DDX_Control(pDX,0x8d7,(CWnd*)((int)page + 0x4e8));
        // The values at 0x2f8, 0x120, 0x258 and 0x260 go through DDX_DoubleTextNachkomma2, while
        // 0x130 goes through DDX_DoubleTextNachkomma3.
        DDX_DoubleTextNachkomma2(pDX,0x8d7,(double*)((int)page + 0x2f8));
        DDV_MinMaxDouble(pDX,(double*)((int)page + 0x2f8),0.0,*(double*)((int)page + 0xfe0));
        DDX_Control(pDX,0x419,(CWnd*)((int)page + 0x644));
        DDX_DoubleTextNachkomma2(pDX,0x419,(double*)((int)page + 0x120));
        DDV_MinMaxDouble(pDX,(double*)((int)page + 0x120),0.0,*(double*)((int)page + 0xfd0));
        DDX_Control(pDX,0x8ff,(CWnd*)((int)page + 0x10a4));
        DDX_DoubleTextNachkomma2(pDX,0x8ff,(double*)((int)page + 0x258));
        DDX_Control(pDX,0x900,(CWnd*)((int)page + 0x1118));
        DDX_DoubleTextNachkomma2(pDX,0x900,(double*)((int)page + 0x260));
        DDX_Control(pDX,0x411,(CWnd*)((int)page + 0x814));
        DDX_DoubleTextNachkomma3(pDX,0x411,(double*)((int)page + 0x130));
        DDX_Control(pDX,0x417,(CWnd*)((int)page + 0x8fc));
        // When the int at 0xd4 is 4, the double at 0x138 is neither exchanged nor validated, so it
        // keeps its earlier value. In that state DiscMillingCutterPageUpdateControls sends message
        // 0xcf with 1 to the handle word at 0x91c, which is 0x20 bytes into this control at 0x8fc.
        if (*(int *)((int)page + 0xd4) != 4) {
          DDX_Text(pDX,0x417,(double*)((int)page + 0x138));
          DDV_MinMaxDouble(pDX,(double*)((int)page + 0x138),0.0,*(double*)((int)page + 0xfb0));
        }
        DDX_Control(pDX,0x7a3,(CWnd*)((int)page + 0xbb4));
        // The five check boxes map to the ints at 0x308, 0x30c, 0x170, 0x314 and 0x310.
        // DiscMillingCutterPageOnClickOption reads the one at 0x170.
        DDX_Check(pDX,0x7a3,(int*)((int)page + 0x308));
        DDX_Control(pDX,0x7a5,(CWnd*)((int)page + 0xc28));
        DDX_Check(pDX,0x7a5,(int*)((int)page + 0x30c));
        DDX_Control(pDX,0x549,(CWnd*)((int)page + 0x118c));
        DDX_Check(pDX,0x549,(int*)((int)page + 0x170));
        DDX_Control(pDX,0x50d,(CWnd*)((int)page + 0x1200));
        DDX_Text(pDX,0x50d,(int*)((int)page + 0x16c));
        // DDV_MinMaxInt receives the value itself, not its address, and allows 0 to 0x96 (150).
        DDV_MinMaxInt(pDX,*(int *)((int)page + 0x16c),0,0x96);
        DDX_Control(pDX,0x473,(CWnd*)((int)page + 0xd10));
        DDX_Check(pDX,0x473,(int*)((int)page + 0x314));
        DDX_Control(pDX,0x7a6,(CWnd*)((int)page + 0xd84));
        DDX_Check(pDX,0x7a6,(int*)((int)page + 0x310));
    }

    /// <summary>
    /// Returns the map from DiscMillingCutterPageGetThisMessageMap.
    /// </summary>
    internal static unsafe AFX_MSGMAP* DiscMillingCutterPageGetMessageMap(
        CToolDataPageDiscMillingCutter_Hs100* page
    )
    {
        return DiscMillingCutterPageGetThisMessageMap();
    }

    /// <summary>
    /// Base show handling always runs first. Only when the page becomes visible are the controls
    /// locked by DiscMillingCutterPageUpdateControls and then refreshed.
    /// </summary>
    internal static unsafe void DiscMillingCutterPageOnShowWindow(
        CToolDataPageDiscMillingCutter_Hs100* page,
        int bShow,
        uint        nStatus
    )
    {
        WndOnShowWindow((CWnd*)page);
        if (bShow != 0) {
          DiscMillingCutterPageUpdateControls(page);
          ToolDataPageRefresh((CToolDataPage*)page);
        }
    }

    /// <summary>
    /// Saves the double at 0x120 and pulls the control values into the fields with
    /// WndUpdateData(1). When VergleicheDouble with 0.001 returns false for the old and new value,
    /// it sets the byte at 0x204 in the parent window object, recomputes 0x100 and refreshes the
    /// page.
    /// </summary>
    internal static unsafe void DiscMillingCutterPageOnChangeFirstDimension(
        CToolDataPageDiscMillingCutter_Hs100* page
    )
    {
        double previous = *(double*)((int)page + 0x120);
        // When WndUpdateData returns zero, the edit is undone by restoring the value saved above.
        if (WndUpdateData((CWnd*)page,1) != 0) {
          // 0x100 = (0x258 + 0x120) * 0.5 + 0x140 + 0x260. For example, with 10, 20, 5 and 3 the
          // result is 15 + 5 + 3 = 23.
          if (!VergleicheDouble(previous,*(double*)((int)page + 0x120),0.001)) {
            *(sbyte*)((int)WndFromHandle(GetParent(*(int*)((int)page + 0x20))) + 0x204) = 1;
            *(double*)((int)page + 0x100) =
                 (*(double*)((int)page + 0x258) + *(double*)((int)page + 0x120)) * 0.5 +
                 *(double*)((int)page + 0x140) + *(double*)((int)page + 0x260);
            ToolDataPageRefresh((CToolDataPage*)page);
          }
        }
        else {
          *(double*)((int)page + 0x120) = previous;
        }
    }

    /// <summary>
    /// The offset 600 is 0x258, the same field used in the formula of the other dimension handlers.
    /// All three handlers recompute 0x100 with the same expression.
    /// </summary>
    internal static unsafe void DiscMillingCutterPageOnChangeSecondDimension(
        CToolDataPageDiscMillingCutter_Hs100* page
    )
    {
        double previous = *(double*)((int)page + 600);
        // When WndUpdateData returns zero, the field at 600 gets its saved value back.
        if (WndUpdateData((CWnd*)page,1) != 0) {
          // Here the parent is reached through GetParent on the handle word at 0x20 of the page,
          // then WndFromHandle. The byte at 0x204 is the one every change handler in this code
          // sets.
          if (!VergleicheDouble(previous,*(double*)((int)page + 600),0.001)) {
            *(sbyte*)((int)WndFromHandle(GetParent(*(int*)((int)page + 0x20))) + 0x204) = 1;
            *(double*)((int)page + 0x100) =
                 (*(double*)((int)page + 0x120) + *(double*)((int)page + 600)) * 0.5 +
                 *(double*)((int)page + 0x140) + *(double*)((int)page + 0x260);
            ToolDataPageRefresh((CToolDataPage*)page);
          }
        }
        else {
          *(double*)((int)page + 600) = previous;
        }
    }

    /// <summary>
    /// Saves the double at 0x260 and follows the same pattern, so a third-dimension edit also feeds
    /// the sum for 0x100.
    /// </summary>
    internal static unsafe void DiscMillingCutterPageOnChangeThirdDimension(
        CToolDataPageDiscMillingCutter_Hs100* page
    )
    {
        double previous = *(double*)((int)page + 0x260);
        if (WndUpdateData((CWnd*)page,1) != 0) {
          // For example, with 0x258 = 10, 0x120 = 20, 0x140 = 5 and a new 0x260 of 7, the field
          // 0x100 becomes 15 + 5 + 7 = 27.
          if (!VergleicheDouble(previous,*(double*)((int)page + 0x260),0.001)) {
            *(sbyte*)((int)WndFromHandle(GetParent(*(int*)((int)page + 0x20))) + 0x204) = 1;
            *(double*)((int)page + 0x100) =
                 (*(double*)((int)page + 0x258) + *(double*)((int)page + 0x120)) * 0.5 +
                 *(double*)((int)page + 0x140) + *(double*)((int)page + 0x260);
            ToolDataPageRefresh((CToolDataPage*)page);
          }
        }
        else {
          *(double*)((int)page + 0x260) = previous;
        }
    }

    /// <summary>
    /// Reads the check box int at 0x170 before and after WndUpdateData. The return of WndUpdateData
    /// is not checked here, so nothing is rolled back.
    /// </summary>
    internal static unsafe void DiscMillingCutterPageOnClickOption(
        CToolDataPageDiscMillingCutter_Hs100* page
    )
    {
        int previous = *(int*)((int)page + 0x170);
        WndUpdateData((CWnd*)page,1);
        // Only a real change marks the parent and sends message 0xcf to the handle word at 0x1220,
        // which is 0x20 bytes into the control bound at 0x1200 (ID 0x50d).
        if (previous != *(int*)((int)page + 0x170)) {
          *(sbyte*)((int)WndFromHandle(GetParent(*(int*)((int)page + 0x20))) + 0x204) = 1;
          // A checked box sends wParam 0 and a cleared box sends wParam 1.
          // DiscMillingCutterPageUpdateControls also sends 1 to the same handle when the byte at
          // 0x1028 is set.
          if (*(int*)((int)page + 0x170) != 0) {
            SendMessageA(*(int*)((int)page + 0x1220),0xcf,0,0);
          }
          else {
            SendMessageA(*(int*)((int)page + 0x1220),0xcf,1,0);
          }
        }
    }

    /// <summary>
    /// The count at 0x16c is limited to 0 to 150 by DoDataExchange. When validation fails,
    /// WndUpdateData returns zero and the previous count is restored; for example, typing 151
    /// leaves the old value.
    /// </summary>
    internal static unsafe void DiscMillingCutterPageOnChangeCount(
        CToolDataPageDiscMillingCutter_Hs100* page
    )
    {
        int previous = *(int*)((int)page + 0x16c);
        if (WndUpdateData((CWnd*)page,1) != 0) {
          // Only marks the parent. No field is recomputed and the page is not refreshed.
          if (previous != *(int*)((int)page + 0x16c)) {
            *(sbyte*)((int)WndFromHandle(GetParent(*(int*)((int)page + 0x20))) + 0x204) = 1;
          }
        }
        else {
          *(int*)((int)page + 0x16c) = previous;
        }
    }

    /// <summary>
    /// Three separate checks that can all apply. The byte at 0x1028 locks nearly every control,
    /// state 4 in the int at 0xd4 adds its own list, and state 3 disables only the check box at
    /// 0xd84. Nothing here turns controls back on.
    /// </summary>
    internal static unsafe void DiscMillingCutterPageUpdateControls(
        CToolDataPageDiscMillingCutter_Hs100* page
    )
    {
        // For edit controls the handle word 0x20 bytes into each bound control receives message
        // 0xcf with 1. Combo and check controls are disabled with WndEnableWindow instead.
        if (*(byte*)((int)page + 0x1028) != 0)
        {
          WndEnableWindow((CWnd*)((int)page + 0x318),0);
          SendMessageA(*(int*)((int)page + 0x1050),0xcf,1,0);
          SendMessageA(*(int*)((int)page + 0xcbc),0xcf,1,0);
          SendMessageA(*(int*)((int)page + 0x508),0xcf,1,0);
          SendMessageA(*(int*)((int)page + 0x664),0xcf,1,0);
          SendMessageA(*(int*)((int)page + 0x10c4),0xcf,1,0);
          SendMessageA(*(int*)((int)page + 0x1138),0xcf,1,0);
          SendMessageA(*(int*)((int)page + 0x834),0xcf,1,0);
          SendMessageA(*(int*)((int)page + 0x91c),0xcf,1,0);
          WndEnableWindow((CWnd*)((int)page + 0xbb4),0);
          WndEnableWindow((CWnd*)((int)page + 0xc28),0);
          WndEnableWindow((CWnd*)((int)page + 0x118c),0);
          SendMessageA(*(int*)((int)page + 0x1220),0xcf,1,0);
          WndEnableWindow((CWnd*)((int)page + 0xd10),0);
          WndEnableWindow((CWnd*)((int)page + 0xd84),0);
        }
        // State 4 matches the case in which DoDataExchange skips the field at 0x138. The handle at
        // 0x91c belongs to that field's control at 0x8fc.
        if (*(int*)((int)page + 0xd4) == 4)
        {
          WndEnableWindow((CWnd*)((int)page + 0x318),0);
          SendMessageA(*(int*)((int)page + 0x91c),0xcf,1,0);
          WndEnableWindow((CWnd*)((int)page + 0xd84),0);
          // In state 4 the parent's element at 0x11c is also passed to ControlEnableWindow with 0, so the lock
          // reaches beyond this page.
          ControlEnableWindow((CWnd*)((int)WndFromHandle(GetParent(*(int*)((int)page + 0x20))) + 0x11c),0);
        }
        if (*(int*)((int)page + 0xd4) == 3)
        {
          WndEnableWindow((CWnd*)((int)page + 0xd84),0);
        }
    }

    /// <summary>
    /// Allocates 0x1530 bytes for a double cross head page. It uses the same pattern as the disc
    /// page: the block is freed only if the constructor throws, and null is returned when
    /// allocation fails.
    /// </summary>
    internal static unsafe CObject* CreateDoubleCrossHeadPage()
    {
        CToolDataPageDoubleCrossHead_Hs100* page = (CToolDataPageDoubleCrossHead_Hs100*)@new(0x1530);
        bool constructed = false;
        CToolDataPageDoubleCrossHead_Hs100* result = null;
        try
        {
            if (page != null)
            {
                result = ConstructDoubleCrossHeadPage(page);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), page);
            }
        }
        return (CObject*)result;
    }

    /// <summary>
    /// The base class comes from ToolDataPageGetThisClass.
    /// </summary>
    internal static unsafe CRuntimeClass* GetDoubleCrossHeadPageBaseClass()
    {
        return ToolDataPageGetThisClass();
    }

    /// <summary>
    /// Only IDs 0x8fb, 0x7a4, 0x473 and 0x7a6 are bound as control objects. The IDs 0x901 to 0x90c
    /// are exchanged straight into page fields, and the only validation is the 40-character limit
    /// on 0x1f0.
    /// </summary>
    internal static unsafe void DoubleCrossHeadPageDoDataExchange(
        CToolDataPageDoubleCrossHead_Hs100* page,
        CDataExchange*   pDX
    )
    {
        ToolDataPageDoDataExchange((CToolDataPage*)page,pDX);
        DDX_Text(pDX,0x749,(ATL.CStringA*)((int)page + 0x2f0));
        DDX_Text(pDX,0x40b,(ATL.CStringA*)((int)page + 0x2f4));
        DDX_Control(pDX,0x8fb,(CWnd*)((int)page + 0x14a0));
        // ID 0x8fb is a combo box string here, while the disc page treats the same ID as plain
        // text with a control at 0x1030.
        DDX_CBString(pDX,0x8fb,(ATL.CStringA*)((int)page + 0x250));
        DDX_Control(pDX,0x7a4,(CWnd*)((int)page + 0xc9c));
        DDX_Text(pDX,0x7a4,(ATL.CStringA*)((int)page + 0x1f0));
        DDV_MaxChars(pDX,(ATL.CStringA*)((int)page + 0x1f0),0x28);
        DDX_Text(pDX,0x901,(ATL.CStringA*)((int)page + 0x1168));
        DDX_Text(pDX,0x903,(ATL.CStringA*)((int)page + 0x1514));
        DDX_Text(pDX,0x905,(ATL.CStringA*)((int)page + 0x11c8));
        // Three precisions are used here. 0x1518 and 0x1528 go through DDX_DoubleTextNachkomma2,
        // and 0x1098 and 0x12d0 go through DDX_DoubleTextNachkomma1.
        DDX_DoubleTextNachkomma2(pDX,0x909,(double*)((int)page + 0x1518));
        DDX_DoubleTextNachkomma1(pDX,0x90b,(double*)((int)page + 0x1098));
        DDX_Text(pDX,0x902,(ATL.CStringA*)((int)page + 0x13a0));
        DDX_Text(pDX,0x904,(ATL.CStringA*)((int)page + 0x1520));
        DDX_Text(pDX,0x906,(ATL.CStringA*)((int)page + 0x1400));
        DDX_DoubleTextNachkomma2(pDX,0x90a,(double*)((int)page + 0x1528));
        DDX_DoubleTextNachkomma1(pDX,0x90c,(double*)((int)page + 0x12d0));
        DDX_Control(pDX,0x473,(CWnd*)((int)page + 0xd10));
        DDX_Check(pDX,0x473,(int*)((int)page + 0x314));
        DDX_Control(pDX,0x7a6,(CWnd*)((int)page + 0xd84));
        DDX_Check(pDX,0x7a6,(int*)((int)page + 0x310));
    }

    /// <summary>
    /// Returns the map from DoubleCrossHeadPageGetThisMessageMap.
    /// </summary>
    internal static unsafe AFX_MSGMAP* DoubleCrossHeadPageGetMessageMap(
        CToolDataPageDoubleCrossHead_Hs100* page
    )
    {
        return DoubleCrossHeadPageGetThisMessageMap();
    }

    /// <summary>
    /// When shown, the controls are updated before the refresh, as on the other pages.
    /// </summary>
    internal static unsafe void DoubleCrossHeadPageOnShowWindow(
        CToolDataPageDoubleCrossHead_Hs100* page,
        int bShow,
        uint        nStatus
    )
    {
        WndOnShowWindow((CWnd*)page);
        if (bShow != 0) {
          DoubleCrossHeadPageUpdateControls(page);
          ToolDataPageRefresh((CToolDataPage*)page);
        }
    }

    /// <summary>
    /// Pulls the control values, then DoubleCrossHeadPageCopyToToolData runs before the stock at
    /// 0xfa8 is updated. The stock is updated first with the tool data block at 0x1030 and then
    /// with the one at 0x1268, and the page refreshes last. The WndUpdateData result is not
    /// checked.
    /// </summary>
    internal static unsafe void DoubleCrossHeadPageOnUpdateStock(
        CToolDataPageDoubleCrossHead_Hs100* page
    )
    {
        WndUpdateData((CWnd*)page,1);
        DoubleCrossHeadPageCopyToToolData(page);
        CToolStock* stock = (CToolStock*)((int)page + 0xfa8);
        ToolStockUpdate(stock,(CToolData*)((int)page + 0x1030));
        ToolStockUpdate(stock,(CToolData*)((int)page + 0x1268));
        ToolDataPageRefresh((CToolDataPage*)page);
    }

    /// <summary>
    /// Works only when the check box int at 0x310 changed. The place at 0xbc follows the new check
    /// state, while the places at 0x1034 and 0x126c, each 4 bytes into the two tool data blocks,
    /// follow the byte at 0xd9.
    /// </summary>
    internal static unsafe void DoubleCrossHeadPageOnClickPlace(
        CToolDataPageDoubleCrossHead_Hs100* page
    )
    {
        int previous = *(int*)((int)page + 0x310);
        WndUpdateData((CWnd*)page,1);
        if (previous != *(int*)((int)page + 0x310)) {
          *(sbyte*)((int)WndFromHandle(GetParent(*(int*)((int)page + 0x20))) + 0x204) = 1;
          if (*(int*)((int)page + 0x310) != 0) {
            ToolPlaceSetFlag((CToolPlace*)((int)page + 0xbc),true);
          }
          else {
            ToolPlaceSetFlag((CToolPlace*)((int)page + 0xbc),false);
          }
          ToolPlaceSetFlag((CToolPlace*)((int)page + 0x1034),*(byte*)((int)page + 0xd9) != 0);
          ToolPlaceSetFlag((CToolPlace*)((int)page + 0x126c),*(byte*)((int)page + 0xd9) != 0);
          ToolDataPageRefresh((CToolDataPage*)page);
        }
    }

    /// <summary>
    /// The lock byte at 0x1028 disables the combo at 0x14a0 and sends 0xcf with 1 to the handle at
    /// 0xcbc. State 3 disables the check box at 0xd84. This page has no state 4 branch.
    /// </summary>
    internal static unsafe void DoubleCrossHeadPageUpdateControls(
        CToolDataPageDoubleCrossHead_Hs100* page
    )
    {
        if (*(byte*)((int)page + 0x1028) != 0)
        {
          WndEnableWindow((CWnd*)((int)page + 0x14a0),0);
          SendMessageA(*(int*)((int)page + 0xcbc),0xcf,1,0);
        }
        if (*(int*)((int)page + 0xd4) == 3)
        {
          WndEnableWindow((CWnd*)((int)page + 0xd84),0);
        }
    }

    /// <summary>
    /// Allocates 0x1380 bytes for a milling cutter page. It frees the block only if the constructor
    /// throws and returns null when allocation fails.
    /// </summary>
    internal static unsafe CObject* CreateMillingCutterPage()
    {
        CToolDataPageMillingCutter_Hs100* page = (CToolDataPageMillingCutter_Hs100*)@new(0x1380);
        bool constructed = false;
        CToolDataPageMillingCutter_Hs100* result = null;
        try
        {
            if (page != null)
            {
                result = ConstructMillingCutterPage(page);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), page);
            }
        }
        return (CObject*)result;
    }

    /// <summary>
    /// The base class comes from ToolDataPageGetThisClass.
    /// </summary>
    internal static unsafe CRuntimeClass* GetMillingCutterPageBaseClass()
    {
        return ToolDataPageGetThisClass();
    }

    /// <summary>
    /// Returns the map from MillingCutterPageGetThisMessageMap.
    /// </summary>
    internal static unsafe AFX_MSGMAP* MillingCutterPageGetMessageMap(
        CToolDataPageMillingCutter_Hs100* page
    )
    {
        return MillingCutterPageGetThisMessageMap();
    }

    /// <summary>
    /// When shown, the controls are updated before the refresh.
    /// </summary>
    internal static unsafe void MillingCutterPageOnShowWindow(
        CToolDataPageMillingCutter_Hs100* page,
        int bShow,
        uint        nStatus
    )
    {
        WndOnShowWindow((CWnd*)page);
        if (bShow != 0) {
          MillingCutterPageUpdateControls(page);
          ToolDataPageRefresh((CToolDataPage*)page);
        }
    }

    /// <summary>
    /// Pulls the control values without checking the result, then runs MillingCutterPageRecalculate
    /// before the refresh.
    /// </summary>
    internal static unsafe void MillingCutterPageOnChange(
        CToolDataPageMillingCutter_Hs100* page
    )
    {
        WndUpdateData((CWnd*)page,1);
        MillingCutterPageRecalculate(page);
        ToolDataPageRefresh((CToolDataPage*)page);
    }

    /// <summary>
    /// A change in the double at 0x1360 sets 0x100 = 0x140 + 0x1360. For example, 5 + 40 = 45.
    /// </summary>
    internal static unsafe void MillingCutterPageOnChangeFirstLength(
        CToolDataPageMillingCutter_Hs100* page
    )
    {
        double previous = *(double*)((int)page + 0x1360);
        if (WndUpdateData((CWnd*)page,1) != 0) {
          if (!VergleicheDouble(previous,*(double*)((int)page + 0x1360),0.001)) {
            *(sbyte*)((int)WndFromHandle(GetParent(*(int*)((int)page + 0x20))) + 0x204) = 1;
            *(double*)((int)page + 0x100) =
                 *(double*)((int)page + 0x140) + *(double*)((int)page + 0x1360);
            ToolDataPageRefresh((CToolDataPage*)page);
          }
        }
        else {
          *(double*)((int)page + 0x1360) = previous;
        }
    }

    /// <summary>
    /// A change in the double at 0x1368 sets 0x108 = 0x100 - 0x140 - 0x1368. For example, 45 - 5 -
    /// 30 = 10. It uses whatever value 0x100 currently holds, and a later first-length change does
    /// not recompute 0x108.
    /// </summary>
    internal static unsafe void MillingCutterPageOnChangeSecondLength(
        CToolDataPageMillingCutter_Hs100* page
    )
    {
        double previous = *(double*)((int)page + 0x1368);
        if (WndUpdateData((CWnd*)page,1) != 0) {
          if (!VergleicheDouble(previous,*(double*)((int)page + 0x1368),0.001)) {
            *(sbyte*)((int)WndFromHandle(GetParent(*(int*)((int)page + 0x20))) + 0x204) = 1;
            *(double*)((int)page + 0x108) =
                 *(double*)((int)page + 0x100) -
                 *(double*)((int)page + 0x140) -
                 *(double*)((int)page + 0x1368);
            ToolDataPageRefresh((CToolDataPage*)page);
          }
        }
        else {
          *(double*)((int)page + 0x1368) = previous;
        }
    }

    /// <summary>
    /// A change in the diameter at 0x1370 sets 0x118 to half of it, so 12 gives 6. A failed
    /// WndUpdateData restores the saved diameter.
    /// </summary>
    internal static unsafe void MillingCutterPageOnChangeDiameter(
        CToolDataPageMillingCutter_Hs100* page
    )
    {
        double previous = *(double*)((int)page + 0x1370);
        if (WndUpdateData((CWnd*)page,1) != 0) {
          if (!VergleicheDouble(previous,*(double*)((int)page + 0x1370),0.001)) {
            *(sbyte*)((int)WndFromHandle(GetParent(*(int*)((int)page + 0x20))) + 0x204) = 1;
            *(double*)((int)page + 0x118) = *(double*)((int)page + 0x1370) * 0.5;
            ToolDataPageRefresh((CToolDataPage*)page);
          }
        }
        else {
          *(double*)((int)page + 0x1370) = previous;
        }
    }

    /// <summary>
    /// Same as the disc page option, but the handle word at 0x1308 receives message 0xcf. wParam is
    /// 0 when the box at 0x170 is checked and 1 when it is cleared.
    /// </summary>
    internal static unsafe void MillingCutterPageOnClickOption(
        CToolDataPageMillingCutter_Hs100* page
    )
    {
        int previous = *(int*)((int)page + 0x170);
        WndUpdateData((CWnd*)page,1);
        if (previous != *(int*)((int)page + 0x170)) {
          *(sbyte*)((int)WndFromHandle(GetParent(*(int*)((int)page + 0x20))) + 0x204) = 1;
          if (*(int*)((int)page + 0x170) != 0) {
            SendMessageA(*(int*)((int)page + 0x1308),0xcf,0,0);
          }
          else {
            SendMessageA(*(int*)((int)page + 0x1308),0xcf,1,0);
          }
        }
    }

    /// <summary>
    /// A count rejected by validation is rolled back to the previous value. An accepted change only
    /// marks the parent.
    /// </summary>
    internal static unsafe void MillingCutterPageOnChangeCount(
        CToolDataPageMillingCutter_Hs100* page
    )
    {
        int previous = *(int*)((int)page + 0x16c);
        if (WndUpdateData((CWnd*)page,1) != 0) {
          if (previous != *(int*)((int)page + 0x16c)) {
            *(sbyte*)((int)WndFromHandle(GetParent(*(int*)((int)page + 0x20))) + 0x204) = 1;
          }
        }
        else {
          *(int*)((int)page + 0x16c) = previous;
        }
    }

    /// <summary>
    /// The lock byte at 0x1028 disables or sends 0xcf with 1 to a longer list than on the disc
    /// page. State 4 also disables the controls at 0x318, 0x1200 and 0xd84 and the parent element
    /// at 0x11c. State 3 disables only 0xd84.
    /// </summary>
    internal static unsafe void MillingCutterPageUpdateControls(
        CToolDataPageMillingCutter_Hs100* page
    )
    {
        if (*(byte*)((int)page + 0x1028) != 0)
        {
          WndEnableWindow((CWnd*)((int)page + 0x318),0);
          SendMessageA(*(int*)((int)page + 0x1050),0xcf,1,0);
          SendMessageA(*(int*)((int)page + 0xcbc),0xcf,1,0);
          SendMessageA(*(int*)((int)page + 0x10c4),0xcf,1,0);
          SendMessageA(*(int*)((int)page + 0x1138),0xcf,1,0);
          SendMessageA(*(int*)((int)page + 0x508),0xcf,1,0);
          SendMessageA(*(int*)((int)page + 0x11ac),0xcf,1,0);
          SendMessageA(*(int*)((int)page + 0x664),0xcf,1,0);
          SendMessageA(*(int*)((int)page + 0xa04),0xcf,1,0);
          SendMessageA(*(int*)((int)page + 0x74c),0xcf,1,0);
          SendMessageA(*(int*)((int)page + 0x834),0xcf,1,0);
          WndEnableWindow((CWnd*)((int)page + 0x1200),0);
          WndEnableWindow((CWnd*)((int)page + 0xbb4),0);
          WndEnableWindow((CWnd*)((int)page + 0x1274),0);
          SendMessageA(*(int*)((int)page + 0x1308),0xcf,1,0);
          WndEnableWindow((CWnd*)((int)page + 0xd10),0);
          WndEnableWindow((CWnd*)((int)page + 0xd84),0);
        }
        if (*(int*)((int)page + 0xd4) == 4)
        {
          WndEnableWindow((CWnd*)((int)page + 0x318),0);
          WndEnableWindow((CWnd*)((int)page + 0x1200),0);
          WndEnableWindow((CWnd*)((int)page + 0xd84),0);
          ControlEnableWindow((CWnd*)((int)WndFromHandle(GetParent(*(int*)((int)page + 0x20))) + 0x11c),0);
        }
        if (*(int*)((int)page + 0xd4) == 3)
        {
          WndEnableWindow((CWnd*)((int)page + 0xd84),0);
        }
    }

    /// <summary>
    /// The class comes from ToolStockManagerGetThisClass.
    /// </summary>
    internal static unsafe CRuntimeClass* GetToolStockManagerBaseClass()
    {
        return ToolStockManagerGetThisClass();
    }

    /// <summary>
    /// Appends tool type numbers for a work unit. In MFC's 32-bit array layout the word at offset 8
    /// is the element count, and it is read fresh before each insert, so each value lands at the
    /// end. Existing entries stay and duplicates are not filtered. For example, unit 2 on an empty
    /// array gives {2, 6, 7, 4, 10}.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool GetToolTypesForWorkUnit(
        CToolStockManager_Hs100* manager,
        int              a_nWorkUnit,
        CUIntArray*      a_anToolTypes
    )
    {
        bool found = true;
        switch (a_nWorkUnit) {
        case 0:
          UIntArrayInsertAt(a_anToolTypes,*(int *)((int)a_anToolTypes + 8),2);
          break;
        case 1:
          UIntArrayInsertAt(a_anToolTypes,*(int *)((int)a_anToolTypes + 8),4);
          break;
        case 2:
          UIntArrayInsertAt(a_anToolTypes,*(int *)((int)a_anToolTypes + 8),2);
          UIntArrayInsertAt(a_anToolTypes,*(int *)((int)a_anToolTypes + 8),6);
          UIntArrayInsertAt(a_anToolTypes,*(int *)((int)a_anToolTypes + 8),7);
          UIntArrayInsertAt(a_anToolTypes,*(int *)((int)a_anToolTypes + 8),4);
          UIntArrayInsertAt(a_anToolTypes,*(int *)((int)a_anToolTypes + 8),10);
          break;
        // Any other work unit leaves the array unchanged and returns false.
        default:
          found = false;
          break;
        }
        return found;
    }

    /// <summary>
    /// Only passes the element to DestructBasicElementCalcMotionTimeBase.
    /// </summary>
    internal static unsafe void DestroyCalcMotionTime(
        CBasicElementCalcMotionTime_Hs100* element
    )
    {
        DestructBasicElementCalcMotionTimeBase((CBasicElementCalcMotionTime*)element);
    }

    /// <summary>
    /// The class comes from BasicElementCalcMotionTimeGetThisClass.
    /// </summary>
    internal static unsafe CRuntimeClass* GetCalcMotionTimeBaseClass()
    {
        return BasicElementCalcMotionTimeGetThisClass();
    }

    /// <summary>
    /// The class comes from ElementBasisEintragGetThisClass.
    /// </summary>
    internal static unsafe CRuntimeClass* GetElementBasisEintragBaseClass()
    {
        return ElementBasisEintragGetThisClass();
    }

    /// <summary>
    /// A null machine returns false at once. Otherwise the work unit index is computed from the
    /// word at offset 4 of the element and compared with the count at offset 0x48 of the machine.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool WriteElementBasisEintrag(
        CElementBasisEintrag_Hs100* element                  ,
        CMachine*        pMachine                  ,
        CFile*           File                      ,
        int*             lSatzNr                   ,
        int              nIndexVirtuellesElement   ,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bMitKommentaren
    )
    {
        if (pMachine == null) {
          return false;
        }
        int index = GetWorkUnitIndex(*(int *)((int)element + 4));
        // With a count of 3: index 2 goes on to the checks below, index 3 throws an invalid
        // argument exception, and index 4 or any negative index returns false.
        if (index >= 0) {
          int count = *(int *)((int)pMachine + 0x48);
          if (index <= count) {
            if (index < count) {
              // Writing happens only when the word at 0xc is 1 and the byte at 0x5fe is 1. The
              // result of WriteElementBasisEintragNcBlock is returned unchanged.
              if (*(int *)((int)element + 0xc) != 1) {
                return false;
              }
              if (*(sbyte *)((int)element + 0x5fe) == 1) {
                return WriteElementBasisEintragNcBlock(element,pMachine,File,lSatzNr,bMitKommentaren);
              }
              return false;
            }
            AfxThrowInvalidArgException();
          }
        }
        return false;
    }

    /// <summary>
    /// The class comes from ElementTransportzangeGetThisClass.
    /// </summary>
    internal static unsafe CRuntimeClass* GetElementTransportzangeBaseClass()
    {
        return ElementTransportzangeGetThisClass();
    }

    /// <summary>
    /// Returns true without reading the element or the machine.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ElementTransportzangeCheck(
        CElementTransportzange_Hs100* element,
        CMachine*              pMachine
    )
    {
        return true;
    }

    /// <summary>
    /// The class comes from ElementSpanneinheitGetThisClass.
    /// </summary>
    internal static unsafe CRuntimeClass* GetElementSpanneinheitBaseClass()
    {
        return ElementSpanneinheitGetThisClass();
    }

    /// <summary>
    /// Returns true without reading the element or the machine.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ElementSpanneinheitCheck(
        CElementSpanneinheit_Hs100* element,
        CMachine*           pMachine
    )
    {
        return true;
    }

    /// <summary>
    /// The class comes from ElementWerkzeugwechselGetThisClass. GetElementWerkzeugwechselBaseClass
    /// returns ElementBaseGetThisClass instead.
    /// </summary>
    internal static unsafe CRuntimeClass* GetElementWerkzeugwechselRuntimeClass()
    {
        return ElementWerkzeugwechselGetThisClass();
    }

    /// <summary>
    /// Only passes the element to DestructElementWerkzeugwechselBase.
    /// </summary>
    internal static unsafe void DestroyElementWerkzeugwechsel(
        CElementWerkzeugwechsel_Hs100* element
    )
    {
        DestructElementWerkzeugwechselBase((CElementWerkzeugwechsel*)element);
    }

    internal static unsafe CRuntimeClass* GetElementWerkzeugwechselBaseClass()
    {
        return ElementBaseGetThisClass();
    }

    /// <summary>
    /// Returns true without reading the element or the machine.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ElementWerkzeugwechselCheck(
        CElementWerkzeugwechsel_Hs100* element,
        CMachine*               pMachine
    )
    {
        return true;
    }

    /// <summary>
    /// The class comes from WorkflowGetThisClass.
    /// </summary>
    internal static unsafe CRuntimeClass* GetWorkflowBaseClass()
    {
        return WorkflowGetThisClass();
    }

    /// <summary>
    /// Returns false for every slot and every edit mode.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool WorkflowCheckMagazinplatz(
        CWorkflow_Hs100* workflow                 ,
        CMagazinplatz*     Magazinplatz             ,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bWorkflowForEdit
    )
    {
        return false;
    }

    /// <summary>
    /// Allocates a 12-byte data block, sets its words at 4 and 8 to 0 and 1, and stores a
    /// SysAllocString copy of source in its first word. The block pointer is written into bstr,
    /// which is returned.
    /// </summary>
    internal static unsafe _bstr_t* ConstructBstr(
        _bstr_t* bstr,
        ushort*        source
    )
    {
        _bstr_t.Data_t* data = (_bstr_t.Data_t*)@new(0xc);
        bool constructed = false;
        _bstr_t.Data_t* result = null;
        try
        {
            if (data != null) {
              *(int*)((int)data + 4) = 0;
              *(int*)((int)data + 8) = 1;
              ushort* text = SysAllocString(source);
              *(ushort**)data = text;
              // SysAllocString returns null for a null source, so only a null result from a
              // non-null source counts as out of memory.
              if (text == null && source != null) {
                _com_issue_error(E_OUTOFMEMORY);
              }
              // The result is set only after the string step succeeded. If _com_issue_error
              // throws, the flag below stays false and the finally block deletes the block.
              result = data;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed) {
              delete(data);
            }
        }
        *(_bstr_t.Data_t**)bstr = result;
        // The result can be null here only when the 12-byte allocation returned null, because a
        // failed string copy has already raised an error.
        if (result == null) {
          _com_issue_error(E_OUTOFMEMORY);
        }
        return bstr;
    }

    /// <summary>
    /// The body is empty, so the call has no effect.
    /// </summary>
    internal static unsafe void ProfilBearbCleanup(
        CXml_Hs100_ProfilBearb* profile
    )
    {
    }

    /// <summary>
    /// The tool type int at 0x98 picks the source fields. Types 1, 3 and 5 use 0x70 for both rates,
    /// type 2 uses 0x70 for rdBohrVorschub and 0x78 for rdFraesVorschub, and types 4, 6 and 7 use
    /// 0x78 for both. Each value is multiplied by 16.666666666666668, which is 1000/60, so 6
    /// becomes 100.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool GetFeedRates(
        double* rdFraesVorschub,
        double* rdBohrVorschub,
        CToolData*      rToolData
    )
    {
        switch (*(int *)((int)rToolData + 0x98)) {
        case 1:
        case 3:
        case 5:
          *rdBohrVorschub = *(double*)((int)rToolData + 0x70) * 16.666666666666668;
          *rdFraesVorschub = *(double*)((int)rToolData + 0x70) * 16.666666666666668;
          break;
        case 2:
          *rdBohrVorschub = *(double*)((int)rToolData + 0x70) * 16.666666666666668;
          *rdFraesVorschub = *(double*)((int)rToolData + 0x78) * 16.666666666666668;
          break;
        case 4:
        case 6:
        case 7:
          *rdBohrVorschub = *(double*)((int)rToolData + 0x78) * 16.666666666666668;
          *rdFraesVorschub = *(double*)((int)rToolData + 0x78) * 16.666666666666668;
          break;
        // Any other type sets both outputs to 0.0 and returns false without the rounding step.
        default:
          *rdBohrVorschub = 0.0;
          *rdFraesVorschub = 0.0;
          return false;
        }
        *rdBohrVorschub = DoubleRound(*rdBohrVorschub,2,5);
        *rdFraesVorschub = DoubleRound(*rdFraesVorschub,2,5);
        // Both outputs went through DoubleRound with arguments 2 and 5 before true is returned.
        return true;
    }
}
