/*
 * A tree node for one transaction step that keeps only the step's id and redraws itself from a
 * step object on each Update. Image keys come from the step's type key and the state image key
 * from its run state name, matching the keys of the tree view's image lists. A step carrying an
 * exception gets one red child node with the translated error text and is expanded.
 */
using System.Windows.Forms;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.resources;
using System.Drawing;
using DorveRix.ZaldaTor.Model;
using System;
using System.Net.Mail;

namespace DorveRix.ZaldaTor.View
{
    public class TransactionTreeNode : TreeNode
    {
        private long _transactionStepId;
        private ITextProvider _textProvider;

        public long TransactionStepId
        {
            get { return _transactionStepId; }
        }

        public TransactionTreeNode(TransactionStep transactionStep, ITextProvider textProvider)
        {
            _transactionStepId = transactionStep.Id;
            _textProvider = textProvider;
            Update(transactionStep);
        }

        public void Update(TransactionStep transactionStep)
        {
            Text = (transactionStep.Name == null) ? _textProvider.GetText(TextKeys.GENERAL_EMPTY) : transactionStep.Name;            
            ImageKey = transactionStep.GetTypeKey();
            SelectedImageKey = transactionStep.GetTypeKey();
            StateImageKey = (transactionStep.State.HasValue) ? transactionStep.State.Value.ToString() : null;
			
            // Clearing first means repeated updates never stack exception nodes, and a step
            // without an exception loses an earlier one.
            Nodes.Clear();
            if (transactionStep.Exception != null)
            {
				TreeNode exceptionNode = new TreeNode();
				string expMsg = this._textProvider.GetText(transactionStep.Exception.ErrorMessageKey, transactionStep.Exception.ErrorMessageParams);
				exceptionNode.Text = expMsg;
                exceptionNode.ToolTipText = expMsg;
                exceptionNode.BackColor = Color.Red;
                this.Nodes.Add(exceptionNode);
                this.Expand();
            }

        }
	}
}
