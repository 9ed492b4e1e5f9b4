/*
 * Validates a data grid of object property bindings and reports any failure through the nearest
 * enclosing ActivityPropertyPane, which is found by walking up the logical tree and then cached.
 * Validate checks that each enabled binding has a non-blank value, then requires that at least one
 * binding be enabled. Losing focus or ending a cell edit clears the grid's validation on that
 * pane.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using BelveNex.Plugins.Dissection.Binders;
using BelveNex.Plugins.UI.WPF;
using BelveNex.Resources.Plugins.Dissection;


namespace BelveNex.Plugins.Dissection.UI.Controls
{
    /// <summary>
    /// Interaction logic for ObjectPropertyEditor.xaml
    /// </summary>
    public partial class ObjectPropertyEditor: UserControl
    {

        /// <summary>
        /// Cached owner pane. It stays null until the first successful lookup or until it is
        /// assigned.
        /// </summary>
        private ActivityPropertyPane _Editor;

        public ObjectPropertyEditor()
        {
            this.InitializeComponent();

            _Editor = null;

        }

        private IEnumerable<ObjectPropertyBinding> PropertyBindings
        {
            get
            {
                // DataContext must hold an enumerable of bindings, because any other non-null type
                // throws on this cast.
                return (IEnumerable<ObjectPropertyBinding>) this.DataContext;
                
            }
        }


        #region Looking up the parent

        public ActivityPropertyPane Editor
        {
            get
            {
                // The search runs only while nothing is cached, so a failed lookup is repeated on
                // every access.
                if (_Editor == null)
                {
                    var parent = this.Parent;
                    // Walks up from the direct parent and stops at the first ActivityPropertyPane
                    // or at the tree's root.
                    while (parent != null && !(parent is ActivityPropertyPane))
                    {
                        parent = LogicalTreeHelper.GetParent(parent);
                    }
                    _Editor = parent as ActivityPropertyPane;

                }

                return _Editor;
            }
            set { _Editor = value; }
        }
        #endregion

        /// <summary>
        /// Validate the inputs
        /// </summary>
        public bool Validate()
        {
            bool HasVisibleItem = false;
            foreach (var PropertyBinding in PropertyBindings)
            {
                if (PropertyBinding.IsEnabled)
                {
                    HasVisibleItem = true;
                    // A blank or whitespace value on an enabled binding fails at once, with a
                    // message naming that property, and later bindings are not checked.
                    if (!Editor.ValidatePlain(this.dgProperties,
                            !string.IsNullOrWhiteSpace(PropertyBinding.Value),
                            string.Format(R.SpecifyValidPropertyValue_f, PropertyBinding.Name)))
                    {
                        return false;
                    }
                }
            }

            // Reached only when every enabled binding has a value. It still fails when no binding
            // is enabled, including when the list is empty.
            return Editor.ValidatePlain(dgProperties,
                                        HasVisibleItem,
                                        R.SpecifyEnableAtLeastOneProperty);
        }

        private void DataGrid_LostFocus(object sender, RoutedEventArgs e)
        {
            var Owner = this.Editor;
            // Skipped when no ActivityPropertyPane ancestor was found.
            if (Owner != null)
                Owner.ClearPlainValidation(this.dgProperties);
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            var Owner = this.Editor;
            if (Owner != null)
                Owner.ClearPlainValidation(this.dgProperties);
        }
    }
}
