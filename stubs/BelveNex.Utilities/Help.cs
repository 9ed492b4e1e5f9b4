// Stand-in for the designer maker's help system: it names the topic the user asked for.
using System.Windows;

namespace BelveNex.Utilities.v11
{
    public static class HelpTopics
    {
        public const string WhyAreSomeTasksExecutedInTheBackground = "WhyAreSomeTasksExecutedInTheBackground";
    }

    public static class HelpManager
    {
        public static void OpenTopic(string id)
        {
            MessageBox.Show("The help topic \"" + id + "\" is part of the designer's help, which is not installed here.", "Help");
        }
    }
}
