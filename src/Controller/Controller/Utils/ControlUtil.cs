using System.Collections.Generic;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;
using System.Windows.Forms;

namespace DorveRix.ZaldaTor.Utils
{
    public class ControlUtil
    {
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

        public static void InitializeTransactionListView(ListView listView, ITextProvider textProvider)
        {
            listView.Columns.Clear();
            listView.Columns.Add(textProvider.GetText("property_name"), 216, HorizontalAlignment.Left);
            listView.Columns.Add(textProvider.GetText("property_state"), 90, HorizontalAlignment.Left);
            listView.Columns.Add(textProvider.GetText("property_stepCount"), 50, HorizontalAlignment.Right);
            listView.Columns.Add(textProvider.GetText("property_creationDate"), 130, HorizontalAlignment.Right);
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
                item.SubItems.Add((transaction.Run) ? textProvider.GetText("general_monitoring") : textProvider.GetText("general_draft"));
                item.SubItems.Add(transaction.StepCount.ToString());
                item.SubItems.Add(transaction.CreationDate.Value.ToString());
                listView.Items.Add(item);
            }
        }

    }
}
