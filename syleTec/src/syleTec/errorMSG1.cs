using System;
using System.Drawing;
using System.Windows.Forms;

namespace syleTec
{
    /// <summary>
    /// The program's message dialog. showErrorMsg shows an error's title and text modally, with
    /// OK, or with Yes / No / Cancel for hdControl's power-scheme question; the answer is left in
    /// DialogResult.
    /// </summary>
    public class errorMSG1 : Form
    {
        private TextBox textBox1;
        private FlowLayoutPanel panel1;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonNo;
        private Button buttonYes;

        public errorMSG1()
        {
            textBox1 = new TextBox();
            textBox1.Multiline = true;
            textBox1.ReadOnly = true;
            textBox1.ScrollBars = ScrollBars.Vertical;
            textBox1.Dock = DockStyle.Fill;

            // The buttons flow from the right, so Cancel stands rightmost and Yes leftmost.
            panel1 = new FlowLayoutPanel();
            panel1.FlowDirection = FlowDirection.RightToLeft;
            panel1.Dock = DockStyle.Bottom;
            panel1.Height = 34;
            buttonOK = addButton("OK", DialogResult.OK);
            buttonCancel = addButton("Cancel", DialogResult.Cancel);
            buttonNo = addButton("No", DialogResult.No);
            buttonYes = addButton("Yes", DialogResult.Yes);

            // The text box is added first so that it fills what the button panel leaves.
            Controls.Add(textBox1);
            Controls.Add(panel1);
            ClientSize = new Size(480, 320);
            // Without a close box the dialog ends only through its buttons.
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
        }

        private Button addButton(String text, DialogResult result)
        {
            Button button = new Button();
            button.Text = text;
            button.DialogResult = result;
            panel1.Controls.Add(button);
            return button;
        }

        public void showErrorMsg(error err)
        {
            Text = err.title;
            // A multiline TextBox breaks lines only at "\r\n".
            textBox1.Text = err.text.Replace("\n", Environment.NewLine);
            textBox1.Select(0, 0);
            Boolean question = (err.errorCode == hdControl.pwrSchemeQuestion);
            buttonOK.Visible = !question;
            buttonYes.Visible = question;
            buttonNo.Visible = question;
            buttonCancel.Visible = question;
            ShowDialog();
        }
    }
}
