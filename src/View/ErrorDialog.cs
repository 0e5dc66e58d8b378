/*
 * A modal form that collects a free-text description from the user; the caller reads UserMessage
 * after the form closes with OK, and the remote storage test finds that text in the stored error
 * report.
 */
using System.Drawing;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.resources;

namespace DorveRix.ZaldaTor.View
{
    /// <summary>
    /// Asks the user after an unexpected error to describe what they did, for the error report.
    /// </summary>
    public class ErrorDialog : Form
    {
        private TextBox _userMessageTextBox;

        public string UserMessage
        {
            // Returns the raw text without any check, so it is empty when the user sends without
            // typing.
            get { return _userMessageTextBox.Text; }
        }

        public ErrorDialog(ITextProvider textProvider)
        {
            Text = textProvider.GetText(TextKeys.DIALOG_TITLE_SEND_ERROR_REPORT);
            ClientSize = new Size(420, 240);

            Label errorOccuredLabel = new Label();
            errorOccuredLabel.Text = textProvider.GetText(TextKeys.LABEL_ERROR_OCCURED);
            errorOccuredLabel.Font = new Font(errorOccuredLabel.Font, FontStyle.Bold);
            errorOccuredLabel.Location = new Point(8, 8);
            errorOccuredLabel.Size = new Size(ClientSize.Width - 16, 20);
            Controls.Add(errorOccuredLabel);

            Label descriptionLabel = new Label();
            descriptionLabel.Text = textProvider.GetText(TextKeys.LABEL_ERROR_DESCRIPTION);
            descriptionLabel.Location = new Point(8, 32);
            descriptionLabel.Size = new Size(ClientSize.Width - 16, 20);
            Controls.Add(descriptionLabel);

            _userMessageTextBox = new TextBox();
            // Multiline with a vertical scroll bar lets longer descriptions wrap and scroll
            // instead of running off the side.
            _userMessageTextBox.Multiline = true;
            _userMessageTextBox.ScrollBars = ScrollBars.Vertical;
            _userMessageTextBox.Location = new Point(8, 56);
            // The box fills the space between the labels and the button row: the client height
            // minus 100 gives 140 pixels in the 240-pixel form, from y 56 down to 196.
            _userMessageTextBox.Size = new Size(ClientSize.Width - 16, ClientSize.Height - 100);
            Controls.Add(_userMessageTextBox);

            // Setting DialogResult on the returned Send button makes a click close the modal form
            // with OK without a click handler; the text is not validated.
            ControlUtil.AddDialogButtons(this, textProvider.GetText(TextKeys.BUTTON_SEND), textProvider.GetText(TextKeys.BUTTON_CANCEL)).DialogResult = DialogResult.OK;
        }
    }
}
