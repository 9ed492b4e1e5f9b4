/*
 * Holds the settings of the interactivity steps, which act on one object inside a window. Each
 * binder inherits the window title, class and handle filters from DissectionBinder. Through
 * BamInteractivityBinder it adds the list of properties that identify the object and the
 * accessibility engine to inspect it with. The subclasses add their own action, variable and
 * dataset fields; several come as a boolean paired with the text it enables, and the binder stores
 * both independently.
 */
using System.Collections.ObjectModel;
using BelveNex.Plugins.Dissection.Activities.Interactivity;

namespace BelveNex.Plugins.Dissection.Binders.Interactivity
{
    /// <summary>An interactivity step: the window filters, the properties that identify the object, and the engine.</summary>
    public class BamInteractivityBinder : DissectionBinder
    {
        /// <summary>
        /// Starts as Any, the first member of Fabric.AccessibilityEngine.
        /// </summary>
        private Fabric.AccessibilityEngine accessibilityEngine;

        /// <summary>
        /// Created once and get-only, so editors add, remove or change entries in place rather than
        /// swap the collection; adding or removing entries raises the collection's own change
        /// events.
        /// </summary>
        public ObservableCollection<ObjectPropertyBinding> ObjectProperties { get; } = new ObservableCollection<ObjectPropertyBinding>();
        public Fabric.AccessibilityEngine AccessibilityEngine { get => accessibilityEngine; set => Set(ref accessibilityEngine, value); }
    }

    public class BamCheckBinder : BamInteractivityBinder
    {
        /// <summary>
        /// CheckIf and UncheckIf are text kept alongside the CheckAction, and both stay stored
        /// whichever CheckType is chosen.
        /// </summary>
        private CheckAction checkType;
        private string checkIf, uncheckIf;

        public CheckAction CheckType { get => checkType; set => Set(ref checkType, value); }
        public string CheckIf { get => checkIf; set => Set(ref checkIf, value); }
        public string UncheckIf { get => uncheckIf; set => Set(ref uncheckIf, value); }
    }

    public class BamGetItemsBinder : BamInteractivityBinder
    {
        private string varName, resultDataset;

        public string VarName { get => varName; set => Set(ref varName, value); }
        public string ResultDataset { get => resultDataset; set => Set(ref resultDataset, value); }
    }

    public class BamGetSelectedListItemBinder : BamInteractivityBinder
    {
        private ListItemQueryColumns columns;
        /// <summary>
        /// Gates IndexVar; turning it off leaves IndexVar's text stored, so turning it back on
        /// brings back the earlier name.
        /// </summary>
        private bool populateItemIndexVariable;
        private string resultVar, indexVar, dataset;

        public ListItemQueryColumns Columns { get => columns; set => Set(ref columns, value); }
        public string ResultVar { get => resultVar; set => Set(ref resultVar, value); }
        public bool PopulateItemIndexVariable { get => populateItemIndexVariable; set => Set(ref populateItemIndexVariable, value); }
        public string IndexVar { get => indexVar; set => Set(ref indexVar, value); }
        public string Dataset { get => dataset; set => Set(ref dataset, value); }
    }

    public class BamGetSelectedTreeItemBinder : BamInteractivityBinder
    {
        private string resultVariable, resultDataset, indentVariable;
        private bool setIndentVariable;

        public string ResultVariable { get => resultVariable; set => Set(ref resultVariable, value); }
        public string ResultDataset { get => resultDataset; set => Set(ref resultDataset, value); }
        public bool SetIndentVariable { get => setIndentVariable; set => Set(ref setIndentVariable, value); }
        public string IndentVariable { get => indentVariable; set => Set(ref indentVariable, value); }
    }

    public class BamGetTextBinder : BamInteractivityBinder
    {
        /// <summary>
        /// Holds only a variable name; the object to read is picked out by the inherited
        /// ObjectProperties and window filters.
        /// </summary>
        private string varName;

        public string VarName { get => varName; set => Set(ref varName, value); }
    }

    public class BamLoopListBinder : BamInteractivityBinder
    {
        private string resultVar, include, exclude, dataset;
        /// <summary>
        /// Each flag pairs with the text after it: IsIncludeItemsSet with Include,
        /// IsExcludeItemsSet with Exclude, and PopulateDataset with Dataset.
        /// </summary>
        private bool isIncludeItemsSet, isExcludeItemsSet, populateDataset;
        /// <summary>
        /// Uses BamSort, while the tree loop's Sorting uses SortMode; the two are separate types,
        /// so a value can't be assigned from one to the other without conversion.
        /// </summary>
        private BamSort sorting;

