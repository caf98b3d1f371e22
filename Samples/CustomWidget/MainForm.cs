using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infralution.Controls.VirtualTree.Samples.CustomWidget
{
    /// <summary>
    /// Display a virtual tree that uses a custom tree 
    /// </summary>
    public partial class MainForm : Form
    {

        /// <summary>
        /// Constructor - create the underlying data source and bind to the virtual tree
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // Runs after InitializeComponent, so it replaces the fixed designer font with an
            // underlined copy of the form's own font.
            _virtualTree.CellHotStyle.Font = new Font(this.Font, FontStyle.Underline) ;

            Part lCar = new Part(null, "Car");
            Part lEngine = new Part(lCar, "Engine");
            Part lCylinder = new Part(lEngine, "Cylinder");
            new Part(lCylinder, "Piston");
            new Part(lCylinder, "Valve");
            new Part(lEngine, "Radiator");
            new Part(lEngine, "Water Pump");
            new Part(lEngine, "Fan");
            new Part(lEngine, "Oil Filter");
            Part lBody  = new Part(lCar, "Body");
            new Part(lBody, "Door");
            new Part(lBody, "Bonnet");
            // Only the root part is bound; child rows come from each part's ChildParts property
            // through the row binding.
            _virtualTree.DataSource = lCar;
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Must be called before any control is created for visual styles to apply.
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }

        /// <summary>
        /// Toggle the right to left mode when F12 is pressed.  This enables you to verify that the component works 
        /// correctly in right to left environments such as Arabic and Hebrew
        /// </summary>
        /// <param name="msg">the message that was sent to the window</param>
        /// <param name="keyData">the key the user pressed</param>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F12)
            {
                RightToLeft = (RightToLeft == RightToLeft.Yes) ? RightToLeft.No : RightToLeft.Yes;
            }
            // F12 is still passed on, so the toggle does not mark the key as handled.
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
