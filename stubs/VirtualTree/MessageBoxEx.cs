// Stands in for the control library's MessageBoxEx: only the question box the samples ask.
using System.Windows.Forms;

namespace Infralution.Common
{
    /// <summary>
    /// Message boxes
    /// </summary>
    public static class MessageBoxEx
    {
        /// <summary>
        /// Ask a question that is answered Yes or No
        /// </summary>
        public static DialogResult ShowQuestion(string title, string text)
        {
            return MessageBox.Show(text, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
    }
}
