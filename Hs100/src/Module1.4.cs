using System;
using System.Diagnostics;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

using IXMLDOMDocument = MSXML2.IXMLDOMDocument;
using IXMLDOMNode = MSXML2.IXMLDOMNode;
using IXMLDOMElement = MSXML2.IXMLDOMElement;
using IXMLDOMDocumentPtr = bo;
using IXMLDOMNodePtr = bn;
using IXMLDOMElementPtr = bp;

using AtlString = ATL.am;
using AtlSimpleString = ATL.bj;
using ContourMap = std.bz;

using CurveTree = std.mn;
using CurveTreeBase = std.ms;
using CurveTreeNode = std.mx;
using CurveNodeAllocator = std.my;
using CurveTreeIterator = std.mo;
using CurveTreeConstIterator = std.mk;
using CurveNodeIterator = std.ng;
using CurveTreeContainer = std.ne;
using CurveKeyCompare = std.lb;
using CurveAllocator = std.mw;
using NodeHolder = std.mt;
using TreeIterator = std.mj;

using StringTree = std.mp;
using StringTreeNode = std.na;
using StringNodeAllocator = std.nb;
using StringTreeIterator = std.mq;
using StringNodeIterator = std.nd;
using StringTreeContainer = std.nc;
using StringTreeValue = std.mr;
using StringKeyCompare = std.cp;
using StringAllocator = std.mz;

using ToolTree = std.nq;
using ToolTreeBase = std.ns;
using ToolTreeNode = std.nv;
using ToolNodeAllocator = std.nu;
using ToolTreeValue = std.nx;
using ToolAllocator = std.nt;

using ToolDataArray = dx;
using PresettingArray = eq;
using PresettingParaArray = eo;
using MachiningSettingArray = ep;
using CamParameterArray = el;
using WandungArray = em;
using GeoCurveElementArray = ex;

using WindowPositioningRoot = oa;
using WindowResolutionRoot = ob;
using ErrorMessageRoot = oc;
using CrtImplementationDetails = b;

internal partial class Module1
{
	/// <summary>
	/// Raises E_POINTER when the wrapped interface pointer is null; otherwise returns it.
	/// </summary>
	internal unsafe static IXMLDOMDocument* gbw(IXMLDOMDocumentPtr* d)
	{
		uint num = *(uint*)d;
		if (num == 0)
		{
			_com_issue_error(-2147467261);
		}
		return (IXMLDOMDocument*)num;
	}

	internal unsafe static void gby(COleVariant* d)
	{
		VariantClear((tagVARIANT*)d);
	}

	internal unsafe static COleVariant* gbz(COleVariant* d, AtlString* strSrc)
	{
		*(short*)d = 0;
		hzb(d, strSrc);
		return d;
	}

