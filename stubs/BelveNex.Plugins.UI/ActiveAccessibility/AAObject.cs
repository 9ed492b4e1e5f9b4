// Stand-in for the designer's legacy Active Accessibility layer: every window stands for one
// object, with its text as name and a role guessed from its class, so the panes can run.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BelveNex.Accessibility;
using BelveNex.Utilities.WinApi;
using Win32 = BelveNex.Utilities.WinApi.Windows;
using BelveNex.Utilities.WinApi.Enum;

namespace BelveNex.Plugins.ActiveAccessibility
{
    [AttributeUsage(AttributeTargets.Field)]
    public class RoleAttribute : Attribute
    {
        public string Parameter { get; set; }
    }

    public enum ROLE
    {
        [Role(Parameter = "window")] Window,
        [Role(Parameter = "client")] Client,
        [Role(Parameter = "pushbutton")] PushButton,
        [Role(Parameter = "checkbutton")] CheckButton,
        [Role(Parameter = "text")] Text,
        [Role(Parameter = "combobox")] ComboBox,
        [Role(Parameter = "list")] List,
        [Role(Parameter = "outline")] Outline
    }

    public class AAObject
    {
        private static readonly Dictionary<string, ROLE> RolesByClass = new Dictionary<string, ROLE>(StringComparer.OrdinalIgnoreCase)
        {
            ["Button"] = ROLE.PushButton, ["Edit"] = ROLE.Text, ["ComboBox"] = ROLE.ComboBox,
            ["ListBox"] = ROLE.List, ["SysListView32"] = ROLE.List, ["SysTreeView32"] = ROLE.Outline
        };

        private readonly IntPtr handle;

        public AAObject(IntPtr handle)
        {
            this.handle = handle;
        }

        public string Name => Win32.GetWindowTextW(handle);
        public string Value => string.Empty;

        /// <summary>The top-left corner on the screen.</summary>
        public Point Position
        {
            get
            {
                var rect = new RECT();
                Win32.GetWindowRect(handle, ref rect);
                return new Point(rect.left, rect.top);
            }
        }

        /// <summary>The top-level window the object is in.</summary>
        public IntPtr WindowHandle => Win32.GetAncestor(handle, GA.ROOT);

        public string GetObjectClass() => Win32.GetWindowClassW(handle);
        public string GetWindowTitle() => Win32.GetWindowTextW(WindowHandle);
        public string GetWindowClass() => Win32.GetWindowClassW(WindowHandle);

        /// <summary>The role's parameter name, e.g. "pushbutton".</summary>
        public string GetMapString()
        {
            var role = handle == WindowHandle ? ROLE.Window
                : RolesByClass.TryGetValue(GetObjectClass(), out var byClass) ? byClass : ROLE.Client;
            var field = typeof(ROLE).GetField(role.ToString());
            return ((RoleAttribute)Attribute.GetCustomAttribute(field, typeof(RoleAttribute))).Parameter;
        }

        public override string ToString()
        {
            return $"{GetMapString()} \"{Name}\" ({GetObjectClass()})";
        }
    }

    public class WindowInstance
    {
        public WindowInstance(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }

    public class ObjectFinder
    {
        public List<WindowInstance> MatchingWindows { get; private set; }

        /// <summary>Finds the top-level windows that match; a null criterion matches any window.</summary>
        public static ObjectFinder Create(string title, string cls, string handle)
        {
            Engine.Initialize();
            return new ObjectFinder { MatchingWindows = Engine.FindWindows(title, cls, handle).Select(h => new WindowInstance(h)).ToList() };
        }
    }
}
