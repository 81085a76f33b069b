// Stand-in for OLE Automation and COM: BSTRs, VARIANTs, the compiler's COM support classes and MSXML.
internal struct _GUID { }
internal struct _variant_t { }
internal struct tagVARIANT { }
internal struct _bstr_t { internal struct Data_t { } }

namespace ATL
{
    internal struct CComVariant { }
}

namespace MSXML2 {
    internal struct IXMLDOMDocument { }
    internal struct IXMLDOMElement { }
    internal struct IXMLDOMNode { }
}
