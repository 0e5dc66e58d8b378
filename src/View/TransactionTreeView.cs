/*
 * Shows a transaction session's steps as top-level nodes and turns user actions on them into
 * commands. Sessions arrive through OnNext and are redrawn on the UI thread by reconciling
 * existing nodes with the step list instead of rebuilding them. Selection changes, drag-and-drop
 * moves and Delete key presses each build a command through the command factory and pass it to the
 * command executor; the tree never changes steps itself and only reflects the next session it
 * receives. Dragging and deleting are ignored while the session disallows editing.
 */
using System.Windows.Forms;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using System.Collections.Generic;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.resources;
using System.ComponentModel;
using System.Drawing;
using DorveRix.ZaldaTor.Model;
using System;
using System.Net.Mail;

namespace DorveRix.ZaldaTor.View
{
    public class TransactionTreeView : TreeView, System.IObserver<TransactionSession>
    {
        /// <summary>
        /// Step id of the session's current step at the last redraw; afterSelectHandler compares
        /// against it so selections made by the redraw do not send another command.
        /// </summary>
        private long? _lastSelectedStepId;
        private ApplicationController.CommandExecutorDelegate _commandExecutor;
        /// <summary>
        /// Copied from the session's AllowEditing on each redraw; gates dragging, dropping and
        /// Delete-key removal.
        /// </summary>
        private bool _allowModification;
        private CommandFactory _commandFactory;
        private ITextProvider _textProvider;

        public TransactionTreeView(ApplicationController.CommandExecutorDelegate commandExecutor, CommandFactory commandFactory, ITextProvider textProvider)
        {
            _commandExecutor = commandExecutor;
            _commandFactory = commandFactory;
            _textProvider = textProvider;
            _lastSelectedStepId = null;            
            _allowModification = true;
            AfterSelect += new TreeViewEventHandler(afterSelectHandler);
            this.KeyUp += new KeyEventHandler(TransactionTreeView_KeyUp);
			this.MouseDown += new MouseEventHandler(TransactionTreeView_MouseDown);
            this.DragOver += new DragEventHandler(TransactionTreeView_DragOver);
            this.DragDrop += new DragEventHandler(TransactionTreeView_DragDrop);
            this.AllowDrop = true;
            this.ImageList = createImageList();
            this.StateImageList = createStateImageList();
        }

        private void TransactionTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            if (_allowModification)
            {
                // The node under the cursor is selected before the drag starts, so a plain click
                // also selects; only step nodes, not red exception children, can be dragged.
                TreeView treeview = (TreeView)sender;
                TreeNode node = treeview.GetNodeAt(e.X, e.Y);
                treeview.SelectedNode = node;

                if (node != null && node is TransactionTreeNode) {
                    treeview.DoDragDrop(node, DragDropEffects.Move);
                }
            }
        }


