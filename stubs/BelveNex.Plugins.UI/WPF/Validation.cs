// Stand-in for the designer's plug-in framework: the look of a field that failed validation, and
// the namespace of the pane commands.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelveNex.Plugins.UI.WPF.Validation
{
    public static class ErrorStyle
    {
        /// <summary>A red, thicker border for a control of the given type.</summary>
        public static Style For(Type controlType)
        {
            var style = new Style(controlType);
            style.Setters.Add(new Setter(Control.BorderBrushProperty, Brushes.Red));
            style.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(2)));
            return style;
        }
    }
}

namespace BelveNex.Plugins.UI.WPF.Commands
{
    /// <summary>The designer's pane commands; the panes of this plug-in define their own bindings.</summary>
    public static class PaneCommands
    {
    }
}
