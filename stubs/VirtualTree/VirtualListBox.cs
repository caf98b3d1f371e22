// Stands in for the control library's VirtualListBox. No sample shows one; the installer adds its
// assembly to the toolbox.
namespace Infralution.Controls
{
    /// <summary>
    /// A list of items: a tree of one level
    /// </summary>
    public class VirtualListBox : Infralution.Controls.VirtualTree.VirtualTree
    {
    }
}
