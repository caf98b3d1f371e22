/*
 * A modal dialog that gathers a new customer's details into a row of an OrderDataSet's customers
 * table and commits that row only when the user confirms. The dataset constructor creates a
 * detached row and binds each text box's Text to one column of it, so typing fills the row
 * directly. The OK and Cancel buttons set DialogResult, which OnClosing reads to decide whether to
 * add the row. If the add throws, the error is shown and the close is cancelled so the input can
 * be corrected. Callers read NewCustomerRow after the dialog returns.
 */
namespace Infralution.Controls.VirtualTree.Samples.DataSetBrowser {
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Form to add customers to the database
    /// </summary>
    public class NewCustomerForm : System.Windows.Forms.Form {

        /// <summary>
        /// Labels and text boxes come in pairs, laid out in rows of one label and one text box.
        /// TabIndex alternates label then box from 0 to 17, so tabbing visits the boxes top to
        /// bottom.
        /// </summary>
        private System.Windows.Forms.Label      _idLabel;
        private System.Windows.Forms.TextBox    _idText;
        private System.Windows.Forms.TextBox    _companyText;
        private System.Windows.Forms.Label      _companyLabel;
        private System.Windows.Forms.TextBox    _contactText;
        private System.Windows.Forms.Label      _contactLabel;
        private System.Windows.Forms.TextBox    _addressText;
        private System.Windows.Forms.Label      _addressLabel;
        private System.Windows.Forms.TextBox    _cityText;
        private System.Windows.Forms.Label      _cityLabel;
        private System.Windows.Forms.TextBox    _codeText;
        private System.Windows.Forms.Label      _codeLabel;
        private System.Windows.Forms.TextBox    _countryText;
        private System.Windows.Forms.Label      _countryLabel;
        private System.Windows.Forms.TextBox    _faxText;
        private System.Windows.Forms.Label      _faxLabel;
        private System.Windows.Forms.TextBox    _phoneText;
        private System.Windows.Forms.Label      _phoneLabel;
        /// <summary>
        /// The two buttons carry DialogResult OK and Cancel, which OnClosing tests. They are also
        /// the form's AcceptButton and CancelButton, so Enter and Esc close the form the same way
        /// as clicking them.
        /// </summary>
        private System.Windows.Forms.Button     _okButton;
        private System.Windows.Forms.Button     _cancelButton;

