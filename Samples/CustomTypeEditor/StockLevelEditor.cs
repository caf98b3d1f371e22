using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;

namespace Infralution.Controls.VirtualTree.Samples.CustomTypeEditor
{
    /// <summary>
    /// Implements a UITypeEditor for the stock level property that shows the progress bar for the item.  
    /// This class is called by the Virtual Tree and the PropertyGrid to paint the property bar
    /// and edit the value
    /// </summary>
    public class StockLevelEditor : UITypeEditor
    {
        //
        // renderers used for painting progress bars (only created and used when visual styles are enabled)
        //
        static VisualStyleRenderer barRenderer = VisualStyleRenderer.IsSupported ? new VisualStyleRenderer(VisualStyleElement.ProgressBar.Bar.Normal) : null;
        static VisualStyleRenderer chunkRenderer = VisualStyleRenderer.IsSupported ? new VisualStyleRenderer(VisualStyleElement.ProgressBar.Chunk.Normal) : null;

        /// <summary>
        /// Return true indicating we support paint
        /// </summary>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Return method to use to edit the value.  In this case we use a modal form
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Paint the stock level progress bar
        /// </summary>
        public override void PaintValue(PaintValueEventArgs e)
        {
            Rectangle chunk = e.Bounds;
            // Inset the bar 3 pixels on every side, 6 in total per axis. For example, 100x20
            // bounds give a 94x14 bar area.
            chunk.X += 3;
            chunk.Y += 3;
            chunk.Width -= 6;
            chunk.Height -=  6;

            // Values above 100 are capped so the filled part never grows past the bar area.
            int stockLevel = Math.Min(100,(int) e.Value);
            // Multiply before dividing so integer division keeps the proportion. For example, a
            // level of 50 in a 94 pixel area gives 50*94/100 = 47 pixels. Dividing first would
            // give 0 for any level below 100.
            chunk.Width = stockLevel * chunk.Width / 100;

            // if visual styles are enabled, paint with visual style renderers
            if (VisualStyleRenderer.IsSupported)
            {
                // The background fills the full bounds first, and the chunk is drawn over it.
                barRenderer.DrawBackground(e.Graphics,e.Bounds);
                chunkRenderer.DrawBackground(e.Graphics,chunk);
            }
            // otherwise, paint with normal graphics code
            else
            {
                e.Graphics.DrawRectangle(Pens.Black, e.Bounds);
                e.Graphics.FillRectangle(Brushes.Blue, chunk);
            }
        }

        /// <summary>
        /// Edit the stock level using a modal form
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The host, either the tree or a property grid, supplies this service, so the dialog
            // is shown modal to that host.
            IWindowsFormsEditorService wfes = 
                (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
            using (StockLevelForm form = new StockLevelForm())
            {
                form.Part = context.Instance as Part;
                form.StockLevel = (int) value;
                wfes.ShowDialog(form);
                // Cancel or closing the dialog returns the original value, so the host records no
                // change.
                return form.DialogResult == DialogResult.OK ? form.StockLevel : value; 
            }
        }
    }
}
