// The module's windows (jobs H6-H8, H17, H22): the host gives the pages and dialogs their windows
// and controls, types into a control and sends the notification the control would send.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using static WindowHost;

internal static unsafe partial class Program
{
    /// <summary>
    /// H6 PAGE [STEP VALUE]...: PAGE disc, milling or cross. "NAME V" types V into the control NAME (see
    /// Pages; cross hN.OFF: head N's control for its tool data's +OFF) and sends its notification;
    /// "leave NAME" sends its EN_KILLFOCUS; "lock N" / "state N" set the lock byte (+0x1028) / tool state
    /// (+0xd4) and show the page; "base V" sets the tool's +0x140; "limit V" the limits (default 1000).
    /// </summary>
    internal static string H6(string[] a)
    {
        if (a.Length == 0 || !Pages.TryGetValue(a[0], out PageKind kind) || a[0] == "calc")
        {
            return "usage: H6 disc|milling|cross [STEP VALUE]...\n";
        }
        nint p = kind.Create();
        *(double*)(p + 0xfb0) = *(double*)(p + 0xfd0) = *(double*)(p + 0xfe0) = 1000;
        nint dialog = (nint)ToolDataDialog(new[] { 10, 10, 620, 420 }, 0, 0, p, kind.Ids, out int hPage, out _);
        for (int i = 1; i + 1 < a.Length; i += 2)
        {
            string v = a[i + 1];
            switch (a[i])
            {
                case "base":
                    *(double*)(p + 0x140) = Num(v);
                    break;
                case "limit":
                    *(double*)(p + 0xfb0) = *(double*)(p + 0xfd0) = *(double*)(p + 0xfe0) = Num(v);
                    break;
                case "lock":
                    *(byte*)(p + 0x1028) = byte.Parse(v);
                    Module1.SendMessageA(hPage, 0x18, 1, 0);
                    break;
                case "state":
                    *(int*)(p + 0xd4) = int.Parse(v);
                    Module1.SendMessageA(hPage, 0x18, 1, 0);
                    break;
                case "leave":
                    var f = kind.Fields.First(c => c.Name == v);
                    Module1.SendMessageA(hPage, 0x111, 0x200u << 16 | (uint)f.Id, Module1.GetDlgItem(hPage, f.Id));
                    break;
                default:
                    Type(hPage, kind.Fields.First(c => c.Name == a[i]), v, true);
                    break;
            }
        }
        return PageState(kind, p, hPage) + $"dialog element 0x11c: {(Module1.IsWindowEnabled(*(int*)(dialog + 0x13c)) ? "enabled" : "disabled")}\n"
            + $"dialog modified +0x204 = {*(byte*)(dialog + 0x204)}\n";
    }

    /// <summary>
    /// H7 ok|kill TEXT...: types the texts into value1..value6 and check1, check2 (controls 2587-2591,
    /// 2593, 2596, 2597). ok: each control sends its notification (OnOk); kill: the page is left (OnKillActive).
    /// </summary>
    internal static string H7(string[] a)
    {
        if (a.Length == 0 || a[0] != "ok" && a[0] != "kill")
        {
            return "usage: H7 ok|kill VALUE1..VALUE6 CHECK1 CHECK2\n";
        }
        PageKind kind = Pages["calc"];
        nint p = kind.Create();
        int hPage = OpenPage(p, 0, kind.Ids);
        for (int i = 1; i < a.Length && i <= kind.Fields.Length; i++)
        {
            Type(hPage, kind.Fields[i - 1], a[i], a[0] == "ok");
        }
        string left = a[0] == "kill" ? $"kill-active = {Module1.OnKillActivePageCalcWorkTime((CPageCalcWorkTime_Hs100*)p)}\n" : "";
        return PageState(kind, p, hPage) + left;
    }

