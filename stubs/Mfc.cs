// Stand-in for MFC, the class library of the CAM host: the object model (vtables, runtime
// classes, message maps), windows, dialog data exchange, archives, arrays and exceptions, each
// doing the work the module's callers need on the module heap.
using System.Runtime.InteropServices;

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
internal struct COleVariant { }
internal struct CSingleLock { }
internal struct CStringArray { }
internal struct CUIntArray { }
internal struct CDialog { }
internal struct CPropertyPage { }
internal struct CWnd { }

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
/// signature (AfxSig) and the handler. A zero message and null handler end the entries.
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
    /// Builds a vtable on the module heap; a null function leaves its slot empty.
    /// </summary>
    internal static unsafe int AfxMakeVtable(delegate*<CObject*, CRuntimeClass*> getRuntimeClass, delegate*<CObject*, AFX_MSGMAP*> getMessageMap, delegate*<CObject*, CDataExchange*, void> doDataExchange)
    {
        nint* vtbl = (nint*)@new((uint)((int)AfxVtbl.Count * sizeof(nint)));
        vtbl[(int)AfxVtbl.GetRuntimeClass] = (nint)getRuntimeClass;
        vtbl[(int)AfxVtbl.GetMessageMap] = (nint)getMessageMap;
        vtbl[(int)AfxVtbl.DoDataExchange] = (nint)doDataExchange;
        return (int)vtbl;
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
}
