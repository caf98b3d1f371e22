namespace Infralution.Controls.VirtualTree.Samples.DataSetBrowser {
    using System;
    using System.Data;

    /// <summary>
    /// Typed DataSet holding the customers of the order database
    /// </summary>
    public class OrderDataSet : DataSet {

        private CustomersDataTable _customers;

        /// <summary>
        /// Creates an empty data set
        /// </summary>
        public OrderDataSet() {
            DataSetName = "OrderDataSet";
            _customers = new CustomersDataTable();
            Tables.Add(_customers);
        }

        /// <summary>
        /// The customers table
        /// </summary>
        public CustomersDataTable Customers {
            get { return _customers; }
        }

        /// <summary>
        /// Customers, keyed by CustomerID; CustomerID and CompanyName are required
        /// </summary>
        public class CustomersDataTable : DataTable {

            public CustomersDataTable() : base("Customers") {
                DataColumn id = Columns.Add("CustomerID", typeof(string));
                id.AllowDBNull = false;
                Columns.Add("CompanyName", typeof(string)).AllowDBNull = false;
                foreach (string name in new string[] { "ContactName", "Address", "City", "Country", "PostalCode", "Phone", "Fax" }) {
                    Columns.Add(name, typeof(string));
                }
                PrimaryKey = new DataColumn[] { id };
            }

            /// <summary>
            /// Creates a customer row that is not yet in the table
            /// </summary>
            public CustomersRow NewCustomersRow() {
                return (CustomersRow)NewRow();
            }

            protected override Type GetRowType() {
                return typeof(CustomersRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new CustomersRow(builder);
            }
        }

        /// <summary>
        /// A customer; empty text is stored as no value, which reads as null, so that a required
        /// column left empty is refused when the row is added
        /// </summary>
        public class CustomersRow : DataRow {

            internal CustomersRow(DataRowBuilder builder) : base(builder) {
            }

            public string CustomerID {
                get { return GetText("CustomerID"); }
                set { SetText("CustomerID", value); }
            }

            public string CompanyName {
                get { return GetText("CompanyName"); }
                set { SetText("CompanyName", value); }
            }

            public string ContactName {
                get { return GetText("ContactName"); }
                set { SetText("ContactName", value); }
            }

            public string Address {
                get { return GetText("Address"); }
                set { SetText("Address", value); }
            }

            public string City {
                get { return GetText("City"); }
                set { SetText("City", value); }
            }

            public string Country {
                get { return GetText("Country"); }
                set { SetText("Country", value); }
            }

            public string PostalCode {
                get { return GetText("PostalCode"); }
                set { SetText("PostalCode", value); }
            }

            public string Phone {
                get { return GetText("Phone"); }
                set { SetText("Phone", value); }
            }

            public string Fax {
                get { return GetText("Fax"); }
                set { SetText("Fax", value); }
            }

            private string GetText(string column) {
                return IsNull(column) ? null : (string)this[column];
            }

            private void SetText(string column, string value) {
                this[column] = String.IsNullOrEmpty(value) ? (object)DBNull.Value : value;
            }
        }
    }
}