    /// <summary>H8 X Y CX CY [DLGX DLGY]: the frame control's rectangle in the dialog, the dialog's place on the screen.</summary>
    internal static string H8(string[] a)
    {
        if (a.Length < 4)
        {
            return "usage: H8 X Y CX CY [DLGX DLGY]\n";
        }
        int[] v = a.Select(int.Parse).Concat(new[] { 300, 200 }).ToArray();
        nint page = (nint)Module1.CreateDiscMillingCutterPage();
        nint dialog = (nint)ToolDataDialog(v[..4], v[4], v[5], page, Pages["disc"].Ids, out int hPage, out int result);
        int* frame = (int*)(dialog + 0x98);
        tagRECT r;
        Module1.GetWindowRect(hPage, &r);
        Module1.WndScreenToClient((CWnd*)dialog, &r);
        return $"OnInitDialog = {result}\nframe rectangle +0x98 = {frame[0]} {frame[1]} {frame[2]} {frame[3]}\n"
            + $"page window = {r.left} {r.top} {r.right} {r.bottom}\n";
    }

    /// <summary>H17 TYPE ENABLE X Y: shows a profile in a new GL view; prints the GL profile manager.</summary>
    internal static string H17(string[] a)
    {
        if (a.Length < 4)
        {
            return "usage: H17 TYPE ENABLE(0|1) X Y\n";
        }
        nint view = (nint)Module1.CreateGLViewDxfHs100();
        nint profile = (nint)Module1.@new(64);
        Module1.ShowProfile((CGLViewDxfHs100*)view, int.Parse(a[0]), (CProfile*)profile, a[1] == "1", Num(a[2]), Num(a[3]));
        int* m = (int*)*(int*)(view + 6696);
        var s = new StringBuilder($"polygon type = {(uint)m[0]}\nprofiles = {m[1]}\n");
        for (int i = 0; i < m[1]; i++)
        {
            int* e = (int*)m[2] + i * 2;
            s.Append($"profile {i + 1}: {(e[0] == (int)profile ? "the profile shown" : "another")}, type {e[1]}\n");
        }
        return s.Append($"position = {Show(*(double*)(m + 4))} {Show(*(double*)(m + 6))}\n").ToString();
    }

    /// <summary>H22 HANDLE: closes an ADS dialog whose ADS control (1822) holds the notification HANDLE.</summary>
    internal static string H22(string[] a)
    {
        if (a.Length < 1)
        {
            return "usage: H22 HANDLE\n";
        }
        int handle = int.Parse(a[0]);
        // The host's ADS dialog: window at +0x20, notification flag at +152 and handle at +156.
        nint d = (nint)Module1.CDialog_ctor((CDialog*)Module1.@new(160), 0, null);
        int hDlg = Module1.CreateWindowExA("#32770", "", 0, 0, 300, 200, 0, 0);
        Module1.Attach((CWnd*)d, hDlg);
        nint ads = (nint)Module1.Attach(Module1.CWnd_ctor((CWnd*)Module1.@new(0x54)), Module1.CreateWindowExA("AdsOcx", "", 0, 0, 10, 10, hDlg, 1822));
        if (handle != 0)
        {
            Module1.AdsNotifications.Add((ads, handle));
        }
        *(int*)(d + 156) = handle;
        *(bool*)(d + 152) = true;
        string before = Module1.AdsNotifications.Contains((ads, handle)) ? "yes" : "no";
        Module1.AdsOcxDialogRemoveNotification((CAdsOcxDialog_Hs100*)d);
        return $"ADS control holds notification {handle}: before {before}, after {(Module1.AdsNotifications.Contains((ads, handle)) ? "yes" : "no")}\n"
            + $"handle +156 = {*(int*)(d + 156)}\nflag +152 = {*(byte*)(d + 152)}\n";
    }
}

// The host's side: the pages, the tool data dialog, their controls and notifications.
internal static unsafe class WindowHost
{
    /// <summary>A page: its Create function, its template's control IDs, the controls the job types into
    /// (name, ID, member, kind: d double, i int, c check, s text) and the members it prints.</summary>
    internal sealed class PageKind
    {
        internal string Title;
        internal Func<nint> Create;
        internal int[] Ids;
        internal (string Name, int Id, int Offset, char Kind)[] Fields;
        internal (string Name, int Offset, char Kind)[] Results;
    }

