// Stand-in for the browser-automation engine: the page elements it finds, and the ways of
// picking them.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BelveNex.Plugins.Dissection.Shelob
{
    /// <summary>What the user picks on a page.</summary>
    public enum SelectionMode
    {
        Common,
        DocumentBrowser,
        DataTable,
        HTMLForm,
        MenuItem,
        ListItem
    }

    /// <summary>An element of a page.</summary>
    public interface IHtmlElement
    {
        string Id { get; }
        string Tag { get; }
        string TextContent { get; }

        /// <summary>The attribute's value, or null when the element has none.</summary>
        string GetAttribute(string name);
    }

    /// <summary>A picked element, the path that leads to it, and how many elements the path matches.</summary>
    public class LocatedElement
    {
        public string Path { get; }
        public IHtmlElement Element { get; }
        public string Tag => Element?.Tag;
        public string Id => Element?.Id;
        public string TextContent => Element?.TextContent;

        /// <summary>The number of elements the path matches.</summary>
        public int Matches { get; }

        /// <summary>Which of the matching elements this is, counted from 1.</summary>
        public int MathcNo { get; }

        public string GetAttribute(string name)
        {
            return Element?.GetAttribute(name);
        }
    }

    /// <summary>An attribute an element is found by.</summary>
    public class HtmlAttribute : INotifyPropertyChanged, ICloneable
    {
        private string name, value;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The attributes copied from a picked element as search criteria.</summary>
        public static IEnumerable<string> LegacyCommonAttributes { get; } = new[] { "class", "type", "value", "href", "src", "title", "alt" };

        /// <summary>The attributes copied from an element picked through WebDriver.</summary>
        public static IEnumerable<string> SeleniumCommonAttributes { get; } = new[] { "class", "type", "value", "href", "src", "title", "alt", "role", "aria-label", "placeholder" };

        public string Name
        {
            get => name;
            set { name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); }
        }

        public string Value
        {
            get => value;
            set { this.value = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value))); }
        }

        public object Clone()
        {
            return new HtmlAttribute { Name = Name, Value = Value };
        }
    }
}
