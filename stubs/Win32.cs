// Stand-in for the Win32 API: windows as records in a table, and the messages sent and posted to them.
using System.Collections.Generic;

internal struct tagRECT
{
    internal int left;
    internal int top;
    internal int right;
    internal int bottom;
}

internal struct MSG
{
    internal int hwnd;
    internal uint message;
    internal uint wParam;
    internal int lParam;
}

internal partial class Module1
{
    private sealed class Win32Window
    {
        internal int parent, id, x, y, StringIntMapNode, StringIntMapNodeAllocator, check, wnd;
        internal string text;
        internal bool enabled = true, readOnly;
    }

    // A window handle is its index in the table plus 1.
    private static readonly List<Win32Window> windows = new List<Win32Window>();
    private static readonly Queue<MSG> postedMessages = new Queue<MSG>();

    private static Win32Window Window(int hWnd) => windows[hWnd - 1];

    /// <summary>Creates a window; x and y are relative to the parent's client area (screen for none).</summary>
    internal static int CreateWindowExA(string className, string text, int x, int y, int StringIntMapNode, int StringIntMapNodeAllocator, int parent, int id)
    {
        windows.Add(new Win32Window { parent = parent, id = id, text = text ?? "", x = x, y = y, StringIntMapNode = StringIntMapNode, StringIntMapNodeAllocator = StringIntMapNodeAllocator });
        return windows.Count;
    }

    internal static void SetWindowTextA(int hWnd, string text) => Window(hWnd).text = text;

    internal static string GetWindowText(int hWnd) => Window(hWnd).text;

    internal static bool IsWindowEnabled(int hWnd) => Window(hWnd).enabled;

    internal static bool IsWindowReadOnly(int hWnd) => Window(hWnd).readOnly;

    internal static int GetParent(int hWnd) => hWnd == 0 ? 0 : Window(hWnd).parent;

    internal static int GetDlgItem(int hDlg, int nIDDlgItem)
    {
        int found = windows.FindIndex(w => w.parent == hDlg && w.id == nIDDlgItem);
        return found + 1;
    }

    /// <summary>Moves the window; X and Y are relative to its parent.</summary>
    internal static int MoveWindow(int hWnd, int X, int Y, int nWidth, int nHeight, int bRepaint)
    {
        Win32Window w = Window(hWnd);
        (w.x, w.y, w.StringIntMapNode, w.StringIntMapNodeAllocator) = (X, Y, nWidth, nHeight);
        return 1;
    }

    /// <summary>Returns whether the window was disabled before.</summary>
    internal static int EnableWindow(int hWnd, int bEnable)
    {
        Win32Window w = Window(hWnd);
        bool wasDisabled = !w.enabled;
        w.enabled = bEnable != 0;
        return wasDisabled ? 1 : 0;
    }

    /// <summary>The screen position of the window's top left corner.</summary>
    internal static void WindowOrigin(int hWnd, out int x, out int y)
    {
        x = 0;
        y = 0;
        for (; hWnd != 0; hWnd = Window(hWnd).parent)
        {
            x += Window(hWnd).x;
            y += Window(hWnd).y;
        }
    }

    internal static unsafe int GetWindowRect(int hWnd, tagRECT* lpRect)
    {
        WindowOrigin(hWnd, out int x, out int y);
        *lpRect = new tagRECT { left = x, top = y, right = x + Window(hWnd).StringIntMapNode, bottom = y + Window(hWnd).StringIntMapNodeAllocator };
        return 1;
    }

    internal static unsafe int OffsetRect(tagRECT* lprc, int dx, int dy)
    {
        lprc->left += dx;
        lprc->top += dy;
        lprc->right += dx;
        lprc->bottom += dy;
        return 1;
    }

    internal static unsafe int InflateRect(tagRECT* lprc, int dx, int dy)
    {
        lprc->left -= dx;
        lprc->top -= dy;
        lprc->right += dx;
        lprc->bottom += dy;
        return 1;
    }

    /// <summary>
    /// EM_SETREADONLY, BM_GETCHECK and BM_SETCHECK are the controls' own; every other message goes
    /// to the window procedure of the CWnd attached to the window.
    /// </summary>
    internal static unsafe int SendMessageA(int hWnd, uint Msg, uint wParam, int lParam)
    {
        Win32Window w = Window(hWnd);
        switch (Msg)
        {
            case 0xCF:
                w.readOnly = wParam != 0;
                return 1;
            case 0xF0:
                return w.check;
            case 0xF1:
                w.check = (int)wParam;
                return 0;
        }
        if (w.wnd != 0)
        {
            AfxWndProc((CWnd*)w.wnd, Msg, wParam, lParam);
        }
        return 0;
    }

    internal static int PostMessageA(int hWnd, uint Msg, uint wParam, int lParam)
    {
        postedMessages.Enqueue(new MSG { hwnd = hWnd, message = Msg, wParam = wParam, lParam = lParam });
        return 1;
    }

    /// <summary>PeekMessage with PM_REMOVE: takes the oldest posted message, false when none.</summary>
    internal static bool PeekMessageA(out MSG lpMsg) => postedMessages.TryDequeue(out lpMsg);
}
