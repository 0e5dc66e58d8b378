/*
 * A modal form to pick the name to save under: the user types a new name or selects an existing
 * transaction, whose name is then copied into the text box. The Save button closes with OK only
 * when the trimmed name is not empty; the caller reads SelectedTransactionName afterwards, and the
 * remote storage test sets it before clicking.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.resources;

namespace DorveRix.ZaldaTor.View
{
    /// <summary>
    /// Asks for the name under which the transaction is saved on the server: a new one or that of an existing transaction.
    /// </summary>
    public class SaveTransactionDialog : Form
    {
        private TextBox _nameTextBox;
        private ListView _transactionsListView;

        public string SelectedTransactionName
        {
            // Trims on read, so " Erste " comes back as "Erste" and a name of blanks only counts
            // as empty.
            get { return _nameTextBox.Text.Trim(); }
            // The setter stores the text as given; trimming happens only when it is read.
            set { _nameTextBox.Text = value; }
        }

        public SaveTransactionDialog(ITextProvider textProvider, List<TransactionMetadata> transactions)
        {
            Text = textProvider.GetText(TextKeys.DIALOG_TITLE_SAVE);
            ClientSize = new Size(640, 360);

            Label nameLabel = new Label();
            nameLabel.Text = textProvider.GetText(TextKeys.PROPERTY_NAME);
            nameLabel.Location = new Point(8, 11);
            nameLabel.Size = new Size(80, 20);
            Controls.Add(nameLabel);

            _nameTextBox = new TextBox();
            _nameTextBox.Location = new Point(90, 8);
            _nameTextBox.Size = new Size(ClientSize.Width - 98, 20);
            Controls.Add(_nameTextBox);

            _transactionsListView = new ListView();
            _transactionsListView.Location = new Point(8, 36);
            _transactionsListView.Size = new Size(ClientSize.Width - 16, ClientSize.Height - 80);
            // Selecting a row overwrites whatever was typed; clearing the selection leaves the
            // text as it is.
            _transactionsListView.SelectedIndexChanged += transactionsListView_SelectedIndexChanged;
            ControlUtil.InitializeTransactionListView(_transactionsListView, textProvider);
            ControlUtil.UpdateTransactionsListView(_transactionsListView, transactions, textProvider);
            Controls.Add(_transactionsListView);

            // Unlike the other dialogs the Save button gets no DialogResult here; saveButton_Click
            // sets it, so an empty name keeps the form open.
            ControlUtil.AddDialogButtons(this, textProvider.GetText(TextKeys.BUTTON_SAVE), textProvider.GetText(TextKeys.BUTTON_CANCEL)).Click += saveButton_Click;
        }

        private void transactionsListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_transactionsListView.SelectedItems.Count > 0)
            {
                _nameTextBox.Text = _transactionsListView.SelectedItems[0].Text;
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            if (!StringUtil.IsEmpty(SelectedTransactionName))
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
