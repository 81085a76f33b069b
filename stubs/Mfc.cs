// Stand-in for MFC, the class library of the CAM host: the object model (vtables, runtime
// classes, message maps), windows, dialog data exchange, archives, arrays and exceptions, each
// doing the work the module's callers need on the module heap.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// Every object starts with the 32-bit address of its vtable: a block on the module heap of
/// function pointers, one per virtual function that the stand-in calls (see AfxVtbl).
/// </summary>
internal struct CObject { }

internal struct CArchive { }
internal struct CDataExchange { }
internal struct CException { }
internal struct CFile { }
internal struct CFrameWnd { }
internal struct CObArray { }
internal struct CSingleLock { }
internal struct CStringArray { }
internal struct CUIntArray { }
internal struct CDialog { }
internal struct CPropertyPage { }
internal struct CWnd { }

/// <summary>
/// An MFC exception. Kind: InvalidArg, Memory, Ole (Cause = HRESULT), Archive (Cause = CArchiveException
/// cause), NotSupported (Cause = missing control ID) or User (a failed DDX/DDV check; UpdateData catches it).
/// </summary>
internal sealed class CMfcException : Exception
{
    internal readonly string Kind;
    internal readonly int Cause;

    internal CMfcException(string kind, int cause) : base(kind + " exception, cause " + cause)
    {
        Kind = kind;
        Cause = cause;
    }
}

internal enum AfxVtbl { GetRuntimeClass, GetMessageMap, DoDataExchange, Count }

internal unsafe struct CRuntimeClass
{
    internal sbyte* m_lpszClassName;
    internal int m_nObjectSize;
    internal uint m_wSchema;
    internal delegate*<CObject*> m_pfnCreateObject;
    internal delegate*<CRuntimeClass*> m_pfnGetBaseClass;
}

/// <summary>
/// A message map entry: message, notification code, first and last control ID, the handler's
/// signature (AfxSig) and the handler. An entry with AfxSig_end (all zero) ends the entries.
/// </summary>
internal unsafe struct AFX_MSGMAP_ENTRY
{
    internal uint nMessage;
    internal uint nCode;
    internal uint nID;
    internal uint nLastID;
    internal AfxSig nSig;
    internal void* pfn;
}

/// <summary>AfxSig_vv: void handler(page); AfxSig_vbh: void handler(page, int bShow, uint nStatus).</summary>
internal enum AfxSig { AfxSig_end, AfxSig_vv, AfxSig_vbh }

internal unsafe struct AFX_MSGMAP
{
    internal delegate*<AFX_MSGMAP*> pfnGetBaseMap;
    internal AFX_MSGMAP_ENTRY* lpEntries;
}

internal partial class Module1
{
    /// <summary>
    /// Builds a class's vtable on the module heap the first time (kept in vtbl) and returns it; a
    /// null function leaves its slot empty.
    /// </summary>
    internal static unsafe int AfxMakeVtable(ref int cache, delegate*<CObject*, CRuntimeClass*> getRuntimeClass, delegate*<CObject*, AFX_MSGMAP*> getMessageMap, delegate*<CObject*, CDataExchange*, void> doDataExchange)
    {
        if (cache != 0)
        {
            return cache;
        }
        nint* vtbl = (nint*)@new((uint)((int)AfxVtbl.Count * sizeof(nint)));
        vtbl[(int)AfxVtbl.GetRuntimeClass] = (nint)getRuntimeClass;
        vtbl[(int)AfxVtbl.GetMessageMap] = (nint)getMessageMap;
        vtbl[(int)AfxVtbl.DoDataExchange] = (nint)doDataExchange;
        return cache = (int)vtbl;
    }

    /// <summary>The function in slot of the object's vtable, or 0 when it has none.</summary>
    internal static unsafe nint AfxVirtual(CObject* o, AfxVtbl slot)
    {
        int vtbl = *(int*)o;
        return vtbl == 0 ? 0 : ((nint*)vtbl)[(int)slot];
    }

