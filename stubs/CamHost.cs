// Stand-in for the CAM host program that loads the module: its base classes and services.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal struct ARRAY_SPANNBOCKLISTE { }
internal struct CBarElement { }
internal struct CBar_pArray { }
internal struct CBasisEintrag { }
internal struct CCamArticle { }
internal struct CCamElementPointer { }
internal struct CCamParameter { }
internal struct CCamParameterArray { }
internal struct CCamXmlData { }
internal struct CClampPresetting { }
internal struct CClampPresetting_Array { }
internal struct CCommonConfigPage { }
internal struct CContourClampArray { }
internal struct CContourClamp_Stock { }
internal struct CCoordinateSystem { }
internal struct CCoordinateSystemIdentifer { }
internal struct CCoordinateSystem_pArray { }
internal struct CCurve { }
internal struct CElementBasisEintrag { }
internal struct CElementSpindeldrehzahl { }
internal struct CGeoArcElement { }
internal struct CGeoCurve { }
internal struct CGeoCurveElement { }
internal struct CGeoLineElement { }
internal struct CGlModeProfileManager { }
internal struct CGlobalMachineAccess { }
internal struct CGraphikElement { }
internal struct CKollQuader { }
internal struct CMachine { }
internal struct CMachiningSetting { }
internal struct CMachining_Array { }
internal struct CMagazinePlaceIdent { }
internal struct CMagazinePlaceMainData { }
internal struct CMagazinePlaceMainDataArray { }
internal struct CMagazinplatz { }
internal struct CNcProgram { }
internal struct CNewMacro { }
internal struct CNewMenuItem { }
internal struct CNotchCurve { }
internal struct COldMacroData { }
internal struct CParameterEintrag { }
internal struct CPresetting { }
internal struct CPresetting_Array { }
internal struct CProdTable { }
internal struct CProdTableItem { }
internal struct CProfilDaten { }
internal struct CProfilDaten_pArray { }
internal struct CProfilVergleichDlg { }
internal struct CProfile { }
internal struct CProfileDataPbs { }
internal struct CProfileDataPbx { }
internal struct CProfileDataPbz { }
internal struct CProfilePresetting_Array { }
internal struct CShiftCut { }
internal struct CStabPtrArray { }
internal struct CStoerkonturVariable { }
internal struct CStoerkonturVariableArray { }
internal struct CTeilabschnitt { }
internal struct CToolData { }
internal struct CToolDataArray { }
internal struct CToolDataDlg { }
internal struct CToolPlace { }
internal struct CToolPlaceArray { }
internal struct CTringleArray { }
internal struct CTwinCoordinateSystem { }
internal struct CVectorArrayWithType { }
internal struct CVektor { }
internal struct CVektorArray { }
internal struct CWandung { }
internal struct CWandungArray { }
internal struct CWorkflow { }
internal struct CXmlParameter { }
internal struct CXmlProfildaten_Auflagen { }
internal struct CXmlProfildaten_Auflagen_V1 { }
internal struct CXmlProfildaten_Auflagen_V2 { }
internal struct CXmlProfildaten_Kopfdaten { }
internal struct CXmlProfildaten_Kopfdaten_V1 { }
internal struct CXmlProfildaten_Kopfdaten_V2 { }
internal struct CXmlProfildaten_ProfilhoehenBreitenmessung { }
internal struct CXmlProfildaten_ProfilhoehenBreitenmessung_V1 { }
internal struct CXmlProfildaten_ProfilhoehenBreitenmessung_V2 { }
internal struct CXmlProfildaten_Saege { }
internal struct CXmlProfildaten_Saege_V1 { }
internal struct CXmlProfildaten_Saege_V2 { }
internal struct CXmlProfildaten_Spanner { }
internal struct CXmlProfildaten_SpannerWz { }
internal struct CXmlProfildaten_SpannerWz_V1 { }
internal struct CXmlProfildaten_SpannerWz_V2 { }
internal struct CXmlProfildaten_Spanner_V1 { }
internal struct CXmlProfildaten_Spanner_V2 { }
internal struct CXmlProfildaten_Transport { }
internal struct CXmlProfildaten_Transport_V1 { }
internal struct CXmlProfildaten_Transport_V2 { }
internal struct CXmlShiftCut { }
internal struct CXmlToolTable { }
internal struct CXmlVector { }
internal struct CXml_Exception { }
internal struct NOTCH_POLYGON_TYPE { }
internal struct PROFIL_KENNDATEN_HS100 { }
internal struct PROFIL_KENNDATEN_MACHINING_CENTER { }
internal struct CAdsOcx { }
internal struct CBasicElementCalcMotionTime { }
internal struct CBearbeitungseinheit { }
internal struct CCalcCircleMotion { }
internal struct CCalcProfileCylindreMotion { }
internal struct CCalcRectangleMotion { }
internal struct CCamVector { }
internal struct CContourSpindel { }
internal struct CElementAnfahrweg { }
internal struct CElementBase { }
internal struct CElementSpanneinheit { }
internal struct CElementTransportzange { }
internal struct CElementWerkzeugwechsel { }
internal struct CMachineData { }
internal struct CPolygon { }
internal struct CSaveMachine { }
internal struct CToolDataPage { }
internal struct CToolStock { }
internal struct CXml_Base { }

