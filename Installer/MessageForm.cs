/*
 * Shows a small borderless, topmost window centred on screen, with an icon beside a status label.
 * Callers set Message to change the text. The form draws its own raised 3D edge because it has no
 * window frame.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infralution.Controls.VirtualTree.Installer
{
	/// <summary>
	/// Displays the progress of the installation.
	/// </summary>
	public class MessageForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Label _label;
		private System.Windows.Forms.PictureBox _iconBox;

        private System.ComponentModel.Container components = null;

		public MessageForm()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Setting Message forces a synchronous repaint of the form, the label and the icon, so the
        /// new text appears at once without waiting for queued paint messages.
        /// </summary>
        public string Message
        {
            get 
            { 
                return _label.Text;
            }
            set 
            {
                this.Refresh();
                _label.Text = value;
                _label.Refresh();
                _iconBox.Refresh();
            }
        }

        /// <summary>
        /// Extra drawing code to draw the raised border around the window
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint (e);
            // The raised edge is drawn after the base paint so it sits on top. It covers the full
            // Width and Height, because FormBorderStyle.None leaves no frame.
            ControlPaint.DrawBorder3D(e.Graphics, 0, 0, this.Width, this.Height, Border3DStyle.Raised);
        }
	
		/// <summary>
		/// Dispose of any resources
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageForm));
            this._label = new System.Windows.Forms.Label();
            this._iconBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._iconBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _label
            // 
            this._label.Location = new System.Drawing.Point(64, 8);
            this._label.Name = "_label";
            this._label.Size = new System.Drawing.Size(208, 48);
            this._label.TabIndex = 3;
            this._label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _iconBox
            // 
            this._iconBox.Image = ((System.Drawing.Image)(resources.GetObject("_iconBox.Image")));
            this._iconBox.Location = new System.Drawing.Point(16, 16);
            this._iconBox.Name = "_iconBox";
            this._iconBox.Size = new System.Drawing.Size(32, 32);
            this._iconBox.TabIndex = 2;
            this._iconBox.TabStop = false;
            // 
            // MessageForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(288, 64);
            this.ControlBox = false;
            this.Controls.Add(this._label);
            this.Controls.Add(this._iconBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MessageForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Virtual Tree Installer";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this._iconBox)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

	}
}
