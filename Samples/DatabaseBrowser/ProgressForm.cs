/*
 * A small dialog shows a progress message and lets the user end a long loop that runs on the UI
 * thread. The caller sets Message at each step and polls Stopped. Polling Stopped pumps pending
 * window messages, so a Stop click or a window close can set the flag.
 */
using System;
using System.Windows.Forms;

namespace Infralution.Controls.VirtualTree.Samples.DatabaseBrowser
{
	public class ProgressForm : Form
	{
        private Button _stopButton;
        private Label _label;
		private System.ComponentModel.Container components;

        /// <summary>
        /// Set by the Stop button or by the form closing, and never cleared once set.
        /// </summary>
        private bool _stopped = false;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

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
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(288, 96);
            this.Controls.Add(this._label);
            this.Controls.Add(this._stopButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Generating Data";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressForm_FormClosing);
            this.ResumeLayout(false);
		}


        /// <summary>
        /// Create a new instance of the form
        /// </summary>
        public ProgressForm()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Flag indicating if the stop button was clicked
        /// </summary>
        public bool Stopped
        {
            get
            {
                // DoEvents runs queued clicks, close requests and repaints, which would otherwise
                // wait until the caller's loop ends.
                Application.DoEvents();
                return _stopped;
            }
        }


        /// <summary>
        /// Set the current message
        /// </summary>
        public string Message
        {
            get { return _label.Text; }
            set { _label.Text = value; }
        }
 
        /// <summary>
        /// Stop
        /// </summary>
        private void _stopButton_Click(object sender, System.EventArgs e)
        {
            _stopped = true;
        }

        /// <summary>
        /// Stop when form is closed
        /// </summary>
        private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            _stopped = true;
        }
	}
}
