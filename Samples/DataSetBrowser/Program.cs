namespace Infralution.Controls.VirtualTree.Samples.DataSetBrowser {
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Starts the new customer dialog
    /// </summary>
    public class Program {

        /// <summary>
        /// Shows the dialog again after each customer added, writing the customer's ID and company
        /// to standard output, until it is cancelled
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            OrderDataSet dataset = new OrderDataSet();
            while (true) {
                using (NewCustomerForm form = new NewCustomerForm(dataset)) {
                    if (form.ShowDialog() != DialogResult.OK) {
                        return;
                    }
                    Console.WriteLine("{0} {1}", form.NewCustomerRow.CustomerID, form.NewCustomerRow.CompanyName);
                }
            }
        }
    }
}
