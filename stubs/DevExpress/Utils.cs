// Stand-in for DevExpress.Utils (DevExpress is not served here): the tooltip controller over the WinForms
// ToolTip, and DefaultBoolean.
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True = 0,
        False = 1,
        Default = 2
    }

    public enum ToolTipType
    {
        Standard
    }

    public enum ToolTipStyle
    {
        Default
    }

    public enum ToolTipLocation
    {
        TopCenter
    }

    /// <summary>
    /// A WinForms ToolTip with the DevExpress controller's settings. The WinForms tooltip has one
    /// standard look, so ToolTipType and ToolTipStyle only keep what was set.
    /// </summary>
    public class ToolTipController : ToolTip
    {
        public ToolTipType ToolTipType { get; set; }

        public ToolTipStyle ToolTipStyle { get; set; }

        public ToolTipLocation ToolTipLocation { get; set; }

        /// <summary>
        /// WinForms draws rounded corners only on a balloon tooltip.
        /// </summary>
        public bool Rounded
        {
            get { return IsBalloon; }
            set { IsBalloon = value; }
        }

        /// <summary>
        /// WinForms draws the beak only on a balloon tooltip.
        /// </summary>
        public bool ShowBeak
        {
            get { return IsBalloon; }
            set { IsBalloon = value; }
        }

        /// <summary>
        /// Shows the hint at once, for AutoPopDelay milliseconds. TopCenter, the only location,
        /// puts it above the control, starting at the control's middle.
        /// </summary>
        public void ShowHint(string toolTip, Control control, ToolTipLocation location)
        {
            Show(toolTip, control, control.Width / 2, -control.Height, AutoPopDelay);
        }
    }
}
