using System;

namespace BelveNex.Plugins.Dissection.Activities.Interactivity
{
    public class BamCheckActivity { }
    public class BamFocusActivity { }
    public class BamGetItemsActivity { }
    public class BamGetSelectedListItemActivity { }
    public class BamGetSelectedTreeItemActivity { }
    public class BamGetTextActivity { }
    public class BamLoopListActivity { }
    public class BamLoopTreeActivity { }
    public class BamMoveMouseToObjectActivity { }
    public class BamPressActivity { }
    public class BamSelectActivity { }
    public class BamSetSelectedListItemActivity { }
    public class BamSetSelectedTreeItemActivity { }
    public class BamSetTextActivity { }

    /// <summary>What a check step does to the object: check, uncheck or toggle it, or check or uncheck it when an expression holds.</summary>
    public enum CheckAction
    {
        Check,
        Uncheck,
        Toggle,
        CheckExpression,
        UncheckExpression
    }

    /// <summary>Whether a select step always selects the object, or only when an expression holds.</summary>
    public enum SelectAction
    {
        Select,
        Expression
    }

    /// <summary>How a list item is selected: by its text, clicking or double-clicking it, or by clicking its image.</summary>
    public enum ListItemSelectionMode
    {
        Select,
        Click,
        DoubleClick,
        ClickImage
    }

    /// <summary>The columns of the selected list item written to a dataset; None writes its text to variables.</summary>
    [Flags]
    public enum ListItemQueryColumns
    {
        None = 0,
        AllColumns = 1
    }

    /// <summary>The order of a tree loop's items.</summary>
    public enum SortMode
    {
        None,
        Ascending,
        Descending
    }

    /// <summary>The order of a list loop's items.</summary>
    public enum BamSort
    {
        None,
        Ascending,
        Descending
    }
}
