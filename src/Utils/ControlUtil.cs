/*
 * Windows Forms helpers that recursively enable or disable a control tree, add OK and Cancel
 * buttons with fixed-dialog styling to a form, and set up and fill a transaction list view.
 * InitializeTransactionListView has to run before UpdateTransactionsListView. The update fills
 * four subitems for the five columns created there, and its state image indices 0 and 1 refer to
 * the two images added during initialization.
 */
using System.Collections.Generic;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;
using System.Windows.Forms;
using DorveRix.ZaldaTor.resources;

namespace DorveRix.ZaldaTor.Utils
{
    public class ControlUtil
    {
        /// <summary>
        /// Walks the whole control tree depth first, so controls nested inside panels or group
        /// boxes get the same Enabled value as their parents.
        /// </summary>
        public static void SetEnabled(Control.ControlCollection controls, bool enabled)
        {
            foreach (Control c in controls)
            {
                c.Enabled = enabled;
                if (c.Controls != null && c.Controls.Count > 0)
                {
                    SetEnabled(c.Controls, enabled);
                }
            }
        }

        /// <summary>
        /// Adds the OK and Cancel buttons to the bottom right of a dialog.
        /// </summary>
        public static Button AddDialogButtons(Form dialog, string okText, string cancelText)
        {
            Button okButton = new Button();
            okButton.Text = okText;
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // OK sits two button slots left of the right edge, each slot being a button width plus
            // an 8 pixel gap: with a 300 pixel client and 75 pixel buttons, x = 300 - 2 * 83 =
            // 134, with an 8 pixel margin above the bottom.
            okButton.Location = new System.Drawing.Point(dialog.ClientSize.Width - 2 * (okButton.Width + 8), dialog.ClientSize.Height - okButton.Height - 8);
            dialog.Controls.Add(okButton);
            // OK gets no DialogResult here, so Enter triggers its Click without closing the form;
            // closing on OK is left to whoever handles the returned button.
            dialog.AcceptButton = okButton;

            Button cancelButton = new Button();
            cancelButton.Text = cancelText;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Cancel takes the rightmost slot on the same row as OK, and its Cancel DialogResult
            // lets both the button and Escape close the dialog.
            cancelButton.Location = new System.Drawing.Point(dialog.ClientSize.Width - cancelButton.Width - 8, okButton.Top);
            dialog.Controls.Add(cancelButton);
            dialog.CancelButton = cancelButton;

            dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
            dialog.StartPosition = FormStartPosition.CenterParent;
            dialog.MinimizeBox = false;
            dialog.MaximizeBox = false;
            dialog.ShowInTaskbar = false;
            return okButton;
        }

        public static void InitializeTransactionListView(ListView listView, ITextProvider textProvider)
        {
            listView.View = System.Windows.Forms.View.Details;
            listView.FullRowSelect = true;
            listView.MultiSelect = false;
            listView.Columns.Clear();
            listView.Columns.Add(textProvider.GetText(TextKeys.PROPERTY_NAME), 216, HorizontalAlignment.Left);
            listView.Columns.Add(textProvider.GetText(TextKeys.PROPERTY_STATE), 90, HorizontalAlignment.Left);
            listView.Columns.Add(textProvider.GetText(TextKeys.PROPERTY_STEP_COUNT), 50, HorizontalAlignment.Right);
            listView.Columns.Add(textProvider.GetText(TextKeys.PROPERTY_CREATION_DATE), 130, HorizontalAlignment.Right);
            listView.Columns.Add(textProvider.GetText(TextKeys.PROPERTY_EDIT_DATE), 130, HorizontalAlignment.Right);
            // Index 0 stands for a transaction that is not run and index 1 for one that is;
            // UpdateTransactionsListView picks between them through StateImageIndex.
            listView.StateImageList = new System.Windows.Forms.ImageList();
            listView.StateImageList.Images.Add(DorveRix.ZaldaTor.resources.images.transaction_notRun);
            listView.StateImageList.Images.Add(DorveRix.ZaldaTor.resources.images.transaction_run);

        }

        public static void UpdateTransactionsListView(ListView listView, List<TransactionMetadata> transactions, ITextProvider textProvider)
        {
            listView.Items.Clear();
            foreach (TransactionMetadata transaction in transactions)
            {
                ListViewItem item = new ListViewItem(transaction.Name);
                item.Tag = transaction.Id;
                item.StateImageIndex = (transaction.Run) ? 1 : 0;
                item.SubItems.Add((transaction.Run) ? textProvider.GetText(TextKeys.GENERAL_MONITORING) : textProvider.GetText(TextKeys.GENERAL_DRAFT));
                item.SubItems.Add(transaction.StepCount.ToString());
                // Both dates are read through Value, so every transaction passed in must carry a
                // creation and an edit date or the call throws.
                item.SubItems.Add(transaction.CreationDate.Value.ToString());
                item.SubItems.Add(transaction.EditDate.Value.ToString());
                listView.Items.Add(item);
            }
        }

    }
}
