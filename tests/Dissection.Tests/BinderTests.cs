/*
 * Checks that BamMoveBinder carries its settings and object property sets through
 * ActivityParameters by Save then Load, that Load replaces the sets the binder held rather than
 * adding to them, that stored text is turned into enum and bool settings, and that cloning an
 * ObjectPropertySetBinding copies its properties deeply. Each test passes null as the second
 * argument of Save and Load.
 */
using BelveNex.Plugins;
using BelveNex.Plugins.Dissection.Activities.Window;
using BelveNex.Plugins.Dissection.Binders;
using BelveNex.Plugins.Dissection.Binders.Window;
using Xunit;

namespace Dissection.Tests
{
    public class BinderTests
    {
        /// <summary>
        /// Builds a set with an enabled Name property and a disabled Class property; the tests
        /// expect its text for "OK" to be "Name=OK", so only the enabled property shows in it.
        /// </summary>
        private static ObjectPropertySetBinding ObjectSet(string name)
        {
            var set = new ObjectPropertySetBinding();
            set.ObjectProperties.Add(new ObjectPropertyBinding("Name", name, true));
            set.ObjectProperties.Add(new ObjectPropertyBinding("Class", "Button", false));
            return set;
        }

        [Fact]
        public void SaveThenLoadKeepsEveryValueAndCollection()
        {
            var saved = new BamMoveBinder
            {
                WindowTitle = "Untitled - Notepad", IsFilteredByWindowTitle = true, WindowHandle = "1234",
                MustContainObjects = true, PopulateDataset = true, Dataset = "windows",
                Placement = WindowPlacement.TopRight, X = "120", Y = "45"
            };
            saved.ObjectPropertySets.Add(ObjectSet("OK"));
            var parameters = new ActivityParameters();
            saved.Save(parameters, null);

            var loaded = new BamMoveBinder();
            loaded.Load(parameters, null);

            Assert.Equal("Untitled - Notepad", loaded.WindowTitle);
            Assert.True(loaded.IsFilteredByWindowTitle);
            // IsFilteringEnabled is never set here, yet the test expects it true once the
            // window-title filter is loaded.
            Assert.True(loaded.IsFilteringEnabled);
            Assert.Equal("1234", loaded.WindowHandle);
            Assert.True(loaded.MustContainObjects);
            Assert.Equal("windows", loaded.Dataset);
            Assert.Equal(WindowPlacement.TopRight, loaded.Placement);
            Assert.Equal("120", loaded.X);
            Assert.Equal("Name=OK", Assert.Single(loaded.ObjectPropertySets).ToString());
            // The loaded set must be a new object, not the instance that was saved.
            Assert.NotSame(saved.ObjectPropertySets[0], loaded.ObjectPropertySets[0]);
        }

        [Fact]
        public void LoadingItsOwnSavedParametersKeepsTheBindersObjects()
        {
            var binder = new BamMoveBinder();
            binder.ObjectPropertySets.Add(ObjectSet("OK"));
            var parameters = new ActivityParameters();
            binder.Save(parameters, null);
            // Loading the parameters this same binder saved must leave exactly one set, so Load
            // must neither lose the binder's objects nor add a second copy.
            binder.Load(parameters, null);
            Assert.Equal("Name=OK", Assert.Single(binder.ObjectPropertySets).ToString());
        }

        [Fact]
        public void LoadReplacesTheObjectsTheBinderHeld()
        {
            var saved = new BamMoveBinder();
            saved.ObjectPropertySets.Add(ObjectSet("OK"));
            var parameters = new ActivityParameters();
            saved.Save(parameters, null);

            var binder = new BamMoveBinder();
            binder.ObjectPropertySets.Add(ObjectSet("Cancel"));
            // The "Cancel" set the binder held must give way to the saved "OK" set.
            binder.Load(parameters, null);
            Assert.Equal("Name=OK", Assert.Single(binder.ObjectPropertySets).ToString());
        }

        [Fact]
        public void LoadTurnsStoredTextIntoTheSettingsType()
        {
            // The parameters hold only text, so Load must parse "Center" into the enum and "True"
            // into the bool.
            var parameters = new ActivityParameters { ["Placement"] = "Center", ["MustContainObjects"] = "True" };
            var binder = new BamMoveBinder();
            binder.Load(parameters, null);
            Assert.Equal(WindowPlacement.Center, binder.Placement);
            Assert.True(binder.MustContainObjects);
        }

        [Fact]
        public void CloneIsDeepSoEditingItLeavesTheOriginal()
        {
            var original = ObjectSet("OK");
            var clone = (ObjectPropertySetBinding)original.Clone();
            clone.ObjectProperties[0].Value = "Cancel";
            clone.ObjectProperties[1].IsEnabled = true;
            // Changes a value, a flag and the list itself on the clone; the asserts below show
            // none of these reach the original.
            clone.ObjectProperties.RemoveAt(1);

            Assert.Equal("Name=OK", original.ToString());
            Assert.Equal(2, original.ObjectProperties.Count);
            Assert.False(original.ObjectProperties[1].IsEnabled);
        }
    }
}
