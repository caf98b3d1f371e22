using System;
using System.Windows.Forms;

namespace Infralution.Controls.VirtualTree.Samples.DatabaseBrowser
{
    /// <summary>
    /// Form used to indicate database generation progress
    /// </summary>
    public class ProgressForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button _stopButton;
        private System.Windows.Forms.Label _label;
        private System.ComponentModel.Container components = null;

        private bool _stopped = false;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._stopButton = new System.Windows.Forms.Button();
            this._label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _stopButton
            // 
            this._stopButton.Location = new System.Drawing.Point(99, 58);
            this._stopButton.Name = "_stopButton";
            this._stopButton.Size = new System.Drawing.Size(88, 24);
            this._stopButton.TabIndex = 0;
            this._stopButton.Text = "Stop";
            this._stopButton.Click += new System.EventHandler(this._stopButton_Click);
            // 
            // _label
            // 
            this._label.Location = new System.Drawing.Point(19, 20);
            this._label.Name = "_label";
            this._label.Size = new System.Drawing.Size(251, 21);
            this._label.TabIndex = 1;
            // 
            // ProgressForm
            // 
            this.AcceptButton = this._stopButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(288, 96);
            this.ControlBox = false;
            this.Controls.Add(this._label);
            this.Controls.Add(this._stopButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProgressForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Generating Data";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Construct a new instance
        /// </summary>
        public ProgressForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Check if the stop button was pressed
        /// </summary>
        public bool Stopped
        {
            get
            {
                // Pumps pending window messages so a Stop click can be handled while the caller
                // runs its work on the UI thread. The caller must poll this property to see the
                // click.
                Application.DoEvents();
                return (_stopped);
            }
        }

        /// <summary>
        /// Get / Set the message past to the progress form
        /// </summary>
        public string Message
        {
            get
            {
                return (_label.Text);
            }
            set
            {
                _label.Text = value;
            }
        }

        /// <summary>
        /// Called when the stop button is pressed
        /// </summary>
        private void _stopButton_Click(object sender, System.EventArgs e)
        {
            // Never reset, so once Stop is pressed Stopped stays true for the life of this form.
            _stopped = true;
        }
    }
}
