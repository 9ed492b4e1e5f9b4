/*
 * Supplies the icons shown for the dissection plugin's InputAction, all derived from the single
 * R.ActionInput resource.
 */
using BelveNex.Plugins.UI;
using System.Drawing;
using BelveNex.Resources.Plugins.Dissection;

namespace BelveNex.Plugins.Dissection.UI.Actions
{
    /// <summary>
    /// The Presents type in this attribute ties the class to InputAction, so changing it attaches
    /// these icons to a different action.
    /// </summary>
    [ActionPresentation(Presents = typeof(BelveNex.Plugins.Dissection.Actions.InputAction))]
    public class InputPresentation : ActionPresentation
    {
        #region ActionPresentation Members

        /// <summary>
        /// Each sized getter passes the same resource to the matching IconHelper method, so
        /// replacing R.ActionInput changes every size at once.
        /// </summary>
        public override Icon ActionIcon16
        {
            get
            {
                return IconHelper.GetSize16(R.ActionInput);
            }
        }

        public override Icon ActionIcon32
        {
            get
            {
                return IconHelper.GetSize32(R.ActionInput);
            }
        }

        public override Icon ActionIcon48
        {
            get
            {
                return IconHelper.GetSize48(R.ActionInput);
            }
        }

        public override Icon ActionIcon64
        {
            get
            {
                return IconHelper.GetSize64(R.ActionInput);
            }
        }

        /// <summary>
        /// Returns the resource itself, without any IconHelper call.
        /// </summary>
        public override Icon ActionIconCombo
        {
            get
            {
                return R.ActionInput;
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