        private void TransactionTreeView_DragOver(object sender, DragEventArgs e)
        {
            // Leaving Effect unset refuses the drop, so only dragged step nodes are accepted.
            if (_allowModification && e.Data.GetDataPresent(typeof(TransactionTreeNode)))
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        private void TransactionTreeView_DragDrop(object sender, DragEventArgs e)
        {
            if (_allowModification)
            {
                TreeView tv = (TreeView)sender;
                Point p = new Point(e.X, e.Y);
                // Drop coordinates arrive in screen space and must be converted before hit
                // testing.
                p = tv.PointToClient(p);
                TreeNode hoveredNode = getRootNode(tv.GetNodeAt(p));
                TransactionTreeNode node = (TransactionTreeNode)e.Data.GetData(typeof(TransactionTreeNode));
                // Dropping on an exception child targets its parent step, and dropping on empty
                // space passes a null target id to the move command.
                _commandExecutor(_commandFactory.CreateMoveStepCommand(node.TransactionStepId, (hoveredNode != null) ? ((TransactionTreeNode)hoveredNode).TransactionStepId : (long?)null));
            }
        }

        /// <summary>
        /// Climbs parents until a step node is found; returns null for null input or a chain
        /// without a step node.
        /// </summary>
        private TransactionTreeNode getRootNode(TreeNode node) {
            if (node == null) {
                return null;
            }
            if (node is TransactionTreeNode) {
                return (TransactionTreeNode) node;
            }
            return getRootNode(node.Parent);
        }

        private ImageList createImageList()
        {
            // Reuses the toolbar button images stored in MainForm's resources; each step type key
            // maps to the image of its insert button, which TransactionTreeNode selects by
            // ImageKey.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));

            ImageList imageList = new ImageList();
            imageList.ImageSize = new Size(18, 18);
            // Added without a key, so it is reachable only as index 0.
            imageList.Images.Add(DorveRix.ZaldaTor.resources.images.run_error_18x18);
            imageList.Images.Add(TransactionStepKeys.CHANGE_WINDOW_TYPE, (Image)resources.GetObject("insertChangeWindowStepButton.Image"));
            imageList.Images.Add(TransactionStepKeys.CHECK_TYPE, (Image)resources.GetObject("insertCheckStepButton.Image"));
            imageList.Images.Add(TransactionStepKeys.CLOSE_WINDOW_TYPE, (Image)resources.GetObject("insertCloseWindowStepButton.Image"));
			imageList.Images.Add(TransactionStepKeys.FILL_FORM_FIELD_TYPE, (Image)resources.GetObject("insertFillFormStepButton.Image"));
			imageList.Images.Add(TransactionStepKeys.MOUSE_CLICK_TYPE, (Image)resources.GetObject("insertMouseClickStepButton.Image")); 
            imageList.Images.Add(TransactionStepKeys.OPEN_URL_TYPE, (Image)resources.GetObject("insertOpenUrlStepButton.Image"));
			imageList.Images.Add(TransactionStepKeys.PARSER_TYPE, (Image)resources.GetObject("insertParserStepButton.Image"));
            imageList.Images.Add(TransactionStepKeys.PAUSE_TYPE, (Image)resources.GetObject("insertPauseStepButton.Image"));
			imageList.Images.Add(TransactionStepKeys.STOP_WATCH_TYPE, (Image)resources.GetObject("insertStopWatchStepButton.Image"));
			imageList.Images.Add(TransactionStepKeys.WAIT_FOR_TYPE, (Image)resources.GetObject("insertWaitForButton.Image"));
			imageList.Images.Add(TransactionStepKeys.MANUAL_PAUSE_TYPE, (Image)resources.GetObject("insertManualPauseButton.Image"));

            return imageList;
        }

        private ImageList createStateImageList() {
            ImageList imageList = new ImageList();
            // Keys are the RunState names, matching the StateImageKey that TransactionTreeNode
            // sets from a step's state.
            imageList.Images.Add(TransactionStep.RunState.NOT_RUN.ToString(), DorveRix.ZaldaTor.resources.images.run_empty);
            imageList.Images.Add(TransactionStep.RunState.RUNNING.ToString(), DorveRix.ZaldaTor.resources.images.run_wait);
            imageList.Images.Add(TransactionStep.RunState.OK.ToString(), DorveRix.ZaldaTor.resources.images.run_ok);
            imageList.Images.Add(TransactionStep.RunState.ERROR.ToString(), DorveRix.ZaldaTor.resources.images.run_error);

            return imageList;
        }

        

        /// <summary>
        /// Completion and errors from the observed source are ignored; only OnNext changes the
        /// view.
        /// </summary>
        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {            
        }

        public void OnNext(TransactionSession value)
        {
            // BeginInvoke queues the redraw on the UI thread and returns at once, so sessions can
            // be pushed from any thread; the control's handle must already exist.
            this.BeginInvoke(new Utils.Delegates.UpdateViewDelegate(updateView), value);
        }

        private void updateView(TransactionSession session)
        {
            // Recorded before any node is selected below, because selecting fires
            // afterSelectHandler, which uses this id to suppress a redundant selection command.
            _lastSelectedStepId = (session.CurrentStep != null) ? session.CurrentStep.Id : (long?) null;
            this._allowModification = session.AllowEditing;
            int index = 0;

            IList<TransactionStep> steps;
            // Manual pause steps are shown only while manual pauses are active on the transaction;
            // otherwise they are filtered out before matching.
            if (session.Transaction.ManualPausesActive)
            {
                steps = session.Transaction.StepList;
            }
            else
            {
                steps = PropertyUtil.FilterOutManualPauses(session.Transaction.StepList);
            }
            
            // Matches nodes position by position: an equal id updates the node, a step equal to
            // the next node's means the current node was deleted, and any other mismatch inserts a
            // node. Example: nodes A, B, C and steps A, C, D update A, remove B and update C at
            // index 1, then insert D at index 2; leftover nodes after the last step are removed
            // below.
            foreach (TransactionStep step in steps)
            {             
                if (index == Nodes.Count) { // No node exists anymore -> create a new node 
                    insertNode(index, step, session);             
                } else if (step.Id == ((TransactionTreeNode)Nodes[index]).TransactionStepId) { // Node at position matches transaction session position -> update node
                    updateNode(index, step, session);
                } else { // No match -> check if next node matches
                    // The last node has no next node to compare with, so the step is inserted in
                    // front of it and that node is matched again on the next pass.
                    if (index + 1 == Nodes.Count) { // Last node -> is not "next" node -> insert
                        insertNode(index, step, session);
                    } else if (step.Id == ((TransactionTreeNode)Nodes[index + 1]).TransactionStepId) { // Node is "deleted" -> delete old and update "shifted" node 
                        Nodes.RemoveAt(index);
                        updateNode(index, step, session);
                    } else { // Node mismatch -> insert new node at index position
                        insertNode(index, step, session);
                    }
                }                
                index++;
            }

            // Removing from the end keeps the lower indices valid during deletion.
            if (index < Nodes.Count) { // if at end of transaction there are nodes shown, they are removed
                for (int i = Nodes.Count - 1; i >= index; i--) {
                    Nodes.RemoveAt(i);
                }
            }

            // Without a current step the tree keeps no selection; otherwise selection is left to
            // selectOrDeselect.
            if (session.CurrentStep == null)
            {
                this.SelectedNode = null;
            }                       	
        }

        private void insertNode(int index, TransactionStep step, TransactionSession session) {
            TreeNode newNode = new TransactionTreeNode(step, _textProvider);
            Nodes.Insert(index, newNode);
            selectOrDeselect(session, step.Id, newNode);
        }

        /// <summary>
        /// Highlights and scrolls to a node the session reports as selected and paints every other
        /// node white, so stale highlights vanish on each redraw.
        /// </summary>
        private void selectOrDeselect(TransactionSession session, long stepId, TreeNode node) {
            if (session.IsStepSelected(stepId)) {
                this.SelectedNode = node;
                node.BackColor = SystemColors.GradientActiveCaption;
                node.EnsureVisible();
            } else {
                node.BackColor = Color.White;
            }
        }     

        private void updateNode(int index, TransactionStep step, TransactionSession session) {
            ((TransactionTreeNode)Nodes[index]).Update(step);
            selectOrDeselect(session, step.Id, Nodes[index]);
        }

        private bool containsStep(TransactionStep step) {
            foreach (TreeNode node in Nodes) {
                if (((TransactionTreeNode)node).TransactionStepId == step.Id) {
                    return true;
                }
            }
            return false;
        }
      
        private void afterSelectHandler(object sender, TreeViewEventArgs e)
        {
            // Selecting an exception child moves the selection to its parent step, which raises
            // AfterSelect again for the step node.
            if (!(e.Node is TransactionTreeNode))
            {                
                this.SelectedNode = getRootNode(e.Node.Parent);
            }
            else
            {                
                long newSelection = ((TransactionTreeNode)e.Node).TransactionStepId;                
                // Skips a selection that already matches the session's current step, so setting
                // SelectedNode during a redraw does not send the same change back.
                if (_lastSelectedStepId != null && _lastSelectedStepId.Value == newSelection)
                {                    
                    return;
                }
                _commandExecutor(_commandFactory.CreateChangeSelectionCommand(newSelection));
            }
        }

        void TransactionTreeView_KeyUp(object sender, KeyEventArgs e)
        {
            if (_allowModification && e.KeyCode.Equals(Keys.Delete)) {
                DeleteSelectedNode();
            }
        }

        /// <summary>
        /// Sends a delete command for the selected step along with a neighbouring step id: the
        /// previous node's, the second node's when the first is deleted, or null when it is the
        /// only node; nothing happens with no selection.
        /// </summary>
        public void DeleteSelectedNode() {
            TransactionTreeNode node = (TransactionTreeNode)SelectedNode;
            if (node != null) {
                int index = Nodes.IndexOf(node);
                long? predecessorId;
                if (Nodes.Count == 1) { //only node
                    predecessorId = null;
                    
                } else if (index == 0) { //first node
                    predecessorId = ((TransactionTreeNode)Nodes[1]).TransactionStepId;
                } else { //all other nodes
                    predecessorId = ((TransactionTreeNode)Nodes[index - 1]).TransactionStepId;
                }
                _commandExecutor(_commandFactory.CreateDeleteStepCommand(node.TransactionStepId, predecessorId));
            }            
        }

    }
}
