// Stand-in for the designer's plug-in framework: the services a plug-in component calls.
using System;
using System.Diagnostics;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace BelveNex.Plugins
{
    public static class AmPluginComponent
    {
        /// <summary>
        /// Reads a step's stored definition, e.g.
        /// &lt;activity id="attach"&gt;&lt;setting name="Url"&gt;https://example.org&lt;/setting&gt;&lt;/activity&gt;;
        /// the setting values are read as text.
        /// </summary>
        public static ActivityParameters CreateParam(string definition)
        {
            try
            {
                var root = XElement.Parse(definition);
                var parameters = new ActivityParameters { ActivityId = (string)root.Attribute("id") };
                foreach (var setting in root.Elements("setting"))
                    parameters[(string)setting.Attribute("name")] = setting.Value;
                return parameters;
            }
            catch (XmlException e)
            {
                throw new Exceptions.InvalidDefinitionException(e.Message);
            }
        }

        /// <summary>Writes a message of the given level (1 = error) to the log.</summary>
        public static void WriteToWindowsLog(int level, string message)
        {
            Trace.WriteLine($"[{level}] {message}");
        }
    }

    public static class EnumExtensions
    {
        /// <summary>The value's label: its [Label] text, else its name.</summary>
        public static string GetLabel(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<EnumAttributes.LabelAttribute>()?.Text ?? value.ToString();
        }

        /// <summary>Calls back for each field of the enum, with its value, until the callback returns false.</summary>
        public static void EnumEnums(Type enumType, Func<object, FieldInfo, bool> callback)
        {
            foreach (var field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
                if (!callback(field.GetValue(null), field))
                    return;
        }
    }
}

namespace BelveNex.Plugins.EnumAttributes
{
    /// <summary>The text shown for an enum value.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LabelAttribute : Attribute
    {
        public LabelAttribute(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}

namespace BelveNex.Plugins.Exceptions
{
    /// <summary>A stored step definition that cannot be read.</summary>
    public class InvalidDefinitionException : BelveNexException
    {
        public InvalidDefinitionException(string message) : base(0, message)
        {
        }
    }
}
