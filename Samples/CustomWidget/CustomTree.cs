using System.ComponentModel;

namespace Infralution.Controls.VirtualTree.Samples.CustomWidget
{
    public class CustomTree : VirtualTree
    {
        Infralution.Controls.Style _cellHotStyle;
        protected override CellWidget CreateCellWidget(RowWidget rowWidget, Column column)
        {
            // Every cell in the tree gets a CustomCellWidget, which is where the hot-cell
            // highlight is drawn.
            return new CustomCellWidget(rowWidget, column);
        }

        /// <summary>
        /// Gets the custom style to use for hot cells
        /// </summary>
        [Category("Appearance"), 
        Description("The drawing attributes to use for hot cells"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Infralution.Controls.Style CellHotStyle
        {
            // Only a getter is exposed; the designer saves the style's contents rather than
            // replacing the object.
            get { return _cellHotStyle; }
        }
        
        /// <summary>
        /// Returns true if we should persist the cell highlight style to the code file
        /// </summary>
        /// <returns>true if we should persist the style</returns>
        private bool ShouldSerializeCellHotStyle()
        {
            return _cellHotStyle.ShouldSerialize();
        }


        /// <summary>
        /// Reset to the default style
        /// </summary>
        public virtual void ResetCellHotStyle()
        {
            _cellHotStyle.Reset();
        }
        
  
        /// <summary>
        /// Initialize our styles - if you have added any new styles that you
        /// need to have available at design time, make sure you override
        /// this method to create them here
        /// </summary>
        protected override void InitializeStyles()
        {
            base.InitializeStyles();
            // The hot style is created with RowStyle as its parent, so any attribute not set on it
            // falls back to the row style.
            _cellHotStyle = new Infralution.Controls.Style(this.RowStyle);
            // Changes to the hot style are routed through the row style handler, so editing it at
            // design time or run time redraws the tree like a row style change.
            _cellHotStyle.PropertyChanged += new PropertyChangedEventHandler(OnRowStyleChanged);
        }
    }
}