internal class CWindowPositioning { }

internal class WindowResolution { }

internal struct CPLC_Daten { }

/// <summary>
/// The host's machine manager (pGlobalMachineManager): the machine it runs, its own flag, the PLC
/// updates it made and its saved machine settings by number (one flag each, a CSaveMachine).
/// </summary>
internal unsafe struct CGlobalMachineManager
{
    internal CMachine* m_pMachine;
    internal bool m_bFlag;
    internal int m_nPlcUpdates;
    internal fixed bool m_abSettings[16];
}

// The host's machines and machine manager, base constructors and destructors, copies of its
// classes, checks and runtime classes.
internal partial class Module1
{
    internal static bool VergleicheDouble(double a, double b, double tolerance) => Math.Abs(a - b) <= tolerance;

    /// <summary>Rounds to nDecimals places, up from the digit nRoundUpFrom (5: half up).</summary>
    internal static double DoubleRound(double value, int nDecimals, int nRoundUpFrom)
    {
        decimal scale = (decimal)Math.Pow(10, nDecimals);
        return (double)(decimal.Floor((decimal)value * scale + (10 - nRoundUpFrom) / 10m) / scale);
    }

    internal static unsafe CGlobalMachineManager* CGlobalMachineManager_Create(CMachine* machine)
    {
        CGlobalMachineManager* m = (CGlobalMachineManager*)@new((uint)sizeof(CGlobalMachineManager));
        m->m_pMachine = machine;
        return m;
    }

    internal static unsafe CSaveMachine* GlobalMachineManagerGetSaveMachine(CGlobalMachineManager* m, int nSetting) => (CSaveMachine*)(m->m_abSettings + nSetting);

    internal static unsafe bool SaveMachineGetFlag(CSaveMachine* d) => *(bool*)d;

    internal static unsafe void SaveMachineSetFlag(CSaveMachine* d, bool value) => *(bool*)d = value;

    internal static unsafe bool GlobalMachineManagerGetFlag(CGlobalMachineManager* m) => m->m_bFlag;

    internal static unsafe void GlobalMachineManagerSetFlag(CGlobalMachineManager* m, bool value) => m->m_bFlag = value;

    internal static unsafe void GlobalMachineManagerUpdatePlc(CGlobalMachineManager* m) => m->m_nPlcUpdates++;

    // CMachine: +4 its number, +64 its work units (CObArray: +68 data, +72 count, +76 max size);
    // a work unit (8 bytes) keeps its type at +4.
    internal static unsafe CMachine* CMachine_ctor(CMachine* d) => d;

