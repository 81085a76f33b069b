using System;
using System.Diagnostics;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

using IXMLDOMDocument = MSXML2.IXMLDOMDocument;
using IXMLDOMNode = MSXML2.IXMLDOMNode;
using IXMLDOMElement = MSXML2.IXMLDOMElement;

using AtlString = ATL.CStringA;
using AtlSimpleString = ATL.CSimpleStringA;
using ContourMap = std.ContourMap;

using CurveTree = std.CurveTree;
using CurveTreeBase = std.CurveTreeBase;
using CurveTreeNode = std.CurveTreeNode;
using CurveNodeAllocator = std.CurveNodeAllocator;
using CurveTreeIterator = std.CurveTreeIterator;
using CurveTreeConstIterator = std.CurveTreeConstIterator;
using CurveNodeIterator = std.CurveNodeIterator;
using CurveTreeContainer = std.CurveTreeContainer;
using CurveKeyCompare = std.CurveKeyCompare;
using CurveAllocator = std.CurveAllocator;
using NodeHolder = std.NodeHolder;
using TreeIterator = std.TreeIterator;

using StringTree = std.StringTree;
using StringTreeNode = std.StringTreeNode;
using StringNodeAllocator = std.StringNodeAllocator;
using StringTreeIterator = std.StringTreeIterator;
using StringNodeIterator = std.StringNodeIterator;
using StringTreeContainer = std.StringTreeContainer;
using StringTreeValue = std.StringTreeValue;
using StringKeyCompare = std.StringKeyCompare;
using StringAllocator = std.StringAllocator;

using ToolTree = std.ToolTree;
using ToolTreeBase = std.ToolTreeBase;
using ToolTreeNode = std.ToolTreeNode;
using ToolNodeAllocator = std.ToolNodeAllocator;
using ToolTreeValue = std.ToolTreeValue;
using ToolAllocator = std.ToolAllocator;

internal partial class Module1
{
	/// <summary>
	/// Raises E_POINTER when the wrapped interface pointer is null; otherwise returns it.
	/// </summary>
	internal unsafe static IXMLDOMDocument* IXMLDOMDocumentPtrArrow(IXMLDOMDocumentPtr* d)
	{
		uint num = *(uint*)d;
		if (num == 0)
		{
			_com_issue_error(-2147467261);
		}
		return (IXMLDOMDocument*)num;
	}

	internal unsafe static void DestructOleVariant(COleVariant* d)
	{
		VariantClear((tagVARIANT*)d);
	}

	internal unsafe static COleVariant* ConstructOleVariant(COleVariant* d, AtlString* strSrc)
	{
		*(short*)d = 0;
		OleVariantAssignString(d, strSrc);
		return d;
	}

	/// <summary>
	/// Builds the shared _bstr_t data: the wide string at offset 0, a lazily filled narrow string
	/// at offset 4, and a reference count of 1 at offset 8.
	/// </summary>
	internal unsafe static _bstr_t* ConstructBstrFromNarrow(_bstr_t* d, sbyte* s)
	{
		bool flag = false;
		_bstr_t.Data_t* obj;
		_bstr_t.Data_t* ptr = (_bstr_t.Data_t*)@new(12u);
		try
		{
			if (ptr != null)
			{
				*(int*)((nint)ptr + 4) = 0;
				*(int*)((nint)ptr + 8) = 1;
				*(int*)ptr = (int)ConvertStringToBSTR(s);
				obj = ptr;
				flag = true;
			}
			else
			{
				obj = null;
				flag = true;
			}
		}
		finally
		{
			// flag stays false only when ConvertStringToBSTR throws. The finally block then deletes the half-built
			// block so it does not leak.
			if (!flag)
			{
				delete(ptr);
			}
		}
		*(int*)d = (int)obj;
		// A failed 12-byte allocation raises E_OUTOFMEMORY, but only after the null has been
		// stored in d.
		if (obj == null)
		{
			_com_issue_error(E_OUTOFMEMORY);
		}
		return d;
	}

	/// <summary>
	/// VariantInit comes first so VariantCopy sees an empty destination and has nothing stale to
	/// release.
	/// </summary>
	internal unsafe static _variant_t* ConstructVariant(_variant_t* d, tagVARIANT* varSrc)
	{
		VariantInit((tagVARIANT*)d);
		int num = VariantCopy((tagVARIANT*)d, varSrc);
		if (num < 0)
		{
			_com_issue_error(num);
		}
		return d;
	}

	/// <summary>
	/// VariantClear releases the old contents before the type becomes VT_BSTR (8). Without it, a
	/// BSTR or interface already held would leak.
	/// </summary>
	internal unsafe static _variant_t* VariantAssign(_variant_t* d, sbyte* pSrc)
	{
		int num = VariantClear((tagVARIANT*)d);
		if (num < 0)
		{
			_com_issue_error(num);
		}
		*(short*)d = 8;
		*(int*)((nint)d + 8) = (int)ConvertStringToBSTR(pSrc);
		return d;
	}