    /// <summary>
    /// Builds a runtime class on the module heap: its name, object size, create function and the
    /// getter of its base class.
    /// </summary>
    internal static unsafe CRuntimeClass* AfxMakeRuntimeClass(string name, int size, delegate*<CObject*> create, delegate*<CRuntimeClass*> baseClass)
    {
        CRuntimeClass* c = (CRuntimeClass*)@new((uint)sizeof(CRuntimeClass));
        sbyte* text = (sbyte*)@new((uint)name.Length + 1);
        for (int i = 0; i < name.Length; i++)
        {
            text[i] = (sbyte)name[i];
        }
        c->m_lpszClassName = text;
        c->m_nObjectSize = size;
        c->m_wSchema = 0xFFFF;
        c->m_pfnCreateObject = create;
        c->m_pfnGetBaseClass = baseClass;
        return c;
    }

    internal static void AfxThrowInvalidArgException() => throw new CMfcException("InvalidArg", 0);

    internal static void AfxThrowMemoryException() => throw new CMfcException("Memory", 0);

    internal static void AfxThrowOleException(int sc) => throw new CMfcException("Ole", sc);

    internal static void AfxThrowArchiveException(int cause, int lpszArchiveName) => throw new CMfcException("Archive", cause);

    /// <summary>CDataExchange::Fail.</summary>
    private static void AfxFail() => throw new CMfcException("User", 0);

    // CFile and CArchive keep their bytes in a block on the module heap: +0 data, +4 length,
    // +8 capacity; an archive reads at the position +12 and has its mode at +24 (bit 0: load).
    private static unsafe void AfxBufferWrite(int* b, void* lpBuf, uint nCount)
    {
        if (b[1] + nCount > b[2])
        {
            int capacity = Math.Max(b[2] * 2, b[1] + (int)nCount);
            void* data = @new((uint)capacity);
            Buffer.MemoryCopy((void*)b[0], data, capacity, b[1]);
            delete((void*)b[0]);
            b[0] = (int)data;
            b[2] = capacity;
        }
        Buffer.MemoryCopy(lpBuf, (void*)(b[0] + b[1]), nCount, nCount);
        b[1] += (int)nCount;
    }

    internal static unsafe CFile* CFile_Open() => (CFile*)@new(12);

    internal static unsafe void CFile_Write(CFile* f, void* lpBuf, uint nCount) => AfxBufferWrite((int*)f, lpBuf, nCount);

    internal static unsafe string CFile_Text(CFile* f) => Encoding.Latin1.GetString(new ReadOnlySpan<byte>((void*)*(int*)f, *(int*)((nint)f + 4)));

    /// <summary>An archive that loads the given bytes, or stores into an empty buffer.</summary>
    internal static unsafe CArchive* CArchive_Create(bool load, byte[] data)
    {
        int* ar = (int*)@new(28);
        ar[6] = load ? 1 : 0;
        fixed (byte* bytes = data)
        {
            AfxBufferWrite(ar, bytes, (uint)(data?.Length ?? 0));
        }
        return (CArchive*)ar;
    }

    internal static unsafe byte[] CArchive_Data(CArchive* ar) => new ReadOnlySpan<byte>((void*)*(int*)ar, *(int*)((nint)ar + 4)).ToArray();

    /// <summary>CArchive::Read: up to nMax bytes, fewer at the end of the data.</summary>
    internal static unsafe uint ArchiveRead(CArchive* ar, void* lpBuf, uint nMax)
    {
        int* b = (int*)ar;
        uint n = Math.Min(nMax, (uint)(b[1] - b[3]));
        Buffer.MemoryCopy((void*)(b[0] + b[3]), lpBuf, n, n);
        b[3] += (int)n;
        return n;
    }

    internal static unsafe void ArchiveWrite(CArchive* ar, void* lpBuf, uint nMax) => AfxBufferWrite((int*)ar, lpBuf, nMax);

