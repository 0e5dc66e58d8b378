/*
 * A modal form with two labelled text boxes, prefilled from the constructor's user name and
 * password, whose current texts the caller reads through UserName and Password after OK.
 */
using System.Drawing;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.resources;

namespace DorveRix.ZaldaTor.View
{
    /// <summary>
    /// Asks for the user name and password of the Watchdog24 server.
    /// </summary>
    public class LoginDialog : Form
    {
        private TextBox _userNameTextBox;
        private TextBox _passwordTextBox;

        public string UserName
        {
            get { return _userNameTextBox.Text; }
        }

        public string Password
        {
            get { return _passwordTextBox.Text; }
        }

        public LoginDialog(ITextProvider textProvider, string userName, string password)
        {
            Text = textProvider.GetText(TextKeys.DIALOG_TITLE_LOGIN);
            ClientSize = new Size(320, 120);

            _userNameTextBox = addField(textProvider.GetText(TextKeys.LABEL_USERNAME), userName, 12);
            // The rows are 32 pixels apart (y 12 and 44); the password box then masks its
            // characters with the system password character.
            _passwordTextBox = addField(textProvider.GetText(TextKeys.LABEL_PASSWORD), password, 44);
            _passwordTextBox.UseSystemPasswordChar = true;

            // The OK button closes the form with DialogResult.OK on its own; nothing is checked
            // here, so empty names reach the caller.
            ControlUtil.AddDialogButtons(this, textProvider.GetText(TextKeys.BUTTON_OK), textProvider.GetText(TextKeys.BUTTON_CANCEL)).DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Adds a label at x 8, moved down 3 pixels to line up with the box's text, and a text box
        /// from x 120 to 8 pixels short of the right edge (192 wide in the 320-pixel form); returns
        /// the box so the caller can keep it in a field.
        /// </summary>
        private TextBox addField(string labelText, string value, int positionY)
        {
            Label label = new Label();
            label.Text = labelText;
            label.Location = new Point(8, positionY + 3);
            label.Size = new Size(110, 20);
            Controls.Add(label);

            TextBox textBox = new TextBox();
            textBox.Text = value;
            textBox.Location = new Point(120, positionY);
            textBox.Size = new Size(ClientSize.Width - 128, 20);
            Controls.Add(textBox);
            return textBox;
        }
    }
}