	/// <summary>
	/// Ignores the array, map and output directory contents and always returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool XmlOutputWriteProfiles(CXmlOutput_Hs100* d, CStabPtrArray* ptrArrayProfile, ContourMap* NcContourMap, AtlString* strOutputDirectory)
	{
		DestructString(strOutputDirectory);
		return false;
	}

	internal unsafe static void gch(CXmlOutput_Hs100* d)
	{
	}

	/// <summary>
	/// Raises E_POINTER when the wrapped interface pointer is null; otherwise returns it.
	/// </summary>
	internal unsafe static IXMLDOMNode* IXMLDOMNodePtrArrow(IXMLDOMNodePtr* d)
	{
		uint num = *(uint*)d;
		if (num == 0)
		{
			_com_issue_error(-2147467261);
		}
		return (IXMLDOMNode*)num;
	}

	internal unsafe static IXMLDOMElement* IXMLDOMElementPtrArrow(IXMLDOMElementPtr* d)
	{
		uint num = *(uint*)d;
		if (num == 0)
		{
			_com_issue_error(-2147467261);
		}
		return (IXMLDOMElement*)num;
	}

	internal unsafe static IXMLDOMElement* IXMLDOMElementPtrDeref(IXMLDOMElementPtr* d)
	{
		uint num = *(uint*)d;
		if (num == 0)
		{
			_com_issue_error(-2147467261);
		}
		return (IXMLDOMElement*)num;
	}

	internal unsafe static CurveTreeIterator* CurveTreeEnd(CurveTree* d, CurveTreeIterator* e)
	{
		*(int*)e = *(int*)d;
		return e;
	}

	internal unsafe static StringTreeIterator* StringTreeEnd(StringTree* d, StringTreeIterator* e)
	{
		*(int*)e = *(int*)d;
		return e;
	}

	internal unsafe static void DestructCurveTreeBase(CurveTreeBase* d)
	{
		delete((void*)(*(int*)d));
	}

	internal unsafe static void DestructNodeHolder(NodeHolder* d)
	{
		delete((void*)(*(int*)d));
	}

	/// <summary>
	/// The head slot and the count at offset 4 are zeroed before BuyCurveTreeHeadNode is called. The head pointer is
	/// then taken from BuyCurveTreeHeadNode's result, so the tree starts with a count of zero.
	/// </summary>
	internal unsafe static CurveTree* ConstructCurveTree(CurveTree* d, CurveKeyCompare* _Parg, CurveAllocator* _Al)
	{
		*(int*)d = 0;
		*(int*)((nint)d + 4) = 0;
		*(int*)d = (int)BuyCurveTreeHeadNode((CurveNodeAllocator*)d);
		return d;
	}