    /// <summary>CArchive::ReadCount: a WORD, or 0xFFFF and then a DWORD.</summary>
    internal static unsafe uint ArchiveReadCount(CArchive* ar)
    {
        ushort w = 0;
        uint n = 0;
        if (ArchiveRead(ar, &w, 2) != 2 || w == 0xFFFF && ArchiveRead(ar, &n, 4) != 4)
        {
            AfxThrowArchiveException(3, 0);
        }
        return w == 0xFFFF ? n : w;
    }

    internal static unsafe void ArchiveWriteCount(CArchive* ar, uint dwCount)
    {
        ushort w = (ushort)Math.Min(dwCount, 0xFFFF);
        ArchiveWrite(ar, &w, 2);
        if (w == 0xFFFF)
        {
            ArchiveWrite(ar, &dwCount, 4);
        }
    }

    /// <summary>CObArray's destructor: frees the pointer block (the objects stay).</summary>
    internal static unsafe void DestructObArray(CObArray* d)
    {
        delete((void*)*(int*)((nint)d + 4));
        NativeMemory.Clear((byte*)d + 4, 12);
    }

    /// <summary>CUIntArray::InsertAt(nIndex, newElement): SetSize by MFC's rule, then the move up.</summary>
    internal static unsafe void UIntArrayInsertAt(CUIntArray* d, int nIndex, uint newElement)
    {
        if (nIndex < 0)
        {
            AfxThrowInvalidArgException();
        }
        int size = *(int*)((nint)d + 8);
        ArraySetSize(d, Math.Max(size, nIndex) + 1, -1, 4);
        uint* items = (uint*)*(int*)((nint)d + 4);
        if (nIndex < size)
        {
            Buffer.MemoryCopy(items + nIndex, items + nIndex + 1, (size - nIndex) * 4L, (size - nIndex) * 4L);
        }
        items[nIndex] = newElement;
    }

    /// <summary>CPlex::FreeDataChain: frees each block of the chain (next block at +0).</summary>
    internal static unsafe void PlexFreeDataChain(int p)
    {
        while (p != 0)
        {
            int next = *(int*)p;
            delete((void*)p);
            p = next;
        }
    }

    internal static unsafe void OperatorDeleteArray(uint p) => delete((void*)p);

    /// <summary>CSingleLock's destructor: Unlock clears m_bAcquired (+8).</summary>
    internal static unsafe void DestructSingleLock(CSingleLock* d) => *(int*)((nint)d + 8) = 0;

    /// <summary>CWnd::Attach: joins the window handle (+0x20) and the object.</summary>
    internal static unsafe CWnd* Attach(CWnd* wnd, int hWnd)
    {
        *(int*)((nint)wnd + 0x20) = hWnd;
        Window(hWnd).wnd = (int)wnd;
        return wnd;
    }

    /// <summary>CWnd::FromHandle: the attached object, else a new CWnd attached to the window.</summary>
    internal static unsafe CWnd* WndFromHandle(int hWnd)
    {
        if (hWnd == 0)
        {
            return null;
        }
        int wnd = Window(hWnd).wnd;
        return wnd != 0 ? (CWnd*)wnd : Attach(CWnd_ctor((CWnd*)@new(0x54)), hWnd);
    }

    internal static unsafe CWnd* WndGetDlgItem(CWnd* d, int nID) => WndFromHandle(GetDlgItem(*(int*)((nint)d + 0x20), nID));

    internal static unsafe int WndEnableWindow(CWnd* d, int bEnable) => EnableWindow(*(int*)((nint)d + 0x20), bEnable);

    internal static unsafe int ControlEnableWindow(CWnd* d, int bEnable) => WndEnableWindow(d, bEnable);

    /// <summary>CWnd::OnShowWindow runs DefWindowProc, which has no owned pop-up windows to show here.</summary>
    internal static unsafe void WndOnShowWindow(CWnd* d)
    {
    }

    /// <summary>CWnd::ScreenToClient(LPRECT).</summary>
    internal static unsafe void WndScreenToClient(CWnd* d, tagRECT* lpRect)
    {
        WindowOrigin(*(int*)((nint)d + 0x20), out int x, out int y);
        OffsetRect(lpRect, -x, -y);
    }

