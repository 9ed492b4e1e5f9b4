// Stand-in for the designer maker's UI helpers: follows the pointer while the user drags it to
// a point on the screen, by polling user32.
using System;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using BelveNex.Utilities.WinApi;

namespace BelveNex.Utilities.UI
{
    public static class ScreenPointer
    {
        private const int VK_LBUTTON = 0x01;

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out POINT point);

        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int key);

        /// <summary>Calls moved with each position while the left button is held, then released with the last one.</summary>
        public static void Track(Action<POINT> moved, Action<POINT> released)
        {
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(50) };
            timer.Tick += (sender, e) =>
            {
                GetCursorPos(out var point);
                if ((GetAsyncKeyState(VK_LBUTTON) & 0x8000) != 0)
                {
                    moved(point);
                    return;
                }
                timer.Stop();
                released(point);
            };
            timer.Start();
        }
    }
}
