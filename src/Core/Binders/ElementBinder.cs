using System.Collections.ObjectModel;
using BelveNex.Plugins.Dissection.Shelob;

namespace BelveNex.Plugins.Dissection.Binders
{
    /// <summary>A step on a browser session, named by the step that opened or attached to it.</summary>
    public class SessionBinder : BinderBase
    {
        private string sessionName;

        public string SessionName { get => sessionName; set => Set(ref sessionName, value); }
    }

    /// <summary>A step on one element of a page: the session, and the element locator's criteria, each used when ticked.</summary>
    public class ElementBinder : SessionBinder
    {
        private string path, elementId, elementName, elementType, elementContents, occurrence;
        private bool findById, findByName, findByType, findByAttributes, findByContents, findByOccurrence;

        public string Path { get => path; set => Set(ref path, value); }
        public bool FindById { get => findById; set => Set(ref findById, value); }
        public string ElementId { get => elementId; set => Set(ref elementId, value); }
        public bool FindByName { get => findByName; set => Set(ref findByName, value); }
        public string ElementName { get => elementName; set => Set(ref elementName, value); }
        public bool FindByType { get => findByType; set => Set(ref findByType, value); }

        /// <summary>The element's tag.</summary>
        public string ElementType { get => elementType; set => Set(ref elementType, value); }
        public bool FindByAttributes { get => findByAttributes; set => Set(ref findByAttributes, value); }
        public ObservableCollection<HtmlAttribute> Attributes { get; } = new ObservableCollection<HtmlAttribute>();
        public bool FindByContents { get => findByContents; set => Set(ref findByContents, value); }
        public string ElementContents { get => elementContents; set => Set(ref elementContents, value); }
        public bool FindByOccurrence { get => findByOccurrence; set => Set(ref findByOccurrence, value); }

        /// <summary>Which of the matching elements, counted from 1.</summary>
        public string Occurrence { get => occurrence; set => Set(ref occurrence, value); }
    }
}
