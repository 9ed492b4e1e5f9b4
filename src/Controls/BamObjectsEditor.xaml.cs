/*
 * A user control that edits the list of object property sets held by the BamWindowBinder in its
 * DataContext. Add and edit open an ObjectBrowser dialog, and the list is changed only when the
 * dialog is confirmed. Delete removes the selected entry. Validate reports an error through the
 * parent ActivityPropertyPane, and leaving the box clears that error again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelveNex.Plugins.Dissection.Binders;
using BelveNex.Plugins.Dissection.Binders.Window;
using BelveNex.Plugins.Dissection.UI.Windows;
using BelveNex.Plugins.UI.WPF;
using BelveNex.Resources.Plugins.Dissection;

namespace BelveNex.Plugins.Dissection.UI.Controls
{
    /// <summary>
    /// Interaction logic for BamObjectsEditor.xaml
    /// </summary>
    public partial class BamObjectsEditor : UserControl
    {
        public BamObjectsEditor()
        {
            InitializeComponent();

            // Leaving the box clears any tooltip and style set by a failed Validate, so the error
            // shows only until focus moves away.
            cbMustContain.LostFocus += cbMustContain_LostFocus;
        }

        private void cbMustContain_LostFocus( object sender, RoutedEventArgs e )
        {
            ClearPlainValidation( cbMustContain );
        }

        public void ClearPlainValidation( Control control )
        {
            var toolTip = (ToolTip)control.ToolTip;
            
            if( toolTip != null )
            {
                toolTip.Visibility = Visibility.Collapsed;
                toolTip.IsOpen     = false;
            }

            // Setting Style to null removes the locally set style, so the control falls back to
            // its implicit or default style.
            control.Style = null;
        }

        public bool Validate( ActivityPropertyPane parent )
        {
            // Passes when objects are not required or at least one set is listed; with
            // MustContainObjects true and zero sets it fails and shows R.SelectAtLeastOneObject.
            if( !parent.ValidatePlain( cbMustContain, !Binder.MustContainObjects || Binder.ObjectPropertySets.Count > 0, R.SelectAtLeastOneObject ) )
                return false;

            return true;
        }

        /// <summary>
        /// Read from DataContext on every access, so a DataContext of another type throws on the
        /// cast.
        /// </summary>
        public BamWindowBinder Binder => (BamWindowBinder)DataContext;

        private ActivityPropertyPane Editor
        {
            get
            {
                var parent = Parent;

                // Walks up the logical tree until an ActivityPropertyPane is found, giving null
                // when there is none.
                while( parent != null && !( parent is ActivityPropertyPane ) )
                    parent = LogicalTreeHelper.GetParent( parent );

                return parent as ActivityPropertyPane;
            }
        }

        private void Add_Click( object sender, RoutedEventArgs e )
        {
            var dialog = new ObjectBrowser
            {
                Owner         = Window.GetWindow( this ),
                Editor        = Editor,
                WindowBinder  = Binder,
                ObjectBinder  = new ObjectPropertySetBinding()
            };

            if( dialog.ShowDialog() == true && dialog.ObjectBinder != null )
                Binder.ObjectPropertySets.Add( dialog.ObjectBinder );
        }

        private void EditItem( ObjectPropertySetBinding binding )
        {
            if( binding != null )
            {
                var dialog = new ObjectBrowser
                {
                    Owner         = Window.GetWindow( this ),
                    Editor        = Editor,
                    WindowBinder  = Binder,
                    ObjectBinder  = binding.Clone() as ObjectPropertySetBinding
                };
                
                if( dialog.ShowDialog() == true && dialog.ObjectBinder != null )
                {
                    var index = lstObjects.SelectedIndex;

                    // Removing and then inserting at the same index puts the edited copy where the
                    // original was.
                    Binder.ObjectPropertySets.RemoveAt( index );
                    Binder.ObjectPropertySets.Insert( index, dialog.ObjectBinder );
                }
            }
        }

        private void Edit_Click( object sender, RoutedEventArgs e )
        {
            EditItem( lstObjects.SelectedItem as ObjectPropertySetBinding );
        }

        protected void ListView_DoubleClick( object sender, MouseButtonEventArgs e )
        {
            // A double-click edits the same way as the Edit button, and with nothing selected it
            // does nothing.
            EditItem( lstObjects.SelectedItem as ObjectPropertySetBinding );
        }

        private void Delete_Click( object sender, RoutedEventArgs e )
        {
            var item = lstObjects.SelectedItem as ObjectPropertySetBinding;

            if( item != null )
                Binder.ObjectPropertySets.Remove( item );
        }
    }
}
