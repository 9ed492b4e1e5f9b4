// Stand-in for the designer maker's screen highlight: a red frame drawn over a rectangle of the
// screen, in a borderless topmost window. It may be set from any thread.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace BelveNex.Utilities.WinApi
{
    public class HighlightRectangle
    {
        private readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
        private Window frame;
        private bool isVisible;

        public bool IsVisible
        {
            get => isVisible;
            set
            {
                isVisible = value;
                Update(window => { if (value) window.Show(); else window.Hide(); });
            }
        }

        /// <summary>The framed rectangle, in screen pixels.</summary>
        public RECT Location
        {
            set => Update(window =>
            {
                window.Left = value.left;
                window.Top = value.top;
                window.Width = Math.Max(0, value.right - value.left);
                window.Height = Math.Max(0, value.bottom - value.top);
            });
        }

        private void Update(Action<Window> change)
        {
            dispatcher.BeginInvoke(new Action(() =>
            {
                frame ??= new Window
                {
                    WindowStyle = WindowStyle.None, AllowsTransparency = true, Background = Brushes.Transparent,
                    BorderBrush = Brushes.Red, BorderThickness = new Thickness(3), Topmost = true,
                    ShowInTaskbar = false, ShowActivated = false, IsHitTestVisible = false
                };
                change(frame);
            }));
        }
    }
}
