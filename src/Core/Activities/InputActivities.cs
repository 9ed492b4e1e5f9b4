using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace BelveNex.Plugins.Dissection.Activities.Input
{
    public class ClickMouseActivity { }
    public class HoldKeyActivity { }
    public class LockInputActivity { }
    public class MoveMouseActivity { }
    public class ReleaseKeyActivity { }

    /// <summary>The keys that have no character of their own, written as markers among the keystrokes.</summary>
    public enum SpecialKey
    {
        None,
        Enter, Tab, Escape, Backspace, Delete, Insert,
        Home, End, PageUp, PageDown, Up, Down, Left, Right,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    /// <summary>How the keystrokes reach the target: as input from the keyboard, or as messages to its window.</summary>
    public enum KeystrokeMethod
    {
        SendInput,
        WindowMessages
    }

    public class SendKeystrokesActivity
    {
        private static readonly (string Header, SpecialKey First, SpecialKey Last)[] MenuGroups =
        {
            ("Editing", SpecialKey.Enter, SpecialKey.Insert),
            ("Navigation", SpecialKey.Home, SpecialKey.Right),
            ("Function keys", SpecialKey.F1, SpecialKey.F12)
        };

        /// <summary>The special-key menu: a submenu per group, each key an item that runs Replace with the key as parameter.</summary>
        public static IEnumerable<object> GetSpecialKeyMenu()
        {
            return MenuGroups.Select(group => new MenuItem
            {
                Header = group.Header,
                ItemsSource = Enumerable.Range((int)group.First, group.Last - group.First + 1)
                    .Select(key => new MenuItem
                    {
                        Header = GetDefaultMarker((SpecialKey)key),
                        Command = ApplicationCommands.Replace,
                        CommandParameter = (SpecialKey)key
                    }).ToList()
            });
        }

        /// <summary>The marker written for the key, e.g. "{Enter}"; null for None.</summary>
        public static string GetDefaultMarker(SpecialKey key)
        {
            return key == SpecialKey.None ? null : "{" + key + "}";
        }

        /// <summary>The special key a pressed key stands for; None for keys that type a character.</summary>
        public static SpecialKey GetSpecialKey(Key key)
        {
            switch (key)
            {
                case Key.Enter: return SpecialKey.Enter;
                case Key.Tab: return SpecialKey.Tab;
                case Key.Escape: return SpecialKey.Escape;
                case Key.Back: return SpecialKey.Backspace;
                case Key.Delete: return SpecialKey.Delete;
                case Key.Insert: return SpecialKey.Insert;
                case Key.Home: return SpecialKey.Home;
                case Key.End: return SpecialKey.End;
                case Key.PageUp: return SpecialKey.PageUp;
                case Key.PageDown: return SpecialKey.PageDown;
                case Key.Up: return SpecialKey.Up;
                case Key.Down: return SpecialKey.Down;
                case Key.Left: return SpecialKey.Left;
                case Key.Right: return SpecialKey.Right;
                default:
                    return key >= Key.F1 && key <= Key.F12 ? SpecialKey.F1 + (key - Key.F1) : SpecialKey.None;
            }
        }
    }
}
