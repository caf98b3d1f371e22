/*
 * Shows a modal dialog for editing one part's stock level with a numeric up-down box. A caller
 * sets Part, which writes the part's name into the heading label, then sets StockLevel; after the
 * dialog closes it reads StockLevel back. The OK and Cancel buttons set DialogResult, which the
 * caller checks to decide whether to keep the new value.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infralution.Controls.VirtualTree.Samples.CustomTypeEditor
{
	/// <summary>
	/// Form used to edit the stock level of a part.
	/// </summary>
	public class StockLevelForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.NumericUpDown _valueUpDown;
		private System.Windows.Forms.Label _label;
		private System.Windows.Forms.Button _okButton;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.Label _partLabel;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private Part _part;

		public StockLevelForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        public Part Part
        {
            get { return _part; }
            set { _part = value; _label.Text = string.Format("Stock levels for: {0}",_part.Name); }
        }

        public int StockLevel
        {
            get { return (int) _valueUpDown.Value; }
            set
            {
                // Clamps to 0..Maximum because NumericUpDown.Value throws when set outside its
                // range; with the default Maximum of 100, 150 becomes 100 and -5 becomes 0.
                if (value < 0) value = 0;
                if (value > _valueUpDown.Maximum) value = (int) _valueUpDown.Maximum;
                _valueUpDown.Value = value;
            }
        }
		
		/// <summary>
		/// Clean up any resources being used.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StockLevelForm));
            this._valueUpDown = new System.Windows.Forms.NumericUpDown();
            this._label = new System.Windows.Forms.Label();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._partLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._valueUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // _valueUpDown
            // 
            this._valueUpDown.Location = new System.Drawing.Point(120, 56);
            this._valueUpDown.Name = "_valueUpDown";
            this._valueUpDown.Size = new System.Drawing.Size(80, 20);
            this._valueUpDown.TabIndex = 0;
            // 
            // _label
            // 
            this._label.Location = new System.Drawing.Point(8, 8);
            this._label.Name = "_label";
            this._label.Size = new System.Drawing.Size(192, 32);
            this._label.TabIndex = 1;
            this._label.Text = "Stock Levels for :";
            // 
            // _okButton
            // 
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okButton.Location = new System.Drawing.Point(136, 88);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(64, 24);
            this._okButton.TabIndex = 2;
            this._okButton.Text = "OK";
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(72, 88);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(64, 24);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "Cancel";
            // 
            // _partLabel
            // 
            this._partLabel.Location = new System.Drawing.Point(16, 54);
            this._partLabel.Name = "_partLabel";
            this._partLabel.Size = new System.Drawing.Size(96, 24);
            this._partLabel.TabIndex = 4;
            this._partLabel.Text = "Number of Parts";
            this._partLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // StockLevelForm
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(210, 128);
            this.Controls.Add(this._partLabel);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._label);
            this.Controls.Add(this._valueUpDown);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StockLevelForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Stock Levels";
            ((System.ComponentModel.ISupportInitialize)(this._valueUpDown)).EndInit();
            this.ResumeLayout(false);
        }
		#endregion
	}
}