        public string ResultVar { get => resultVar; set => Set(ref resultVar, value); }
        public bool IsIncludeItemsSet { get => isIncludeItemsSet; set => Set(ref isIncludeItemsSet, value); }
        public string Include { get => include; set => Set(ref include, value); }
        public bool IsExcludeItemsSet { get => isExcludeItemsSet; set => Set(ref isExcludeItemsSet, value); }
        public string Exclude { get => exclude; set => Set(ref exclude, value); }
        public bool PopulateDataset { get => populateDataset; set => Set(ref populateDataset, value); }
        public string Dataset { get => dataset; set => Set(ref dataset, value); }
        public BamSort Sorting { get => sorting; set => Set(ref sorting, value); }
    }

    public class BamLoopTreeBinder : BamInteractivityBinder
    {
        private string resultVar, include, exclude, loopLevel, itemLevelVar, dataset;
        /// <summary>
        /// Adds two pairs beyond the list loop: IsItemLevelSet with LoopLevel, and
        /// IsItemLevelVariableSet with ItemLevelVar.
        /// </summary>
        private bool isIncludeItemsSet, isExcludeItemsSet, isItemLevelSet, isItemLevelVariableSet, populateDataset;
        private SortMode sorting;

        public string ResultVar { get => resultVar; set => Set(ref resultVar, value); }
        public bool IsIncludeItemsSet { get => isIncludeItemsSet; set => Set(ref isIncludeItemsSet, value); }
        public string Include { get => include; set => Set(ref include, value); }
        public bool IsExcludeItemsSet { get => isExcludeItemsSet; set => Set(ref isExcludeItemsSet, value); }
        public string Exclude { get => exclude; set => Set(ref exclude, value); }
        public bool IsItemLevelSet { get => isItemLevelSet; set => Set(ref isItemLevelSet, value); }
        public string LoopLevel { get => loopLevel; set => Set(ref loopLevel, value); }
        public bool IsItemLevelVariableSet { get => isItemLevelVariableSet; set => Set(ref isItemLevelVariableSet, value); }
        public string ItemLevelVar { get => itemLevelVar; set => Set(ref itemLevelVar, value); }
        public bool PopulateDataset { get => populateDataset; set => Set(ref populateDataset, value); }
        public string Dataset { get => dataset; set => Set(ref dataset, value); }
        public SortMode Sorting { get => sorting; set => Set(ref sorting, value); }
    }

    public class BamSelectBinder : BamInteractivityBinder
    {
        /// <summary>
        /// Expression is kept as text next to the SelectAction and is not checked here.
        /// </summary>
        private SelectAction selectType;
        private string expression;

        public SelectAction SelectType { get => selectType; set => Set(ref selectType, value); }
        public string Expression { get => expression; set => Set(ref expression, value); }
    }

    public class BamSetSelectedListItemBinder : BamInteractivityBinder
    {
        private ListItemSelectionMode selectionMode;
        private string textOfItem;

        /// <summary>
        /// TextOfItem is kept as text beside the ListItemSelectionMode and stays stored whichever
        /// mode is chosen.
        /// </summary>
        public ListItemSelectionMode SelectionMode { get => selectionMode; set => Set(ref selectionMode, value); }
        public string TextOfItem { get => textOfItem; set => Set(ref textOfItem, value); }
    }

    public class BamSetSelectedTreeItemBinder : BamInteractivityBinder
    {
        private string textOfItem, indentLevel, indentVariable;
        /// <summary>
        /// RequireIndent gates IndentLevel and SetIndentVariable gates IndentVariable; the two
        /// pairs are independent, so either, both or neither can be on.
        /// </summary>
        private bool requireIndent, setIndentVariable;

        public string TextOfItem { get => textOfItem; set => Set(ref textOfItem, value); }
        public bool RequireIndent { get => requireIndent; set => Set(ref requireIndent, value); }
        public string IndentLevel { get => indentLevel; set => Set(ref indentLevel, value); }
        public bool SetIndentVariable { get => setIndentVariable; set => Set(ref setIndentVariable, value); }
        public string IndentVariable { get => indentVariable; set => Set(ref indentVariable, value); }
    }

    public class BamSetTextBinder : BamInteractivityBinder
    {
        private string text;

        /// <summary>The text written into the object.</summary>
        public string Text { get => text; set => Set(ref text, value); }
    }
}