	/// <summary>
	/// Frees a subtree. The child at offset 8 is freed by recursion and the child at offset 0 by
	/// the loop. The byte at offset 13 marks the sentinel node, which is never deleted.
	/// </summary>
	internal unsafe static void CurveTreeEraseSubtree(CurveTree* d, CurveTreeNode* _Rootnode)
	{
		nint num = (nint)_Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			do
			{
				CurveTreeEraseSubtree(d, (CurveTreeNode*)(*(int*)(num + 8)));
				// The offset 0 link is read before the node is deleted, because the node's memory
				// cannot be read afterwards.
				num = *(int*)num;
				delete(_Rootnode);
				_Rootnode = (CurveTreeNode*)num;
			}
			while (*(sbyte*)(num + 13) == 0);
		}
	}

	internal unsafe static StringTree* ConstructStringTree(StringTree* d, StringKeyCompare* _Parg, StringAllocator* _Al)
	{
		*(int*)d = 0;
		*(int*)((nint)d + 4) = 0;
		*(int*)d = (int)BuyStringTreeHeadNode((StringNodeAllocator*)d);
		return d;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CurveTreeConstIteratorEquals(CurveTreeConstIterator* d, CurveTreeConstIterator* _Right)
	{
		return (*(int*)d == *(int*)_Right) ? true : false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TreeIteratorEquals(TreeIterator* d, TreeIterator* _Right)
	{
		return (*(int*)d == *(int*)_Right) ? true : false;
	}

	internal unsafe static CurveTreeBase* ConstructCurveTreeBase(CurveTreeBase* d, CurveKeyCompare* __unnamed000, CurveAllocator* _Al)
	{
		*(int*)d = 0;
		*(int*)((nint)d + 4) = 0;
		*(int*)d = (int)BuyCurveTreeHeadNode((CurveNodeAllocator*)d);
		return d;
	}

	internal unsafe static void CurveNodeAllocatorDeallocate(CurveNodeAllocator* d, CurveTreeNode* _Pnode)
	{
		delete(_Pnode);
	}

	internal unsafe static void StringNodeAllocatorDeallocate(StringNodeAllocator* d, StringTreeNode* _Pnode)
	{
		delete(_Pnode);
	}

	internal unsafe static StringNodeIterator* ConstructStringNodeIterator(StringNodeIterator* d, StringTreeNode* _Pnode, StringTreeContainer* _Plist)
	{
		*(int*)d = (int)(nint)_Pnode;
		return d;
	}

	internal unsafe static CurveNodeIterator* ConstructCurveNodeIterator(CurveNodeIterator* d, CurveTreeNode* _Pnode, CurveTreeContainer* _Plist)
	{
		*(int*)d = (int)(nint)_Pnode;
		return d;
	}

	/// <summary>
	/// Same teardown as CurveTreeEraseSubtree, but the AtlString value at offset 16 goes through DestructString before its
	/// node's memory is deleted.
	/// </summary>
	internal unsafe static void StringTreeEraseSubtree(StringTree* d, StringTreeNode* _Rootnode)
	{
		nint num = (nint)_Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			do
			{
				StringTreeEraseSubtree(d, (StringTreeNode*)(*(int*)(num + 8)));
				num = *(int*)num;
				StringTreeValue* ptr = (StringTreeValue*)((nint)_Rootnode + 16);
				DestructString((AtlString*)ptr);
				delete(_Rootnode);
				_Rootnode = (StringTreeNode*)num;
			}
			while (*(sbyte*)(num + 13) == 0);
		}
	}

	/// <summary>
	/// 178956970 is the largest count for which count * 24 still fits in 32 bits (178956970 * 24 =
	/// 4294967280). A larger count fails here instead of wrapping to a small allocation. Zero
	/// returns null without allocating.
	/// </summary>
	internal unsafe static CurveTreeNode* AllocateCurveTreeNodes(uint _Count, CurveTreeNode* __unnamed001)
	{
		void* ptr = null;
		if (0 != _Count)
		{
			if (178956970 < _Count || (ptr = @new(_Count * 24)) == null)
			{
				_Xbad_alloc();
				return null;
			}
		}
		return (CurveTreeNode*)ptr;
	}

	/// <summary>
	/// 107374182 is the largest count for which count * 40 fits in 32 bits (107374182 * 40 =
	/// 4294967280). Larger counts go to _Xbad_alloc and return null.
	/// </summary>
	internal unsafe static StringTreeNode* AllocateStringTreeNodes(uint _Count, StringTreeNode* __unnamed001)
	{
		void* ptr = null;
		if (0 != _Count)
		{
			if (107374182 < _Count || (ptr = @new(_Count * 40)) == null)
			{
				_Xbad_alloc();
				return null;
			}
		}
		return (StringTreeNode*)ptr;
	}

	internal unsafe static void CurveTreeDestroyNode(CurveTree* d, CurveTreeNode* _Newnode)
	{
		delete(_Newnode);
	}

	internal unsafe static void StringTreeDestroyNode(StringTree* d, StringTreeNode* _Newnode)
	{
		StringTreeValue* ptr = (StringTreeValue*)((nint)_Newnode + 16);
		DestructString((AtlString*)ptr);
		delete(_Newnode);
	}

	internal unsafe static void giv(CXmlProfildaten_Auflagen* d)
	{
	}

	internal unsafe static void gja(CXmlProfildaten_Saege* d)
	{
	}

	internal unsafe static void gjf(CXmlProfildaten_ProfilhoehenBreitenmessung* d)
	{
	}

	internal unsafe static void gjk(CXmlProfildaten_SpannerWz* d)
	{
	}

	internal unsafe static void gjp(CXmlProfildaten_Spanner* d)
	{
	}

	internal unsafe static void gju(CXmlProfildaten_Transport* d)
	{
	}

	internal unsafe static void gjz(CXmlProfildaten_Kopfdaten* d)
	{
	}

	internal unsafe static void DestructXmlProfildatenAuflagenV1(CXmlProfildaten_Auflagen_V1* d)
	{
		DestructXmlProfildatenAuflagen((CXmlProfildaten_Auflagen*)d);
	}

	internal unsafe static void DestructXmlProfildatenSaegeV1(CXmlProfildaten_Saege_V1* d)
	{
		DestructXmlProfildatenSaege((CXmlProfildaten_Saege*)d);
	}

	internal unsafe static void DestructXmlProfildatenProfilhoehenBreitenmessungV1(CXmlProfildaten_ProfilhoehenBreitenmessung_V1* d)
	{
		DestructXmlProfildatenProfilhoehenBreitenmessung((CXmlProfildaten_ProfilhoehenBreitenmessung*)d);
	}

	internal unsafe static void DestructXmlProfildatenSpannerWzV1(CXmlProfildaten_SpannerWz_V1* d)
	{
		DestructXmlProfildatenSpannerWz((CXmlProfildaten_SpannerWz*)d);
	}

	internal unsafe static void DestructXmlProfildatenSpannerV1(CXmlProfildaten_Spanner_V1* d)
	{
		DestructXmlProfildatenSpanner((CXmlProfildaten_Spanner*)d);
	}

	internal unsafe static void DestructXmlProfildatenTransportV1(CXmlProfildaten_Transport_V1* d)
	{
		DestructXmlProfildatenTransport((CXmlProfildaten_Transport*)d);
	}

	internal unsafe static void DestructXmlProfildatenKopfdatenV1(CXmlProfildaten_Kopfdaten_V1* d)
	{
		DestructXmlProfildatenKopfdaten((CXmlProfildaten_Kopfdaten*)d);
	}

	internal unsafe static void glq(CXmlProfildaten_Kopfdaten_V1* d)
	{
	}

	internal unsafe static void DestructXmlProfildatenAuflagenV2(CXmlProfildaten_Auflagen_V2* d)
	{
		DestructXmlProfildatenAuflagen((CXmlProfildaten_Auflagen*)d);
	}

	internal unsafe static void DestructXmlProfildatenSaegeV2(CXmlProfildaten_Saege_V2* d)
	{
		DestructXmlProfildatenSaege((CXmlProfildaten_Saege*)d);
	}

	internal unsafe static void DestructXmlProfildatenProfilhoehenBreitenmessungV2(CXmlProfildaten_ProfilhoehenBreitenmessung_V2* d)
	{
		DestructXmlProfildatenProfilhoehenBreitenmessung((CXmlProfildaten_ProfilhoehenBreitenmessung*)d);
	}

	internal unsafe static void DestructXmlProfildatenSpannerWzV2(CXmlProfildaten_SpannerWz_V2* d)
	{
		DestructXmlProfildatenSpannerWz((CXmlProfildaten_SpannerWz*)d);
	}

	internal unsafe static void DestructXmlProfildatenSpannerV2(CXmlProfildaten_Spanner_V2* d)
	{
		DestructXmlProfildatenSpanner((CXmlProfildaten_Spanner*)d);
	}

	internal unsafe static void DestructXmlProfildatenTransportV2(CXmlProfildaten_Transport_V2* d)
	{
		DestructXmlProfildatenTransport((CXmlProfildaten_Transport*)d);
	}

	internal unsafe static void DestructXmlProfildatenKopfdatenV2(CXmlProfildaten_Kopfdaten_V2* d)
	{
		DestructXmlProfildatenKopfdaten((CXmlProfildaten_Kopfdaten*)d);
	}

	internal unsafe static void gnl(CXmlProfildaten_Kopfdaten_V2* d)
	{
	}

	internal unsafe static void goh(CXmlToolTable* d)
	{
	}

	internal unsafe static void DestructToolTreeBase(ToolTreeBase* d)
	{
		delete((void*)(*(int*)d));
	}

	internal unsafe static ToolTree* ConstructToolTree(ToolTree* d, StringKeyCompare* _Parg, ToolAllocator* _Al)
	{
		*(int*)d = 0;
		*(int*)((nint)d + 4) = 0;
		*(int*)d = (int)BuyToolTreeHeadNode((ToolNodeAllocator*)d);
		return d;
	}

	internal unsafe static void DeallocateToolNode(ToolNodeAllocator* d, ToolTreeNode* _Pnode)
	{
		delete(_Pnode);
	}

	/// <summary>
	/// Same teardown for tool nodes; the value at offset 16 goes through DestructString before delete.
	/// </summary>
	internal unsafe static void EraseToolSubtree(ToolTree* d, ToolTreeNode* _Rootnode)
	{
		nint num = (nint)_Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			do
			{
				EraseToolSubtree(d, (ToolTreeNode*)(*(int*)(num + 8)));
				num = *(int*)num;
				ToolTreeValue* ptr = (ToolTreeValue*)((nint)_Rootnode + 16);
				DestructString((AtlString*)ptr);
				delete(_Rootnode);
				_Rootnode = (ToolTreeNode*)num;
			}
			while (*(sbyte*)(num + 13) == 0);
		}
	}

	/// <summary>
	/// Same 24-byte overflow guard as AllocateCurveTreeNodes, used for tool tree nodes.
	/// </summary>
	internal unsafe static ToolTreeNode* AllocateToolNodes(uint _Count, ToolTreeNode* __unnamed001)
	{
		void* ptr = null;
		if (0 != _Count)
		{
			if (178956970 < _Count || (ptr = @new(_Count * 24)) == null)
			{
				_Xbad_alloc();
				return null;
			}
		}
		return (ToolTreeNode*)ptr;
	}

	/// <summary>
	/// Bounds-checked element access: the data pointer is at offset 4, the count at offset 8, and
	/// each element is 568 bytes wide. Index 2 maps to data + 1136. A negative or too-large index
	/// throws through AfxThrowInvalidArgException.
	/// </summary>
	internal unsafe static CToolData* GetToolDataAt(ToolDataArray* d, int nIndex)
	{
		if (nIndex >= 0 && nIndex < *(int*)((nint)d + 8))
		{
			return (CToolData*)(nIndex * 568 + *(int*)((nint)d + 4));
		}
		AfxThrowInvalidArgException();
		return null;
	}

	internal unsafe static void DestructComVariant(ATL.CComVariant* d)
	{
		VariantClear((tagVARIANT*)d);
	}

	/// <summary>
	/// fCopy copies by byte length, so embedded zero characters survive. Without fCopy the given
	/// BSTR is adopted as it stands, not duplicated.
	/// </summary>
	internal unsafe static _bstr_t.Data_t* ConstructBstrData(_bstr_t.Data_t* d, ushort* bstr, [MarshalAs(UnmanagedType.U1)] bool fCopy)
	{
		*(int*)((nint)d + 4) = 0;
		*(int*)((nint)d + 8) = 1;
		if (fCopy && bstr != null)
		{
			ushort* ptr = SysAllocStringByteLen((sbyte*)bstr, SysStringByteLen(bstr));
			*(int*)d = (int)(nint)ptr;
			if ((nint)ptr == 0)
			{
				_com_issue_error(E_OUTOFMEMORY);
			}
		}
		else
		{
			*(int*)d = (int)(nint)bstr;
		}
		return d;
	}

	/// <summary>
	/// The narrow string is built on first request and cached at offset 4. Later calls return the
	/// same buffer.
	/// </summary>
	internal unsafe static sbyte* BstrDataGetString(_bstr_t.Data_t* d)
	{
		if (*(int*)((nint)d + 4) == 0)
		{
			*(int*)((nint)d + 4) = (int)ConvertBSTRToString(*(int*)d);
		}
		return (sbyte*)(*(int*)((nint)d + 4));
	}

	/// <summary>
	/// With fCopy false, ownership moves. The 16 bytes are copied and the source's type is set to
	/// VT_EMPTY (0), so clearing the source later cannot free what the copy now holds.
	/// </summary>
	internal unsafe static _variant_t* ConstructVariant(_variant_t* d, tagVARIANT* varSrc, [MarshalAs(UnmanagedType.U1)] bool fCopy)
	{
		if (fCopy)
		{
			VariantInit((tagVARIANT*)d);
			int num = VariantCopy((tagVARIANT*)d, varSrc);
			if (num < 0)
			{
				_com_issue_error(num);
			}
		}
		else
		{
			memcpy_s(d, 16u, varSrc, 16u);
			*(short*)varSrc = 0;
		}
		return d;
	}

	/// <summary>
	/// Accepts only VT_I4 (3), VT_ERROR (10) and VT_BOOL (11). Any other type raises E_INVALIDARG.
	/// </summary>
	internal unsafe static _variant_t* ConstructVariant(_variant_t* d, int lSrc, ushort vtSrc)
	{
		switch (vtSrc)
		{
		default:
			_com_issue_error(-2147024809);
			break;
		case 3:
		case 10:
		case 11:
			break;
		}
		if (vtSrc == 10)
		{
			*(short*)d = 10;
			*(int*)((nint)d + 8) = lSrc;
		}
		else if (vtSrc == 11)
		{
			*(short*)d = 11;
			// VT_BOOL stores -1 for true. When lSrc is 0, ~(-1) gives 0 for false, so any nonzero
			// lSrc becomes -1.
			short num = -1;
			if (lSrc == 0)
			{
				num = (short)(ushort)(~num);
			}
			*(short*)((nint)d + 8) = num;
		}
		else
		{
			*(short*)d = 3;
			*(int*)((nint)d + 8) = lSrc;
		}
		return d;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CamXmlDataGetFlag(CCamXmlData* d)
	{
		// The byte at offset 9 is the flag that CamXmlDataSetFlag sets to 1.
		return *(byte*)((nint)d + 9) != 0;
	}

	internal unsafe static void CamXmlDataSetFlag(CCamXmlData* d)
	{
		*(sbyte*)((nint)d + 9) = 1;
	}

	/// <summary>
	/// Adds with an overflow check. For example, 0xFFFFFFF0 + 0x20 fails the check and reports the
	/// arithmetic-overflow HRESULT through AtlThrowImpl, leaving the result at 0.
	/// </summary>
	internal static uint AtlAddThrow(uint tLeft, uint tRight)
	{
		uint result = default;
		if (uint.MaxValue - tLeft >= tRight)
		{
			result = tLeft + tRight;
		}
		else
		{
			AtlThrowImpl(-2147024362);
		}
		return result;
	}

	/// <summary>
	/// For VT_I4, VT_ERROR and VT_BOOL the value is overwritten and the type is kept. For any other
	/// type the old contents are cleared first and the variant becomes VT_I4.
	/// </summary>
	internal unsafe static _variant_t* VariantAssign(_variant_t* d, int lSrc)
	{
		switch ((ushort)(*(short*)d))
		{
		case 3:
			*(int*)((nint)d + 8) = lSrc;
			break;
		case 10:
			*(int*)((nint)d + 8) = lSrc;
			break;
		case 11:
		{
			short num = -1;
			if (lSrc == 0)
			{
				num = (short)(ushort)(~num);
			}
			*(short*)((nint)d + 8) = num;
			break;
		}
		default:
		{
			int num2 = VariantClear((tagVARIANT*)d);
			if (num2 < 0)
			{
				_com_issue_error(num2);
			}
			*(short*)d = 3;
			*(int*)((nint)d + 8) = lSrc;
			break;
		}
		}
		return d;
	}

	/// <summary>
	/// Clears and retypes the variant only when it is not already VT_BOOL. true is stored as -1 and
	/// false as 0.
	/// </summary>
	internal unsafe static _variant_t* VariantAssign(_variant_t* d, [MarshalAs(UnmanagedType.U1)] bool boolSrc)
	{
		if (*(short*)d != 11)
		{
			int num = VariantClear((tagVARIANT*)d);
			if (num < 0)
			{
				_com_issue_error(num);
			}
			*(short*)d = 11;
		}
		short num2 = -1;
		if (!boolSrc)
		{
			num2 = (short)(ushort)(~num2);
		}
		*(short*)((nint)d + 8) = num2;
		return d;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CoordinateSystemIdentiferEquals(CCoordinateSystemIdentifer* d, CCoordinateSystemIdentifer* CoordinateSystemIdentifer)
	{
		if (*(int*)d != *(int*)CoordinateSystemIdentifer)
		{
			return false;
		}
		if (*(int*)((nint)d + 4) != *(int*)((nint)CoordinateSystemIdentifer + 4))
		{
			return false;
		}
		// Equal only when both leading ints match and the text at offset 8 compares as 0.
		return (StringCompare((AtlString*)((nint)d + 8), SimpleStringGetString((AtlSimpleString*)((nint)CoordinateSystemIdentifer + 8))) == 0) ? true : false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TwinCoordinateSystemSetOrigin(CTwinCoordinateSystem* d, CCoordinateSystem* Origin_CoordinateSystem)
	{
		byte* ptr = (byte*)((nint)d + 8);
		CopyCoordinateSystem((CCoordinateSystem*)ptr, Origin_CoordinateSystem);
		CoordinateSystemUpdate((CCoordinateSystem*)ptr);
		return true;
	}

	/// <summary>
	/// The int at offset 936 is saved before the copy and written back after it, so CopyCoordinateSystem cannot
	/// change it.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TwinCoordinateSystemSetZeroPoint(CTwinCoordinateSystem* d, CCoordinateSystem* ZeroPoint_CoordinateSystem)
	{
		byte* ptr = (byte*)((nint)d + 480);
		int num = *(int*)((nint)d + 936);
		CopyCoordinateSystem((CCoordinateSystem*)ptr, ZeroPoint_CoordinateSystem);
		*(int*)((nint)d + 936) = num;
		CoordinateSystemUpdate((CCoordinateSystem*)ptr);
		return true;
	}

	internal unsafe static void DestructWandungArray(CWandungArray* d)
	{
		DestructWandungArrayBase((WandungArray*)d);
	}

	internal unsafe static void DestructWandung(CWandung* d)
	{
		DestructVektor((CVektor*)((nint)d + 8));
	}

	internal unsafe static void DestructXmlShiftCut(CXmlShiftCut* d)
	{
		DestructXmlBase((CXml_Base*)d);
	}

	/// <summary>
	/// Accepts a plain decimal number with optional surrounding whitespace and an optional sign. At
	/// least one digit is needed before or after the dot. " -12.5 ", "5." and ".5" pass; ".", "+"
	/// and "1e3" fail. Returns false at once when SimpleStringIsEmpty reports true for the text.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool XmlParameterIsNumeric(CXmlParameter* d)
	{
		AtlSimpleString* ptr = (AtlSimpleString*)((nint)d + 40);
		if (SimpleStringIsEmpty(ptr))
		{
			return false;
		}
		sbyte* num = SimpleStringGetString(ptr);
		bool flag = false;
		if (isspace(*num) != 0)
		{
			do
			{
				num = (sbyte*)((nint)num + 1);
			}
			while (isspace(*num) != 0);
		}
		sbyte b = *num;
		// 45 and 43 are '-' and '+'; at most one sign is skipped.
		if (b == 45 || b == 43)
		{
			num = (sbyte*)((nint)num + 1);
		}
		if (isdigit(*num) != 0)
		{
			flag = true;
			do
			{
				num = (sbyte*)((nint)num + 1);
			}
			while (isdigit(*num) != 0);
		}
		// 46 is '.'. Only one dot is allowed.
		if (*num == 46)
		{
			num = (sbyte*)((nint)num + 1);
		}
		if (!flag && isdigit(*num) == 0)
		{
			return false;
		}
		if (isdigit(*num) != 0)
		{
			do
			{
				num = (sbyte*)((nint)num + 1);
			}
			while (isdigit(*num) != 0);
		}
		if (isspace(*num) != 0)
		{
			do
			{
				num = (sbyte*)((nint)num + 1);
			}
			while (isspace(*num) != 0);
		}
		return (*num == 0) ? true : false;
	}

	internal unsafe static CPresetting* GetPresettingAt(PresettingArray* d, int nIndex)
	{
		if (nIndex >= 0 && nIndex < *(int*)((nint)d + 8))
		{
			return (CPresetting*)(nIndex * 44 + *(int*)((nint)d + 4));
		}
		AfxThrowInvalidArgException();
		return null;
	}

	internal unsafe static CWandung* GetWandungAt(WandungArray* d, int nIndex)
	{
		if (nIndex >= 0 && nIndex < *(int*)((nint)d + 8))
		{
			return (CWandung*)(nIndex * 40 + *(int*)((nint)d + 4));
		}
		AfxThrowInvalidArgException();
		return null;
	}

	/// <summary>
	/// A negative index throws. An index at or past the count first calls SetMachiningSettingArraySize with nIndex + 1, so
	/// element 5 of a 3-element array makes the call with 6. The element is then assigned through
	/// CopyMachiningSetting.
	/// </summary>
	internal unsafe static void SetMachiningSettingAtGrow(MachiningSettingArray* d, int nIndex, CMachiningSetting* newElement)
	{
		if (nIndex < 0)
		{
			AfxThrowInvalidArgException();
		}
		if (nIndex >= *(int*)((nint)d + 8))
		{
			SetMachiningSettingArraySize(d, nIndex + 1, -1);
		}
		CopyMachiningSetting((CMachiningSetting*)(nIndex * 88 + *(int*)((nint)d + 4)), newElement);
	}

	internal unsafe static void SetPresettingAtGrow(PresettingArray* d, int nIndex, CPresetting* newElement)
	{
		if (nIndex < 0)
		{
			AfxThrowInvalidArgException();
		}
		if (nIndex >= *(int*)((nint)d + 8))
		{
			SetPresettingArraySize(d, nIndex + 1, -1);
		}
		// Only the two member arrays at offsets 4 and 24 are copied into the existing element.
		// Other fields of the target are left as they were.
		CPresetting* ptr = (CPresetting*)(nIndex * 44 + *(int*)((nint)d + 4));
		CopyPresettingParaArray((PresettingParaArray*)((nint)ptr + 4), (PresettingParaArray*)((nint)newElement + 4));
		CopyMachiningSettingArray((MachiningSettingArray*)((nint)ptr + 24), (MachiningSettingArray*)((nint)newElement + 24));
	}

	internal unsafe static void SetCamParameterAtGrow(CamParameterArray* d, int nIndex, CCamParameter* newElement)
	{
		if (nIndex < 0)
		{
			AfxThrowInvalidArgException();
		}
		if (nIndex >= *(int*)((nint)d + 8))
		{
			SetCamParameterArraySize(d, nIndex + 1, -1);
		}
		CopyCamParameter((CCamParameter*)(nIndex * 32 + *(int*)((nint)d + 4)), newElement);
	}

	internal unsafe static void SetWandungAtGrow(WandungArray* d, int nIndex, CWandung* newElement)
	{
		if (nIndex < 0)
		{
			AfxThrowInvalidArgException();
		}
		if (nIndex >= *(int*)((nint)d + 8))
		{
			SetWandungArraySize(d, nIndex + 1, -1);
		}
		// The leading double is copied directly and the vector at offset 8 goes through CopyVektor.
		CWandung* ptr = (CWandung*)(nIndex * 40 + *(int*)((nint)d + 4));
		*(double*)ptr = *(double*)newElement;
		CopyVektor((CVektor*)((nint)ptr + 8), (CVektor*)((nint)newElement + 8));
	}

	internal unsafe static CGeoCurveElement* GetGeoCurveElementAt(GeoCurveElementArray* d, int nIndex)
	{
		if (nIndex >= 0 && nIndex < *(int*)((nint)d + 8))
		{
			return (CGeoCurveElement*)(nIndex * 536 + *(int*)((nint)d + 4));
		}
		AfxThrowInvalidArgException();
		return null;
	}

	internal unsafe static void SetGeoCurveElementAtGrow(GeoCurveElementArray* d, int nIndex, CGeoCurveElement* newElement)
	{
		if (nIndex < 0)
		{
			AfxThrowInvalidArgException();
		}
		if (nIndex >= *(int*)((nint)d + 8))
		{
			SetGeoCurveElementArraySize(d, nIndex + 1, -1);
		}
		CopyGeoCurveElement((CGeoCurveElement*)(nIndex * 536 + *(int*)((nint)d + 4)), newElement);
	}

	internal static double hbd()
	{
		return edg;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static WindowPositioningRoot* ConstructWindowPositioningRoot(WindowPositioningRoot* d)
	{
		// Allocates a handle with no target yet. AssignWindowPositioningRoot sets the target later and DestructWindowPositioningRoot frees it.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(nint*)d = intPtr;
		return d;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void DestructWindowPositioningRoot(WindowPositioningRoot* d)
	{
		// The handle is freed and the slot is zeroed, so the slot no longer holds the freed handle
		// value.
		IntPtr intPtr = new IntPtr(*(nint*)d);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(nint*)d = 0;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static WindowPositioningRoot* AssignWindowPositioningRoot(WindowPositioningRoot* d, CWindowPositioning t)
	{
		// Retargets the existing handle; no new handle is allocated.
		IntPtr intPtr = new IntPtr(*(nint*)d);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = t;
		return d;
	}

	[SecuritySafeCritical]
	internal unsafe static CWindowPositioning GetWindowPositioningRootTarget(WindowPositioningRoot* d)
	{
		IntPtr intPtr = new IntPtr(*(nint*)d);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (CWindowPositioning)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static WindowResolutionRoot* ConstructWindowResolutionRoot(WindowResolutionRoot* d)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(nint*)d = intPtr;
		return d;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void DestructWindowResolutionRoot(WindowResolutionRoot* d)
	{
		IntPtr intPtr = new IntPtr(*(nint*)d);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(nint*)d = 0;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static WindowResolutionRoot* AssignWindowResolutionRoot(WindowResolutionRoot* d, WindowResolution t)
	{
		IntPtr intPtr = new IntPtr(*(nint*)d);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = t;
		return d;
	}

	/// <summary>
	/// Returns false while the recorded DllMain reason is 0 or 1 (process detach or attach).
	/// uint.MaxValue means no reason has been recorded.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NativeDllIsSafeForManagedCode()
	{
		if (__native_dllmain_reason != uint.MaxValue && (__native_dllmain_reason == 1 || __native_dllmain_reason == 0))
		{
			return false;
		}
		return true;
	}

	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
	}

	internal static void RegisterModuleUninitializer(EventHandler handler)
	{
		CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	[SecuritySafeCritical]
	internal unsafe static Guid FromGUID(_GUID* guid)
	{
		// Reads the GUID fields in native order: a 4-byte field, two 2-byte fields, then 8 single
		// bytes.
		Guid result = new Guid((uint)(*(int*)guid), *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
		return result;
	}

	[SecuritySafeCritical]
	internal unsafe static int DoNothing(void* cookie)
	{
		GC.KeepAlive(2147483647);
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	[SecuritySafeCritical]
	internal static bool DefaultDomainNeedsInitialization()
	{
		if (DefaultDomainHasPerProcess() && !DefaultDomainInitializedPerProcess || DefaultDomainHasNative() && !DefaultDomainInitializedNative && __native_startup_state == __enative_startup_state.__uninitialized)
		{
			return true;
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool DefaultDomainNeedsUninitialization()
	{
		return DefaultDomainEntered;
	}

	internal static void InitCurrentDomainInitialized()
	{
		CurrentDomainInitialized = 0;
	}

	internal static void InitCurrentDomainUninitialized()
	{
		CurrentDomainUninitialized = 0;
	}

	internal static void InitCurrentDomainIsDefaultDomain()
	{
		CurrentDomainIsDefaultDomain = false;
	}

	internal static void InitCurrentDomainInitializedVtables()
	{
		CurrentDomainInitializedVtables = CrtImplementationDetails.Progress.State.Uninitialized;
	}

	internal static void InitCurrentDomainInitializedNative()
	{
		CurrentDomainInitializedNative = CrtImplementationDetails.Progress.State.Uninitialized;
	}

	internal static void InitCurrentDomainInitializedPerProcess()
	{
		CurrentDomainInitializedPerProcess = CrtImplementationDetails.Progress.State.Uninitialized;
	}

	internal static void InitCurrentDomainInitializedPerAppDomain()
	{
		CurrentDomainInitializedPerAppDomain = CrtImplementationDetails.Progress.State.Uninitialized;
	}

	[SecurityCritical]
	internal unsafe static void LanguageSupportInitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* d)
	{
		AssignErrorMessageRoot((ErrorMessageRoot*)d, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		DefaultDomainInitialize();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void LanguageSupportInitializeUninitializer(CrtImplementationDetails.LanguageSupport* d)
	{
		AssignErrorMessageRoot((ErrorMessageRoot*)d, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(LanguageSupportDomainUnload);
	}

	[SecurityCritical]
	internal static void UninitializeAppDomain()
	{
		_app_exit_callback();
	}

	[SecurityCritical]
	internal unsafe static int _UninitializeDefaultDomain(void* cookie)
	{
		_exit_callback();
		DefaultDomainInitializedPerProcess = false;
		// _cexit runs only when DefaultDomainInitializedNativeFromCCTOR is set, and the startup state is reset so a later start sees
		// the module as uninitialized.
		if (DefaultDomainInitializedNativeFromCCTOR)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			DefaultDomainInitializedNativeFromCCTOR = false;
		}
		DefaultDomainInitializedNative = false;
		return 0;
	}

	[PrePrepareMethod]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void LanguageSupportDomainUnload(object source, EventArgs arguments)
	{
		// Interlocked.Exchange lets only the first caller through when CurrentDomainInitialized is set. Only the caller
		// whose decrement takes AllDomainsCount to zero goes on to DefaultDomainUninitialize.
		if (CurrentDomainInitialized != 0 && Interlocked.Exchange(ref CurrentDomainUninitialized, 1) == 0)
		{
			bool num = Interlocked.Decrement(ref AllDomainsCount) == 0;
			UninitializeAppDomain();
			if (num)
			{
				DefaultDomainUninitialize();
			}
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void LanguageSupportCleanup(CrtImplementationDetails.LanguageSupport* d, Exception innerException)
	{
		// Any failure during this cleanup is rethrown through ThrowNestedModuleLoadException together with the exception that
		// started it, so the first error is not lost.
		try
		{
			bool num = Interlocked.Decrement(ref AllDomainsCount) == 0;
			UninitializeAppDomain();
			if (num)
			{
				DefaultDomainUninitialize();
			}
		}
		catch (Exception nestedException)
		{
			ThrowNestedModuleLoadException(innerException, nestedException);
		}
		catch
		{
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	[SecurityCritical]
	internal unsafe static CrtImplementationDetails.LanguageSupport* ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport* d)
	{
		ConstructErrorMessageRoot((ErrorMessageRoot*)d);
		return d;
	}

	[SecurityCritical]
	internal unsafe static void DestructLanguageSupport(CrtImplementationDetails.LanguageSupport* d)
	{
		DestructErrorMessageRoot((ErrorMessageRoot*)d);
	}
}