	/// <summary>
	/// Builds the shared _bstr_t data: the wide string at offset 0, a lazily filled narrow string
	/// at offset 4, and a reference count of 1 at offset 8.
	/// </summary>
	internal unsafe static _bstr_t* gas(_bstr_t* d, sbyte* s)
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
				*(int*)ptr = (int)hza(s);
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
			// flag stays false only when hza throws. The finally block then deletes the half-built
			// block so it does not leak.
			if (!flag)
			{
				delete((void*)ptr);
			}
		}
		*(int*)d = (int)obj;
		// A failed 12-byte allocation raises E_OUTOFMEMORY, but only after the null has been
		// stored in d.
		if (obj == null)
		{
			_com_issue_error(-2147024882);
		}
		return d;
	}

	/// <summary>
	/// VariantInit comes first so VariantCopy sees an empty destination and has nothing stale to
	/// release.
	/// </summary>
	internal unsafe static _variant_t* gca(_variant_t* d, tagVARIANT* varSrc)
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
	internal unsafe static _variant_t* fah(_variant_t* d, sbyte* pSrc)
	{
		int num = VariantClear((tagVARIANT*)d);
		if (num < 0)
		{
			_com_issue_error(num);
		}
		*(short*)d = 8;
		*(int*)((nint)d + 8) = (int)hza(pSrc);
		return d;
	}

	/// <summary>
	/// Ignores the array, map and output directory contents and always returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool gcg(CXmlOutput_Hs100* d, CStabPtrArray* ptrArrayProfile, ContourMap* NcContourMap, AtlString* strOutputDirectory)
	{
		hfe(strOutputDirectory);
		return false;
	}

	internal unsafe static void gch(CXmlOutput_Hs100* d)
	{
	}

	/// <summary>
	/// Raises E_POINTER when the wrapped interface pointer is null; otherwise returns it.
	/// </summary>
	internal unsafe static IXMLDOMNode* geb(IXMLDOMNodePtr* d)
	{
		uint num = *(uint*)d;
		if (num == 0)
		{
			_com_issue_error(-2147467261);
		}
		return (IXMLDOMNode*)num;
	}

	internal unsafe static IXMLDOMElement* gee(IXMLDOMElementPtr* d)
	{
		uint num = *(uint*)d;
		if (num == 0)
		{
			_com_issue_error(-2147467261);
		}
		return (IXMLDOMElement*)num;
	}

	internal unsafe static IXMLDOMElement* gef(IXMLDOMElementPtr* d)
	{
		uint num = *(uint*)d;
		if (num == 0)
		{
			_com_issue_error(-2147467261);
		}
		return (IXMLDOMElement*)num;
	}

	internal unsafe static CurveTreeIterator* geh(CurveTree* d, CurveTreeIterator* e)
	{
		*(int*)e = *(int*)d;
		return e;
	}

	internal unsafe static StringTreeIterator* gem(StringTree* d, StringTreeIterator* e)
	{
		*(int*)e = *(int*)d;
		return e;
	}

	internal unsafe static void geo(CurveTreeBase* d)
	{
		delete((void*)(*(int*)d));
	}

	internal unsafe static void gep(NodeHolder* d)
	{
		delete((void*)(*(int*)d));
	}

	/// <summary>
	/// The head slot and the count at offset 4 are zeroed before gfq is called. The head pointer is
	/// then taken from gfq's result, so the tree starts with a count of zero.
	/// </summary>
	internal unsafe static CurveTree* ges(CurveTree* d, CurveKeyCompare* _Parg, CurveAllocator* _Al)
	{
		*(int*)d = 0;
		*(int*)((nint)d + 4) = 0;
		*(int*)d = (int)gfq((CurveNodeAllocator*)d);
		return d;
	}

	/// <summary>
	/// Frees a subtree. The child at offset 8 is freed by recursion and the child at offset 0 by
	/// the loop. The byte at offset 13 marks the sentinel node, which is never deleted.
	/// </summary>
	internal unsafe static void geu(CurveTree* d, CurveTreeNode* _Rootnode)
	{
		nint num = (nint)_Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			do
			{
				geu(d, (CurveTreeNode*)(*(int*)((nint)num + 8)));
				// The offset 0 link is read before the node is deleted, because the node's memory
				// cannot be read afterwards.
				num = (nint)(*(int*)num);
				delete((void*)_Rootnode);
				_Rootnode = (CurveTreeNode*)num;
			}
			while (*(sbyte*)((nint)num + 13) == 0);
		}
	}

	internal unsafe static StringTree* gew(StringTree* d, StringKeyCompare* _Parg, StringAllocator* _Al)
	{
		*(int*)d = 0;
		*(int*)((nint)d + 4) = 0;
		*(int*)d = (int)gfr((StringNodeAllocator*)d);
		return d;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool gey(CurveTreeConstIterator* d, CurveTreeConstIterator* _Right)
	{
		return (*(int*)d == *(int*)_Right) ? true : false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool gez(TreeIterator* d, TreeIterator* _Right)
	{
		return (*(int*)d == *(int*)_Right) ? true : false;
	}

	internal unsafe static CurveTreeBase* gfc(CurveTreeBase* d, CurveKeyCompare* __unnamed000, CurveAllocator* _Al)
	{
		*(int*)d = 0;
		*(int*)((nint)d + 4) = 0;
		*(int*)d = (int)gfq((CurveNodeAllocator*)d);
		return d;
	}

	internal unsafe static void gfd(CurveNodeAllocator* d, CurveTreeNode* _Pnode)
	{
		delete((void*)_Pnode);
	}

	internal unsafe static void gfg(StringNodeAllocator* d, StringTreeNode* _Pnode)
	{
		delete((void*)_Pnode);
	}

	internal unsafe static StringNodeIterator* gfi(StringNodeIterator* d, StringTreeNode* _Pnode, StringTreeContainer* _Plist)
	{
		*(int*)d = (int)(nint)_Pnode;
		return d;
	}

	internal unsafe static CurveNodeIterator* gfk(CurveNodeIterator* d, CurveTreeNode* _Pnode, CurveTreeContainer* _Plist)
	{
		*(int*)d = (int)(nint)_Pnode;
		return d;
	}

	/// <summary>
	/// Same teardown as geu, but the AtlString value at offset 16 goes through hfe before its
	/// node's memory is deleted.
	/// </summary>
	internal unsafe static void gfn(StringTree* d, StringTreeNode* _Rootnode)
	{
		nint num = (nint)_Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			do
			{
				gfn(d, (StringTreeNode*)(*(int*)((nint)num + 8)));
				num = (nint)(*(int*)num);
				StringTreeValue* ptr = (StringTreeValue*)((nint)_Rootnode + 16);
				hfe((AtlString*)ptr);
				delete((void*)_Rootnode);
				_Rootnode = (StringTreeNode*)num;
			}
			while (*(sbyte*)((nint)num + 13) == 0);
		}
	}

	/// <summary>
	/// 178956970 is the largest count for which count * 24 still fits in 32 bits (178956970 * 24 =
	/// 4294967280). A larger count fails here instead of wrapping to a small allocation. Zero
	/// returns null without allocating.
	/// </summary>
	internal unsafe static CurveTreeNode* gft(uint _Count, CurveTreeNode* __unnamed001)
	{
		void* ptr = null;
		if (0 != _Count)
		{
			if (178956970 < _Count || (ptr = @new(_Count * 24)) == null)
			{
				hkc();
				return null;
			}
		}
		return (CurveTreeNode*)ptr;
	}

	/// <summary>
	/// 107374182 is the largest count for which count * 40 fits in 32 bits (107374182 * 40 =
	/// 4294967280). Larger counts go to hkc and return null.
	/// </summary>
	internal unsafe static StringTreeNode* gfu(uint _Count, StringTreeNode* __unnamed001)
	{
		void* ptr = null;
		if (0 != _Count)
		{
			if (107374182 < _Count || (ptr = @new(_Count * 40)) == null)
			{
				hkc();
				return null;
			}
		}
		return (StringTreeNode*)ptr;
	}

	internal unsafe static void gga(CurveTree* d, CurveTreeNode* _Newnode)
	{
		delete((void*)_Newnode);
	}

	internal unsafe static void ggc(StringTree* d, StringTreeNode* _Newnode)
	{
		StringTreeValue* ptr = (StringTreeValue*)((nint)_Newnode + 16);
		hfe((AtlString*)ptr);
		delete((void*)_Newnode);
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

	internal unsafe static void gkr(CXmlProfildaten_Auflagen_V1* d)
	{
		git((CXmlProfildaten_Auflagen*)d);
	}

	internal unsafe static void gkv(CXmlProfildaten_Saege_V1* d)
	{
		giy((CXmlProfildaten_Saege*)d);
	}

	internal unsafe static void gkz(CXmlProfildaten_ProfilhoehenBreitenmessung_V1* d)
	{
		gjd((CXmlProfildaten_ProfilhoehenBreitenmessung*)d);
	}

	internal unsafe static void gld(CXmlProfildaten_SpannerWz_V1* d)
	{
		gji((CXmlProfildaten_SpannerWz*)d);
	}

	internal unsafe static void glh(CXmlProfildaten_Spanner_V1* d)
	{
		gjn((CXmlProfildaten_Spanner*)d);
	}

	internal unsafe static void gll(CXmlProfildaten_Transport_V1* d)
	{
		gjs((CXmlProfildaten_Transport*)d);
	}

	internal unsafe static void glp(CXmlProfildaten_Kopfdaten_V1* d)
	{
		gjx((CXmlProfildaten_Kopfdaten*)d);
	}

	internal unsafe static void glq(CXmlProfildaten_Kopfdaten_V1* d)
	{
	}

	internal unsafe static void gmm(CXmlProfildaten_Auflagen_V2* d)
	{
		git((CXmlProfildaten_Auflagen*)d);
	}

	internal unsafe static void gmq(CXmlProfildaten_Saege_V2* d)
	{
		giy((CXmlProfildaten_Saege*)d);
	}

	internal unsafe static void gmu(CXmlProfildaten_ProfilhoehenBreitenmessung_V2* d)
	{
		gjd((CXmlProfildaten_ProfilhoehenBreitenmessung*)d);
	}

	internal unsafe static void gmy(CXmlProfildaten_SpannerWz_V2* d)
	{
		gji((CXmlProfildaten_SpannerWz*)d);
	}

	internal unsafe static void gnc(CXmlProfildaten_Spanner_V2* d)
	{
		gjn((CXmlProfildaten_Spanner*)d);
	}

	internal unsafe static void gng(CXmlProfildaten_Transport_V2* d)
	{
		gjs((CXmlProfildaten_Transport*)d);
	}

	internal unsafe static void gnk(CXmlProfildaten_Kopfdaten_V2* d)
	{
		gjx((CXmlProfildaten_Kopfdaten*)d);
	}

	internal unsafe static void gnl(CXmlProfildaten_Kopfdaten_V2* d)
	{
	}

	internal unsafe static void goh(CXmlToolTable* d)
	{
	}

	internal unsafe static void goo(ToolTreeBase* d)
	{
		delete((void*)(*(int*)d));
	}

	internal unsafe static ToolTree* gop(ToolTree* d, StringKeyCompare* _Parg, ToolAllocator* _Al)
	{
		*(int*)d = 0;
		*(int*)((nint)d + 4) = 0;
		*(int*)d = (int)gox((ToolNodeAllocator*)d);
		return d;
	}

	internal unsafe static void gos(ToolNodeAllocator* d, ToolTreeNode* _Pnode)
	{
		delete((void*)_Pnode);
	}

	/// <summary>
	/// Same teardown for tool nodes; the value at offset 16 goes through hfe before delete.
	/// </summary>
	internal unsafe static void gou(ToolTree* d, ToolTreeNode* _Rootnode)
	{
		nint num = (nint)_Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			do
			{
				gou(d, (ToolTreeNode*)(*(int*)((nint)num + 8)));
				num = (nint)(*(int*)num);
				ToolTreeValue* ptr = (ToolTreeValue*)((nint)_Rootnode + 16);
				hfe((AtlString*)ptr);
				delete((void*)_Rootnode);
				_Rootnode = (ToolTreeNode*)num;
			}
			while (*(sbyte*)((nint)num + 13) == 0);
		}
	}

	/// <summary>
	/// Same 24-byte overflow guard as gft, used for tool tree nodes.
	/// </summary>
	internal unsafe static ToolTreeNode* gpa(uint _Count, ToolTreeNode* __unnamed001)
	{
		void* ptr = null;
		if (0 != _Count)
		{
			if (178956970 < _Count || (ptr = @new(_Count * 24)) == null)
			{
				hkc();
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
	internal unsafe static CToolData* gpb(ToolDataArray* d, int nIndex)
	{
		if (nIndex >= 0 && nIndex < *(int*)((nint)d + 8))
		{
			return (CToolData*)(nIndex * 568 + *(int*)((nint)d + 4));
		}
		AfxThrowInvalidArgException();
		return null;
	}

	internal unsafe static void gpd(ATL.CComVariant* d)
	{
		VariantClear((tagVARIANT*)d);
	}

	/// <summary>
	/// fCopy copies by byte length, so embedded zero characters survive. Without fCopy the given
	/// BSTR is adopted as it stands, not duplicated.
	/// </summary>
	internal unsafe static _bstr_t.Data_t* gpg(_bstr_t.Data_t* d, ushort* bstr, [MarshalAs(UnmanagedType.U1)] bool fCopy)
	{
		*(int*)((nint)d + 4) = 0;
		*(int*)((nint)d + 8) = 1;
		if (fCopy && bstr != null)
		{
			ushort* ptr = (ushort*)SysAllocStringByteLen((sbyte*)bstr, SysStringByteLen(bstr));
			*(int*)d = (int)(nint)ptr;
			if ((nint)ptr == 0)
			{
				_com_issue_error(-2147024882);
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
	internal unsafe static sbyte* gph(_bstr_t.Data_t* d)
	{
		if (*(int*)((nint)d + 4) == 0)
		{
			*(int*)((nint)d + 4) = (int)hzp(*(int*)d);
		}
		return (sbyte*)(*(int*)((nint)d + 4));
	}

	/// <summary>
	/// With fCopy false, ownership moves. The 16 bytes are copied and the source's type is set to
	/// VT_EMPTY (0), so clearing the source later cannot free what the copy now holds.
	/// </summary>
	internal unsafe static _variant_t* gca(_variant_t* d, tagVARIANT* varSrc, [MarshalAs(UnmanagedType.U1)] bool fCopy)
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
			memcpy_s((void*)d, 16u, (void*)varSrc, 16u);
			*(short*)varSrc = 0;
		}
		return d;
	}

	/// <summary>
	/// Accepts only VT_I4 (3), VT_ERROR (10) and VT_BOOL (11). Any other type raises E_INVALIDARG.
	/// </summary>
	internal unsafe static _variant_t* gca(_variant_t* d, int lSrc, ushort vtSrc)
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
	internal unsafe static bool gpr(CCamXmlData* d)
	{
		// The byte at offset 9 is the flag that gps sets to 1.
		return *(byte*)((nint)d + 9) != 0;
	}

	internal unsafe static void gps(CCamXmlData* d)
	{
		*(sbyte*)((nint)d + 9) = 1;
	}

	/// <summary>
	/// Adds with an overflow check. For example, 0xFFFFFFF0 + 0x20 fails the check and reports the
	/// arithmetic-overflow HRESULT through ehv, leaving the result at 0.
	/// </summary>
	internal static uint gqn(uint tLeft, uint tRight)
	{
		uint result = default;
		if (uint.MaxValue - tLeft >= tRight)
		{
			result = tLeft + tRight;
		}
		else
		{
			ehv(-2147024362);
		}
		return result;
	}

	/// <summary>
	/// For VT_I4, VT_ERROR and VT_BOOL the value is overwritten and the type is kept. For any other
	/// type the old contents are cleared first and the variant becomes VT_I4.
	/// </summary>
	internal unsafe static _variant_t* fah(_variant_t* d, int lSrc)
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
	internal unsafe static _variant_t* fah(_variant_t* d, [MarshalAs(UnmanagedType.U1)] bool boolSrc)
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
	internal unsafe static bool gqs(CCoordinateSystemIdentifer* d, CCoordinateSystemIdentifer* CoordinateSystemIdentifer)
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
		return (hfk((AtlString*)((nint)d + 8), hfc((AtlSimpleString*)((nint)CoordinateSystemIdentifer + 8))) == 0) ? true : false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool gqt(CTwinCoordinateSystem* d, CCoordinateSystem* Origin_CoordinateSystem)
	{
		byte* ptr = (byte*)((nint)d + 8);
		hjz((CCoordinateSystem*)ptr, Origin_CoordinateSystem);
		hoc((CCoordinateSystem*)ptr);
		return true;
	}

	/// <summary>
	/// The int at offset 936 is saved before the copy and written back after it, so hjz cannot
	/// change it.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool gqu(CTwinCoordinateSystem* d, CCoordinateSystem* ZeroPoint_CoordinateSystem)
	{
		byte* ptr = (byte*)((nint)d + 480);
		int num = *(int*)((nint)d + 936);
		hjz((CCoordinateSystem*)ptr, ZeroPoint_CoordinateSystem);
		*(int*)((nint)d + 936) = num;
		hoc((CCoordinateSystem*)ptr);
		return true;
	}

	internal unsafe static void grg(CWandungArray* d)
	{
		gxy((WandungArray*)d);
	}

	internal unsafe static void gsv(CWandung* d)
	{
		hjb((CVektor*)((nint)d + 8));
	}

	internal unsafe static void gvs(CXmlShiftCut* d)
	{
		erk((CXml_Base*)d);
	}

	/// <summary>
	/// Accepts a plain decimal number with optional surrounding whitespace and an optional sign. At
	/// least one digit is needed before or after the dot. " -12.5 ", "5." and ".5" pass; ".", "+"
	/// and "1e3" fail. Returns false at once when hfj reports true for the text.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool gwk(CXmlParameter* d)
	{
		AtlSimpleString* ptr = (AtlSimpleString*)((nint)d + 40);
		if (hfj(ptr))
		{
			return false;
		}
		sbyte* num = hfc(ptr);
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

	internal unsafe static CPresetting* gxw(PresettingArray* d, int nIndex)
	{
		if (nIndex >= 0 && nIndex < *(int*)((nint)d + 8))
		{
			return (CPresetting*)(nIndex * 44 + *(int*)((nint)d + 4));
		}
		AfxThrowInvalidArgException();
		return null;
	}

	internal unsafe static CWandung* gxx(WandungArray* d, int nIndex)
	{
		if (nIndex >= 0 && nIndex < *(int*)((nint)d + 8))
		{
			return (CWandung*)(nIndex * 40 + *(int*)((nint)d + 4));
		}
		AfxThrowInvalidArgException();
		return null;
	}

	/// <summary>
	/// A negative index throws. An index at or past the count first calls eyf with nIndex + 1, so
	/// element 5 of a 3-element array makes the call with 6. The element is then assigned through
	/// hgi.
	/// </summary>
	internal unsafe static void gyb(MachiningSettingArray* d, int nIndex, CMachiningSetting* newElement)
	{
		if (nIndex < 0)
		{
			AfxThrowInvalidArgException();
		}
		if (nIndex >= *(int*)((nint)d + 8))
		{
			eyf(d, nIndex + 1, -1);
		}
		hgi((CMachiningSetting*)(nIndex * 88 + *(int*)((nint)d + 4)), newElement);
	}

	internal unsafe static void gyc(PresettingArray* d, int nIndex, CPresetting* newElement)
	{
		if (nIndex < 0)
		{
			AfxThrowInvalidArgException();
		}
		if (nIndex >= *(int*)((nint)d + 8))
		{
			eyh(d, nIndex + 1, -1);
		}
		// Only the two member arrays at offsets 4 and 24 are copied into the existing element.
		// Other fields of the target are left as they were.
		CPresetting* ptr = (CPresetting*)(nIndex * 44 + *(int*)((nint)d + 4));
		evy((PresettingParaArray*)((nint)ptr + 4), (PresettingParaArray*)((nint)newElement + 4));
		ewa((MachiningSettingArray*)((nint)ptr + 24), (MachiningSettingArray*)((nint)newElement + 24));
	}

	internal unsafe static void gyd(CamParameterArray* d, int nIndex, CCamParameter* newElement)
	{
		if (nIndex < 0)
		{
			AfxThrowInvalidArgException();
		}
		if (nIndex >= *(int*)((nint)d + 8))
		{
			eyc(d, nIndex + 1, -1);
		}
		hjj((CCamParameter*)(nIndex * 32 + *(int*)((nint)d + 4)), newElement);
	}

	internal unsafe static void gyf(WandungArray* d, int nIndex, CWandung* newElement)
	{
		if (nIndex < 0)
		{
			AfxThrowInvalidArgException();
		}
		if (nIndex >= *(int*)((nint)d + 8))
		{
			gye(d, nIndex + 1, -1);
		}
		// The leading double is copied directly and the vector at offset 8 goes through hjc.
		CWandung* ptr = (CWandung*)(nIndex * 40 + *(int*)((nint)d + 4));
		*(double*)ptr = *(double*)newElement;
		hjc((CVektor*)((nint)ptr + 8), (CVektor*)((nint)newElement + 8));
	}

	internal unsafe static CGeoCurveElement* gyg(GeoCurveElementArray* d, int nIndex)
	{
		if (nIndex >= 0 && nIndex < *(int*)((nint)d + 8))
		{
			return (CGeoCurveElement*)(nIndex * 536 + *(int*)((nint)d + 4));
		}
		AfxThrowInvalidArgException();
		return null;
	}

	internal unsafe static void gyh(GeoCurveElementArray* d, int nIndex, CGeoCurveElement* newElement)
	{
		if (nIndex < 0)
		{
			AfxThrowInvalidArgException();
		}
		if (nIndex >= *(int*)((nint)d + 8))
		{
			eyj(d, nIndex + 1, -1);
		}
		epb((CGeoCurveElement*)(nIndex * 536 + *(int*)((nint)d + 4)), newElement);
	}

	internal static double hbd()
	{
		return edg;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static WindowPositioningRoot* hbj(WindowPositioningRoot* d)
	{
		// Allocates a handle with no target yet. hbl sets the target later and hbk frees it.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(nint*)d = intPtr;
		return d;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void hbk(WindowPositioningRoot* d)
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
	internal unsafe static WindowPositioningRoot* hbl(WindowPositioningRoot* d, CWindowPositioning t)
	{
		// Retargets the existing handle; no new handle is allocated.
		IntPtr intPtr = new IntPtr(*(nint*)d);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = t;
		return d;
	}

	[SecuritySafeCritical]
	internal unsafe static CWindowPositioning hbm(WindowPositioningRoot* d)
	{
		IntPtr intPtr = new IntPtr(*(nint*)d);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (CWindowPositioning)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static WindowResolutionRoot* hbn(WindowResolutionRoot* d)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(nint*)d = intPtr;
		return d;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void hbo(WindowResolutionRoot* d)
	{
		IntPtr intPtr = new IntPtr(*(nint*)d);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(nint*)d = 0;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static WindowResolutionRoot* hbp(WindowResolutionRoot* d, WindowResolution t)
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
	internal static bool hce()
	{
		if (__native_dllmain_reason != uint.MaxValue && (__native_dllmain_reason == 1 || __native_dllmain_reason == 0))
		{
			return false;
		}
		return true;
	}

	internal static void hcf(Exception innerException, Exception nestedException)
	{
		throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void hcg(string errorMessage)
	{
		throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
	}

	internal static void hcg(string errorMessage, Exception innerException)
	{
		throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
	}

	internal static void hch(EventHandler handler)
	{
		CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	[SecuritySafeCritical]
	internal unsafe static Guid hci(_GUID* guid)
	{
		// Reads the GUID fields in native order: a 4-byte field, two 2-byte fields, then 8 single
		// bytes.
		Guid result = new Guid((uint)(*(int*)guid), *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
		return result;
	}

	[SecuritySafeCritical]
	internal unsafe static int hcl(void* cookie)
	{
		GC.KeepAlive(2147483647);
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	[SecuritySafeCritical]
	internal static bool hco()
	{
		if (hcm() && !efi || hcn() && !efk && __native_startup_state == __enative_startup_state.__uninitialized)
		{
			return true;
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool hcp()
	{
		return efj;
	}

	internal static void hcr()
	{
		efa = 0;
	}

	internal static void hcs()
	{
		eeq = 0;
	}

	internal static void hct()
	{
		eev = false;
	}

	internal static void hcu()
	{
		efd = CrtImplementationDetails.Progress.State.Uninitialized;
	}

	internal static void hcv()
	{
		eey = CrtImplementationDetails.Progress.State.Uninitialized;
	}

	internal static void hcw()
	{
		efg = CrtImplementationDetails.Progress.State.Uninitialized;
	}

	internal static void hcx()
	{
		eet = CrtImplementationDetails.Progress.State.Uninitialized;
	}

	[SecurityCritical]
	internal unsafe static void hcz(CrtImplementationDetails.LanguageSupport* d)
	{
		hdp((ErrorMessageRoot*)d, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		hcq();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void hdd(CrtImplementationDetails.LanguageSupport* d)
	{
		hdp((ErrorMessageRoot*)d, "The C++ module failed to load during registration for the unload events.\n");
		hch(hdi);
	}

	[SecurityCritical]
	internal static void hdf()
	{
		_app_exit_callback();
	}

	[SecurityCritical]
	internal unsafe static int hdg(void* cookie)
	{
		_exit_callback();
		efi = false;
		// _cexit runs only when efo is set, and the startup state is reset so a later start sees
		// the module as uninitialized.
		if (efo)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			efo = false;
		}
		efk = false;
		return 0;
	}

	[PrePrepareMethod]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void hdi(object source, EventArgs arguments)
	{
		// Interlocked.Exchange lets only the first caller through when efa is set. Only the caller
		// whose decrement takes efl to zero goes on to hdh.
		if (efa != 0 && Interlocked.Exchange(ref eeq, 1) == 0)
		{
			bool num = Interlocked.Decrement(ref efl) == 0;
			hdf();
			if (num)
			{
				hdh();
			}
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void hdj(CrtImplementationDetails.LanguageSupport* d, Exception innerException)
	{
		// Any failure during this cleanup is rethrown through hcf together with the exception that
		// started it, so the first error is not lost.
		try
		{
			bool num = Interlocked.Decrement(ref efl) == 0;
			hdf();
			if (num)
			{
				hdh();
			}
		}
		catch (Exception nestedException)
		{
			hcf(innerException, nestedException);
		}
		catch
		{
			hcf(innerException, null);
		}
	}

	[SecurityCritical]
	internal unsafe static CrtImplementationDetails.LanguageSupport* hdk(CrtImplementationDetails.LanguageSupport* d)
	{
		hdn((ErrorMessageRoot*)d);
		return d;
	}

	[SecurityCritical]
	internal unsafe static void hdl(CrtImplementationDetails.LanguageSupport* d)
	{
		hdo((ErrorMessageRoot*)d);
	}
}
