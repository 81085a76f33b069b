// Stand-in for ATL's CString classes. A CString is 4 bytes: the 32-bit address of a NUL-terminated
// narrow (Latin-1) string on the module heap, 0 when empty.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ATL
{
    /// <summary>CStringT.</summary>
    internal struct CStringA { }

    /// <summary>CSimpleStringT, the base of CStringA.</summary>
    internal struct CSimpleStringA { }
}

internal partial class Module1
{
    private static unsafe sbyte* emptyText;

    /// <summary>
    /// A copy of text on the module heap, NUL-terminated.
    /// </summary>
    internal static unsafe sbyte* NarrowAlloc(string text)
    {
        int length = Encoding.Latin1.GetByteCount(text);
        byte* buffer = (byte*)@new((uint)length + 1);
        Encoding.Latin1.GetBytes(text, new Span<byte>(buffer, length));
        return (sbyte*)buffer;
    }

    internal static unsafe string NarrowText(sbyte* text)
    {
        return Encoding.Latin1.GetString(MemoryMarshal.CreateReadOnlySpanFromNullTerminated((byte*)text));
    }

    /// <summary>
    /// Stores a copy of text (null or "" empty) and frees the old buffer.
    /// </summary>
    internal static unsafe void CStringSet(ATL.CStringA* s, string text)
    {
        void* old = (void*)*(int*)s;
        *(int*)s = string.IsNullOrEmpty(text) ? 0 : (int)NarrowAlloc(text);
        delete(old);
    }

    internal static unsafe string CStringGet(ATL.CStringA* s)
    {
        return NarrowText(SimpleStringGetString((ATL.CSimpleStringA*)s));
    }

    internal static unsafe void StringAssign(ATL.CStringA* d, ATL.CStringA* source)
    {
        CStringSet(d, CStringGet(source));
    }

    internal static unsafe void DestructString(ATL.CStringA* d)
    {
        CStringSet(d, null);
    }

    internal static unsafe sbyte* SimpleStringGetString(ATL.CSimpleStringA* s)
    {
        if (*(int*)s != 0)
        {
            return (sbyte*)*(int*)s;
        }
        if (emptyText == null)
        {
            emptyText = (sbyte*)@new(1);
        }
        return emptyText;
    }

    internal static unsafe bool SimpleStringIsEmpty(ATL.CSimpleStringA* s)
    {
        return *SimpleStringGetString(s) == 0;
    }

    internal static unsafe int StringCompare(ATL.CStringA* s, sbyte* text)
    {
        return string.CompareOrdinal(CStringGet(s), NarrowText(text));
    }
}
