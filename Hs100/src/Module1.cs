/*
 * Static helpers that work on native objects in raw memory at fixed byte offsets, with pointers
 * held as 32-bit ints. Arrays share one layout: the element buffer pointer is at offset 4 and the
 * element count at offset 8. The accessors check indexes against that count, and the "AtGrow"
 * setters and copy routines resize through the array's size function before writing elements.
 * Destructors mostly cast to a base type and forward to the base destructor. The string-keyed map
 * helpers work on tree nodes whose head sentinel is at offset 0 and whose size is at offset 4. The
 * factory methods allocate a fixed byte count, construct in place, and free the block if
 * construction throws.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
    internal static unsafe void delete(void* pointer, void* place) {
    }

    /// <summary>
    /// E_OUTOFMEMORY goes to AfxThrowMemoryException and every other code goes to
    /// AfxThrowOleException. Nothing tests whether hr is a failure code, so the method raises for
    /// whatever value it is given.
    /// </summary>
    internal static void AtlThrowImpl(int hr) {
        if (hr == E_OUTOFMEMORY) {
            AfxThrowMemoryException();
        }

        AfxThrowOleException(hr);
    }

    /// <summary>
    /// The index is valid only when 0 &lt;= nIndex &lt; count, where count is read from offset 8.
    /// Each element is one 4-byte pointer, so index 3 with a buffer at 0x1000 gives 0x100C.
    /// Out-of-range indexes, negatives included, go to AfxThrowInvalidArgException, and the null
    /// return follows that call.
    /// </summary>
    internal static unsafe CObject** ObArrayElementAt(CObArray* d, int nIndex) {
        if (nIndex >= 0 && nIndex < *(int*)((nint)d + 8)) {
            return (CObject**)(nIndex * 4 + *(int*)((nint)d + 4));
        }
        AfxThrowInvalidArgException();
        return null;
    }

    internal static unsafe void ejc(CObject* d) {
    }

    internal static unsafe void OperatorDelete(void* p) {
        delete(p);
    }

    internal static unsafe void* OperatorNew(uint nSize) {
        return @new(nSize);
    }

    internal static unsafe void DynamicInitializer() {
        // Registers eji through _atexit_m so that it runs when the module shuts down.
        _atexit_m(&eji);
    }

    /// <summary>
    /// The _bstr_t holds a single pointer to its shared Data_t block. One reference is released,
    /// and then the field is zeroed so that a second destruction of the same _bstr_t does nothing.
    /// </summary>
    internal static unsafe void DestructBstr(_bstr_t* d) {
        uint num = (uint)(*(int*)d);
        if (num != 0u) {
            BstrDataRelease((_bstr_t.Data_t*)num);
            *(int*)d = 0;
        }
    }

    /// <summary>
    /// Same body as DestructBstr. It drops this wrapper's reference and leaves the wrapper empty.
    /// </summary>
    internal static unsafe void BstrFree(_bstr_t* d) {
        uint num = (uint)(*(int*)d);
        if (num != 0u) {
            BstrDataRelease((_bstr_t.Data_t*)num);
            *(int*)d = 0;
        }
    }

    /// <summary>
    /// The reference count sits at offset 8 and is decremented atomically, so copies shared across
    /// threads release safely. The new count is returned. At 2 the result is 1 and nothing is
    /// freed; at 1 the result is 0, and the data block's buffers and then the block itself are
    /// freed.
    /// </summary>
    internal static unsafe uint BstrDataRelease(_bstr_t.Data_t* d) {
        uint num = (uint)InterlockedDecrement((int*)((nint)d + 8));
        if (num == 0u) {
            if (d != null) {
                DestructBstrData(d);
                delete(d);
            }
        }
        return num;
    }

    /// <summary>
    /// Offset 0 holds the BSTR, freed with SysFreeString. Offset 4 holds a second buffer, freed
    /// with OperatorDeleteArray. Each field is zeroed after freeing, so running this twice frees
    /// nothing twice.
    /// </summary>
    internal static unsafe void DestructBstrData(_bstr_t.Data_t* d) {
        uint num = (uint)(*(int*)d);
        if (num != 0u) {
            SysFreeString(num);
            *(int*)d = 0;
        }
        uint num2 = (uint)(*(int*)((nint)d + 4));
        if (num2 != 0u) {
            OperatorDeleteArray(num2);
            *(int*)((nint)d + 4) = 0;
        }
    }

    internal static unsafe void DestructVariant(_variant_t* d) {
        // VariantClear releases whatever the variant owns and leaves it empty. Its HRESULT is not
        // checked here.
        VariantClear((tagVARIANT*)d);
    }

    internal static unsafe void DestructVektorArray(CVektorArray* d) {
        // Wrapper destructors like this one cast to the base array type and run only the base
        // destructor.
        DestructVektorArrayBase((VektorArray*)d);
    }

    internal static unsafe void ekh(bl* d) {
        DestructObArray((CObArray*)d);
    }

    /// <summary>
    /// The string at offset 4 is assigned first, then the variant at offset 8 through VariantCopy.
    /// A negative HRESULT from VariantCopy is raised through _com_issue_error, so the method
    /// returns only after both parts have been copied.
    /// </summary>
    internal static unsafe CStoerkonturVariable* CopyStoerkonturVariable(CStoerkonturVariable* d, CStoerkonturVariable* StoerkonturVariable) {
        StringAssign((ATL.CStringA*)((nint)d + 4), (ATL.CStringA*)((nint)StoerkonturVariable + 4));
        int num = VariantCopy((tagVARIANT*)((nint)d + 8), (tagVARIANT*)((nint)StoerkonturVariable + 8));
        if (num < 0) {
            _com_issue_error(num);
        }
        return d;
    }

    internal static unsafe void DestructToolPlaceArray(CToolPlaceArray* d) {
        DestructToolPlaceArrayBase((ToolPlaceArray*)d);
    }

    internal static unsafe void ekr(CToolPlace* d) {
    }

    internal static unsafe void DestructTringleArray(CTringleArray* d) {
        DestructTringleArrayBase((TringleArray*)d);
    }

    internal static unsafe void DestructVectorArrayWithType(CVectorArrayWithType* d) {
        // The typed vector array shares the VektorArray base destructor with DestructVektorArray.
        DestructVektorArrayBase((VektorArray*)d);
    }

    internal static unsafe void DestructMagazinePlaceMainDataArray(CMagazinePlaceMainDataArray* d) {
        DestructMagazinePlaceMainDataArrayBase((MagazinePlaceMainDataArray*)d);
    }

    internal static unsafe void elo(br* d) {
        DestructObArray((CObArray*)d);
    }

    internal static unsafe void elr(bs* d) {
        DestructObArray((CObArray*)d);
    }

    internal static unsafe void DestructProfileDataPbx(CProfileDataPbx* d) {
        // The Pbx, Pbs and Pbz profile types all end in the same DestructProfilDaten call.
        DestructProfilDaten((CProfilDaten*)d);
    }

    internal static unsafe void DestructProfileDataPbs(CProfileDataPbs* d) {
        DestructProfilDaten((CProfilDaten*)d);
    }

    internal static unsafe void DestructProfileDataPbz(CProfileDataPbz* d) {
        DestructProfilDaten((CProfilDaten*)d);
    }

    /// <summary>
    /// Three strings at offsets 4, 8 and 12 are assigned, then three doubles at 16, 24 and 32 are
    /// copied by value. Offset 0 is left untouched. The destination is returned so that calls can
    /// be chained like an assignment operator.
    /// </summary>
    internal static unsafe CCamArticle* CopyCamArticle(CCamArticle* d, CCamArticle* CamArticle) {
        StringAssign((ATL.CStringA*)((nint)d + 4), (ATL.CStringA*)((nint)CamArticle + 4));
        StringAssign((ATL.CStringA*)((nint)d + 8), (ATL.CStringA*)((nint)CamArticle + 8));
        StringAssign((ATL.CStringA*)((nint)d + 12), (ATL.CStringA*)((nint)CamArticle + 12));
        *(double*)((nint)d + 16) = *(double*)((nint)CamArticle + 16);
        *(double*)((nint)d + 24) = *(double*)((nint)CamArticle + 24);
        *(double*)((nint)d + 32) = *(double*)((nint)CamArticle + 32);
        return d;
    }

    internal static unsafe void end(CCamElementPointer* d) {
    }

    internal static unsafe void DestructCoordinateSystemIdentifer(CCoordinateSystemIdentifer* d) {
        // Only the string at offset 8 is destroyed. The rest of the object needs no release here.
        DestructString((ATL.CStringA*)((nint)d + 8));
    }

    internal static unsafe void enj(bt* d) {
        DestructObArray((CObArray*)d);
    }

    /// <summary>
    /// Two embedded arrays are copied: clamp presettings at offset 4 and machining settings at
    /// offset 24. Each is first resized to the source count and then filled element by element. The
    /// address comparison skips self-assignment, which would otherwise resize an array and then
    /// copy it onto itself.
    /// </summary>
    internal static unsafe CPresetting* CopyPresetting(CPresetting* d, CPresetting* Presetting) {
        PresettingParaArray* ptr = (PresettingParaArray*)((nint)Presetting + 4);
        PresettingParaArray* ptr2 = (PresettingParaArray*)((nint)d + 4);
        if ((nint)ptr2 != (nint)ptr) {
            SetPresettingParaArraySize(ptr2, *(int*)((nint)ptr + 8), -1);
            CopyClampPresettings((CClampPresetting*)(*(int*)((nint)ptr2 + 4)), (CClampPresetting*)(*(int*)((nint)ptr + 4)), *(int*)((nint)ptr + 8));
        }
        MachiningSettingArray* ptr3 = (MachiningSettingArray*)((nint)Presetting + 24);
        MachiningSettingArray* ptr4 = (MachiningSettingArray*)((nint)d + 24);
        if ((nint)ptr4 != (nint)ptr3) {
            SetMachiningSettingArraySize(ptr4, *(int*)((nint)ptr3 + 8), -1);
            CopyMachiningSettings((CMachiningSetting*)(*(int*)((nint)ptr4 + 4)), (CMachiningSetting*)(*(int*)((nint)ptr3 + 4)), *(int*)((nint)ptr3 + 8));
        }
        return d;
    }

    internal static unsafe void DestructClampPresettingArray(CClampPresetting_Array* d) {
        DestructPresettingParaArrayBase((PresettingParaArray*)d);
    }

    internal static unsafe void DestructMachiningArray(CMachining_Array* d) {
        DestructMachiningSettingArrayBase((MachiningSettingArray*)d);
    }

    internal static unsafe void DestructCurve(CCurve* d) {
        DestructCurveArrayBase((CurveArrayBase*)d);
    }

    /// <summary>
    /// An arc holds three CCamVector values 104 bytes apart, at offsets 0, 104 and 208. Each is
    /// copied with CopyCamVector.
    /// </summary>
    internal static unsafe CGeoArcElement* CopyGeoArcElement(CGeoArcElement* d, CGeoArcElement* GeoArcElement) {
        CopyCamVector((CCamVector*)d, (CCamVector*)GeoArcElement);
        CopyCamVector((CCamVector*)((nint)d + 104), (CCamVector*)((nint)GeoArcElement + 104));
        CopyCamVector((CCamVector*)((nint)d + 208), (CCamVector*)((nint)GeoArcElement + 208));
        return d;
    }

    /// <summary>
    /// A line holds two CCamVector values, at offsets 0 and 104.
    /// </summary>
    internal static unsafe CGeoLineElement* CopyGeoLineElement(CGeoLineElement* d, CGeoLineElement* GeoLineElement) {
        CopyCamVector((CCamVector*)d, (CCamVector*)GeoLineElement);
        CopyCamVector((CCamVector*)((nint)d + 104), (CCamVector*)((nint)GeoLineElement + 104));
        return d;
    }

    internal static unsafe CGeoCurveElement* CopyGeoCurveElement(CGeoCurveElement* d, CGeoCurveElement* GeoCurveElement) {
        // The type tag at offset 8 is copied first and selects which payload follows.
        int num = *(int*)((nint)GeoCurveElement + 8);
        *(int*)((nint)d + 8) = num;
        // Tag 1 copies the arc stored at offset 16. Tag 2 copies the two line vectors at offsets
        // 328 and 432, inlined as CopyGeoLineElement would do it. Any other tag copies only the
        // tag and leaves both payloads of the destination unchanged.
        switch (num) {
            case 1: {
                CopyGeoArcElement((CGeoArcElement*)((nint)d + 16), (CGeoArcElement*)((nint)GeoCurveElement + 16));
                break;
            }
            case 2: {
                CGeoLineElement* ptr = (CGeoLineElement*)((nint)GeoCurveElement + 328);
                CGeoLineElement* ptr2 = (CGeoLineElement*)((nint)d + 328);
                CopyCamVector((CCamVector*)ptr2, (CCamVector*)ptr);
                CopyCamVector((CCamVector*)((nint)ptr2 + 104), (CCamVector*)((nint)ptr + 104));
                break;
            }
        }
        return d;
    }

    internal static unsafe void DestructGeoCurve(CGeoCurve* d) {
        DestructGeoCurveElementArrayBase((GeoCurveElementArray*)d);
    }

    internal static unsafe void epm(bu* d) {
        DestructObArray((CObArray*)d);
    }

    internal static unsafe void DestructCamParameterArray(CCamParameterArray* d) {
        DestructCamParameterArrayBase((CamParameterArray*)d);
    }

    internal static unsafe void eqb(bv* d) {
        DestructObArray((CObArray*)d);
    }

    /// <summary>
    /// Copies two strings at offsets 0 and 4, an int at 8 and a one-byte bool at 12.
    /// </summary>
    internal static unsafe COldMacroData* CopyOldMacroData(COldMacroData* d, COldMacroData* OldMacroData) {
        StringAssign((ATL.CStringA*)d, (ATL.CStringA*)OldMacroData);
        StringAssign((ATL.CStringA*)((nint)d + 4), (ATL.CStringA*)((nint)OldMacroData + 4));
        *(int*)((nint)d + 8) = *(int*)((nint)OldMacroData + 8);
        *(bool*)((nint)d + 12) = *(bool*)((nint)OldMacroData + 12);
        return d;
    }

    internal static unsafe void eqh(CShiftCut* d) {
    }

    internal static unsafe void DestructPresettingArray(CPresetting_Array* d) {
        DestructPresettingArrayBase((PresettingArray*)d);
    }

    internal static unsafe void DestructStabPtrArray(CStabPtrArray* d) {
        DestructObArray((CObArray*)d);
    }

    internal static unsafe void DestructSpannbockListeArray(ARRAY_SPANNBOCKLISTE* d) {
        DestructSpannbockListeArrayBase((SpannbockListeArray*)d);
    }

    internal static unsafe void DestructProfilePresettingArray(CProfilePresetting_Array* d) {
        DestructProfilePresettingArrayBase((ProfilePresettingArray*)d);
    }

    /// <summary>
    /// Copies two strings at offsets 0 and 4, then the int at offset 8.
    /// </summary>
    internal static unsafe CXml_Exception* CopyXmlException(CXml_Exception* d, CXml_Exception* Xml_Exception) {
        StringAssign((ATL.CStringA*)d, (ATL.CStringA*)Xml_Exception);
        StringAssign((ATL.CStringA*)((nint)d + 4), (ATL.CStringA*)((nint)Xml_Exception + 4));
        *(int*)((nint)d + 8) = *(int*)((nint)Xml_Exception + 8);
        return d;
    }

    internal static unsafe void ery(CXmlVector* d) {
    }

    /// <summary>
    /// The control is looked up by dialog item id 1822. If it exists, a nonzero notification handle
    /// at offset 156 is deleted through the control. The handle and the flag at offset 152 are then
    /// cleared even when no handle was set. If the control is not found, both fields keep their
    /// values.
    /// </summary>
    internal static unsafe void AdsOcxDialogRemoveNotification(CAdsOcxDialog_Hs100* d) {
        CAdsOcx* ptr = (CAdsOcx*)WndGetDlgItem((CWnd*)d, 1822);
        if (ptr != null) {
            int num = *(int*)((nint)d + 156);
            if (num != 0) {
                AdsOcxDelDeviceNotification(ptr, num);
            }
            *(int*)((nint)d + 156) = 0;
            *(bool*)((nint)d + 152) = false;
        }
    }

    /// <summary>
    /// The head pointer and the size are zeroed before the head node is bought. Until then the
    /// object has a defined empty state, and the head pointer is written only once the allocation
    /// has returned.
    /// </summary>
    internal static unsafe std.StringMap* ConstructStringMap(std.StringMap* d) {
        *(int*)d = 0;
        *(int*)((nint)d + 4) = 0;
        *(int*)d = BuyStringMapHeadNode((std.StringMapNodeAllocator*)d);
        return d;
    }

    internal static unsafe void DestructStringMapBase(std.StringMapBase* d) {
        // Only the head node at offset 0 is freed. The tree's other nodes must already have been
        // erased, for example with EraseStringMapSubtree.
        delete((void*)(*(int*)d));
    }

    internal static unsafe void eti(std.ck* d) {
        delete((void*)(*(int*)d));
    }

    internal static unsafe void DestructStringIntMapBase(std.StringIntMapBase* d) {
        delete((void*)(*(int*)d));
    }

    internal static unsafe std.StringMapTree* ConstructStringMapTree(std.StringMapTree* d, std.StringKeyCompare* _Parg, std.StringMapAllocator* _Al) {
        *(int*)d = 0;
        *(int*)((nint)d + 4) = 0;
        *(int*)d = BuyStringMapHeadNode((std.StringMapNodeAllocator*)d);
        return d;
    }

    /// <summary>
    /// The end iterator is the head sentinel itself, copied from offset 0 into the iterator.
    /// </summary>
    internal static unsafe std.StringMapIterator* StringMapTreeEnd(std.StringMapTree* d, std.StringMapIterator* e) {
        *(int*)e = *(int*)d;
        return e;
    }

    internal static unsafe std.cw* ets(std.ci* d, std.cw* e) {
        *(int*)e = *(int*)d;
        return e;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool etu(std.be* d, std.be* _Right) {
        // Iterator equality compares only the stored node pointers.
        return *(int*)d == *(int*)_Right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool etv(std.bf* d, std.bf* _Right) {
        return *(int*)d == *(int*)_Right;
    }

    internal static unsafe std.dd* etw(std.cg* d, std.dd* e) {
        *(int*)e = *(int*)d;
        return e;
    }

    internal static unsafe void ety(std.cq* d, std.de* _Pnode) {
        delete(_Pnode);
    }

    /// <summary>
    /// Same empty-then-allocate order as ConstructStringMap, using the string-to-int node
    /// allocator.
    /// </summary>
    internal static unsafe std.StringIntMapBase* ConstructStringIntMapBase(std.StringIntMapBase* d, std.StringKeyCompare* argument, std.StringIntMapAllocator* _Al) {
        *(int*)d = 0;
        *(int*)((nint)d + 4) = 0;
        *(int*)d = BuyStringIntMapHeadNode((std.StringIntMapNodeAllocator*)d);
        return d;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool euh(std.bg* d, std.bg* _Right) {
        return *(int*)d == *(int*)_Right;
    }

    /// <summary>
    /// The byte at offset 13 marks the sentinel node, so passing the sentinel erases nothing. For
    /// each real node, the subtree linked at offset 8 is erased recursively. The walk then
    /// continues iteratively through the link at offset 0, after the current node's string value at
    /// offset 16 has been destroyed and the node deleted.
    /// </summary>
    internal static unsafe void EraseStringMapSubtree(std.StringMapTree* d, std.StringMapNode* _Rootnode) {
        std.StringMapNode* ptr = _Rootnode;
        if (!*(bool*)((nint)_Rootnode + 13)) {
            do {
                EraseStringMapSubtree(d, (std.StringMapNode*)(*(int*)((nint)ptr + 8)));
                // The next node is read before the current one is deleted, because the link lives
                // inside the memory about to be freed.
                ptr = (std.StringMapNode*)(*(int*)ptr);
                std.StringMapValue* ptr2 = (std.StringMapValue*)((nint)_Rootnode + 16);
                DestructString((ATL.CStringA*)ptr2);
                delete(_Rootnode);
                _Rootnode = ptr;
            }
            while (!*(bool*)((nint)ptr + 13));
        }
    }

    /// <summary>
    /// The iterator holds only the node pointer. The container pointer is accepted but not stored.
    /// </summary>
    internal static unsafe std.StringMapNodeIterator* ConstructStringMapNodeIterator(std.StringMapNodeIterator* d, std.StringMapNode* _Pnode, std.StringMapContainer* _Plist) {
        *(int*)d = (int)_Pnode;
        return d;
    }

    internal static unsafe std.StringIntMapNodeIterator* ConstructStringIntMapNodeIterator(std.StringIntMapNodeIterator* d, std.StringIntMapNode* _Pnode, std.StringIntMapContainer* _Plist) {
        *(int*)d = (int)_Pnode;
        return d;
    }

    internal static unsafe std.dq* euy(std.dq* d, std.de* _Pnode, std.di* _Plist) {
        *(int*)d = (int)_Pnode;
        return d;
    }

    /// <summary>
    /// The list's head, tail and free pointers and its count are reset at offsets 4, 8, 12 and 16.
    /// The node storage is then released in bulk.
    /// </summary>
    internal static unsafe void ListRemoveAll(eb* d) {
        eb.CNode* ptr = (eb.CNode*)(*(int*)((nint)d + 4));
        if (ptr != null) {
            do {
                ptr = (eb.CNode*)(*(int*)ptr);
            }
            while (ptr != null);
        }
        *(int*)((nint)d + 12) = 0;
        *(int*)((nint)d + 16) = 0;
        *(int*)((nint)d + 8) = 0;
        *(int*)((nint)d + 4) = 0;
        // Nodes come from the block chain at offset 20, so freeing the chain releases all node
        // memory at once. The field is then cleared so that the list does not keep a pointer to
        // freed blocks.
        PlexFreeDataChain(*(int*)((nint)d + 20));
        *(int*)((nint)d + 20) = 0;
    }

    /// <summary>
    /// Standalone form of the first half of CopyPresetting: skip self-copy, resize to the source
    /// count, then copy the elements.
    /// </summary>
    internal static unsafe void CopyPresettingParaArray(PresettingParaArray* d, PresettingParaArray* src) {
        if ((nint)d != (nint)src) {
            SetPresettingParaArraySize(d, *(int*)((nint)src + 8), -1);
            CopyClampPresettings((CClampPresetting*)(*(int*)((nint)d + 4)), (CClampPresetting*)(*(int*)((nint)src + 4)), *(int*)((nint)src + 8));
        }
    }

    /// <summary>
    /// Standalone form of the second half of CopyPresetting for machining settings, with the same
    /// self-copy guard.
    /// </summary>
    internal static unsafe void CopyMachiningSettingArray(MachiningSettingArray* d, MachiningSettingArray* src) {
        if ((nint)d != (nint)src) {
            SetMachiningSettingArraySize(d, *(int*)((nint)src + 8), -1);
            CopyMachiningSettings((CMachiningSetting*)(*(int*)((nint)d + 4)), (CMachiningSetting*)(*(int*)((nint)src + 4)), *(int*)((nint)src + 8));
        }
    }

    internal static unsafe std.de* ewn(uint _Count, std.de* hint) {
        void* result = null;
        if (_Count != 0) {
            // The limit keeps _Count * 40 within 32 bits: 107374182 * 40 = 4294967280. Anything
            // larger, or a failed allocation, goes to _Xbad_alloc. A zero count returns null without
            // allocating.
            if (_Count > 107374182u || (result = @new(_Count * 40)) == null) {
                _Xbad_alloc();
                return null;
            }
        }

        return (std.de*)result;
    }

    internal static unsafe std.StringMapNode* AllocateStringMapNodes(uint _Count, std.StringMapNode* hint) {
        void* result = null;
        if (_Count != 0) {
            // 153391689 * 28 = 4294967292, the largest byte count that still fits in 32 bits for
            // 28-byte nodes. As in ewn, a zero count returns null.
            if (_Count > 153391689u || (result = @new(_Count * 28)) == null) {
                _Xbad_alloc();
                return null;
            }
        }

        return (std.StringMapNode*)result;
    }

    internal static unsafe std.StringIntMapNode* AllocateStringIntMapNodes(uint _Count, std.StringIntMapNode* hint) {
        void* result = null;
        if (_Count != 0) {
            // For 24-byte nodes the limit is 178956970 * 24 = 4294967280. A larger count or a
            // failed @new goes to _Xbad_alloc.
            if (_Count > 178956970u || (result = @new(_Count * 24)) == null) {
                _Xbad_alloc();
                return null;
            }
        }

        return (std.StringIntMapNode*)result;
    }

    /// <summary>
    /// A zero count returns before the null checks, so null pointers are accepted when nothing is
    /// copied.
    /// </summary>
    internal static unsafe void CopyVektoren(CVektor* pDest, CVektor* pSrc, int nCount) {
        if (nCount == 0) {
            return;
        }
        if (pDest == null || pSrc == null) {
            AfxThrowInvalidArgException();
        }
        // The destination is kept as a byte distance from the source, so only pSrc has to advance.
        // With pDest at 0x2000 and pSrc at 0x1000, the distance is 0x1000, and three elements copy
        // 0x1000, 0x1020 and 0x1040 to 0x2000, 0x2020 and 0x2040. Elements are 32 bytes and are
        // copied front to back.
        int num = (int)((nint)pDest - (nint)pSrc);
        do {
            nCount--;
            CopyVektor((CVektor*)(num + (nint)pSrc), pSrc);
            pSrc = (CVektor*)((nint)pSrc + 32);
        }
        while (nCount != 0);
    }

    /// <summary>
    /// A negative index throws. An index at or beyond the count grows the array to index + 1, so
    /// index 5 on a 3-element array gives 6 elements, and the new slots come from the resize.
    /// </summary>
    internal static unsafe void SetProdTableItemAtGrow(ProdTableItemArray* d, int nIndex, CProdTableItem* newElement) {
        if (nIndex < 0) {
            AfxThrowInvalidArgException();
        }
        if (nIndex >= *(int*)((nint)d + 8)) {
            SetProdTableItemArraySize(d, nIndex + 1, -1);
        }
        // Elements are 12 bytes apart. Only the string at offset 4 and the int at offset 8 are
        // assigned, and the first 4 bytes of the slot are left alone.
        CProdTableItem* ptr = (CProdTableItem*)(nIndex * 12 + *(int*)((nint)d + 4));
        StringAssign((ATL.CStringA*)((nint)ptr + 4), (ATL.CStringA*)((nint)newElement + 4));
        *(int*)((nint)ptr + 8) = *(int*)((nint)newElement + 8);
    }

    internal static unsafe void CopyClampPresettings(CClampPresetting* pDest, CClampPresetting* pSrc, int nCount) {
        if (nCount == 0) {
            return;
        }
        if (pDest == null || pSrc == null) {
            AfxThrowInvalidArgException();
        }
        // Only the double at offset 8 of each 16-byte element is copied. Element k is read at pSrc
        // + 8 + 16k and written at pDest + 8 + 16k, so for k = 2 both offsets are 40.
        CClampPresetting* ptr = (CClampPresetting*)((nint)pSrc + 8);
        for (CClampPresetting* ptr2 = (CClampPresetting*)((nint)pDest + 8); nCount != 0; nCount--, ptr2 = (CClampPresetting*)((nint)ptr2 + 16), ptr = (CClampPresetting*)((nint)ptr + 16)) {
            *(double*)ptr2 = *(double*)ptr;
        }
    }

    internal static unsafe void CopyMachiningSettings(CMachiningSetting* pDest, CMachiningSetting* pSrc, int nCount) {
        if (nCount == 0) {
            return;
        }
        if (pDest == null || pSrc == null) {
            AfxThrowInvalidArgException();
        }
        // Same distance-based forward copy as CopyVektoren. The distance is held in an int,
        // matching the 32-bit pointers used throughout.
        int num = (int)((nint)pDest - (nint)pSrc);
        do {
            nCount--;
            // This is the same forward copy as CopyVektoren, using CopyMachiningSetting per element with an 88-byte stride.
            CopyMachiningSetting((CMachiningSetting*)(num + (nint)pSrc), pSrc);
            pSrc = (CMachiningSetting*)((nint)pSrc + 88);
        }
        while (nCount != 0);
    }

    /// <summary>
    /// The value string at offset 16 is destroyed before the node memory is freed, matching the
    /// per-node step of EraseStringMapSubtree. The tree pointer is not used.
    /// </summary>
    internal static unsafe void DestroyStringMapNode(std.StringMapTree* d, std.StringMapNode* _Newnode) {
        std.StringMapValue* ptr = (std.StringMapValue*)((nint)_Newnode + 16);
        DestructString((ATL.CStringA*)ptr);
        delete(_Newnode);
    }

    internal static unsafe void DestructCalcProfileCylindreMotionHs100(CCalcProfileCylindreMotion_Hs100* d) {
        DestructCalcProfileCylindreMotionBase((CCalcProfileCylindreMotion*)d);
    }

    internal static unsafe void DestructCalcCircleMotionHs100(CCalcCircleMotion_Hs100* d) {
        DestructCalcCircleMotionBase((CCalcCircleMotion*)d);
    }

    internal static unsafe void DestructCalcRectangleMotionHs100(CCalcRectangleMotion_Hs100* d) {
        DestructCalcRectangleMotionBase((CCalcRectangleMotion*)d);
    }

    internal static unsafe _variant_t* VariantAssign(_variant_t* d, double dblSrc) {
        // Variants tagged 5 or 7 keep their tag, and only the 8-byte value at offset 8 is
        // replaced. Any other tag is cleared first, which releases what the variant owned. A clear
        // failure is raised through _com_issue_error, and then the variant is retagged 5 and the
        // double is stored.
        ushort num = *(ushort*)d;
        switch (num) {
            case 5: {
                *(double*)((nint)d + 8) = dblSrc;
                break;
            }
            case 7: {
                *(double*)((nint)d + 8) = dblSrc;
                break;
            }
            default: {
                int num2 = VariantClear((tagVARIANT*)d);
                if (num2 < 0) {
                    _com_issue_error(num2);
                }
                *(short*)d = 5;
                *(double*)((nint)d + 8) = dblSrc;
                break;
            }
        }
        return d;
    }

    internal static unsafe CMagazinplatz_Hs100* CopyMagazinplatzHs100(CMagazinplatz_Hs100* d, CMagazinePlaceMainData* MagazinePlaceMainData) {
        // Only the CMagazinePlaceMainData base part is copied. The destination is returned as the
        // derived pointer.
        CopyMagazinePlaceMainData((CMagazinePlaceMainData*)d, MagazinePlaceMainData);
        return d;
    }

    internal static unsafe void DestructMagazinplatzHs100(CMagazinplatz_Hs100* d) {
        DestructMagazinplatzBase((CMagazinplatz*)d);
    }

    internal static unsafe CRuntimeClass* GetMagazinplatzBaseClass() {
        return MagazinplatzGetThisClass();
    }

    internal static unsafe void DestructStoerkonturVariableArray(CStoerkonturVariableArray* d) {
        DestructStoerkonturVariableArrayBase((StoerkonturVariableArray*)d);
    }

    /// <summary>
    /// Elements are 688 bytes apart, so index 2 resolves to buffer + 1376. The bounds rule is the
    /// same as ObArrayElementAt.
    /// </summary>
    internal static unsafe CKollQuader* GetKollQuaderAt(KollQuaderArray* d, int nIndex) {
        if (nIndex >= 0 && nIndex < *(int*)((nint)d + 8)) {
            return (CKollQuader*)(nIndex * 688 + *(int*)((nint)d + 4));
        }
        AfxThrowInvalidArgException();
        return null;
    }

    internal static unsafe void SetStoerkonturVariableAtGrow(StoerkonturVariableArray* d, int nIndex, CStoerkonturVariable* newElement) {
        if (nIndex < 0) {
            AfxThrowInvalidArgException();
        }
        if (nIndex >= *(int*)((nint)d + 8)) {
            SetStoerkonturVariableArraySize(d, nIndex + 1, -1);
        }
        // The array grows to nIndex + 1 when needed. The element is then assigned through CopyStoerkonturVariable at a
        // 24-byte stride.
        CopyStoerkonturVariable((CStoerkonturVariable*)(nIndex * 24 + *(int*)((nint)d + 4)), newElement);
    }

    internal static unsafe void CopyStoerkonturVariablen(CStoerkonturVariable* pDest, CStoerkonturVariable* pSrc, int nCount) {
        if (nCount == 0) {
            return;
        }
        if (pDest == null || pSrc == null) {
            AfxThrowInvalidArgException();
        }
        // A zero count returns before the null checks. Otherwise each 24-byte element is assigned
        // in index order.
        int num = (int)((nint)pDest - (nint)pSrc);
        do {
            nCount--;
            // This is a forward element copy through CopyStoerkonturVariable, 24 bytes per element.
            CopyStoerkonturVariable((CStoerkonturVariable*)(num + (nint)pSrc), pSrc);
            pSrc = (CStoerkonturVariable*)((nint)pSrc + 24);
        }
        while (nCount != 0);
    }

    internal static unsafe CRuntimeClass* GetContourSpindelBaseClass() {
        return ContourSpindelGetThisClass();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContourSpindelHs100Check(CContourSpindel_Hs100* d, CMachine* pMachine, CBasisEintrag* pBasisEintrag, [MarshalAs(UnmanagedType.U1)] bool bKeineNeutralenQuader) {
        // Forwards all arguments unchanged to the base check and returns its result.
        return ContourSpindelCheckBase((CContourSpindel*)d, pMachine, pBasisEintrag, bKeineNeutralenQuader);
    }

    internal static unsafe void DestructToolDataArray(CToolDataArray* d) {
        DestructToolDataArrayBase((ToolDataArray*)d);
    }

    /// <summary>
    /// Elements are 4-byte ints, so index 5 resolves to buffer + 20. Indexes outside [0, count)
    /// throw.
    /// </summary>
    internal static unsafe int* GetIntAt(IntArray* d, int nIndex) {
        if (nIndex >= 0 && nIndex < *(int*)((nint)d + 8)) {
            return (int*)(nIndex * 4 + *(int*)((nint)d + 4));
        }
        AfxThrowInvalidArgException();
        return null;
    }

    internal static unsafe void SetKollQuaderAtGrow(KollQuaderArray* d, int nIndex, CKollQuader* newElement) {
        if (nIndex < 0) {
            AfxThrowInvalidArgException();
        }
        if (nIndex >= *(int*)((nint)d + 8)) {
            SetKollQuaderArraySize(d, nIndex + 1, -1);
        }
        // The array grows to nIndex + 1 when needed. The element is then assigned through CopyKollQuader at a
        // 688-byte stride.
        CopyKollQuader((CKollQuader*)(nIndex * 688 + *(int*)((nint)d + 4)), newElement);
    }

    /// <summary>
    /// Each CStringA occupies 4 bytes in the buffer, so the returned pointer is buffer + 4 *
    /// nIndex.
    /// </summary>
    internal static unsafe ATL.CStringA* StringArrayGetAt(CStringArray* d, int nIndex) {
        if (nIndex >= 0 && nIndex < *(int*)((nint)d + 8)) {
            return (ATL.CStringA*)(nIndex * 4 + *(int*)((nint)d + 4));
        }
        AfxThrowInvalidArgException();
        return null;
    }

    internal static unsafe void DestructProfilKenndatenMachiningCenter(PROFIL_KENNDATEN_MACHINING_CENTER* d) {
    }

    internal static unsafe void DestructProfilKenndatenHs100(PROFIL_KENNDATEN_HS100* d) {
    }

    internal static unsafe void TwinCoordinateSystemToggleFlags(CTwinCoordinateSystem* d) {
        // The flag at offset 36 is inverted on both coordinate systems, the one at offset 8 and
        // the one at offset 480. Each is passed to CoordinateSystemUpdate right after its flag changes.
        CCoordinateSystem* ptr = (CCoordinateSystem*)((nint)d + 8);
        *(bool*)((nint)ptr + 36) = !*(bool*)((nint)ptr + 36);
        CoordinateSystemUpdate(ptr);
        CCoordinateSystem* ptr2 = (CCoordinateSystem*)((nint)d + 480);
        *(bool*)((nint)ptr2 + 36) = !*(bool*)((nint)ptr2 + 36);
        CoordinateSystemUpdate(ptr2);
    }

    /// <summary>
    /// The two profile records sit at fixed offsets 1336 and 4696 inside the dialog. They are 3360
    /// bytes apart, the same size that GlobalMachineAccessCreateProfilDaten allocates for one
    /// CProfileDataHs100. The returned pointers point into the dialog object and are valid only
    /// while it lives.
    /// </summary>
    internal static unsafe CProfilDaten* ProfilVergleichDlgGetFirstProfilDaten(CProfilVergleichDlg_Hs100* d) {
        return (CProfilDaten*)((nint)d + 1336);
    }

    internal static unsafe CProfilDaten* ProfilVergleichDlgGetSecondProfilDaten(CProfilVergleichDlg_Hs100* d) {
        return (CProfilDaten*)((nint)d + 4696);
    }

    internal static unsafe CRuntimeClass* GlobalMachineAccessGetFirstViewClass(CGlobalMachineAccess_Hs100* d) {
        // This and GlobalMachineAccessGetSecondViewClass return the same CamView runtime class.
        return CamViewGetThisClass();
    }

    internal static unsafe CRuntimeClass* GlobalMachineAccessGetSecondViewClass(CGlobalMachineAccess_Hs100* d) {
        return CamViewGetThisClass();
    }

    internal static unsafe CProfilVergleichDlg* GlobalMachineAccessCreateProfilVergleichDlg(CGlobalMachineAccess_Hs100* d) {
        // The flag stays false only if the constructor throws. In that case the finally block
        // frees the raw allocation through OperatorDelete so it does not leak. A failed allocation yields
        // null.
        CProfilVergleichDlg_Hs100* ptr = (CProfilVergleichDlg_Hs100*)@new(8056);
        bool flag = false;
        CProfilVergleichDlg_Hs100* result;
        try {
            if (ptr != null) {
                result = ConstructProfilVergleichDlg(ptr);
                flag = true;
            } else {
                result = null;
                flag = true;
            }
        }
        finally {
            if (!flag) {
                ___CxxCallUnwindDelDtor(&OperatorDelete, ptr);
            }
        }
        return (CProfilVergleichDlg*)result;
    }

    internal static unsafe CRuntimeClass* GlobalMachineAccessGetGLViewDxfClass(CGlobalMachineAccess_Hs100* d) {
        return GLViewDxfHs100GetThisClass();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fdy(CGlobalMachineAccess_Hs100* d) {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fdz(CGlobalMachineAccess_Hs100* d) {
        return true;
    }

    /// <summary>
    /// fea, feb and fec return the fixed values 12000.0, 1.0 and 3.0 regardless of the instance.
    /// </summary>
    internal static unsafe double fea(CGlobalMachineAccess_Hs100* d) {
        return 12000.0;
    }

    internal static unsafe double feb(CGlobalMachineAccess_Hs100* d) {
        return 1.0;
    }

    internal static unsafe double fec(CGlobalMachineAccess_Hs100* d) {
        return 3.0;
    }

    internal static unsafe CRuntimeClass* GetGlobalMachineAccessBaseClass() {
        return GlobalMachineAccessGetThisClass();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GlobalMachineAccessCreateProfilDaten(CGlobalMachineAccess_Hs100* d, CProfilDaten** pProfilDaten) {
        // This uses the same construct-or-free pattern as GlobalMachineAccessCreateProfilVergleichDlg. The method returns true even when
        // the stored pointer is null, so callers must check the pointer.
        CProfileDataHs100* ptr = (CProfileDataHs100*)@new(3360);
        bool flag = false;
        CProfileDataHs100* result;
        try {
            if (ptr != null) {
                result = ConstructProfileDataHs100(ptr);
                flag = true;
            } else {
                result = null;
                flag = true;
            }
        }
        finally {
            if (!flag) {
                ___CxxCallUnwindDelDtor(&OperatorDelete, ptr);
            }
        }
        *(int*)pProfilDaten = (int)result;
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GlobalMachineAccessGetMachineTyp(CGlobalMachineAccess_Hs100* d, int* nMachineTyp) {
        *nMachineTyp = 4;
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GlobalMachineAccessCreateNcProgram(CGlobalMachineAccess_Hs100* d, CNcProgram** pNcProgram) {
        // Follows the construct-or-free pattern of GlobalMachineAccessCreateProfilDaten with a
        // 356-byte block. True is returned even when allocation yields null, so the stored pointer
        // must be checked.
        CNcProgram_Hs100* ptr = (CNcProgram_Hs100*)@new(356);
        bool flag = false;
        CNcProgram_Hs100* result;
        try {
            if (ptr != null) {
                result = ConstructNcProgramHs100(ptr);
                flag = true;
            } else {
                result = null;
                flag = true;
            }
        }
        finally {
            if (!flag) {
                ___CxxCallUnwindDelDtor(&OperatorDelete, ptr);
            }
        }
        *(int*)pNcProgram = (int)result;
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GlobalMachineAccessCreateWorkflow(CGlobalMachineAccess_Hs100* d, CWorkflow** pWorkflow) {
        // Same pattern with a 12-byte CWorkflow_Hs100 built by ConstructWorkflow. A null result is
        // still reported as success.
        CWorkflow_Hs100* ptr = (CWorkflow_Hs100*)@new(12);
        bool flag = false;
        CWorkflow_Hs100* result;
        try {
            if (ptr != null) {
                result = ConstructWorkflow(ptr);
                flag = true;
            } else {
                result = null;
                flag = true;
            }
        }
        finally {
            if (!flag) {
                ___CxxCallUnwindDelDtor(&OperatorDelete, ptr);
            }
        }
        *(int*)pWorkflow = (int)result;
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GlobalMachineAccessCreateToolDataDlg(CGlobalMachineAccess_Hs100* d, CToolDataDlg** a_pdlgToolData) {
        // Same pattern with a 1240-byte dialog. The constructor receives 0 as its second argument,
        // and a null result is still reported as success.
        CToolDataDlg_Hs100* ptr = (CToolDataDlg_Hs100*)@new(1240);
        bool flag = false;
        CToolDataDlg_Hs100* result;
        try {
            if (ptr != null) {
                result = ConstructToolDataDlg(ptr, 0);
                flag = true;
            } else {
                result = null;
                flag = true;
            }
        }
        finally {
            if (!flag) {
                ___CxxCallUnwindDelDtor(&OperatorDelete, ptr);
            }
        }
        *(int*)a_pdlgToolData = (int)result;
        return true;
    }

    internal static unsafe CRuntimeClass* GlobalMachineAccessGetPageCalcWorkTimeClass(CGlobalMachineAccess_Hs100* d) {
        return PageCalcWorkTimeHs100GetThisClass();
    }

    /// <summary>
    /// The save-machine object fetched with 7 has its flag inverted. A message is then posted to
    /// the window handle read from offset 32 of the frame. PostMessageA only queues the message, so
    /// its handler runs after this method returns and sees the new flag value.
    /// </summary>
    internal static unsafe void ToggleSaveMachineSetting(uint wParam, int lParam, CFrameWnd* pFrame) {
        CSaveMachine* ptr = GlobalMachineManagerGetSaveMachine(pGlobalMachineManager, 7);
        bool data = !SaveMachineGetFlag(ptr);
        SaveMachineSetFlag(ptr, data);
        PostMessageA(*(int*)((nint)pFrame + 32), 1084u, 0u, 0);
    }

    internal static unsafe void ToggleMachineManagerFlag(uint wParam, int lParam, CFrameWnd* pFrame) {
        // Inverts the global machine manager's flag and then posts the same message as
        // ToggleSaveMachineSetting.
        bool data = !GlobalMachineManagerGetFlag(pGlobalMachineManager);
        GlobalMachineManagerSetFlag(pGlobalMachineManager, data);
        PostMessageA(*(int*)((nint)pFrame + 32), 1084u, 0u, 0);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GlobalMachineAccessHandleNotch(CGlobalMachineAccess_Hs100* d, NOTCH_POLYGON_TYPE nPolygonType, CNewMacro* pNewMacro, CCoordinateSystem_pArray* pProgrammingPlanes_pArray, int nMirrowAxis, int nIndexWorkSide, CNotchCurve* NotchCurve, CBarElement* pParentBarElement) {
        // The Hs100-specific notch handler is tried first. Only when it returns false does the
        // base handler run with the same arguments, and its result becomes the answer.
        if (HandleHs100NotchPolygon(d, nPolygonType, pNewMacro, pProgrammingPlanes_pArray, nMirrowAxis, nIndexWorkSide, NotchCurve, pParentBarElement)) {
            return true;
        }
        return GlobalMachineAccessHandleNotchBase((CGlobalMachineAccess*)d, nPolygonType, pNewMacro, pProgrammingPlanes_pArray, nMirrowAxis, nIndexWorkSide, NotchCurve, pParentBarElement);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fey(CGlobalMachineAccess_Hs100* d, CBar_pArray* rBar_pArray) {
        return true;
    }

    /// <summary>
    /// The new index is the old count. The array grows by one and the element is copied into its
    /// 28-byte slot. With 4 items, the array grows to 5, the element is written at buffer + 112,
    /// and 4 is returned.
    /// </summary>
    internal static unsafe int AddNewMenuItem(NewMenuItemArray* d, CNewMenuItem* newElement) {
        int num = *(int*)((nint)d + 8);
        if (num < 0) {
            AfxThrowInvalidArgException();
        }
        SetNewMenuItemArraySize(d, num + 1, -1);
        CopyNewMenuItem((CNewMenuItem*)(num * 28 + *(int*)((nint)d + 4)), newElement);
        return num;
    }

    internal static unsafe void SerializeBoolArray(BoolArray* d, CArchive* archive) {
        // Bit 0 of the mode word at offset 24 selects the direction. When it is clear, the count
        // is written. When it is set, the count is read and the array is resized first, so the
        // element buffer matches the count before the shared element step runs.
        if ((*(int*)((nint)archive + 24) & 1u) == 0) {
            ArchiveWriteCount(archive, (uint)(*(int*)((nint)d + 8)));
        }
        else {
            uint num = ArchiveReadCount(archive);
            SetBoolArraySize(d, (int)num, -1);
        }
        // The buffer and count are read after any resize, so on load they reflect the stored
        // count.
        SerializeBoolElements(archive, (bool*)*(int*)((nint)d + 4), *(int*)((nint)d + 8));
    }

    /// <summary>
    /// Bools are one byte each, so index 7 resolves to buffer + 7. Indexes outside [0, count)
    /// throw.
    /// </summary>
    internal static unsafe bool* GetBoolAt(BoolArray* d, int nIndex) {
        if (nIndex >= 0 && nIndex < *(int*)((nint)d + 8)) {
            return (bool*)(*(int*)((nint)d + 4) + nIndex);
        }
        AfxThrowInvalidArgException();
        return null;
    }
}
