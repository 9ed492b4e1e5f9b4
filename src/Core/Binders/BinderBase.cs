using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace BelveNex.Plugins.Dissection.Binders
{
    /// <summary>
    /// Base of every binder: notifies its changes, and saves and loads its public settings into
    /// and out of the step's parameters by name. Collections are copied item by item.
    /// </summary>
    public abstract class BinderBase : INotifyPropertyChanged, IActivityBinder
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            OnPropertyChanged(name);
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public void Save(ActivityParameters parameters, object pane)
        {
            foreach (var property in Settings())
            {
                var value = property.GetValue(this);
                if (IsSettable(property))
                    parameters[property.Name] = value;
                else if (value is IList list)
                    parameters[property.Name] = list.Cast<object>().Select(Copy).ToList();
            }
        }

        public void Load(ActivityParameters parameters, object pane)
        {
            foreach (var property in Settings())
            {
                if (!parameters.TryGetValue(property.Name, out var value)) continue;
                if (IsSettable(property))
                    property.SetValue(this, ConvertTo(value, property.PropertyType));
                else if (property.GetValue(this) is IList list && value is IEnumerable items)
                {
                    list.Clear();
                    foreach (var item in items) list.Add(Copy(item));
                }
            }
        }

        private IEnumerable<PropertyInfo> Settings()
        {
            return GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0);
        }

        private static bool IsSettable(PropertyInfo property)
        {
            return property.SetMethod != null && property.SetMethod.IsPublic;
        }

        private static object Copy(object item)
        {
            return item is ICloneable cloneable ? cloneable.Clone() : item;
        }

        /// <summary>Values stored as text (or as another number type) are turned into the setting's type.</summary>
        private static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.Parse(type, value.ToString());
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
