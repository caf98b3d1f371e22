// Stands in for the control library's UniversalEditBox, which edits a value of any type. Only the
// members the samples call.
using System.Windows.Forms;

namespace Infralution.Controls
{
    /// <summary>
    /// Edits a value of any type
    /// </summary>
    public class UniversalEditBox : Control
    {
        public BorderStyle BorderStyle { get; set; }

        /// <summary>
        /// The width of the value's preview
        /// </summary>
        public int PreviewWidth { get; set; }
    }
}