    internal static readonly Dictionary<string, PageKind> Pages = new Dictionary<string, PageKind>
    {
        ["disc"] = new PageKind
        {
            Title = "disc milling cutter page",
            Create = () => (nint)Module1.CreateDiscMillingCutterPage(),
            Ids = new[] { 0x749, 0x4d3, 0x40b, 0x8fb, 0x7a4, 0x8d7, 0x419, 0x8ff, 0x900, 0x411, 0x417, 0x7a3, 0x7a5, 0x549, 0x50d, 0x473, 0x7a6 },
            Fields = new[] { ("first", 0x419, 0x120, 'd'), ("second", 0x8ff, 0x258, 'd'), ("third", 0x900, 0x260, 'd'),
                ("count", 0x50d, 0x16c, 'i'), ("option", 0x549, 0x170, 'c') },
            Results = new[] { ("overall +0x100", 0x100, 'd') },
        },
        ["milling"] = new PageKind
        {
            Title = "milling cutter page",
            Create = () => (nint)Module1.CreateMillingCutterPage(),
            Ids = new[] { 0x4d3, 0x8d7, 0x419, 0x913, 0x411, 0x914, 0x7a3, 0x7a4, 0x473, 0x7a6, 0x8fb, 0x915, 0x910, 0x911, 0x912, 0x549, 0x50d },
            Fields = new[] { ("length1", 0x910, 0x1360, 'd'), ("length2", 0x911, 0x1368, 'd'), ("diameter", 0x912, 0x1370, 'd'),
                ("count", 0x50d, 0x16c, 'i'), ("option", 0x549, 0x170, 'c') },
            Results = new[] { ("+0x100", 0x100, 'd'), ("+0x108", 0x108, 'd'), ("+0x118", 0x118, 'd') },
        },
        ["cross"] = new PageKind
        {
            Title = "double cross head page",
            Create = () => (nint)Module1.CreateDoubleCrossHeadPage(),
            Ids = new[] { 0x749, 0x40b, 0x8fb, 0x7a4, 0x901, 0x902, 0x903, 0x904, 0x905, 0x906, 0x909, 0x90a, 0x90b, 0x90c, 0x473, 0x7a6 },
            Fields = new[] { ("h1.138", 0x901, 0x1168, 's'), ("h2.138", 0x902, 0x13a0, 's'), ("h1.9c", 0x903, 0x1514, 's'),
                ("h2.9c", 0x904, 0x1520, 's'), ("h1.198", 0x905, 0x11c8, 's'), ("h2.198", 0x906, 0x1400, 's'),
                ("h1.1a0", 0x909, 0x1518, 'd'), ("h2.1a0", 0x90a, 0x1528, 'd'), ("h1.68", 0x90b, 0x1098, 'd'),
                ("h2.68", 0x90c, 0x12d0, 'd'), ("place", 0x7a6, 0x310, 'c') },
            Results = new[] { ("head 1 +0x9c", 0x10cc, 's'), ("head 1 +0x1a0", 0x11d0, 'd'), ("head 2 +0x9c", 0x1304, 's'), ("head 2 +0x1a0", 0x1408, 'd'),
                ("stock updates", 0xfac, 'i'), ("place +0xd9", 0xd9, 'b'), ("head 1 place", 0x1051, 'b'), ("head 2 place", 0x1289, 'b') },
        },
        ["calc"] = new PageKind
        {
            Title = "calc work time page",
            Create = () => (nint)Module1.CreatePageCalcWorkTime(),
            Ids = new[] { 2587, 2588, 2589, 2590, 2591, 2593, 2596, 2597 },
            Fields = new[] { ("value1", 2587, 184, 'd'), ("value2", 2588, 176, 'd'), ("value3", 2589, 216, 'd'),
                ("value4", 2590, 192, 'd'), ("value5", 2591, 200, 'd'), ("value6", 2593, 208, 'd'),
                ("check1", 2596, 224, 'c'), ("check2", 2597, 228, 'c') },
            Results = new[] { ("modified +232", 232, 'b') },
        },
    };

    internal static string Show(double d) => d.ToString("G15", CultureInfo.InvariantCulture);