    /// <summary>Adds a work unit of the type to the machine; returns its index.</summary>
    internal static unsafe int CMachine_AddWorkUnit(CMachine* d, int nType)
    {
        int count = *(int*)((nint)d + 72);
        int* units = (int*)@new((uint)(count + 1) * 4);
        NativeMemory.Copy((void*)*(int*)((nint)d + 68), units, (nuint)(count * 4));
        delete((void*)*(int*)((nint)d + 68));
        units[count] = (int)@new(8);
        *(int*)(units[count] + 4) = nType;
        *(int*)((nint)d + 68) = (int)units;
        *(int*)((nint)d + 72) = count + 1;
        *(int*)((nint)d + 76) = count + 1;
        return count;
    }

    /// <summary>The index of the work unit of the type in the manager's machine, or -1.</summary>
    internal static unsafe int GetWorkUnitIndex(int nType)
    {
        CMachine* machine = pGlobalMachineManager->m_pMachine;
        int* units = (int*)*(int*)((nint)machine + 68);
        for (int i = 0; i < *(int*)((nint)machine + 72); i++)
        {
            if (*(int*)(units[i] + 4) == nType)
            {
                return i;
            }
        }
        return -1;
    }

    internal static unsafe CNcProgram* CNcProgram_ctor(CNcProgram* d) => d;

    internal static unsafe CPLC_Daten* CPLC_Daten_ctor(CPLC_Daten* d) => d;

    internal static unsafe CWorkflow* CWorkflow_ctor(CWorkflow* d) => d;

    internal static unsafe CProfilDaten* CProfilDaten_ctor(CProfilDaten* d) => d;

    /// <summary>The copies below copy the whole object: the size its array stride shows.</summary>
    private static unsafe T* HostCopy<T>(T* d, T* source, int size) where T : unmanaged
    {
        NativeMemory.Copy(source, d, (nuint)size);
        return d;
    }

    internal static unsafe CMachineData* CopyMachineDataBase(CMachineData* d, CMachineData* s) => HostCopy(d, s, 864);

    internal static unsafe CMachiningSetting* CopyMachiningSetting(CMachiningSetting* d, CMachiningSetting* s) => HostCopy(d, s, 88);

    internal static unsafe CKollQuader* CopyKollQuader(CKollQuader* d, CKollQuader* s) => HostCopy(d, s, 688);

    internal static unsafe CNewMenuItem* CopyNewMenuItem(CNewMenuItem* d, CNewMenuItem* s) => HostCopy(d, s, 28);

    internal static unsafe CCamParameter* CopyCamParameter(CCamParameter* d, CCamParameter* s) => HostCopy(d, s, 32);

    internal static unsafe CVektor* CopyVektor(CVektor* d, CVektor* s) => HostCopy(d, s, 32);

    internal static unsafe CCamVector* CopyCamVector(CCamVector* d, CCamVector* s) => HostCopy(d, s, 104);

    internal static unsafe CCoordinateSystem* CopyCoordinateSystem(CCoordinateSystem* d, CCoordinateSystem* s) => HostCopy(d, s, 472);

    /// <summary>CVektor: x, y, z at +8, +16, +24.</summary>
    internal static unsafe void VektorSetZero(CVektor* d) => NativeMemory.Clear((byte*)d + 8, 24);

    /// <summary>CMagazinePlaceIdent copy: the three ints at +4, +8, +12.</summary>
    internal static unsafe CMagazinePlaceIdent* CopyMagazinePlaceIdent(CMagazinePlaceIdent* d, CMagazinePlaceIdent* s)
    {
        NativeMemory.Copy((byte*)s + 4, (byte*)d + 4, 12);
        return d;
    }

    /// <summary>CMagazinePlaceIdent's operator &lt; (a map's key order): the ints at +4, +8, +12 in turn.</summary>
    internal static unsafe bool MagazinePlaceIdentLessThan(CMagazinePlaceIdent* left, CMagazinePlaceIdent* right)
    {
        for (int offset = 4; offset <= 12; offset += 4)
        {
            int l = *(int*)((nint)left + offset), r = *(int*)((nint)right + offset);
            if (l != r)
            {
                return l < r;
            }
        }
        return false;
    }

