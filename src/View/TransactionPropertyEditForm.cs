/*
 * A modal editor for the current transaction's properties that works on a copy, so the transaction
 * changes only on OK. The form learns the session as an observer through OnNext; Initialize must
 * run after at least one OnNext and before each showing, since it sets the texts, copies the
 * properties and rebuilds one edit row per property. OK checks every edit control and, when all
 * pass, sends a modify command with the edited copy through the command executor; Cancel leaves
 * the transaction untouched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.resources;

namespace DorveRix.ZaldaTor.View
{
    /// <summary>
    /// Dialog to edit the properties of the current transaction (timeout, language, manual pauses).
    /// </summary>
    public class TransactionPropertyEditForm : Form, IObserver<TransactionSession>
    {
        private ITextProvider _textProvider;
        private EditControlFactory _editControlFactory;
        private ApplicationController.CommandExecutorDelegate _commandExecutor;
        private CommandFactory _commandFactory;
        private TransactionSession _transactionSession;
        /// <summary>
        /// Replaced by a fresh copy on each Initialize, so edits abandoned with Cancel do not carry
        /// over to the next opening.
        /// </summary>
        private IList<Property> _propertyListCopy;
        private Panel _propertyPanel;
        private RowLayouter _rowLayouter;
        private Button _okButton;

        public TransactionPropertyEditForm(ITextProvider textProvider, EditControlFactory editControlFactory, ApplicationController.CommandExecutorDelegate commandExecutor, CommandFactory commandFactory)
        {
            _textProvider = textProvider;
            _editControlFactory = editControlFactory;
            _commandExecutor = commandExecutor;
            _commandFactory = commandFactory;
            _transactionSession = null;
            _propertyListCopy = null;

            ClientSize = new Size(480, 260);
            _propertyPanel = new Panel();
            _propertyPanel.Location = new Point(8, 8);
            _propertyPanel.Size = new Size(ClientSize.Width - 16, ClientSize.Height - 52);
            // Anchored on all four sides so the panel grows with the form, and AutoScroll adds
            // scroll bars when the rows do not fit.
            _propertyPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _propertyPanel.AutoScroll = true;
            Controls.Add(_propertyPanel);
            _rowLayouter = new RowLayouter(_propertyPanel, false);

            // Both button texts are null here and are set in Initialize, so the texts follow the
            // provider's language at each opening.
            _okButton = ControlUtil.AddDialogButtons(this, null, null);
            _okButton.Click += okButton_Click;
        }

        /// <summary>
        /// Shows the properties of the current transaction; call before ShowDialog().
        /// </summary>
        public void Initialize()
        {
            Text = _textProvider.GetText(TextKeys.DIALOG_TITLE_TRANSACTION_PROPERTIES);
            _okButton.Text = _textProvider.GetText(TextKeys.BUTTON_OK);
            ((Button)CancelButton).Text = _textProvider.GetText(TextKeys.BUTTON_CANCEL);

            // Throws a NullReferenceException if no session has arrived through OnNext yet.
            _propertyListCopy = PropertyUtil.CopyPropertyList(_transactionSession.Transaction.Properties);
            _rowLayouter.ClearPanel();
            foreach (Property property in _propertyListCopy)
            {
                _rowLayouter.AddControl(_editControlFactory.CreateEditControl(property));
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // CheckAllProperties inspects the controls on the panel; if it returns false the form
            // stays open and no command is sent.
            if (PropertyUtil.CheckAllProperties(_propertyPanel.Controls))
            {
                // The command is built from the copy the edit controls changed, and it runs before
                // the form closes.
                _commandExecutor(_commandFactory.CreateModifyTransactionCommand(_propertyListCopy));
                DialogResult = DialogResult.OK;
            }
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }

        public void OnNext(TransactionSession value)
        {
            // Only the latest session is kept; completion and error notifications are ignored.
            _transactionSession = value;
        }
    }
}
