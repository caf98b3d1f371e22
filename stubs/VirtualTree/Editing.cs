// Stands in for the tree control's CellEditor, which edits a cell through a control placed over it.
// Only the members the samples call.
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace Infralution.Controls.VirtualTree
{
    /// <summary>
    /// Edits cells through a control
    /// </summary>
    public class CellEditor
    {
        private bool _useCellHeight = true;

        /// <summary>
        /// The control placed over the cell
        /// </summary>
        public Control Control { get; set; }

        /// <summary>
        /// If false the control keeps its own height
        /// </summary>
        public bool UseCellHeight { get { return _useCellHeight; } set { _useCellHeight = value; } }
    }

    /// <summary>
    /// The cell editors of a tree
    /// </summary>
    public class CellEditorList : Collection<CellEditor>
    {
    }
}
