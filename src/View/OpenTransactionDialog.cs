/*
 * A modal list of the server's transactions from which the user opens one or deletes entries. The
 * list is filled once from the metadata passed in; the Open button, a double click and the Delete
 * button all act on the first selected row. Deleting asks for confirmation, hands the row's Tag to
 * the deleteTransaction delegate and removes the row, so the list stays in step without reloading.
 * After OK the caller reads SelectedTransactionName.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.Utils.Delegates;
using DorveRix.ZaldaTor.resources;

namespace DorveRix.ZaldaTor.View
{
    /// <summary>
    /// Lists the transactions of the server to open one of them or to delete them.
    /// </summary>
    public class OpenTransactionDialog : Form
    {
        private ITextProvider _textProvider;
        private StringDelegate _deleteTransaction;
        private ListView _transactionsListView;

        public string SelectedTransactionName
        {
            // Null when nothing is selected; both click handlers use that null as their
            // no-selection check.
            get { return _transactionsListView.SelectedItems.Count > 0 ? _transactionsListView.SelectedItems[0].Text : null; }
        }

        public OpenTransactionDialog(ITextProvider textProvider, List<TransactionMetadata> transactions, StringDelegate deleteTransaction)
        {
            _textProvider = textProvider;
            _deleteTransaction = deleteTransaction;
            Text = textProvider.GetText(TextKeys.DIALOG_TITLE_OPEN);
            ClientSize = new Size(640, 360);

            _transactionsListView = new ListView();
            // HideSelection false keeps the chosen row highlighted while the focus is on a button.
            _transactionsListView.HideSelection = false;
            _transactionsListView.Location = new Point(8, 8);
            _transactionsListView.Size = new Size(ClientSize.Width - 16, ClientSize.Height - 52);
            // A double click on a row goes through the same handler as the Open button.
            _transactionsListView.DoubleClick += openButton_Click;
            ControlUtil.InitializeTransactionListView(_transactionsListView, textProvider);
            ControlUtil.UpdateTransactionsListView(_transactionsListView, transactions, textProvider);
            Controls.Add(_transactionsListView);

            Button openButton = ControlUtil.AddDialogButtons(this, textProvider.GetText(TextKeys.BUTTON_OPEN), textProvider.GetText(TextKeys.BUTTON_CANCEL));
            openButton.Click += openButton_Click;

            Button deleteButton = new Button();
            deleteButton.Text = textProvider.GetText(TextKeys.BUTTON_DELETE);
            // The Delete button sits at the left edge on the height of the dialog buttons, taken
            // from the returned Open button's Top.
            deleteButton.Location = new Point(8, openButton.Top);
            deleteButton.Click += deleteButton_Click;
            Controls.Add(deleteButton);
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            // Without a selection the click is ignored and the dialog stays open.
            if (SelectedTransactionName != null)
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            if (SelectedTransactionName == null)
            {
                return;
            }
            ListViewItem item = _transactionsListView.SelectedItems[0];
            // The prompt text takes the transaction's displayed name as its parameter.
            DialogResult answer = MessageBox.Show(_textProvider.GetText(TextKeys.DIALOG_TEXT_DELETE_TRANSACTION_PROMPT, item.Text),
                _textProvider.GetText(TextKeys.DIALOG_TITLE_DELETE_PROMPT), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (DialogResult.Yes.Equals(answer))
            {
                // The delegate gets the row's Tag, not its displayed Text; the row is removed only
                // after the delegate returns, so an exception from it leaves the row in place.
                _deleteTransaction((string)item.Tag);
                _transactionsListView.Items.Remove(item);
            }
        }
    }
}
