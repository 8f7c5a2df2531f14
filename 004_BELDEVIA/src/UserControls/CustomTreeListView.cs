using BrightIdeasSoftware;

namespace BELDEVIA.UserControls
{
    /// <summary>
    /// The device tree's list (DeviceView.tvDevices); a TreeListView, so XvcUtil can decorate it.
    /// </summary>
    public class CustomTreeListView : TreeListView
    {
    }
}
