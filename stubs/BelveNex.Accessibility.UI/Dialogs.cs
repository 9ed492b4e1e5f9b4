// Stand-in for the designer's browsing dialogs: they list the windows inside the chosen window
// and give back the one the user picks.
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BelveNex.Accessibility.UI.Dialogs
{
    /// <summary>A list to pick one item from, with OK and Cancel.</summary>
    public class PickerWindow : Window
    {
        private readonly ListBox list = new ListBox { Height = 300 };

        public PickerWindow()
        {
            Width = 480;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var ok = new Button { Content = "OK", IsDefault = true };
            ok.Click += (sender, e) => DialogResult = list.SelectedItem != null;
            Content = new StackPanel { Children = { list, ok, new Button { Content = "Cancel", IsCancel = true } } };
        }

        protected IEnumerable Items { set => list.ItemsSource = value; }
        protected object Picked => list.SelectedItem;
    }

    public class NodeBrowser : PickerWindow
    {
        public NodeBrowser()
        {
            Title = "Browse objects";
        }

        public IWindow SelectedWindow
        {
            set => Items = WindowNode.Create(value.Handle).Descendants().ToList();
        }

        public INode SelectedNode => Picked as INode;
    }

    /// <summary>Shows a node that had to be opened, and lists the nodes inside it to pick from.</summary>
    public class ShowableBrowser : PickerWindow
    {
        public ShowableBrowser()
        {
            Title = "Browse shown objects";
        }

        public IShowable SelectedShowable { get; set; }

        /// <summary>Whether the shown node itself is listed beside the nodes inside it.</summary>
        public bool IncludeShowable { get; set; }

        protected override void OnContentRendered(System.EventArgs e)
        {
            base.OnContentRendered(e);
            var nodes = WindowNode.Create((SelectedShowable as IWindow)?.Handle ?? SelectedShowable.Window.Handle).Descendants();
            Items = (IncludeShowable ? nodes : nodes.Skip(1)).ToList();
        }

        public INode SelectedNode => Picked as INode;
    }
}