        /// <summary>
        /// Starts null and InitializeComponent never assigns it, so Dispose normally finds nothing
        /// here to release.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Created detached from the customers table; it only joins the table's rows once OnClosing
        /// adds it.
        /// </summary>
        private OrderDataSet.CustomersRow _newRow;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            // Other managed objects are only touched when called from Dispose, not from the
            // finalizer.
            if( disposing ) {
                // The null check lets Dispose run when no components container was ever created.
                if(components != null) {
                    components.Dispose();
                }
            }
            // Runs on both the Dispose and finalizer paths so the base Form releases its own
            // resources, including the child controls.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewCustomerForm));
            this._idLabel = new System.Windows.Forms.Label();
            this._idText = new System.Windows.Forms.TextBox();
            this._companyText = new System.Windows.Forms.TextBox();
            this._companyLabel = new System.Windows.Forms.Label();
            this._contactText = new System.Windows.Forms.TextBox();
            this._contactLabel = new System.Windows.Forms.Label();
            this._addressText = new System.Windows.Forms.TextBox();
            this._addressLabel = new System.Windows.Forms.Label();
            this._cityText = new System.Windows.Forms.TextBox();
            this._cityLabel = new System.Windows.Forms.Label();
            this._codeText = new System.Windows.Forms.TextBox();
            this._codeLabel = new System.Windows.Forms.Label();
            this._countryText = new System.Windows.Forms.TextBox();
            this._countryLabel = new System.Windows.Forms.Label();
            this._faxText = new System.Windows.Forms.TextBox();
            this._faxLabel = new System.Windows.Forms.Label();
            this._phoneText = new System.Windows.Forms.TextBox();
            this._phoneLabel = new System.Windows.Forms.Label();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _idLabel
            // 
            this._idLabel.Location = new System.Drawing.Point(24, 16);
            this._idLabel.Name = "_idLabel";
            this._idLabel.Size = new System.Drawing.Size(96, 16);
            this._idLabel.TabIndex = 0;
            this._idLabel.Text = "Customer ID";
            this._idLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _idText
            // 
            this._idText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this._idText.Location = new System.Drawing.Point(128, 16);
            this._idText.Name = "_idText";
            this._idText.Size = new System.Drawing.Size(160, 20);
            this._idText.TabIndex = 1;
            // 
            // _companyText
            // 
            this._companyText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this._companyText.Location = new System.Drawing.Point(128, 47);
            this._companyText.Name = "_companyText";
            this._companyText.Size = new System.Drawing.Size(160, 20);
            this._companyText.TabIndex = 3;
            // 
            // _companyLabel
            // 
            this._companyLabel.Location = new System.Drawing.Point(24, 48);
            this._companyLabel.Name = "_companyLabel";
            this._companyLabel.Size = new System.Drawing.Size(96, 16);
            this._companyLabel.TabIndex = 2;
            this._companyLabel.Text = "Company Name";
            this._companyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _contactText
            // 
            this._contactText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this._contactText.Location = new System.Drawing.Point(128, 78);
            this._contactText.Name = "_contactText";
            this._contactText.Size = new System.Drawing.Size(160, 20);
            this._contactText.TabIndex = 5;
            // 
            // _contactLabel
            // 
            this._contactLabel.Location = new System.Drawing.Point(24, 80);
            this._contactLabel.Name = "_contactLabel";
            this._contactLabel.Size = new System.Drawing.Size(96, 16);
            this._contactLabel.TabIndex = 4;
            this._contactLabel.Text = "Contact";
            this._contactLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _addressText
            // 
            this._addressText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this._addressText.Location = new System.Drawing.Point(128, 109);
            this._addressText.Multiline = true;
            this._addressText.Name = "_addressText";
            this._addressText.Size = new System.Drawing.Size(160, 32);
            this._addressText.TabIndex = 7;
            // 
            // _addressLabel
            // 
            this._addressLabel.Location = new System.Drawing.Point(24, 112);
            this._addressLabel.Name = "_addressLabel";
            this._addressLabel.Size = new System.Drawing.Size(96, 16);
            this._addressLabel.TabIndex = 6;
            this._addressLabel.Text = "Address";
            this._addressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _cityText
            // 
            this._cityText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this._cityText.Location = new System.Drawing.Point(128, 152);
            this._cityText.Name = "_cityText";
            this._cityText.Size = new System.Drawing.Size(160, 20);
            this._cityText.TabIndex = 9;
            // 
            // _cityLabel
            // 
            this._cityLabel.Location = new System.Drawing.Point(24, 154);
            this._cityLabel.Name = "_cityLabel";
            this._cityLabel.Size = new System.Drawing.Size(96, 16);
            this._cityLabel.TabIndex = 8;
            this._cityLabel.Text = "City";
            this._cityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _codeText
            // 
            this._codeText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this._codeText.Location = new System.Drawing.Point(128, 183);
            this._codeText.Name = "_codeText";
            this._codeText.Size = new System.Drawing.Size(160, 20);
            this._codeText.TabIndex = 11;
            // 
            // _codeLabel
            // 
            this._codeLabel.Location = new System.Drawing.Point(24, 185);
            this._codeLabel.Name = "_codeLabel";
            this._codeLabel.Size = new System.Drawing.Size(96, 16);
            this._codeLabel.TabIndex = 10;
            this._codeLabel.Text = "Post Code";
            this._codeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _countryText
            // 
            this._countryText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this._countryText.Location = new System.Drawing.Point(128, 214);
            this._countryText.Name = "_countryText";
            this._countryText.Size = new System.Drawing.Size(160, 20);
            this._countryText.TabIndex = 13;
            // 
            // _countryLabel
            // 
            this._countryLabel.Location = new System.Drawing.Point(24, 216);
            this._countryLabel.Name = "_countryLabel";
            this._countryLabel.Size = new System.Drawing.Size(96, 16);
            this._countryLabel.TabIndex = 12;
            this._countryLabel.Text = "Country";
            this._countryLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _faxText
            // 
            this._faxText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this._faxText.Location = new System.Drawing.Point(128, 245);
            this._faxText.Name = "_faxText";
            this._faxText.Size = new System.Drawing.Size(160, 20);
            this._faxText.TabIndex = 15;
            // 
            // _faxLabel
            // 
            this._faxLabel.Location = new System.Drawing.Point(24, 247);
            this._faxLabel.Name = "_faxLabel";
            this._faxLabel.Size = new System.Drawing.Size(96, 16);
            this._faxLabel.TabIndex = 14;
            this._faxLabel.Text = "Fax";
            this._faxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _phoneText
            // 
            this._phoneText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this._phoneText.Location = new System.Drawing.Point(128, 276);
            this._phoneText.Name = "_phoneText";
            this._phoneText.Size = new System.Drawing.Size(160, 20);
            this._phoneText.TabIndex = 17;
            // 
            // _phoneLabel
            // 
            this._phoneLabel.Location = new System.Drawing.Point(24, 278);
            this._phoneLabel.Name = "_phoneLabel";
            this._phoneLabel.Size = new System.Drawing.Size(96, 16);
            this._phoneLabel.TabIndex = 16;
            this._phoneLabel.Text = "Phone";
            this._phoneLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _okButton
            // 
            this._okButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okButton.Location = new System.Drawing.Point(224, 312);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(64, 24);
            this._okButton.TabIndex = 18;
            this._okButton.Text = "OK";
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(160, 312);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(64, 24);
            this._cancelButton.TabIndex = 19;
            this._cancelButton.Text = "Cancel";
            // 
            // NewCustomerForm
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(304, 354);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._phoneText);
            this.Controls.Add(this._faxText);
            this.Controls.Add(this._countryText);
            this.Controls.Add(this._codeText);
            this.Controls.Add(this._cityText);
            this.Controls.Add(this._addressText);
            this.Controls.Add(this._contactText);
            this.Controls.Add(this._companyText);
            this.Controls.Add(this._idText);
            this.Controls.Add(this._phoneLabel);
            this.Controls.Add(this._faxLabel);
            this.Controls.Add(this._countryLabel);
            this.Controls.Add(this._codeLabel);
            this.Controls.Add(this._cityLabel);
            this.Controls.Add(this._addressLabel);
            this.Controls.Add(this._contactLabel);
            this.Controls.Add(this._companyLabel);
            this.Controls.Add(this._idLabel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1000, 392);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(312, 392);
            this.Name = "NewCustomerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add New Customer";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Initializes a new instance of NewCustomerForm with no data sources.
        /// </summary>
        public NewCustomerForm() {
            // Only lays out the controls: no row is created and no bindings are added, so values
            // typed into the boxes are not stored anywhere.
            InitializeComponent();
        }