    /// <summary>CDialog::OnInitDialog: UpdateData(FALSE) fills the controls from the members.</summary>
    internal static unsafe int DialogOnInitDialog(CDialog* d) => WndUpdateData((CWnd*)d, 0);

    /// <summary>
    /// CWnd::UpdateData: runs the object's DoDataExchange; 0 when a check fails (the fields before
    /// it are exchanged, the rest not).
    /// </summary>
    internal static unsafe int WndUpdateData(CWnd* d, int bSaveAndValidate)
    {
        int* dx = (int*)@new(12);
        dx[0] = bSaveAndValidate;
        dx[1] = (int)d;
        var doDataExchange = (delegate*<CObject*, CDataExchange*, void>)AfxVirtual((CObject*)d, AfxVtbl.DoDataExchange);
        try
        {
            if (doDataExchange != null)
            {
                doDataExchange((CObject*)d, (CDataExchange*)dx);
            }
            return 1;
        }
        catch (CMfcException e) when (e.Kind == "User")
        {
            return 0;
        }
        finally
        {
            delete(dx);
        }
    }

    /// <summary>CPropertyPage::OnKillActive: the page may be left only when UpdateData succeeds.</summary>
    internal static unsafe int PropertyPageOnKillActive(CPropertyPage* d) => WndUpdateData((CWnd*)d, 1);

    /// <summary>CPropertyPage's destructor: the window no longer reaches the object.</summary>
    internal static unsafe void DestructPropertyPage(CPropertyPage* d)
    {
        int* hWnd = (int*)((nint)d + 0x20);
        if (*hWnd != 0)
        {
            Window(*hWnd).wnd = 0;
        }
        *hWnd = 0;
    }

    /// <summary>
    /// The window procedure of a window with a CWnd: WM_COMMAND (0x111, by notification code and
    /// control ID) and other messages (code and ID 0) go to the first matching entry of the
    /// object's message map or of its base maps.
    /// </summary>
    internal static unsafe void AfxWndProc(CWnd* wnd, uint message, uint wParam, int lParam)
    {
        uint code = message == 0x111 ? wParam >> 16 : 0, id = message == 0x111 ? wParam & 0xFFFF : 0;
        var getMessageMap = (delegate*<CObject*, AFX_MSGMAP*>)AfxVirtual((CObject*)wnd, AfxVtbl.GetMessageMap);
        for (AFX_MSGMAP* map = getMessageMap == null ? null : getMessageMap((CObject*)wnd); map != null; map = map->pfnGetBaseMap == null ? null : map->pfnGetBaseMap())
        {
            for (AFX_MSGMAP_ENTRY* e = map->lpEntries; e->nSig != AfxSig.AfxSig_end; e++)
            {
                if (e->nMessage == message && e->nCode == code && e->nID <= id && id <= e->nLastID)
                {
                    if (e->nSig == AfxSig.AfxSig_vbh)
                    {
                        ((delegate*<CObject*, int, uint, void>)e->pfn)((CObject*)wnd, (int)wParam, (uint)lParam);
                    }
                    else
                    {
                        ((delegate*<CObject*, void>)e->pfn)((CObject*)wnd);
                    }
                    return;
                }
            }
        }
    }

    /// <summary>The control nIDC of the exchange's dialog, which becomes its last control (+8).</summary>
    private static unsafe int AfxPrepareCtrl(CDataExchange* pDX, int nIDC)
    {
        int hWnd = GetDlgItem(*(int*)(*(int*)((nint)pDX + 4) + 0x20), nIDC);
        if (hWnd == 0)
        {
            throw new CMfcException("NotSupported", nIDC);
        }
        *(int*)((nint)pDX + 8) = hWnd;
        return hWnd;
    }

