/*
 * Describes how an object is picked out. The file defines a named property with a value and an
 * on/off switch, a set of such properties for one object, and a spec of type, class, name, value
 * and position filters. The set copies itself property by property, so an edited copy leaves the
 * original alone, and it prints its enabled properties as one line.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace BelveNex.Plugins.Dissection.Binders
{
    /// <summary>One property of an object, matched when enabled.</summary>
    public class ObjectPropertyBinding : BinderBase, ICloneable
    {
        private string value;
        private bool isEnabled;

        public ObjectPropertyBinding(string name, string value, bool isEnabled)
        {
            // The fields are assigned directly rather than through Set, so building a binding goes
            // through no setter.
            Name = name;
            this.value = value;
            this.isEnabled = isEnabled;
        }

        /// <summary>
        /// Get-only and set once in the constructor, so a binding can't be renamed; Clone keeps the
        /// same name.
        /// </summary>
        public string Name { get; }
        public string Value { get => value; set => Set(ref this.value, value); }
        public bool IsEnabled { get => isEnabled; set => Set(ref isEnabled, value); }

        public object Clone()
        {
            return new ObjectPropertyBinding(Name, Value, IsEnabled);
        }
    }

    /// <summary>The properties that identify one object in a window.</summary>
    public class ObjectPropertySetBinding : BinderBase, ICloneable
    {
        public ObservableCollection<ObjectPropertyBinding> ObjectProperties { get; } = new ObservableCollection<ObjectPropertyBinding>();

        /// <summary>A copy whose properties can be edited without touching this one.</summary>
        public object Clone()
        {
            var copy = new ObjectPropertySetBinding();
            foreach (var property in ObjectProperties)
                copy.ObjectProperties.Add((ObjectPropertyBinding)property.Clone());
            return copy;
        }

        /// <summary>The enabled properties, e.g. "Name=OK, Role=pushbutton".</summary>
        public override string ToString()
        {
            // Disabled entries are dropped before joining: with Name=OK and Role=pushbutton
            // enabled and Id=5 disabled, the result is "Name=OK, Role=pushbutton"; with none
            // enabled it is an empty string.
            return string.Join(", ", ObjectProperties.Where(p => p.IsEnabled).Select(p => p.Name + "=" + p.Value));
        }
    }

    /// <summary>The criteria of one object: its type, class, name, value and position, each used when ticked.</summary>
    public class ObjectSpec : BinderBase
    {
        private string objectType, objectName, objectValue, objectClass, objectX, objectY;
        /// <summary>
        /// One flag covers position, so ObjectX and ObjectY are used or ignored together.
        /// </summary>
        private bool isFilteredByObjectType, isFilteredByObjectClass, isFilteredByObjectName, isFilteredByObjectValue, isFilteredByObjectPosition;

        public string ObjectType { get => objectType; set => Set(ref objectType, value); }
        public string ObjectName { get => objectName; set => Set(ref objectName, value); }
        public string ObjectValue { get => objectValue; set => Set(ref objectValue, value); }
        public string ObjectClass { get => objectClass; set => Set(ref objectClass, value); }
        public string ObjectX { get => objectX; set => Set(ref objectX, value); }
        public string ObjectY { get => objectY; set => Set(ref objectY, value); }
        public bool IsFilteredByObjectType { get => isFilteredByObjectType; set => Set(ref isFilteredByObjectType, value); }
        public bool IsFilteredByObjectClass { get => isFilteredByObjectClass; set => Set(ref isFilteredByObjectClass, value); }
        public bool IsFilteredByObjectName { get => isFilteredByObjectName; set => Set(ref isFilteredByObjectName, value); }
        public bool IsFilteredByObjectValue { get => isFilteredByObjectValue; set => Set(ref isFilteredByObjectValue, value); }
        public bool IsFilteredByObjectPosition { get => isFilteredByObjectPosition; set => Set(ref isFilteredByObjectPosition, value); }
    }
}
