/*
 * Module-wide state plus the helpers the module's classes build on: dynamic arrays, tree head
 * nodes, class vtables, a few member setters and an NC block writer. Each array keeps its data
 * pointer at +4, size at +8, capacity at +12 and grow-by at +16, all as 32-bit ints; ArraySetSize
 * and ArrayDestroy work on that layout, and the typed wrappers only fix the element size in bytes
 * and the element destructor. ClassVtable builds each class's vtable on first use and records its
 * CRuntimeClass in a dictionary. GetClassOfVtable reads that dictionary back through an object's
 * first word, so a constructor must store its vtable before anyone asks the object for its class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

internal partial class Module1
{
    internal static unsafe CGlobalMachineManager* pGlobalMachineManager;
    internal static double edg;
    internal static int CurrentDomainUninitialized;
    internal static int CurrentDomainInitialized;
    internal static int AllDomainsCount;
    internal static bool CurrentDomainIsDefaultDomain;
    internal static bool DefaultDomainInitializedPerProcess;
    internal static bool DefaultDomainEntered;
    internal static bool DefaultDomainInitializedNative;
    internal static bool DefaultDomainInitializedNativeFromCCTOR;
    internal static CrtImplementationDetails.Progress.State CurrentDomainInitializedPerAppDomain;
    internal static CrtImplementationDetails.Progress.State CurrentDomainInitializedNative;
    internal static CrtImplementationDetails.Progress.State CurrentDomainInitializedVtables;
    internal static CrtImplementationDetails.Progress.State CurrentDomainInitializedPerProcess;
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;

    /// <summary>
    /// Each holds its class's vtable, 0 until ClassVtable first builds it, so every class gets
    /// exactly one vtable shared by all its objects.
    /// </summary>
    private static int vtblMachineHs100;
    private static int vtblNcProgramHs100;
    private static int vtblPlcDatenHs100;
    private static int vtblWorkflowHs100;
    private static int vtblProfileDataHs100;
    /// <summary>
    /// Maps a vtable value to the CRuntimeClass registered with it; it is filled only by
    /// ClassVtable and read only by GetClassOfVtable.
    /// </summary>
    private static readonly Dictionary<int, nint> runtimeClassOfVtable = new Dictionary<int, nint>();

    /// <summary>
    /// CArray::SetSize for elements of nElementSize bytes. New elements are zero-filled; shrinking
    /// only lowers the size at +8.
    /// </summary>
    internal static unsafe void ArraySetSize(void* d, int nNewSize, int nGrowBy, int nElementSize) {
        // A negative size is refused before any field is read or changed.
        if (nNewSize < 0) {
            AfxThrowInvalidArgException();
        }
        // A grow-by of -1 keeps the stored one, so callers that only resize pass -1.
        if (nGrowBy != -1) {
            *(int*)((nint)d + 16) = nGrowBy;
        }
        // Snapshot of the layout; size and capacity are written back together at the end,
        // whichever branch runs.
        int data = *(int*)((nint)d + 4);
        int size = *(int*)((nint)d + 8);
        int maxSize = *(int*)((nint)d + 12);
        // Size 0 frees the block and leaves data, size and capacity all 0, so a later grow starts
        // from an empty array.
        if (nNewSize == 0) {
            delete((void*)data);
            *(int*)((nint)d + 4) = 0;
            maxSize = 0;
        }
        else if (nNewSize <= maxSize) {
            // Growing within capacity clears only the new tail: going from 3 to 5 elements of 32
            // bytes clears 64 bytes starting at data + 96. Shrinking touches no memory.
            if (nNewSize > size) {
                NativeMemory.Clear((void*)(data + size * nElementSize), (nuint)((nNewSize - size) * nElementSize));
            }
        }
        else {
            // MFC's growth: a first block of max(size, grow-by) elements; later the grow-by at +16,
            // or when it is 0 an eighth of the size kept between 4 and 1024.
            int growBy = *(int*)((nint)d + 16);
            // The clamp applies only when a block already exists. Size 100 gives 12, size 10 gives
            // the minimum 4, and size 20000 gives the maximum 1024.
            if (data != 0 && growBy == 0) {
                growBy = Math.Clamp(size / 8, 4, 1024);
            }
            // Example: size 100 and capacity 100 with grow-by 0, growing to 101, gives a grow-by
            // of 12 and a capacity of max(101, 112) = 112.
            maxSize = Math.Max(nNewSize, maxSize + growBy);
            // The new block is capacity times element size. Only the old size is copied, so the
            // slots past it are whatever the allocator returns and are not cleared here.
            void* newData = @new((uint)(maxSize * nElementSize));
            if (data != 0) {
                NativeMemory.Copy((void*)data, newData, (nuint)(size * nElementSize));
                delete((void*)data);
            }
            *(int*)((nint)d + 4) = (int)newData;
        }
        *(int*)((nint)d + 8) = nNewSize;
        *(int*)((nint)d + 12) = maxSize;
    }

    /// <summary>
    /// CArray destructor: runs destructElement (if any) on each element, frees the data and zeroes
    /// the data pointer, size and max size.
    /// </summary>
    internal static unsafe void ArrayDestroy(void* d, int nElementSize, delegate*<void*, void> destructElement) {
        // The destructor runs over the current size, not the capacity, so slots between size and
        // capacity are never destructed.
        int data = *(int*)((nint)d + 4);
        if (destructElement != null) {
            // With a null destructor the element size is never used, which is why the wrappers
            // without one can pass 0.
            for (int i = 0; i < *(int*)((nint)d + 8); i++) {
                destructElement((void*)(data + i * nElementSize));
            }
        }
        // Data, size and capacity are zeroed afterwards, so a second destroy or a later SetSize
        // sees an empty array.
        delete((void*)data);
        *(int*)((nint)d + 4) = 0;
        *(int*)((nint)d + 8) = 0;
        *(int*)((nint)d + 12) = 0;
    }

    internal static unsafe void SetVektorArraySize(VektorArray* d, int nNewSize, int nGrowBy) { ArraySetSize(d, nNewSize, nGrowBy, 32); }
    internal static unsafe void SetKollQuaderArraySize(KollQuaderArray* d, int nNewSize, int nGrowBy) { ArraySetSize(d, nNewSize, nGrowBy, 688); }
    internal static unsafe void SetProdTableItemArraySize(ProdTableItemArray* d, int nNewSize, int nGrowBy) { ArraySetSize(d, nNewSize, nGrowBy, 12); }
    internal static unsafe void SetCamParameterArraySize(CamParameterArray* d, int nNewSize, int nGrowBy) { ArraySetSize(d, nNewSize, nGrowBy, 32); }
    internal static unsafe void SetPresettingParaArraySize(PresettingParaArray* d, int nNewSize, int nGrowBy) { ArraySetSize(d, nNewSize, nGrowBy, 16); }
    internal static unsafe void SetMachiningSettingArraySize(MachiningSettingArray* d, int nNewSize, int nGrowBy) { ArraySetSize(d, nNewSize, nGrowBy, 88); }
    internal static unsafe void SetPresettingArraySize(PresettingArray* d, int nNewSize, int nGrowBy) { ArraySetSize(d, nNewSize, nGrowBy, 44); }
    internal static unsafe void SetGeoCurveElementArraySize(GeoCurveElementArray* d, int nNewSize, int nGrowBy) { ArraySetSize(d, nNewSize, nGrowBy, 536); }
    internal static unsafe void SetStoerkonturVariableArraySize(StoerkonturVariableArray* d, int nNewSize, int nGrowBy) { ArraySetSize(d, nNewSize, nGrowBy, 24); }
    internal static unsafe void SetBoolArraySize(BoolArray* d, int nNewSize, int nGrowBy) { ArraySetSize(d, nNewSize, nGrowBy, 1); }
    internal static unsafe void SetNewMenuItemArraySize(NewMenuItemArray* d, int nNewSize, int nGrowBy) { ArraySetSize(d, nNewSize, nGrowBy, 28); }
    internal static unsafe void SetMagazinePlaceIdentArraySize(MagazinePlaceIdentArray* d, int nNewSize, int nGrowBy) { ArraySetSize(d, nNewSize, nGrowBy, 16); }
    internal static unsafe void SetElementBasisEintragPtrArraySize(ElementBasisEintragPtrArray* d, int nNewSize, int nGrowBy) { ArraySetSize(d, nNewSize, nGrowBy, 4); }
    internal static unsafe void SetWandungArraySize(WandungArray* d, int nNewSize, int nGrowBy) { ArraySetSize(d, nNewSize, nGrowBy, 40); }
    // The size of a CContourClamp shows nowhere; the module only empties this array.
    internal static unsafe void SetContourClampArraySize(ContourClampArray* d, int nNewSize, int nGrowBy) { ArraySetSize(d, nNewSize, nGrowBy, 0); }

    /// <summary>
    /// Only the wrappers that pass an element destructor need an exact element size; the others
    /// only free the block.
    /// </summary>
    internal static unsafe void DestructVektorArrayBase(VektorArray* d) { ArrayDestroy(d, 32, null); }
    internal static unsafe void DestructToolPlaceArrayBase(ToolPlaceArray* d) { ArrayDestroy(d, 0, null); }
    internal static unsafe void DestructTringleArrayBase(TringleArray* d) { ArrayDestroy(d, 0, null); }
    internal static unsafe void DestructMagazinePlaceMainDataArrayBase(MagazinePlaceMainDataArray* d) { ArrayDestroy(d, 0, null); }
    internal static unsafe void DestructCamParameterArrayBase(CamParameterArray* d) { ArrayDestroy(d, 32, null); }
    internal static unsafe void DestructPresettingParaArrayBase(PresettingParaArray* d) { ArrayDestroy(d, 16, null); }
    internal static unsafe void DestructMachiningSettingArrayBase(MachiningSettingArray* d) { ArrayDestroy(d, 88, null); }
    internal static unsafe void DestructPresettingArrayBase(PresettingArray* d) { ArrayDestroy(d, 44, &DestructPresetting); }
    internal static unsafe void DestructProfilePresettingArrayBase(ProfilePresettingArray* d) { ArrayDestroy(d, 0, null); }
    internal static unsafe void DestructCurveArrayBase(CurveArrayBase* d) { ArrayDestroy(d, 0, null); }
    internal static unsafe void DestructGeoCurveElementArrayBase(GeoCurveElementArray* d) { ArrayDestroy(d, 536, null); }
    internal static unsafe void DestructSpannbockListeArrayBase(SpannbockListeArray* d) { ArrayDestroy(d, 0, null); }
    internal static unsafe void DestructStoerkonturVariableArrayBase(StoerkonturVariableArray* d) { ArrayDestroy(d, 24, &DestructStoerkonturVariable); }
    internal static unsafe void DestructToolDataArrayBase(ToolDataArray* d) { ArrayDestroy(d, 568, null); }
    internal static unsafe void DestructProdTableItemArrayBase(ProdTableItemArray* d) { ArrayDestroy(d, 12, &DestructProdTableItem); }
    /// <summary>
    /// DestructWandung takes a CWandung*, so its address is cast to the void* signature the loop
    /// calls.
    /// </summary>
    internal static unsafe void DestructWandungArrayBase(WandungArray* d) { ArrayDestroy(d, 40, (delegate*<void*, void>)(delegate*<CWandung*, void>)&DestructWandung); }

    /// <summary>
    /// A 12-byte product table entry owns a CString at +4.
    /// </summary>
    internal static unsafe void DestructProdTableItem(void* item) {
        DestructString((ATL.CStringA*)((nint)item + 4));
    }

    /// <summary>
    /// A 24-byte variable entry owns a CString at +4 and a VARIANT at +8; both are released.
    /// </summary>
    internal static unsafe void DestructStoerkonturVariable(void* variable) {
        DestructString((ATL.CStringA*)((nint)variable + 4));
        VariantClear((tagVARIANT*)((nint)variable + 8));
    }

    /// <summary>
    /// A 44-byte presetting holds two arrays, at +4 and +24, each destroyed with its own element
    /// size (16 and 88).
    /// </summary>
    internal static unsafe void DestructPresetting(void* presetting) {
        DestructPresettingParaArrayBase((PresettingParaArray*)((nint)presetting + 4));
        DestructMachiningSettingArrayBase((MachiningSettingArray*)((nint)presetting + 24));
    }

    /// <summary>
    /// Makes an allocated node the head of an empty tree: left, parent and right point to itself,
    /// the colour is black and the flag at offset 13 marks it as the head.
    /// </summary>
    internal static unsafe int HeadNode(void* node) {
        *(int*)node = (int)node;
        *(int*)((nint)node + 4) = (int)node;
        *(int*)((nint)node + 8) = (int)node;
        *(byte*)((nint)node + 12) = 1;
        *(byte*)((nint)node + 13) = 1;
        // The address is returned as an int, and the Buy functions cast it to their own node
        // types.
        return (int)node;
    }

    /// <summary>
    /// Each Buy function takes one node from its tree's allocator and turns it into an empty tree's
    /// head.
    /// </summary>
    internal static unsafe int BuyStringMapHeadNode(std.StringMapNodeAllocator* d) { return HeadNode(AllocateStringMapNodes(1u, null)); }
    internal static unsafe int BuyStringIntMapHeadNode(std.StringIntMapNodeAllocator* d) { return HeadNode(AllocateStringIntMapNodes(1u, null)); }
    internal static unsafe int BuyIntStringMapHeadNode(std.IntStringMapNodeAllocator* d) { return HeadNode(AllocateNodes(1u, null)); }
    internal static unsafe std.CurveTreeNode* BuyCurveTreeHeadNode(std.CurveNodeAllocator* d) { return (std.CurveTreeNode*)HeadNode(AllocateCurveTreeNodes(1u, null)); }
    internal static unsafe std.StringTreeNode* BuyStringTreeHeadNode(std.StringNodeAllocator* d) { return (std.StringTreeNode*)HeadNode(AllocateStringTreeNodes(1u, null)); }
    internal static unsafe std.ToolTreeNode* BuyToolTreeHeadNode(std.ToolNodeAllocator* d) { return (std.ToolTreeNode*)HeadNode(AllocateToolNodes(1u, null)); }

    /// <summary>
    /// The vtable of one of the module's classes, made once. Its GetRuntimeClass slot finds the
    /// class's CRuntimeClass by the object's vtable.
    /// </summary>
    internal static unsafe int ClassVtable(ref int vtbl, string name, int size, delegate*<CObject*> create, delegate*<CRuntimeClass*> baseClass) {
        // The dictionary key is the value AfxMakeVtable returns for the slot table; that is the
        // value GetClassOfVtable later reads from an object's first word.
        if (vtbl == 0) {
            runtimeClassOfVtable[AfxMakeVtable(ref vtbl, &GetClassOfVtable, null, null)] = (nint)AfxMakeRuntimeClass(name, size, create, baseClass);
        }
        return vtbl;
    }

    internal static unsafe CRuntimeClass* GetClassOfVtable(CObject* o) {
        // The object's first word must be a vtable made by ClassVtable; for any other value the
        // dictionary indexer throws KeyNotFoundException.
        return (CRuntimeClass*)runtimeClassOfVtable[*(int*)o];
    }

    /// <summary>
    /// The base constructor runs first and the vtable is stored after it, so the object reports the
    /// Hs100 class rather than the base one.
    /// </summary>
    internal static unsafe CMachine_Hs100* ConstructMachineHs100(CMachine_Hs100* d) {
        CMachine_ctor((CMachine*)d);
        *(int*)d = ClassVtable(ref vtblMachineHs100, "CMachine_Hs100", 224, &CreateMachineHs100, &GetMachineRuntimeClass);
        return d;
    }

    internal static unsafe CNcProgram_Hs100* ConstructNcProgramHs100(CNcProgram_Hs100* d) {
        CNcProgram_ctor((CNcProgram*)d);
        *(int*)d = ClassVtable(ref vtblNcProgramHs100, "CNcProgram_Hs100", 356, &CreateNcProgramHs100, &GetNcProgramRuntimeClass);
        return d;
    }

    /// <summary>
    /// The class is registered with an object size of 248 bytes and a create function.
    /// </summary>
    internal static unsafe CPLC_Daten_Hs100* ConstructPlcDaten(CPLC_Daten_Hs100* d) {
        // The product table at +8, the strings at +28, +44 and +64, the vectors from +72 and the
        // values start empty: the memory comes zeroed.
        CPLC_Daten_ctor((CPLC_Daten*)d);
        *(int*)d = ClassVtable(ref vtblPlcDatenHs100, "CPLC_Daten_Hs100", 248, &CreatePlcDaten, &GetPlcDatenRuntimeClass);
        return d;
    }

    /// <summary>
    /// Registered with no create function, so this class has no factory entry, unlike the machine,
    /// NC program and PLC data classes.
    /// </summary>
    internal static unsafe CWorkflow_Hs100* ConstructWorkflow(CWorkflow_Hs100* d) {
        CWorkflow_ctor((CWorkflow*)d);
        *(int*)d = ClassVtable(ref vtblWorkflowHs100, "CWorkflow_Hs100", 12, null, &GetWorkflowBaseClass);
        return d;
    }

    /// <summary>
    /// Registered with neither a create function nor a base class, at 3360 bytes.
    /// </summary>
    internal static unsafe CProfileDataHs100* ConstructProfileDataHs100(CProfileDataHs100* d) {
        CProfilDaten_ctor((CProfilDaten*)d);
        *(int*)d = ClassVtable(ref vtblProfileDataHs100, "CProfileDataHs100", 3360, null, null);
        return d;
    }

    /// <summary>
    /// The pointer is stored as a 32-bit value at +452, and the call always reports success.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MachineDataSetMachineAccess(CMachineData_Hs100* d, CGlobalMachineAccess* pMachineAccess) {
        *(int*)((nint)d + 452) = (int)pMachineAccess;
        return true;
    }

    /// <summary>
    /// Same pattern as the machine access, at +456.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MachineDataSetStoerkonturen(CMachineData_Hs100* d, CStoerkonturVariableArray* pStoerkonturen) {
        *(int*)((nint)d + 456) = (int)pStoerkonturen;
        return true;
    }

    internal static unsafe void SetDoubleValue(eg* d, double value) {
        *(double*)d = value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HandleHs100NotchPolygon(CGlobalMachineAccess_Hs100* d, NOTCH_POLYGON_TYPE nPolygonType, CNewMacro* pNewMacro, CCoordinateSystem_pArray* pProgrammingPlanes_pArray, int nMirrowAxis, int nIndexWorkSide, CNotchCurve* NotchCurve, CBarElement* pParentBarElement) {
        // The Hs100 has no notch polygon of its own; every type goes on to the base.
        return false;
    }

    /// <summary>
    /// Writes the element's block "N&lt;number&gt; BE&lt;work unit index&gt;" to the file, after a
    /// comment line naming the work unit when bMitKommentaren is set, and advances the number.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteElementBasisEintragNcBlock(CElementBasisEintrag_Hs100* element, CMachine* pMachine, CFile* File, int* lSatzNr, [MarshalAs(UnmanagedType.U1)] bool bMitKommentaren) {
        // With no file, nothing is written and the block number is left unchanged.
        if (File == null) {
            return false;
        }
        // The work unit index comes from the int the element holds at +4.
        int index = GetWorkUnitIndex(*(int*)((nint)element + 4));
        // Example: block number 10 and index 2 give "N10 BE2" followed by CRLF; with comments on,
        // "(Bearbeitungseinheit 2)" and a CRLF come first.
        string text = "N" + *lSatzNr + " BE" + index + "\r\n";
        if (bMitKommentaren) {
            text = "(Bearbeitungseinheit " + index + ")\r\n" + text;
        }
        byte[] bytes = Encoding.ASCII.GetBytes(text);
        // The byte array is pinned so CFile_Write gets a stable pointer to all of it.
        fixed (byte* buffer = bytes) {
            CFile_Write(File, buffer, (uint)bytes.Length);
        }
        *lSatzNr = *lSatzNr + 1;
        // The number advances once per element even when a comment line was also written, because
        // the comment line carries no N number.
        return true;
    }

    /// <summary>
    /// Every XML profile data destructor forwards to DestructXmlBase, whose body is empty, so none
    /// of them frees anything.
    /// </summary>
    internal static unsafe void DestructXmlProfildatenAuflagen(CXmlProfildaten_Auflagen* d) { DestructXmlBase((CXml_Base*)d); }
    internal static unsafe void DestructXmlProfildatenSaege(CXmlProfildaten_Saege* d) { DestructXmlBase((CXml_Base*)d); }
    internal static unsafe void DestructXmlProfildatenProfilhoehenBreitenmessung(CXmlProfildaten_ProfilhoehenBreitenmessung* d) { DestructXmlBase((CXml_Base*)d); }
    internal static unsafe void DestructXmlProfildatenSpannerWz(CXmlProfildaten_SpannerWz* d) { DestructXmlBase((CXml_Base*)d); }
    internal static unsafe void DestructXmlProfildatenSpanner(CXmlProfildaten_Spanner* d) { DestructXmlBase((CXml_Base*)d); }
    internal static unsafe void DestructXmlProfildatenTransport(CXmlProfildaten_Transport* d) { DestructXmlBase((CXml_Base*)d); }
    internal static unsafe void DestructXmlProfildatenKopfdaten(CXmlProfildaten_Kopfdaten* d) { DestructXmlBase((CXml_Base*)d); }

    internal static unsafe void DestructXmlBase(CXml_Base* d) {
    }

    internal static void eji() {
    }
}