    /// <summary>A magazine place built from its main data takes the place ident it carries.</summary>
    internal static unsafe CMagazinePlaceMainData* CopyMagazinePlaceMainData(CMagazinePlaceMainData* d, CMagazinePlaceMainData* s) => (CMagazinePlaceMainData*)CopyMagazinePlaceIdent((CMagazinePlaceIdent*)d, (CMagazinePlaceIdent*)s);

    internal static unsafe bool ContourSpindelCheckBase(CContourSpindel* d, CMachine* pMachine, CBasisEintrag* pBasisEintrag, bool bKeineNeutralenQuader) => pMachine != null && pBasisEintrag != null;

    internal static unsafe bool GlobalMachineAccessHandleNotchBase(CGlobalMachineAccess* d, NOTCH_POLYGON_TYPE nPolygonType, CNewMacro* pNewMacro, CCoordinateSystem_pArray* pProgrammingPlanes_pArray, int nMirrowAxis, int nIndexWorkSide, CNotchCurve* NotchCurve, CBarElement* pParentBarElement) => pNewMacro != null && NotchCurve != null;

    internal static unsafe void CoordinateSystemUpdate(CCoordinateSystem* d) { }
    internal static unsafe void DestructVektor(CVektor* d) { }
    internal static unsafe void DestructProfilDaten(CProfilDaten* d) { }
    internal static unsafe void DestructMagazinplatzBase(CMagazinplatz* d) { }
    internal static unsafe void DestructCalcProfileCylindreMotionBase(CCalcProfileCylindreMotion* d) { }
    internal static unsafe void DestructCalcCircleMotionBase(CCalcCircleMotion* d) { }
    internal static unsafe void DestructCalcRectangleMotionBase(CCalcRectangleMotion* d) { }
    internal static unsafe void DestructBearbeitungseinheitBase(CBearbeitungseinheit* d) { }
    internal static unsafe void DestructElementBasisEintragBase(CElementBasisEintrag* d) { }
    internal static unsafe void DestructElementTransportzangeBase(CElementTransportzange* d) { }
    internal static unsafe void DestructElementSpanneinheitBase(CElementSpanneinheit* d) { }
    internal static unsafe void DestructElementAnfahrwegBase(CElementAnfahrweg* d) { }
    internal static unsafe void DestructElementBase(CElementBase* d) { }
    internal static unsafe void DestructBasicElementCalcMotionTimeBase(CBasicElementCalcMotionTime* d) { }
    internal static unsafe void DestructElementWerkzeugwechselBase(CElementWerkzeugwechsel* d) { }

    /// <summary>A failed allocation of the module's node allocators.</summary>
    internal static void _Xbad_alloc() => throw new OutOfMemoryException("bad allocation");

    private static readonly Dictionary<string, nint> hostClasses = new Dictionary<string, nint>();

    /// <summary>The host class's CRuntimeClass, made on first use.</summary>
    private static unsafe CRuntimeClass* HostClass(string name)
    {
        if (!hostClasses.TryGetValue(name, out nint c))
        {
            hostClasses[name] = c = (nint)AfxMakeRuntimeClass(name, 0, null, null);
        }
        return (CRuntimeClass*)c;
    }

