// Stand-in for the designer maker's global input hooks: low-level mouse and keyboard hooks of
// user32, each installed while anyone listens.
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

    /// <summary>Virtual-key codes; keys without a name here are passed on as their number.</summary>
    public enum Keys
    {
        None = 0,
        Insert = 0x2D
    }

    public class KeyEventArgs : EventArgs
    {
        public KeyEventArgs(Keys keyData)
        {
            KeyData = keyData;
        }

        public Keys KeyData { get; }
    }

    public static class HookManager
    {
        private const int WH_KEYBOARD_LL = 13;
        private const int WH_MOUSE_LL = 14;
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_KEYUP = 0x0101;
        private const int WM_SYSKEYUP = 0x0105;

        private delegate IntPtr HookProc(int code, IntPtr message, IntPtr data);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int id, HookProc proc, IntPtr module, uint threadId);

        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hook);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hook, int code, IntPtr message, IntPtr data);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetModuleHandle(string name);

        /// <summary>One system hook, installed while it has listeners.</summary>
        private class Hook
        {
            private readonly int id;
            private readonly HookProc proc;
            private readonly Action<int, IntPtr> raise;
            private IntPtr handle;

            public Hook(int id, Action<int, IntPtr> raise)
            {
                this.id = id;
                this.raise = raise;
                proc = OnEvent;
            }

            public void Update(Delegate listeners)
            {
                if (listeners != null && handle == IntPtr.Zero)
                {
                    handle = SetWindowsHookEx(id, proc, GetModuleHandle(null), 0);
                    if (handle == IntPtr.Zero) throw new Exception.WinApiException(Marshal.GetLastWin32Error(), "The input hook could not be installed.");
                }
                else if (listeners == null && handle != IntPtr.Zero && UnhookWindowsHookEx(handle))
                    handle = IntPtr.Zero;
            }

            private IntPtr OnEvent(int code, IntPtr message, IntPtr data)
            {
                if (code >= 0) raise((int)message, data);
                return CallNextHookEx(handle, code, message, data);
            }
        }

        private static readonly Hook mouseHook = new Hook(WH_MOUSE_LL, (message, data) =>
        {
            var point = Marshal.PtrToStructure<POINT>(data);
            if (message == WM_MOUSEMOVE) mouseMove?.Invoke(null, new MouseEventArgs(point.X, point.Y));
            if (message == WM_LBUTTONDOWN) mouseDown?.Invoke(null, new MouseEventArgs(point.X, point.Y));
            if (message == WM_LBUTTONUP) mouseUp?.Invoke(null, new MouseEventArgs(point.X, point.Y));
        });

        private static readonly Hook keyboardHook = new Hook(WH_KEYBOARD_LL, (message, data) =>
        {
            if (message == WM_KEYUP || message == WM_SYSKEYUP) keyUp?.Invoke(null, new KeyEventArgs((Keys)Marshal.ReadInt32(data)));
        });

        private static EventHandler<MouseEventArgs> mouseMove;
        private static EventHandler<MouseEventArgs> mouseUp;
        private static EventHandler<MouseEventArgs> mouseDown;

        private static Delegate MouseListeners => Delegate.Combine(mouseMove, mouseUp, mouseDown);
        private static EventHandler<KeyEventArgs> keyUp;

        /// <summary>Raised with the pointer's screen position each time it moves.</summary>
        public static event EventHandler<MouseEventArgs> MouseMove
        {
            add { mouseMove += value; mouseHook.Update(MouseListeners); }
            remove { mouseMove -= value; mouseHook.Update(MouseListeners); }
        }

        /// <summary>Raised with the pointer's screen position when the left button is pressed.</summary>
        public static event EventHandler<MouseEventArgs> MouseDown
        {
            add { mouseDown += value; mouseHook.Update(MouseListeners); }
            remove { mouseDown -= value; mouseHook.Update(MouseListeners); }
        }

        /// <summary>Raised with the pointer's screen position when the left button is let go.</summary>
        public static event EventHandler<MouseEventArgs> MouseUp
        {
            add { mouseUp += value; mouseHook.Update(MouseListeners); }
            remove { mouseUp -= value; mouseHook.Update(MouseListeners); }
        }

        /// <summary>Raised with the key's code each time a key is let go, whichever window has the focus.</summary>
        public static event EventHandler<KeyEventArgs> KeyUp
        {
            add { keyUp += value; keyboardHook.Update(keyUp); }
            remove { keyUp -= value; keyboardHook.Update(keyUp); }
        }
    }
}
