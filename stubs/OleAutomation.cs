// Stand-in for OLE Automation and COM: BSTRs, VARIANTs, the compiler's COM support classes and MSXML.
// A BSTR points at UTF-16 characters on the module heap, after their 4-byte byte length and
// before a NUL character.
using System;
using System.Runtime.InteropServices;

internal struct _GUID { }
internal struct _variant_t { }
internal struct COleVariant { }
internal struct _bstr_t { internal struct Data_t { } }

/// <summary>
/// VARIANT: the type at +0; the value at +8 (for VT_BSTR the 32-bit address of the BSTR).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 16)]
internal struct tagVARIANT
{
    [FieldOffset(0)] internal ushort vt;
    [FieldOffset(8)] internal uint bstrVal;
}

/// <summary>
/// The error _com_issue_error raises; HResult is the failing HRESULT.
/// </summary>
internal class ComIssueException : Exception
{
    internal ComIssueException(int hr) : base($"COM error 0x{hr:X8}")
    {
        HResult = hr;
    }
}

namespace ATL
{
    internal struct CComVariant { }
}

namespace MSXML2
{
    internal struct IXMLDOMDocument { }
    internal struct IXMLDOMElement { }
    internal struct IXMLDOMNode { }
}

internal partial class Module1
{
    private const ushort VT_BSTR = 8;
    private const int E_OUTOFMEMORY = unchecked((int)0x8007000E);

    /// <summary>
    /// A BSTR of byteLength bytes copied from source (left zero when source is null).
    /// </summary>
    private static unsafe ushort* BstrAlloc(void* source, uint byteLength)
    {
        byte* block = (byte*)@new(byteLength + 6);
        if (block == null)
        {
            return null;
        }
        *(uint*)block = byteLength;
        if (source != null)
        {
            Buffer.MemoryCopy(source, block + 4, byteLength, byteLength);
        }
        return (ushort*)(block + 4);
    }

    private static unsafe ushort* BstrFromText(string text)
    {
        fixed (char* chars = text)
        {
            return BstrAlloc(chars, (uint)text.Length * 2);
        }
    }

    internal static unsafe ushort* SysAllocString(ushort* source)
    {
        return source == null ? null : BstrFromText(new string((char*)source));
    }

    internal static unsafe ushort* SysAllocStringByteLen(sbyte* source, uint byteLength)
    {
        return BstrAlloc(source, byteLength);
    }

    internal static unsafe uint SysStringByteLen(ushort* bstr)
    {
        return bstr == null ? 0 : *(uint*)((nint)bstr - 4);
    }

    internal static unsafe void SysFreeString(uint bstr)
    {
        if (bstr != 0)
        {
            delete((void*)(bstr - 4));
        }
    }

    internal static unsafe void VariantInit(tagVARIANT* v)
    {
        v->vt = 0;
    }

    internal static unsafe int VariantClear(tagVARIANT* v)
    {
        if (v->vt == VT_BSTR)
        {
            SysFreeString(v->bstrVal);
        }
        v->vt = 0;
        return 0;
    }

    internal static unsafe int VariantCopy(tagVARIANT* d, tagVARIANT* source)
    {
        VariantClear(d);
        *d = *source;
        if (source->vt == VT_BSTR && source->bstrVal != 0)
        {
            ushort* bstr = (ushort*)source->bstrVal;
            d->bstrVal = (uint)SysAllocStringByteLen((sbyte*)bstr, SysStringByteLen(bstr));
            if (d->bstrVal == 0)
            {
                d->vt = 0;
                return E_OUTOFMEMORY;
            }
        }
        return 0;
    }

    internal static void _com_issue_error(int hr)
    {
        throw new ComIssueException(hr);
    }

    /// <summary>
    /// _com_util::ConvertStringToBSTR: null stays null.
    /// </summary>
    internal static unsafe ushort* ConvertStringToBSTR(sbyte* text)
    {
        if (text == null)
        {
            return null;
        }
        ushort* bstr = BstrFromText(NarrowText(text));
        if (bstr == null)
        {
            _com_issue_error(E_OUTOFMEMORY);
        }
        return bstr;
    }

    /// <summary>
    /// _com_util::ConvertBSTRToString: a new narrow copy on the module heap; null stays null.
    /// </summary>
    internal static unsafe sbyte* ConvertBSTRToString(int bstr)
    {
        return bstr == 0 ? null : NarrowAlloc(new string((char*)bstr, 0, (int)SysStringByteLen((ushort*)bstr) / 2));
    }

    /// <summary>
    /// COleVariant = CString: the old value is cleared, then a VT_BSTR copy of the text.
    /// </summary>
    internal static unsafe COleVariant* OleVariantAssignString(COleVariant* d, ATL.CStringA* text)
    {
        VariantClear((tagVARIANT*)d);
        ((tagVARIANT*)d)->vt = VT_BSTR;
        ((tagVARIANT*)d)->bstrVal = (uint)BstrFromText(CStringGet(text));
        return d;
    }
}