    internal static unsafe CRuntimeClass* MagazinplatzGetThisClass() => HostClass("CMagazinplatz");
    internal static unsafe CRuntimeClass* ContourSpindelGetThisClass() => HostClass("CContourSpindel");
    internal static unsafe CRuntimeClass* GlobalMachineAccessGetThisClass() => HostClass("CGlobalMachineAccess");
    internal static unsafe CRuntimeClass* CamViewGetThisClass() => HostClass("CCamView");
    internal static unsafe CRuntimeClass* GLViewDxfGetThisClass() => HostClass("CGLViewDxf");
    internal static unsafe CRuntimeClass* MachineDataGetThisClass() => HostClass("CMachineData");
    internal static unsafe CRuntimeClass* BearbeitungseinheitGetThisClass() => HostClass("CBearbeitungseinheit");
    internal static unsafe CRuntimeClass* MachineGetThisClass() => HostClass("CMachine");
    internal static unsafe CRuntimeClass* BearbeitungseinheitHs100GetThisClass() => HostClass("CBearbeitungseinheit_Hs100");
    internal static unsafe CRuntimeClass* NcProgramGetThisClass() => HostClass("CNcProgram");
    internal static unsafe CRuntimeClass* PageCalcWorkTimeGetThisClass() => HostClass("CPageCalcWorkTime");
    internal static unsafe CRuntimeClass* PlcDatenGetThisClass() => HostClass("CPLC_Daten");
    internal static unsafe CRuntimeClass* TaskCoordinationGetThisClass() => HostClass("CTaskCoordination");
    internal static unsafe CRuntimeClass* ToolDataPageGetThisClass() => HostClass("CToolDataPage");
    internal static unsafe CRuntimeClass* ToolStockManagerGetThisClass() => HostClass("CToolStockManager");
    internal static unsafe CRuntimeClass* ElementBasisEintragGetThisClass() => HostClass("CElementBasisEintrag");
    internal static unsafe CRuntimeClass* ElementWerkzeugwechselGetThisClass() => HostClass("CElementWerkzeugwechsel");
    internal static unsafe CRuntimeClass* ElementBaseGetThisClass() => HostClass("CElementBase");
    internal static unsafe CRuntimeClass* ElementTransportzangeGetThisClass() => HostClass("CElementTransportzange");
    internal static unsafe CRuntimeClass* ElementSpanneinheitGetThisClass() => HostClass("CElementSpanneinheit");
    internal static unsafe CRuntimeClass* BasicElementCalcMotionTimeGetThisClass() => HostClass("CBasicElementCalcMotionTime");
    internal static unsafe CRuntimeClass* WorkflowGetThisClass() => HostClass("CWorkflow");
}

internal struct CGLViewDxf { }

// The host's window pieces: base constructors of the pages, dialogs and GL view, the pages' data
// exchange and refresh, tool places and stock, the ADS control and the GL profile manager.
internal partial class Module1
{
    /// <summary>Controls every 0x74 bytes from 0x318 to 0xd84; its tool data (0xb8), texts and limits start empty.</summary>
    internal static unsafe CToolDataPage* CToolDataPage_ctor(CToolDataPage* d)
    {
        CPropertyPage_ctor((CPropertyPage*)d, 0);
        for (int offset = 0x318; offset <= 0xd84; offset += 0x74)
        {
            CWnd_ctor((CWnd*)((nint)d + offset));
        }
        return d;
    }

    internal static unsafe CCommonConfigPage* CCommonConfigPage_ctor(CCommonConfigPage* d) => (CCommonConfigPage*)CPropertyPage_ctor((CPropertyPage*)d, 0);

    /// <summary>The frame control (0xa8) and the control at 0x11c; the modified flag (0x204) starts clear.</summary>
    internal static unsafe CToolDataDlg* CToolDataDlg_ctor(CToolDataDlg* d, CWnd* pParent)
    {
        CDialog_ctor((CDialog*)d, 0, pParent);
        CWnd_ctor((CWnd*)((nint)d + 0xa8));
        CWnd_ctor((CWnd*)((nint)d + 0x11c));
        return d;
    }

    internal static unsafe CProfilVergleichDlg* CProfilVergleichDlg_ctor(CProfilVergleichDlg* d) => (CProfilVergleichDlg*)CDialog_ctor((CDialog*)d, 0, null);

    internal static unsafe CGLViewDxf* CGLViewDxf_ctor(CGLViewDxf* d) => (CGLViewDxf*)CView_ctor((CObject*)d);

