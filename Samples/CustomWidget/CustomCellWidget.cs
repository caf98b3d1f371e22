using System.Windows.Forms;

namespace Infralution.Controls.VirtualTree.Samples.CustomWidget
{
    /// <summary>
    /// This class illustrates how to create a custom cell widget
    /// </summary>
    public class CustomCellWidget : CellWidget
    {
        /// <summary>
        /// True while the mouse is over this cell.
        /// </summary>
        private bool _hot;

        /// <summary>
        /// Create a new cell
        /// </summary>
        /// <param name="rowWidget">row widget the cell belongs to</param>
        /// <param name="column">the column for this cell</param>
        public CustomCellWidget(RowWidget rowWidget, Column column) : base(rowWidget, column)
        {
        }

        /// <summary>
        /// Re-implement the GetUnselectedStyle method to return the style to use when the cell is drawn
        /// We return the hot track style if we are tracking the mouse over the cell
        /// </summary>
        public override Style GetUnselectedStyle()
        {
            if (Hot)
            {
                // The owning tree must be a CustomTree, since the hot style is read from it for
                // every hot cell.
                return (Tree as CustomTree).CellHotStyle;
            }
            return base.GetUnselectedStyle();
        }

        /// <summary>
        /// Record whether the mouse is in the cell 
        /// </summary>
        protected bool Hot
        {
            get { return _hot; }
            set
            {
                // Repaint only on a real change, so repeated enter or leave events cause no extra
                // redraws.
                if (_hot != value)
                {
                    _hot = value;
                    // Without this the new style would not show until the cell was next repainted
                    // for another reason.
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Handle the mouse entering the cell - indicate we are tracking the mouse
        /// </summary>
        public override void OnMouseEnter(MouseEventArgs e)
        {
            Hot = true;
        }

        /// <summary>
        /// Handle the mouse leaving the cell - indicate we are no longer tracking the mouse
        /// </summary>
        public override void OnMouseLeave(System.EventArgs e)
        {
            Hot = false;
        }

    }
}
