/*
 * Supplies the icons shown for the dissection plugin's WindowAction, all derived from the single
 * R.ActionWindow resource.
 */
using System.Drawing;
using BelveNex.Plugins.UI;
using BelveNex.Resources.Plugins.Dissection;
using BelveNex;

namespace BelveNex.Plugins.Dissection.UI.Actions
{
    /// <summary>
    /// The Presents type in this attribute binds the class to WindowAction, so changing it moves
    /// these icons onto another action.
    /// </summary>
    [ActionPresentation(Presents = typeof(BelveNex.Plugins.Dissection.Actions.WindowAction))]
    public class WindowPresentation : ActionPresentation
    {
        #region ActionPresentation Members

        /// <summary>
        /// Each sized getter hands the same resource to the matching IconHelper method, so
        /// replacing R.ActionWindow updates every size together.
        /// </summary>
        public override Icon ActionIcon16
        {
            get
            {
                return IconHelper.GetSize16(R.ActionWindow);
            }
        }

        public override Icon ActionIcon32
        {
            get
            {
                return IconHelper.GetSize32(R.ActionWindow);
            }
        }

        public override Icon ActionIcon48
        {
            get
            {
                return IconHelper.GetSize48(R.ActionWindow);
            }
        }

        public override Icon ActionIcon64
        {
            get
            {
                return IconHelper.GetSize64(R.ActionWindow);
            }
        }

        /// <summary>
        /// Returns the resource itself, without any IconHelper call.
        /// </summary>
        public override Icon ActionIconCombo
        {
            get
            {
                return R.ActionWindow;
            }
        }

        public override string VectorDrawingBrush
        {
            // Returns string.Empty rather than null.
            get { return string.Empty; }
        }

        #endregion
    }
}