        /// <summary>
        /// The new customers row
        /// </summary>
        public OrderDataSet.CustomersRow NewCustomerRow {
            // Null when the form was built with the parameterless constructor.
            get { return _newRow; }
        }

        /// <summary>
        /// Initialises a new instance of this form using the specified
        /// customer database
        /// </summary>
        public NewCustomerForm( OrderDataSet dataset ) {
            // Must run before the bindings below, since it creates the text boxes they attach to.
            InitializeComponent();

            // make sure the default view for the table has been created
            dataset.Customers.DefaultView.GetType();

            // create a new customer row
            _newRow = dataset.Customers.NewCustomersRow();

            // bind controls to data fields
            _idText.DataBindings.Add( new Binding( "Text", _newRow, "CustomerID" ) );
            // Each binding writes its text box back into the detached row, so the row holds the
            // entered values before it is added.
            _companyText.DataBindings.Add( new Binding( "Text", _newRow, "CompanyName" ) );
            _contactText.DataBindings.Add( new Binding( "Text", _newRow, "ContactName" ) );
            _addressText.DataBindings.Add( new Binding( "Text", _newRow, "Address" ) );
            _cityText.DataBindings.Add( new Binding( "Text", _newRow, "City" ) );
            _countryText.DataBindings.Add( new Binding( "Text", _newRow, "Country" ) );
            // The box labelled Post Code maps to the PostalCode column. The bindings need not
            // follow the on-screen order, because each one ties a single box to a single column.
            _codeText.DataBindings.Add( new Binding( "Text", _newRow, "PostalCode" ) );
            _phoneText.DataBindings.Add( new Binding( "Text", _newRow, "Phone" ) );
            _faxText.DataBindings.Add( new Binding( "Text", _newRow, "Fax" ) );
        }

        /// <summary>
        /// Adds the new row to the customers table when the form closes
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            // add the new row to the customers table if ok was pressed
            if (DialogResult == DialogResult.OK) {
                // Any other DialogResult skips the add, leaving the row detached so the table
                // never sees it.
                try {
                    // Adding the row checks the table's constraints, so a duplicate key or a
                    // missing required value throws here and the row stays detached.
                    _newRow.Table.Rows.Add(_newRow);
                } catch (Exception ex) {
                    // Only the exception's message is shown, prefixed with "Error in data:" under
                    // the caption "Data Error".
                    MessageBox.Show(string.Format("Error in data: {0}", ex.Message), "Data Error");
                    // Cancelling the close keeps the dialog open with the entered values so the
                    // user can correct them and press OK again.
                    e.Cancel = true;
                }
            }
            // Called after the add so Closing handlers see e.Cancel already set when the data was
            // rejected.
            base.OnClosing(e);
        }
    }

}
