/*
 * Property pane for the Selenium open-browser activity, filling a browser list from the Selenium
 * adapter and a user-profile list read from each browser's profile folders on disk. The binder
 * stores user profiles as folder paths, but the pane shows them as display names. An activity
 * change reloads the list and swaps the stored path for its name, and the changing event swaps it
 * back before the binder saves. Selecting a browser toggles the Edge-only IE mode controls and
 * reloads the profiles, and validation checks the URL, the Selenium-specific options and the
 * session name in order.
 */
using BelveNex.Plugins.Dissection.Binders.BrowserSelenium;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;
using BelveNex.Plugins.UI.WPF.Controls;
using BelveNex.Resources.Plugins.Web;
using BelveNex.Utilities.v11;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelveNex.Plugins.Dissection.Shelob;
using BelveNex.Plugins.EnumAttributes;
using BelveNex.Plugins.Dissection.Shelob.Adapters;
using BelveNex.Plugins.Dissection.Shelob.Adapters.Selenium;
using Newtonsoft.Json.Linq;

namespace BelveNex.Plugins.Dissection.UI.Activities.BrowserSelenium
{
    /// <summary>
    /// Interaction logic for OpenEditor.xaml
    /// </summary>
    [ActivityPresentationAttribute(Presents = typeof(Plugins.Dissection.Activities.BrowserSelenium.OpenActivity), AutowireBinder = true)]
    public partial class OpenEditor : ActivityPropertyPane
    {
        public ObservableCollection<KeyValuePair<BrowserType, string>> BrowserList { get; private set; }
        /// <summary>
        /// Keys are profile folder paths and values are display names; LoadUserProfiles rebuilds
        /// it.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> UserProfiles { get; private set; }

        /// <summary>
        /// Each read builds a new collection from BrowserAdapter.GetTypedUrls, so the URLs are
        /// fetched afresh on every access.
        /// </summary>
        public static ObservableCollection<string> UrlList => new ObservableCollection<string>(BrowserAdapter.GetTypedUrls());

        public OpenEditor()
        {
            // Both collections are created before InitializeComponent so they exist when the XAML
            // is loaded.
            BrowserList = new ObservableCollection<KeyValuePair<BrowserType, string>>();
            UserProfiles = new ObservableCollection<KeyValuePair<string, string>>();
            InitializeComponent();
            foreach (var browserType in SeleniumAdapter.SeleniumSupportedBrowsers)
                BrowserList.Add(new KeyValuePair<BrowserType, string>(browserType, browserType.GetLabel()));
            EditorInitialized += OpenEditor_ActivityInitializing;
            ActivityChanged += OpenEditor_ActivityChanged;
            ActivityChanging += OpenEditor_ActivityChanging;
            ActivityValidating += BrowserProperty_ActivityValidating;
        }

        void OpenEditor_ActivityInitializing(object sender, EditorInitializedEventArgs args)
        {
            // Defaults for a newly created activity: Internet Explorer selected, every populate
            // option off with its field cleared, and the main section open.
            cmbBrowser.SelectedValue = BrowserType.InternetExplorer;
            cmbVarWinClass.Text = string.Empty;
            cmbVarWinHndl.Text = string.Empty;
            cmbVarWinTitle.Text = string.Empty;
            txtDsStats.Text = string.Empty;
            cbPopulateWinClass.IsChecked = false;
            cbPopulateWinHndl.IsChecked = false;
            cbPopulateWinTitle.IsChecked = false;
            cbPopulateDs.IsChecked = false;
            expMain.IsExpanded = true;
        }

        void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            args.IsValid = false;
            if (!Validate(cmbUrl, !string.IsNullOrWhiteSpace(cmbUrl.Text), R.ErrorInvalidUrl))
                return;
            // The variable, data set and profile options are checked only when the adapter reports
            // Selenium automation support for the selected browser; otherwise they are ignored
            // even if ticked.
            if (SeleniumAdapter.SupportsAutomationSelenium((BrowserType)cmbBrowser.SelectedValue))
            {
                if (cbPopulateWinClass.IsChecked == true && !Validate(cmbVarWinClass, !string.IsNullOrWhiteSpace(cmbVarWinClass.Text), R.ErrorMissingWinClassVar))
                    return;
                if (cbPopulateWinHndl.IsChecked == true && !Validate(cmbVarWinHndl, !string.IsNullOrWhiteSpace(cmbVarWinHndl.Text), R.ErrorMissingWinHandleVar))
                    return;
                if (cbPopulateWinTitle.IsChecked == true && !Validate(cmbVarWinTitle, !string.IsNullOrWhiteSpace(cmbVarWinTitle.Text), R.ErrorMissingWinTitleVar))
                    return;
                if (cbPopulateDs.IsChecked == true && !Validate(txtDsStats, !string.IsNullOrWhiteSpace(txtDsStats.Text), R.ErrorMissingDataSet))
                    return;
                if (cbUserProfile.IsChecked == true && !Validate(cmbUserProfile, !string.IsNullOrWhiteSpace(cmbUserProfile.Text), R.UserProfileMissingErrorMessage))
                    return;
            }
            // The session name is required only while its text box is enabled.
            if (txtSessionName.IsEnabled && !Validate(txtSessionName, !string.IsNullOrWhiteSpace(txtSessionName.Text), R.ErrorMissingSessionName))
                return;
            args.IsValid = true;
        }

