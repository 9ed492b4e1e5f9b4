// Stand-in for the designer maker's global input hooks: a low-level mouse hook of user32 that
// is installed while anyone listens.
using System;
using System.Runtime.InteropServices;

namespace BelveNex.Utilities.WinApi.GlobalHook
{
    public class MouseEventArgs : EventArgs
    {
        public MouseEventArgs(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; }
        public int Y { get; }
    }

    public static class HookManager
    {
        private const int WH_MOUSE_LL = 14;
        private const int WM_MOUSEMOVE = 0x0200;

        private delegate IntPtr HookProc(int code, IntPtr message, IntPtr data);

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int id, HookProc proc, IntPtr module, uint threadId);

        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hook);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hook, int code, IntPtr message, IntPtr data);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetModuleHandle(string name);

        private static readonly HookProc mouseProc = OnMouse;
        private static IntPtr mouseHook;
        private static EventHandler<MouseEventArgs> mouseMove;

        /// <summary>Raised with the pointer's screen position each time it moves.</summary>
        public static event EventHandler<MouseEventArgs> MouseMove
        {
            add { mouseMove += value; Hook(); }
            remove { mouseMove -= value; if (mouseMove == null) Unhook(); }
        }

        private static void Hook()
        {
            if (mouseHook == IntPtr.Zero)
                mouseHook = SetWindowsHookEx(WH_MOUSE_LL, mouseProc, GetModuleHandle(null), 0);
        }

        private static void Unhook()
        {
            if (mouseHook != IntPtr.Zero && UnhookWindowsHookEx(mouseHook))
                mouseHook = IntPtr.Zero;
        }

        private static IntPtr OnMouse(int code, IntPtr message, IntPtr data)
        {
            if (code >= 0 && (int)message == WM_MOUSEMOVE)
            {
                var point = Marshal.PtrToStructure<POINT>(data);
                mouseMove?.Invoke(null, new MouseEventArgs(point.X, point.Y));
            }
            return CallNextHookEx(mouseHook, code, message, data);
        }
    }
}