    /// <summary>Saving reads the double as DDX_Text does; loading shows it with the given decimals.</summary>
    private static unsafe void DDX_DoubleText(CDataExchange* pDX, int nIDC, double* value, int decimals)
    {
        if (*(int*)pDX != 0)
        {
            DDX_Text(pDX, nIDC, value);
            return;
        }
        int text = 0;
        CStringSet((ATL.CStringA*)&text, value->ToString("F" + decimals, System.Globalization.CultureInfo.InvariantCulture));
        DDX_Text(pDX, nIDC, (ATL.CStringA*)&text);
        DestructString((ATL.CStringA*)&text);
    }

    internal static unsafe void DDX_DoubleTextNachkomma1(CDataExchange* pDX, int nIDC, double* value) => DDX_DoubleText(pDX, nIDC, value, 1);

    internal static unsafe void DDX_DoubleTextNachkomma2(CDataExchange* pDX, int nIDC, double* value) => DDX_DoubleText(pDX, nIDC, value, 2);

    internal static unsafe void DDX_DoubleTextNachkomma3(CDataExchange* pDX, int nIDC, double* value) => DDX_DoubleText(pDX, nIDC, value, 3);

    /// <summary>CToolDataPage's refresh: UpdateData(FALSE) shows the fields in the controls.</summary>
    internal static unsafe void ToolDataPageRefresh(CToolDataPage* d) => WndUpdateData((CWnd*)d, 0);

    /// <summary>CToolDataPage::DoDataExchange: each page exchanges its fields itself.</summary>
    internal static unsafe void ToolDataPageDoDataExchange(CToolDataPage* d, CDataExchange* pDX)
    {
    }

    /// <summary>A tool place keeps its flag in the byte at +0x1d (0xd9 of a page).</summary>
    internal static unsafe void ToolPlaceSetFlag(CToolPlace* d, bool flag) => *(bool*)((nint)d + 0x1d) = flag;

    /// <summary>The stock keeps the tool data of its last update (+0) and counts the updates (+4).</summary>
    internal static unsafe void ToolStockUpdate(CToolStock* d, CToolData* toolData)
    {
        *(int*)d = (int)toolData;
        *(int*)((nint)d + 4) += 1;
    }

    /// <summary>The notifications the host registered with its ADS controls: control and handle.</summary>
    internal static readonly System.Collections.Generic.HashSet<(nint, int)> AdsNotifications = new System.Collections.Generic.HashSet<(nint, int)>();

    internal static unsafe void AdsOcxDelDeviceNotification(CAdsOcx* d, int hNotification) => AdsNotifications.Remove(((nint)d, hNotification));

    // The GL profile manager (32 bytes): +0 polygon type (2147483647 = none), +4 profile count,
    // +8 profiles (CPolygon* and type each), +16 and +24 the position.
    internal static unsafe CGlModeProfileManager* CGlModeProfileManager_ctor(CGlModeProfileManager* d)
    {
        *(uint*)d = 2147483647u;
        return d;
    }

    internal static unsafe void GlModeProfileManagerSetPolygonType(int d, uint nPolygonType) => *(uint*)d = nPolygonType;

    internal static unsafe void GlModeProfileManagerClear(int d)
    {
        delete((void*)*(int*)(d + 8));
        *(long*)(d + 4) = 0;
    }

    internal static unsafe void GlModeProfileManagerAddProfile(int d, CPolygon* profile, uint nPolygonType)
    {
        int count = *(int*)(d + 4);
        int* profiles = (int*)@new((uint)(count + 1) * 8);
        System.Buffer.MemoryCopy((void*)*(int*)(d + 8), profiles, count * 8, count * 8);
        delete((void*)*(int*)(d + 8));
        profiles[count * 2] = (int)profile;
        profiles[count * 2 + 1] = (int)nPolygonType;
        *(int*)(d + 4) = count + 1;
        *(int*)(d + 8) = (int)profiles;
    }

    internal static unsafe void GlModeProfileManagerSetPosition(int d, double x, double y)
    {
        *(double*)(d + 16) = x;
        *(double*)(d + 24) = y;
    }
}