    /// <summary>Gives the page its window under parent and a control for each ID of its template, then
    /// runs its OnInitDialog, whose data exchange fills and attaches the controls.</summary>
    internal static int OpenPage(nint page, int parent, int[] ids)
    {
        int hPage = Module1.CreateWindowExA("#32770", "", 0, 0, 400, 300, parent, 0);
        Module1.Attach((CWnd*)page, hPage);
        foreach (int id in ids)
        {
            Module1.CreateWindowExA("Edit", "", 0, 0, 80, 20, hPage, id);
        }
        Module1.DialogOnInitDialog((CDialog*)page);
        return hPage;
    }

    /// <summary>
    /// The tool data dialog the module creates, at (x, y) on the screen with its frame control and its
    /// element at 0x11c, showing the page in the frame: OnInitDialog moves the page there.
    /// </summary>
    internal static CToolDataDlg_Hs100* ToolDataDialog(int[] frame, int x, int y, nint page, int[] ids, out int hPage, out int result)
    {
        CToolDataDlg* dialog;
        Module1.GlobalMachineAccessCreateToolDataDlg(null, &dialog);
        nint d = (nint)dialog;
        int hDlg = Module1.CreateWindowExA("#32770", "", x, y, 640, 480, 0, 0);
        Module1.Attach((CWnd*)d, hDlg);
        Module1.Attach((CWnd*)(d + 0xa8), Module1.CreateWindowExA("Static", "", frame[0], frame[1], frame[2], frame[3], hDlg, 0));
        Module1.Attach((CWnd*)(d + 0x11c), Module1.CreateWindowExA("Button", "", 10, 440, 80, 24, hDlg, 0));
        hPage = OpenPage(page, hDlg, ids);
        *(int*)(d + 0x4d4) = (int)page;
        result = Module1.ToolDataDlgOnInitDialog((CToolDataDlg_Hs100*)d);
        return (CToolDataDlg_Hs100*)d;
    }

    /// <summary>Types text into the page's control and sends EN_CHANGE; a check is set and sends BN_CLICKED.</summary>
    internal static void Type(int hPage, (string Name, int Id, int Offset, char Kind) f, string text, bool notify)
    {
        int hCtl = Module1.GetDlgItem(hPage, f.Id);
        if (f.Kind == 'c')
        {
            Module1.SendMessageA(hCtl, 0xF1, uint.Parse(text), 0);
        }
        else
        {
            Module1.SetWindowTextA(hCtl, text);
        }
        if (notify)
        {
            Module1.SendMessageA(hPage, 0x111, (f.Kind == 'c' ? 0u : 0x300u) << 16 | (uint)f.Id, hCtl);
        }
    }

    private static string Member(nint p, int offset, char kind) => kind switch
    {
        'd' => Show(*(double*)(p + offset)),
        's' => "\"" + Module1.CStringGet((ATL.CStringA*)(p + offset)) + "\"",
        'b' => (*(byte*)(p + offset)).ToString(),
        _ => (*(int*)(p + offset)).ToString(),
    };

    /// <summary>The page's typed members with their controls' text, its results and its disabled and read-only controls.</summary>
    internal static string PageState(PageKind kind, nint p, int hPage)
    {
        var s = new StringBuilder(kind.Title + "\n");
        foreach (var f in kind.Fields)
        {
            int hCtl = Module1.GetDlgItem(hPage, f.Id);
            string text = f.Kind == 'c' ? Module1.SendMessageA(hCtl, 0xF0, 0, 0).ToString() : Module1.GetWindowText(hCtl);
            s.Append($"{f.Name} (0x{f.Id:x}) = {Member(p, f.Offset, f.Kind)} [{text}]\n");
        }
        foreach (var r in kind.Results)
        {
            s.Append($"{r.Name} = {Member(p, r.Offset, r.Kind)}\n");
        }
        string Ids(Func<int, bool> state) => string.Concat(kind.Ids.Where(id => state(Module1.GetDlgItem(hPage, id))).Select(id => $" 0x{id:x}"));
        return s.Append("disabled:" + Ids(h => !Module1.IsWindowEnabled(h)) + "\nread-only:" + Ids(Module1.IsWindowReadOnly) + "\n").ToString();
    }
}
