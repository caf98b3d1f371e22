/*
 * Opens NewCustomerForm over an OrderDataSet as a modal dialog and answers it from a timer while
 * ShowDialog runs. Add fills the three boxes and presses OK once. Any other window that appears is
 * taken as a message box: its title is recorded and its OK pressed. Once the dialog is the only
 * visible window left, it is cancelled. A new ID adds one row and shows no message. A repeated or
 * empty ID shows one "Data Error" box and leaves the row count at 1.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree.Samples.DataSetBrowser;
using Xunit;
using static Tests.TreeDriver;

namespace Tests
{
    public class NewCustomerFormTests
    {
        [Fact]
        public void OkAddsTheCustomerButADuplicateOrEmptyIdIsRefusedAndTheDialogStays()
        {
            OrderDataSet dataset = new OrderDataSet();
            Assert.Equal(new string[0], Add(dataset, "ALFKI", "Alfreds Futterkiste", "Berlin"));
            Assert.Equal(1, dataset.Customers.Rows.Count);
            OrderDataSet.CustomersRow customer = (OrderDataSet.CustomersRow)dataset.Customers.Rows[0];
            Assert.Equal("ALFKI", customer.CustomerID);
            Assert.Equal("Alfreds Futterkiste", customer.CompanyName);
            Assert.Equal("Berlin", customer.City);
            // Fax was never filled in, so the new row leaves it null.
            Assert.Null(customer.Fax);

            Assert.Equal(new[] { "Data Error" }, Add(dataset, "ALFKI", "Other", "Paris"));
            Assert.Equal(new[] { "Data Error" }, Add(dataset, "", "Other", "Paris"));
            Assert.Equal(1, dataset.Customers.Rows.Count);
        }

        /// <summary>
        /// Fill in a new customer and press OK; where the dialog stays open, press Cancel
        /// </summary>
        /// <returns>The titles of the message boxes shown</returns>
        private static string[] Add(OrderDataSet dataset, string id, string company, string city)
        {
            List<string> messages = new List<string>();
            using (NewCustomerForm form = new NewCustomerForm(dataset))
            {
                bool filled = false;
                // The callback runs for every visible window on each tick; returning true stops
                // the timer.
                Answer(delegate { form.ShowDialog(); }, delegate(Form open)
                {
                    if (open != form)
                    {
                        messages.Add(open.Text);
                        ClickButton(open, "OK");
                    }
                    else if (!filled)
                    {
                        Field<TextBox>(form, "_idText").Text = id;
                        Field<TextBox>(form, "_companyText").Text = company;
                        Field<TextBox>(form, "_cityText").Text = city;
                        // ValidateChildren runs the boxes' validation as leaving them would,
                        // before OK is pressed.
                        form.ValidateChildren();
                        filled = true;
                        ClickButton(form, "OK");
                    }
                    else if (Application.OpenForms.Cast<Form>().All(other => other == form || !other.Visible))
                    {
                        Assert.Equal(id, Field<TextBox>(form, "_idText").Text);
                        ClickButton(form, "Cancel");
                        return true;
                    }
                    return false;
                });
            }
            return messages.ToArray();
        }
    }
}