    /// <summary>Saving: returns the control's text. Loading: shows text in the control, returns null.</summary>
    private static unsafe string AfxExchangeText(CDataExchange* pDX, int nIDC, string text)
    {
        int hWnd = AfxPrepareCtrl(pDX, nIDC);
        if (*(int*)pDX != 0)
        {
            return GetWindowText(hWnd);
        }
        SetWindowTextA(hWnd, text);
        return null;
    }

    internal static unsafe void DDX_Text(CDataExchange* pDX, int nIDC, ATL.CStringA* value)
    {
        string text = AfxExchangeText(pDX, nIDC, CStringGet(value));
        if (text != null)
        {
            CStringSet(value, text);
        }
    }

    internal static unsafe void DDX_Text(CDataExchange* pDX, int nIDC, int* value)
    {
        string text = AfxExchangeText(pDX, nIDC, value->ToString(CultureInfo.InvariantCulture));
        if (text == null)
        {
            return;
        }
        if (!int.TryParse(text.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int n))
        {
            AfxFail();
        }
        *value = n;
    }

    /// <summary>Shows the value as "%.15g" does.</summary>
    internal static unsafe void DDX_Text(CDataExchange* pDX, int nIDC, double* value)
    {
        string text = AfxExchangeText(pDX, nIDC, value->ToString("G15", CultureInfo.InvariantCulture).Replace('E', 'e'));
        if (text == null)
        {
            return;
        }
        if (!double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
        {
            AfxFail();
        }
        *value = d;
    }

    /// <summary>The text of the combo box's edit field.</summary>
    internal static unsafe void DDX_CBString(CDataExchange* pDX, int nIDC, ATL.CStringA* value) => DDX_Text(pDX, nIDC, value);

    /// <summary>BM_GETCHECK when saving, BM_SETCHECK when loading.</summary>
    internal static unsafe void DDX_Check(CDataExchange* pDX, int nIDC, int* value)
    {
        int hWnd = AfxPrepareCtrl(pDX, nIDC);
        if (*(int*)pDX != 0)
        {
            *value = SendMessageA(hWnd, 0xF0, 0, 0);
        }
        else
        {
            SendMessageA(hWnd, 0xF1, (uint)*value, 0);
        }
    }

    /// <summary>Attaches the control nIDC to rControl unless it has a window already.</summary>
    internal static unsafe void DDX_Control(CDataExchange* pDX, int nIDC, CWnd* rControl)
    {
        if (*(int*)((nint)rControl + 0x20) == 0)
        {
            Attach(rControl, AfxPrepareCtrl(pDX, nIDC));
        }
    }

    // The DDV checks only act when saving.
    internal static unsafe void DDV_MinMaxDouble(CDataExchange* pDX, double* value, double minVal, double maxVal)
    {
        if (*(int*)pDX != 0 && (*value < minVal || *value > maxVal))
        {
            AfxFail();
        }
    }

    internal static unsafe void DDV_MinMaxInt(CDataExchange* pDX, int value, int minVal, int maxVal)
    {
        if (*(int*)pDX != 0 && (value < minVal || value > maxVal))
        {
            AfxFail();
        }
    }

    internal static unsafe void DDV_MaxChars(CDataExchange* pDX, ATL.CStringA* value, int nChars)
    {
        if (*(int*)pDX != 0 && CStringGet(value).Length > nChars)
        {
            AfxFail();
        }
    }

    // Base constructors: fresh memory is zero, so the window handle (+0x20) is already none. The
    // template and parent name the host's dialog resource and owner; nothing here reads them.
    internal static unsafe CWnd* CWnd_ctor(CWnd* d) => d;

    internal static unsafe CDialog* CDialog_ctor(CDialog* d, uint nIDTemplate, CWnd* pParent) => (CDialog*)CWnd_ctor((CWnd*)d);

    internal static unsafe CPropertyPage* CPropertyPage_ctor(CPropertyPage* d, uint nIDTemplate) => (CPropertyPage*)CDialog_ctor((CDialog*)d, nIDTemplate, null);

    internal static unsafe CObject* CView_ctor(CObject* d) => (CObject*)CWnd_ctor((CWnd*)d);
}
