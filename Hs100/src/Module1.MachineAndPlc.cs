internal partial class Module1 {
    /// <summary>
    /// Moves nCount bools between the array and the archive as raw bytes, one byte per element, in
    /// the direction the archive is set for. A nonzero count with a null array throws before
    /// anything is transferred. A count of zero transfers nothing.
    /// </summary>
    internal static unsafe void SerializeBoolElements(CArchive* ar, bool* pElements, int nCount) {
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }
        uint remaining = (uint)nCount;
        bool* current = pElements;
        // Bit 0 of the mode word at offset 24 picks the direction: clear takes the write branch,
        // set takes the read branch. SerializeElementPointers, SerializePointerArray and
        // SerializeProdTable test the same bit.
        if ((*(int*)((nint)ar + 24) & 1) == 0) {
            while (remaining > 0u) {
                // Each ArchiveWrite call is capped at 2147483647 bytes. For example, nCount 10
                // gives one chunk of 10, and the loop ends after one pass.
                uint chunk = remaining >= 2147483647u ? 2147483647u : remaining;
                ArchiveWrite(ar, current, chunk);
                remaining = remaining - chunk;
                current = (bool*)((int)chunk + (nint)current);
            }
        } else {
            while (remaining > 0u) {
                uint chunk = remaining >= 2147483647u ? 2147483647u : remaining;
                // A read that returns fewer bytes than requested throws an archive exception with
                // cause 3. The rest of the array is then left as it was.
                if (ArchiveRead(ar, current, chunk) != chunk) {
                    AfxThrowArchiveException(3, 0);
                    return;
                }
                remaining = remaining - chunk;
                current = (bool*)((int)chunk + (nint)current);
            }
        }
    }
    internal static unsafe CObject* CreateGLViewDxfHs100() {
        // Allocates an 8816-byte block and constructs the view in it. If allocation returns null,
        // construction is skipped and null is returned.
        CGLViewDxfHs100* memory = (CGLViewDxfHs100*)@new(8816u);
        bool constructed = false;
        CGLViewDxfHs100* view = null;
        try {
            if (memory != null) {
                view = ConstructGLViewDxfHs100(memory);
            }
            // The flag is set only after the constructor has returned, or after construction was
            // skipped. An exception from the constructor therefore reaches the finally block with
            // the flag still false.
            constructed = true;
        } finally {
            if (!constructed) {
                // Frees the raw block only when construction threw, so a half-built object's
                // memory is not leaked. On the normal path the caller owns the returned object.
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), memory);
            }
        }
        return (CObject*)view;
    }
    internal static unsafe CRuntimeClass* GetGLViewDxfHs100RuntimeClass() {
        return GLViewDxfGetThisClass();
    }
    internal static unsafe void DestructGlModeProfileManager(CGlModeProfileManager* manager) {
    }
    internal static unsafe void ShowProfile(CGLViewDxfHs100* view, int dPolygonType, CProfile* rProfile, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bEnable, double dPosX, double dPosY) {
        // The manager is reached through a 32-bit pointer stored at offset 6696 of the view. The
        // polygon type is set before Clear and AddProfile, so both run with dPolygonType in
        // effect.
        GlModeProfileManagerSetPolygonType(*(int*)((nint)view + 6696), (uint)dPolygonType);
        GlModeProfileManagerClear(*(int*)((nint)view + 6696));
        // When bEnable is false the manager is still cleared and repositioned. The profile then
        // simply disappears from it.
        if (bEnable) {
            GlModeProfileManagerAddProfile(*(int*)((nint)view + 6696), (CPolygon*)rProfile, (uint)dPolygonType);
        }
        GlModeProfileManagerSetPosition(*(int*)((nint)view + 6696), dPosX, dPosY);
        // Ends by overwriting the polygon type with 2147483647, so the manager does not keep
        // dPolygonType after this call.
        GlModeProfileManagerSetPolygonType(*(int*)((nint)view + 6696), 2147483647u);
    }
    internal static unsafe CRuntimeClass* GetMachineDataRuntimeClass() {
        return MachineDataGetThisClass();
    }
    internal static unsafe CMachineData_Hs100* CopyMachineData(CMachineData_Hs100* target, CMachineData_Hs100* rMachineData_Hs100) {
        // The base part is copied first, then the seven doubles at offsets 864 to 912 that lie
        // beyond it. Returning target lets the call be chained like an assignment operator.
        CopyMachineDataBase((CMachineData*)target, (CMachineData*)rMachineData_Hs100);
        *(double*)((nint)target + 864) = *(double*)((nint)rMachineData_Hs100 + 864);
        *(double*)((nint)target + 872) = *(double*)((nint)rMachineData_Hs100 + 872);
        *(double*)((nint)target + 880) = *(double*)((nint)rMachineData_Hs100 + 880);
        *(double*)((nint)target + 888) = *(double*)((nint)rMachineData_Hs100 + 888);
        *(double*)((nint)target + 896) = *(double*)((nint)rMachineData_Hs100 + 896);
        *(double*)((nint)target + 904) = *(double*)((nint)rMachineData_Hs100 + 904);
        *(double*)((nint)target + 912) = *(double*)((nint)rMachineData_Hs100 + 912);
        return target;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool InitMachineData(CMachineData_Hs100* machineData, CGlobalMachineAccess* pMachineAccess) {
        // Each setup step stops the method with false on failure. The later steps, including the
        // default value and the flag, are then never applied.
        if (!MachineDataSetMachineAccess(machineData, pMachineAccess)) {
            return false;
        }
        // The interference contour array is taken from a 32-bit pointer at offset 44 of the
        // machine access object.
        CStoerkonturVariableArray* interferenceContours = (CStoerkonturVariableArray*)*(int*)((nint)pMachineAccess + 44);
        if (!MachineDataSetStoerkonturen(machineData, interferenceContours)) {
            return false;
        }
        // Only after both setters succeed is the value at offset 472 set to 100 and the byte flag
        // at offset 448 set to 1.
        SetDoubleValue((eg*)((nint)machineData + 472), 100d);
        *(sbyte*)((nint)machineData + 448) = 1;
        return true;
    }
    internal static unsafe CRuntimeClass* GetWorkUnitRuntimeClass() {
        return BearbeitungseinheitGetThisClass();
    }
    internal static unsafe CRuntimeClass* GetWorkUnitHs100RuntimeClass() {
        return BearbeitungseinheitHs100GetThisClass();
    }
    internal static unsafe void DestructWorkUnit(CBearbeitungseinheit_Hs100* workUnit) {
        DestructBearbeitungseinheitBase((CBearbeitungseinheit*)workUnit);
    }
    internal static unsafe CObject* CreateMachineHs100() {
        // Same allocate-then-construct pattern as CreateGLViewDxfHs100, with a 224-byte block.
        CMachine_Hs100* memory = (CMachine_Hs100*)@new(224u);
        bool constructed = false;
        CMachine_Hs100* machine = null;
        try {
            if (memory != null) {
                machine = ConstructMachineHs100(memory);
            }
            constructed = true;
        } finally {
            if (!constructed) {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), memory);
            }
        }
        return (CObject*)machine;
    }
    internal static unsafe CRuntimeClass* GetMachineRuntimeClass() {
        return MachineGetThisClass();
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEnabled(CMachine_Hs100* machine) {
        // This machine always reports itself as not enabled, whatever its state.
        return false;
    }
    internal static unsafe void DestructMagazinePlaceIdent(CMagazinePlaceIdent* placeIdent) {
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool GetOffsetUnknownSavePlane(CMachine_Hs100* machine, double* dOffsetUnknownSavePlane, int nIndexIndexFallbackSide) {
        *dOffsetUnknownSavePlane = 999999d;
        // The index is shifted down by one, so the cases match nIndexIndexFallbackSide values 1 to
        // 6. Values 1 and 3 give 50, and values 2, 4, 5 and 6 give 150. Any other value, such as 0
        // or 7, returns false and leaves the output at 999999.
        switch (nIndexIndexFallbackSide - 1) {
        case 0:
        case 2:
            *dOffsetUnknownSavePlane = 50d;
            break;
        case 1:
        case 3:
        case 4:
        case 5:
            *dOffsetUnknownSavePlane = 150d;
            break;
        default:
            return false;
        }
        return true;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool GetOffsetVektor(CMachine_Hs100* machine, CVektor* OffsetVektor, int nIndexFallbackSide, int nIndexSavePlaneSide, CBasisEintrag* pCurrentElement) {
        // The offset vector is always reset to zero and the call reports success. The side indexes
        // and the current element have no influence on it.
        VektorSetZero(OffsetVektor);
        return true;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool GetClampContours(CMachine_Hs100* machine, CContourClampArray* pClambContourArray, int* nStartIndexChangeQuaderGroup, CProfilDaten_pArray* pArrayProfil, CContourClamp_Stock* pCContourClamp_Stock) {
        *nStartIndexChangeQuaderGroup = -1;
        // Empties the clamp contour array and sets the start index to -1 before reporting success.
        // Callers therefore always receive no clamp contours.
        SetContourClampArraySize((ContourClampArray*)pClambContourArray, 0, -1);
        return true;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsSavePlaneAllowed(CMachine_Hs100* machine, int nIndexSavePlane) {
        return true;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CheckMachine(CMachine_Hs100* machine, ATL.CStringA* strErrorMessage) {
        return true;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool GetMagazinePlaceIdent(CMachine_Hs100* machine, int nAufspannIndex, CMagazinePlaceIdent* MagazinePlaceIdent) {
        *(int*)((nint)MagazinePlaceIdent + 4) = *(int*)((nint)machine + 4);
        *(int*)((nint)MagazinePlaceIdent + 8) = 2;
        *(int*)((nint)MagazinePlaceIdent + 12) = 0;
        return true;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool GetPermittedSavePlaneAxes(CMachine_Hs100* machine, uint* uPermitedSavePlaneAxes, int nIndexMachineSavePlaneSide, int nIndexWorkUnit) {
        *(int*)uPermitedSavePlaneAxes = 65535;
        // Starts from 65535, all 16 low bits set. An index from 0 up to and including the value at
        // offset 72 succeeds. For the index returned by GetWorkUnitIndex(5), the mask drops to
        // 65530, which clears bits 0 and 2 (65535 - 1 - 4). An index out of range returns false,
        // but the mask has already been written as 65535.
        if (nIndexWorkUnit >= 0 && nIndexWorkUnit <= *(int*)((nint)machine + 72)) {
            if (nIndexWorkUnit == GetWorkUnitIndex(5)) {
                *(int*)uPermitedSavePlaneAxes = 65530;
            }
            return true;
        }
        return false;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsAvailable(CMachine_Hs100* machine) {
        // Like IsEnabled, this always reports false.
        return false;
    }
    internal static unsafe double GetWorkUnitDistance(CMachine_Hs100* machine, int nIndexWorkUnit) {
        // Only work unit 0 has a distance, 200. Every other index, including negative ones, yields
        // 0.
        if (nIndexWorkUnit == 0) {
            return 200d;
        }
        return 0d;
    }
    internal static unsafe std.kb* GetListIterator(std.ka* list, std.kb* result) {
        *(int*)result = *(int*)list;
        return result;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CompareMagazinePlaceIdents(std.MagazinePlaceIdentLess* comparer, CMagazinePlaceIdent* _Left, CMagazinePlaceIdent* _Right) {
        // The comparer object is not read. Ordering comes entirely from
        // MagazinePlaceIdentLessThan.
        return MagazinePlaceIdentLessThan(_Left, _Right);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ListIteratorEquals(std.jy* iterator, std.jy* _Right) {
        return *(int*)iterator == *(int*)_Right;
    }
    internal static unsafe std.kf* ConstructListIterator(std.kf* iterator, std.kc* _Pnode, std.kh* _Plist) {
        *(int*)iterator = (int)_Pnode;
        return iterator;
    }
    internal static unsafe int AddMagazinePlaceIdent(MagazinePlaceIdentArray* array, CMagazinePlaceIdent* newElement) {
        // The arrays in this class keep their element pointer at offset 4 and their element count
        // at offset 8. The new element's index is the current count. For example, a count of 3
        // grows the array to 4, copies into the slot 3 × 16 bytes from the start, and returns 3.
        int index = *(int*)((nint)array + 8);
        if (index < 0) {
            AfxThrowInvalidArgException();
        }
        SetMagazinePlaceIdentArraySize(array, index + 1, -1);
        // The element pointer is read again after resizing, because SetMagazinePlaceIdentArraySize
        // may move the storage.
        CopyMagazinePlaceIdent((CMagazinePlaceIdent*)(index * 16 + *(int*)((nint)array + 4)), newElement);
        return index;
    }
    internal static unsafe CParameterEintrag* GetParameterEintragAt(ParameterEintragArray* array, int nIndex) {
        // Bounds check: 0 ≤ nIndex < count. Elements are 48 bytes apart, so index 2 is 96 bytes
        // from the start. An out-of-range index throws, and the null return is only reached if the
        // throw returns.
        if (nIndex >= 0 && nIndex < *(int*)((nint)array + 8)) {
            return (CParameterEintrag*)(nIndex * 48 + *(int*)((nint)array + 4));
        }
        AfxThrowInvalidArgException();
        return null;
    }
    internal static unsafe CTeilabschnitt* GetTeilabschnittAt(TeilabschnittArray* array, int nIndex) {
        // Same bounds check as GetParameterEintragAt, with 208-byte elements.
        if (nIndex >= 0 && nIndex < *(int*)((nint)array + 8)) {
            return (CTeilabschnitt*)(nIndex * 208 + *(int*)((nint)array + 4));
        }
        AfxThrowInvalidArgException();
        return null;
    }
    internal static unsafe void DestructException(CException* exception) {
    }
    internal static unsafe CObject* CreateNcProgramHs100() {
        // Same allocate-then-construct pattern as the other factories, with a 356-byte block.
        CNcProgram_Hs100* memory = (CNcProgram_Hs100*)@new(356u);
        bool constructed = false;
        CNcProgram_Hs100* program = null;
        try {
            if (memory != null) {
                program = ConstructNcProgramHs100(memory);
            }
            constructed = true;
        } finally {
            if (!constructed) {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), memory);
            }
        }
        return (CObject*)program;
    }
    internal static unsafe CRuntimeClass* GetNcProgramRuntimeClass() {
        return NcProgramGetThisClass();
    }
    internal static unsafe void DestructElementAnfahrweg(CElementAnfahrweg_Hs100* element) {
        DestructElementAnfahrwegBase((CElementAnfahrweg*)element);
    }
    internal static unsafe void DestructElementSpindeldrehzahlHs100(CElementSpindeldrehzahl_Hs100* element) {
        DestructElementBase((CElementBase*)element);
    }
    internal static unsafe void DestructElementTransportzange(CElementTransportzange_Hs100* element) {
        DestructElementTransportzangeBase((CElementTransportzange*)element);
    }
    internal static unsafe void DestructElementSpanneinheit(CElementSpanneinheit_Hs100* element) {
        DestructElementSpanneinheitBase((CElementSpanneinheit*)element);
    }
    internal static unsafe void DestructElementSpindeldrehzahl(CElementSpindeldrehzahl* element) {
        DestructElementBase((CElementBase*)element);
    }
    internal static unsafe void DestructElementBasisEintrag(CElementBasisEintrag_Hs100* element) {
        DestructElementBasisEintragBase((CElementBasisEintrag*)element);
    }
    internal static unsafe std.IntStringMapIterator* GetMapIterator(std.IntStringMap* map, std.IntStringMapIterator* result) {
        *(int*)result = *(int*)map;
        return result;
    }
    internal static unsafe void FreeNode(std.IntStringMapNodeHolder* holder) {
        delete((void*)*(int*)holder);
    }
    internal static unsafe std.IntStringMap* ConstructMap(std.IntStringMap* map, std.CurveKeyCompare* _Parg, std.IntStringMapAllocator* _Al) {
        *(int*)map = 0;
        *(int*)((nint)map + 4) = 0;
        *(int*)map = BuyIntStringMapHeadNode((std.IntStringMapNodeAllocator*)map);
        return map;
    }
    internal static unsafe void EraseSubtree(std.IntStringMap* map, std.IntStringMapNode* _Rootnode) {
        // Frees a subtree without deep recursion down one side. Each pass recurses into the child
        // pointer at offset 8, moves to the child pointer at offset 0, and then destroys the old
        // root: its string at value offset 4 first, then the node. The loop stops at a node whose
        // byte at offset 13 is nonzero, so that node is never freed here.
        std.IntStringMapNode* node = _Rootnode;
        while (*(sbyte*)((nint)node + 13) == 0) {
            EraseSubtree(map, (std.IntStringMapNode*)*(int*)((nint)node + 8));
            node = (std.IntStringMapNode*)*(int*)node;
            std.IntStringMapValue* value = (std.IntStringMapValue*)((nint)_Rootnode + 16);
            DestructString((ATL.CStringA*)((nint)value + 4));
            delete(_Rootnode);
            _Rootnode = node;
        }
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool MapIteratorEquals(std.IntStringMapConstIterator* iterator, std.IntStringMapConstIterator* _Right) {
        return *(int*)iterator == *(int*)_Right;
    }
    internal static unsafe std.IntStringMapNodeIterator* ConstructMapIterator(std.IntStringMapNodeIterator* iterator, std.IntStringMapNode* _Pnode, std.IntStringMapContainer* _Plist) {
        *(int*)iterator = (int)_Pnode;
        return iterator;
    }
    internal static unsafe int AddVektor(VektorArray* array, CVektor* newElement) {
        // Same append pattern as AddMagazinePlaceIdent, with 32-byte CVektor slots.
        int index = *(int*)((nint)array + 8);
        if (index < 0) {
            AfxThrowInvalidArgException();
        }
        SetVektorArraySize(array, index + 1, -1);
        CopyVektor((CVektor*)(index * 32 + *(int*)((nint)array + 4)), newElement);
        return index;
    }
    internal static unsafe int AppendVektoren(VektorArray* array, VektorArray* src) {
        // Appending an array to itself throws, because the resize could move the source storage
        // while it is still being read.
        if ((nint)array == (nint)src) {
            AfxThrowInvalidArgException();
        }
        // Returns the index where the appended block starts. For example, 3 existing plus 2 source
        // elements resizes to 5, copies into slots 3 and 4, and returns 3.
        int oldSize = *(int*)((nint)array + 8);
        SetVektorArraySize(array, oldSize + *(int*)((nint)src + 8), -1);
        CopyVektoren((CVektor*)(oldSize * 32 + *(int*)((nint)array + 4)), (CVektor*)*(int*)((nint)src + 4), *(int*)((nint)src + 8));
        return oldSize;
    }
    internal static unsafe void RemovePointersAt(ElementBasisEintragPtrArray* array, int nIndex, int nCount) {
        // Removes nCount pointers starting at nIndex by sliding the tail down. The pointers are
        // not deleted.
        int end = nIndex + nCount;
        if (nIndex >= 0 && nCount >= 0) {
            int size = *(int*)((nint)array + 8);
            // The two end ≥ checks reject a sum that wrapped past int.MaxValue. With nIndex 5 and
            // nCount 2 in a 10-element array, end is 7 and three pointers move from slot 7 to slot
            // 5.
            if (end <= size && end >= nIndex && end >= nCount) {
                int moveCount = size - end;
                if (moveCount != 0) {
                    int elements = *(int*)((nint)array + 4);
                    void* source = (void*)(end * 4 + elements);
                    void* target = (void*)(nIndex * 4 + elements);
                    uint byteCount = (uint)(moveCount * 4);
                    int error = memmove_s(target, byteCount, source, byteCount);
                    // memmove_s results 0 and 80 are accepted. Result 12 throws a memory
                    // exception, and any other result throws an invalid-argument exception.
                    if (error != 0 && error != 80) {
                        if (error == 12) {
                            AfxThrowMemoryException();
                        }
                        AfxThrowInvalidArgException();
                    }
                }
                *(int*)((nint)array + 8) = *(int*)((nint)array + 8) - nCount;
                return;
            }
        }
        AfxThrowInvalidArgException();
    }
    internal static unsafe void SerializePointerArray(ElementBasisEintragPtrArray* array, CArchive* ar) {
        // When writing, the count is stored ahead of the elements. When reading, the array is
        // resized to the stored count first, so the element pass has room for every entry.
        if ((*(int*)((nint)ar + 24) & 1) == 0) {
            ArchiveWriteCount(ar, (uint)(*(int*)((nint)array + 8)));
        } else {
            uint count = ArchiveReadCount(ar);
            SetElementBasisEintragPtrArraySize(array, (int)count, -1);
        }
        // Only the raw pointer values go through the archive, four bytes each, with no objects
        // behind them.
        SerializeElementPointers(ar, (CElementBasisEintrag**)*(int*)((nint)array + 4), *(int*)((nint)array + 8));
    }
    internal static unsafe std.IntStringMapNode* AllocateNodes(uint _Count, std.IntStringMapNode* unused) {
        void* memory = null;
        if (_Count != 0u) {
            // Rejects counts whose byte size would overflow 32 bits. 178956970 × 24 = 4294967280
            // still fits, while 178956971 × 24 does not.
            if (178956970u < _Count) {
                _Xbad_alloc();
                return null;
            }
            memory = @new(_Count * 24u);
            // A null result from new also goes to _Xbad_alloc. A count of 0 allocates nothing and
            // returns null.
            if (memory == null) {
                _Xbad_alloc();
                return null;
            }
        }
        return (std.IntStringMapNode*)memory;
    }
    internal static unsafe CVektor* GetVektorAt(VektorArray* array, int nIndex) {
        // Same bounds check as the other GetAt methods, with 32-byte CVektor elements.
        if (nIndex >= 0 && nIndex < *(int*)((nint)array + 8)) {
            return (CVektor*)(nIndex * 32 + *(int*)((nint)array + 4));
        }
        AfxThrowInvalidArgException();
        return null;
    }
    internal static unsafe void SetVektorAtGrow(VektorArray* array, int nIndex, CVektor* newElement) {
        if (nIndex < 0) {
            AfxThrowInvalidArgException();
        }
        // Unlike GetVektorAt, an index past the end grows the array to nIndex + 1 before copying.
        // Only a negative index throws.
        if (nIndex >= *(int*)((nint)array + 8)) {
            SetVektorArraySize(array, nIndex + 1, -1);
        }
        CopyVektor((CVektor*)(nIndex * 32 + *(int*)((nint)array + 4)), newElement);
    }
    internal static unsafe CGraphikElement* GetGraphikElementAt(GraphikElementArray* array, int nIndex) {
        if (nIndex >= 0 && nIndex < *(int*)((nint)array + 8)) {
            // Same bounds check as GetVektorAt, with 32-byte elements.
            return (CGraphikElement*)(nIndex * 32 + *(int*)((nint)array + 4));
        }
        AfxThrowInvalidArgException();
        return null;
    }
    internal static unsafe void SerializeElementPointers(CArchive* ar, CElementBasisEintrag** pElements, int nCount) {
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }
        uint remaining = (uint)nCount;
        CElementBasisEintrag** current = pElements;
        if ((*(int*)((nint)ar + 24) & 1) == 0) {
            while (remaining > 0u) {
                // Pointer version of SerializeBoolElements, moving four bytes per pointer. Chunks
                // are capped at 536870911 pointers, so each call moves at most 2147483644 bytes,
                // just under int.MaxValue.
                uint chunk = remaining >= 536870911u ? 536870911u : remaining;
                ArchiveWrite(ar, current, chunk * 4u);
                remaining = remaining - chunk;
                current = (CElementBasisEintrag**)((int)(chunk * 4u) + (nint)current);
            }
        } else {
            while (remaining > 0u) {
                uint chunk = remaining >= 536870911u ? 536870911u : remaining;
                uint byteCount = chunk * 4u;
                if (ArchiveRead(ar, current, byteCount) != byteCount) {
                    AfxThrowArchiveException(3, 0);
                    return;
                }
                remaining = remaining - chunk;
                current = (CElementBasisEintrag**)((int)(chunk * 4u) + (nint)current);
            }
        }
    }
    internal static unsafe void DestroyNode(std.IntStringMap* map, std.IntStringMapNode* _Newnode) {
        // Destroys the node's string, at offset 4 of the value and 20 of the node, before freeing
        // the node itself.
        std.IntStringMapValue* value = (std.IntStringMapValue*)((nint)_Newnode + 16);
        DestructString((ATL.CStringA*)((nint)value + 4));
        delete(_Newnode);
    }
    internal static unsafe void DestructCommonConfigPage(CCommonConfigPage* page) {
    }
    internal static unsafe void DestructCommonConfigPageBase(CCommonConfigPage* page) {
        // Runs the property-page destructor on the page.
        DestructPropertyPage((CPropertyPage*)page);
    }
    internal static unsafe CObject* CreatePageCalcWorkTime() {
        // Same allocate-then-construct pattern as the other factories, with a 240-byte block.
        CPageCalcWorkTime_Hs100* memory = (CPageCalcWorkTime_Hs100*)@new(240u);
        bool constructed = false;
        CPageCalcWorkTime_Hs100* page = null;
        try {
            if (memory != null) {
                page = ConstructPageCalcWorkTime(memory);
            }
            constructed = true;
        } finally {
            if (!constructed) {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), memory);
            }
        }
        return (CObject*)page;
    }
    internal static unsafe CRuntimeClass* GetPageCalcWorkTimeRuntimeClass() {
        return PageCalcWorkTimeGetThisClass();
    }
    internal static unsafe void DoDataExchangePageCalcWorkTime(CPageCalcWorkTime_Hs100* page, CDataExchange* pDX) {
        // Exchanges six doubles with controls 2588 to 2593 and checks each against 0 to 999.9. Two
        // check boxes follow, stored as ints at offsets 224 and 228. The double at 216 is
        // exchanged third, out of offset order. Under MFC, a failed range check throws during
        // saving, so the fields listed after it are not saved.
        double* value176 = (double*)((nint)page + 176);
        DDX_DoubleTextNachkomma1(pDX, 2588, value176);
        DDV_MinMaxDouble(pDX, value176, 0d, 999.9);
        double* value184 = (double*)((nint)page + 184);
        DDX_DoubleTextNachkomma1(pDX, 2587, value184);
        DDV_MinMaxDouble(pDX, value184, 0d, 999.9);
        double* value216 = (double*)((nint)page + 216);
        DDX_DoubleTextNachkomma1(pDX, 2589, value216);
        DDV_MinMaxDouble(pDX, value216, 0d, 999.9);
        double* value192 = (double*)((nint)page + 192);
        DDX_DoubleTextNachkomma1(pDX, 2590, value192);
        DDV_MinMaxDouble(pDX, value192, 0d, 999.9);
        double* value200 = (double*)((nint)page + 200);
        DDX_DoubleTextNachkomma1(pDX, 2591, value200);
        DDV_MinMaxDouble(pDX, value200, 0d, 999.9);
        double* value208 = (double*)((nint)page + 208);
        DDX_DoubleTextNachkomma1(pDX, 2593, value208);
        DDV_MinMaxDouble(pDX, value208, 0d, 999.9);
        DDX_Check(pDX, 2596, (int*)((nint)page + 224));
        DDX_Check(pDX, 2597, (int*)((nint)page + 228));
    }
    internal static unsafe AFX_MSGMAP* GetPageCalcWorkTimeMessageMap(CPageCalcWorkTime_Hs100* page) {
        return PageCalcWorkTimeHs100GetThisMessageMap();
    }
    internal static unsafe void OnOkPageCalcWorkTime(CPageCalcWorkTime_Hs100* page) {
        // Pressing OK only refreshes the page fields and the modified flag.
        UpdateModifiedPageCalcWorkTime(page);
    }
    internal static unsafe int OnKillActivePageCalcWorkTime(CPageCalcWorkTime_Hs100* page) {
        // The modified flag is updated before the base kill-active handler runs. Leaving the page
        // thus records changes even when OK is never pressed.
        UpdateModifiedPageCalcWorkTime(page);
        return PropertyPageOnKillActive((CPropertyPage*)page);
    }
    /// <summary>
    /// Copies the controls into the fields and raises the byte flag at offset 232 when any field
    /// changed. A double counts as changed when VergleicheDouble returns false for the old and new
    /// values with tolerance 0.001. The check boxes are compared exactly. The flag is only ever set
    /// here, never cleared, so an earlier change stays recorded.
    /// </summary>
    internal static unsafe void UpdateModifiedPageCalcWorkTime(CPageCalcWorkTime_Hs100* page) {
        // The values are captured before WndUpdateData so that any change it makes can be compared against
        // them.
        double oldValue176 = *(double*)((nint)page + 176);
        double oldValue184 = *(double*)((nint)page + 184);
        double oldValue192 = *(double*)((nint)page + 192);
        double oldValue200 = *(double*)((nint)page + 200);
        double oldValue208 = *(double*)((nint)page + 208);
        double oldValue216 = *(double*)((nint)page + 216);
        int oldCheck224 = *(int*)((nint)page + 224);
        int oldCheck228 = *(int*)((nint)page + 228);
        // Argument 1 makes the update save from the controls into the fields.
        WndUpdateData((CWnd*)page, 1);
        if (!VergleicheDouble(oldValue176, *(double*)((nint)page + 176), 0.001)) {
            *(sbyte*)((nint)page + 232) = 1;
        }
        if (!VergleicheDouble(oldValue184, *(double*)((nint)page + 184), 0.001)) {
            *(sbyte*)((nint)page + 232) = 1;
        }
        if (!VergleicheDouble(oldValue192, *(double*)((nint)page + 192), 0.001)) {
            *(sbyte*)((nint)page + 232) = 1;
        }
        if (!VergleicheDouble(oldValue200, *(double*)((nint)page + 200), 0.001)) {
            *(sbyte*)((nint)page + 232) = 1;
        }
        if (!VergleicheDouble(oldValue208, *(double*)((nint)page + 208), 0.001)) {
            *(sbyte*)((nint)page + 232) = 1;
        }
        if (!VergleicheDouble(oldValue216, *(double*)((nint)page + 216), 0.001)) {
            *(sbyte*)((nint)page + 232) = 1;
        }
        if (oldCheck224 != *(int*)((nint)page + 224)) {
            *(sbyte*)((nint)page + 232) = 1;
        }
        if (oldCheck228 != *(int*)((nint)page + 228)) {
            *(sbyte*)((nint)page + 232) = 1;
        }
    }
    internal static unsafe CObject* CreatePlcDaten() {
        // Same allocate-then-construct pattern as the other factories, with a 248-byte block.
        CPLC_Daten_Hs100* memory = (CPLC_Daten_Hs100*)@new(248u);
        bool constructed = false;
        CPLC_Daten_Hs100* plcData = null;
        try {
            if (memory != null) {
                plcData = ConstructPlcDaten(memory);
            }
            constructed = true;
        } finally {
            if (!constructed) {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), memory);
            }
        }
        return (CObject*)plcData;
    }
    internal static unsafe CRuntimeClass* GetPlcDatenRuntimeClass() {
        return PlcDatenGetThisClass();
    }
    internal static unsafe void DestructProdTable(CProdTable* table) {
        DestructProdTableItemArrayBase((ProdTableItemArray*)table);
    }
    internal static unsafe CPLC_Daten_Hs100* CopyPlcDaten(CPLC_Daten_Hs100* target, CPLC_Daten_Hs100* PLC_Daten_Hs100) {
        // The production table sits at offset 8 of the object. The self-check covers only this
        // table. Self-assignment still runs every field copy below, each of which copies a value
        // onto itself.
        ProdTableItemArray* sourceTable = (ProdTableItemArray*)((nint)PLC_Daten_Hs100 + 8);
        ProdTableItemArray* targetTable = (ProdTableItemArray*)((nint)target + 8);
        if ((nint)targetTable != (nint)sourceTable) {
            // The target table is resized to the source count before copying. It therefore shrinks
            // or grows to match the source, and the element pointer is re-read after the resize.
            SetProdTableItemArraySize(targetTable, *(int*)((nint)sourceTable + 8), -1);
            CopyProdTableItems((CProdTableItem*)*(int*)((nint)targetTable + 4), (CProdTableItem*)*(int*)((nint)sourceTable + 4), *(int*)((nint)sourceTable + 8));
        }
        // After the table come three strings, then the int and byte fields and a short. A fourth
        // string follows, then the byte that IsPlcActive reads, five vectors 32 bytes apart from
        // offset 72, and two doubles.
        StringAssign((ATL.CStringA*)((nint)target + 64), (ATL.CStringA*)((nint)PLC_Daten_Hs100 + 64));
        StringAssign((ATL.CStringA*)((nint)target + 28), (ATL.CStringA*)((nint)PLC_Daten_Hs100 + 28));
        *(int*)((nint)target + 32) = *(int*)((nint)PLC_Daten_Hs100 + 32);
        *(byte*)((nint)target + 36) = *(byte*)((nint)PLC_Daten_Hs100 + 36);
        *(byte*)((nint)target + 37) = *(byte*)((nint)PLC_Daten_Hs100 + 37);
        *(byte*)((nint)target + 38) = *(byte*)((nint)PLC_Daten_Hs100 + 38);
        *(byte*)((nint)target + 39) = *(byte*)((nint)PLC_Daten_Hs100 + 39);
        *(byte*)((nint)target + 40) = *(byte*)((nint)PLC_Daten_Hs100 + 40);
        *(byte*)((nint)target + 41) = *(byte*)((nint)PLC_Daten_Hs100 + 41);
        *(short*)((nint)target + 42) = *(short*)((nint)PLC_Daten_Hs100 + 42);
        StringAssign((ATL.CStringA*)((nint)target + 44), (ATL.CStringA*)((nint)PLC_Daten_Hs100 + 44));
        *(byte*)((nint)target + 68) = *(byte*)((nint)PLC_Daten_Hs100 + 68);
        CopyVektor((CVektor*)((nint)target + 72), (CVektor*)((nint)PLC_Daten_Hs100 + 72));
        CopyVektor((CVektor*)((nint)target + 104), (CVektor*)((nint)PLC_Daten_Hs100 + 104));
        CopyVektor((CVektor*)((nint)target + 136), (CVektor*)((nint)PLC_Daten_Hs100 + 136));
        CopyVektor((CVektor*)((nint)target + 168), (CVektor*)((nint)PLC_Daten_Hs100 + 168));
        CopyVektor((CVektor*)((nint)target + 200), (CVektor*)((nint)PLC_Daten_Hs100 + 200));
        *(double*)((nint)target + 232) = *(double*)((nint)PLC_Daten_Hs100 + 232);
        *(double*)((nint)target + 240) = *(double*)((nint)PLC_Daten_Hs100 + 240);
        return target;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsPlcActive(CPLC_Daten_Hs100* plcData) {
        // Active means the byte at offset 68 is nonzero. CopyPlcDaten copies this byte along with
        // the rest.
        return *(byte*)((nint)plcData + 68) != 0;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool UpdatePlc(CPLC_Daten_Hs100* plcData) {
        // Asks the global machine manager to update the PLC. The data object passed in is not
        // read.
        GlobalMachineManagerUpdatePlc(pGlobalMachineManager);
        // The result is always false, whatever GlobalMachineManagerUpdatePlc does.
        return false;
    }
    internal static unsafe void SerializeProdTable(ProdTableItemArray* table, CArchive* ar) {
        // Same count-then-elements scheme as SerializePointerArray. When reading, the table is
        // resized to the stored count before its items are read.
        if ((*(int*)((nint)ar + 24) & 1) == 0) {
            ArchiveWriteCount(ar, (uint)(*(int*)((nint)table + 8)));
        } else {
            uint count = ArchiveReadCount(ar);
            SetProdTableItemArraySize(table, (int)count, -1);
        }
        SerializeProdTableItems(ar, (CProdTableItem*)*(int*)((nint)table + 4), *(int*)((nint)table + 8));
    }
    internal static unsafe void CopyProdTableItems(CProdTableItem* pDest, CProdTableItem* pSrc, int nCount) {
        // Items are 12 bytes long, with a string at offset 4 and an int at offset 8. The cursors
        // start at offset 8 of the first item, so offset -4 from a cursor is the string and offset
        // 0 is the int. A count of zero skips the null check and copies nothing.
        if (nCount != 0) {
            if (pDest == null || pSrc == null) {
                AfxThrowInvalidArgException();
            }
            CProdTableItem* source = (CProdTableItem*)((nint)pSrc + 8);
            CProdTableItem* target = (CProdTableItem*)((nint)pDest + 8);
            do {
                nCount = nCount - 1;
                // The string goes through StringAssign rather than a raw copy, so the target's own
                // string is assigned instead of being overwritten word for word.
                StringAssign((ATL.CStringA*)((nint)target - 4), (ATL.CStringA*)((nint)source - 4));
                *(int*)target = *(int*)source;
                target = (CProdTableItem*)((nint)target + 12);
                source = (CProdTableItem*)((nint)source + 12);
            } while (nCount != 0);
        }
    }
}