        void OpenEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            Binder = args.Binder as OpenBinder;
            {
                // The binder's browser is selected first because LoadUserProfiles reads the combo
                // box to pick which profile folders to scan.
                cmbBrowser.SelectedValue = Binder.BrowserType;
            }

            LoadUserProfiles();
            // Binder.UserProfile holds a folder path; when it matches a loaded key it is replaced
            // by that profile's display name. An unmatched value yields the default pair and stays
            // as it is.
            var kvp = UserProfiles.FirstOrDefault(p => p.Key.Equals(Binder.UserProfile));
            if (!kvp.Equals(default(KeyValuePair<string, string>)))
            {
                Binder.UserProfile = kvp.Value;
            }
            Autoexpand();
        }

        private void OpenEditor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            // Reverse of the change handler: a display name found in the list is turned back into
            // its folder path before Save, so the stored value is the path; names not in the list
            // are saved unchanged.
            var kvp = UserProfiles.FirstOrDefault(p => p.Value.Equals(Binder.UserProfile));
            if (!kvp.Equals(default(KeyValuePair<string, string>)))
            {
                Binder.UserProfile = kvp.Key;
            }
           Binder.Save(args.Parameters, this) ;
        }

        private void Autoexpand()
        {
            expMain.IsExpanded = true;
        }

        public OpenBinder Binder
        {
            // Uses as, so a DataContext of another type yields null rather than throwing.
            get => DataContext as OpenBinder;
            set => DataContext = value;
        }

        private void cmbBrowser_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reads the binder's browser type rather than the combo box; the IE mode check box and
            // its help link are shown only for Edge.
            if (Binder?.BrowserType == BrowserType.Edge)
            {
                cbIEMode.Visibility = Visibility.Visible;
                ieModeKnownLimitationHyperLink.Visibility = Visibility.Visible;
            }
            else
            {
                cbIEMode.Visibility = Visibility.Collapsed;
                ieModeKnownLimitationHyperLink.Visibility = Visibility.Collapsed;
            }

            // The profile list depends on the selected browser, so it is rebuilt on every
            // selection.
            LoadUserProfiles();
        }

        public void LoadUserProfiles()
        {
            var type = (BrowserType)cmbBrowser.SelectedValue;
            // Only Chrome, Edge and Firefox have profile folders read; for any other browser the
            // list keeps its current contents.
            if (type == BrowserType.Chrome ||
                type == BrowserType.Edge ||
                type == BrowserType.Firefox)
            {
                UserProfiles.Clear();
                // Chrome and Edge keep profiles under local application data, Firefox under
                // roaming application data.
                var userDataDir =
                    Environment.GetFolderPath(type == BrowserType.Chrome ||
                                              type == BrowserType.Edge ? Environment.SpecialFolder.LocalApplicationData : Environment.SpecialFolder.ApplicationData);
                var subPath = string.Empty;
                switch (type)
                {
                    case BrowserType.Firefox:
                        subPath = "Mozilla\\Firefox\\Profiles";
                        break;
                    case BrowserType.Chrome:
                        subPath = "Google\\Chrome\\User Data";
                        break;
                    case BrowserType.Edge:
                        subPath = "Microsoft\\Edge\\User Data";
                        break;
                }

                var browsePath = Path.Combine(userDataDir, subPath);

                // The list was cleared above, so a missing profile root leaves it empty.
                if (!Directory.Exists(browsePath))
                    return;

                var profiles = Directory.GetDirectories(browsePath);

                for (var i = 0; i < profiles.Length; i++)
                {
                    var profileFolder = profiles[i];
                    string profileName;
                    if (type == BrowserType.Chrome || type == BrowserType.Edge)
                    {
                        profileName = Path.GetFileName(profiles[i]);
                        // Only folders named Default or starting with Profile count as Chrome or
                        // Edge profiles, and only when they contain a Preferences file.
                        if (!profileName.StartsWith("Profile") && !profileName.Equals("Default"))
                            continue;
                        var preferences = Path.Combine(profileFolder, "Preferences");
                        if (!File.Exists(preferences))
                            continue;
                        // The display name is the profile.name value from the Preferences JSON.
                        var jObject = JObject.Parse(File.ReadAllText(preferences));
                        profileName = jObject["profile"]["name"].ToString();
                    }
                    else
                    {
                        var preferences = Path.Combine(profileFolder, "prefs.js");
                        if (!File.Exists(preferences))
                            continue;
                        // A Firefox profile counts when it has prefs.js; its name is the second
                        // dot-separated part of the folder name, e.g. x1y2.work gives work.
                        profileName = Path.GetFileName(profiles[i]).Split('.')[1];
                    }
                    UserProfiles.Add(new KeyValuePair<string, string>(profileFolder, profileName));
                }
            }
        }

        private void IEModeKnownLimitationHyperLink_OnClick(object sender, RoutedEventArgs e)
        {
            HelpManager.OpenTopic(HelpTopics.WhyAreSomeTasksExecutedInTheBackground);
            // Marks the routed event handled so it does not bubble further.
            e.Handled = true;
        }
    }
}
