/*
 * Shows editors for the current step of a transaction session and sends edits back as modify
 * commands. Session updates arrive through OnNext and are moved onto the UI thread with
 * BeginInvoke. They then either refresh the existing editors in place or rebuild them when the
 * property structure changed. Each editor's ValueChanged validates the editors and, if all pass,
 * executes a modify-step command carrying the copied properties the editors were built from.
 * Layout is handed to a RowLayouter over this panel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.Utils.Delegates;
using System.Collections.Generic;
using DorveRix.ZaldaTor.resources;

namespace DorveRix.ZaldaTor.View
{
	public class TransactionStepEditControl : Panel, IObserver<TransactionSession>
	{
		private EditControlFactory _editControlFactory;

        /// <summary>
        /// Null while no step is shown; applyChanges sends nothing then.
        /// </summary>
        private long? _transactionStepId;

		private string _currentStepName;

		private CommandFactory _commandFactory;

		private ApplicationController.CommandExecutorDelegate _commandExecutor;

		private ITextProvider _textProvider;

        private RowLayouter _rowLayouter;
		/// <summary>
		/// Copy of the current step's properties. The editors are built from it, the modify command
		/// sends it, and it is compared to detect structure changes. It is null when no step is
		/// shown.
		/// </summary>
		private IList<Property> _propertyListCopy;

		public TransactionStepEditControl(EditControlFactory editControlFactory, CommandFactory commandFactory,  ApplicationController.CommandExecutorDelegate commandExecutor, ITextProvider textProvider)
		{
			_editControlFactory = editControlFactory;
			_commandFactory = commandFactory;
			_commandExecutor = commandExecutor;
			_textProvider = textProvider;

            // False keeps this panel's own height, so it scrolls instead of growing.
            _rowLayouter = new RowLayouter(this, false);

			this.SizeChanged += new EventHandler(TransactionStepEditControl_SizeChanged);
			this.AutoScroll = true;

            _transactionStepId = null;
            _currentStepName = null;
            _propertyListCopy = null;
		}

        private void TransactionStepEditControl_SizeChanged(object sender, EventArgs e)
		{
			_rowLayouter.UpdateControlLocations();
		}

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }

        public void OnNext(TransactionSession value)
        {
            // The update runs on the UI thread, since observer calls may come from another thread.
            BeginInvoke(new UpdateViewDelegate(updateView), value);
        }

        private void updateView(TransactionSession session)
        {
            // Editing is possible only while recording or stopped.
            this.Enabled = PlaybackAndRecordingState.RECORDING.Equals(session.PRState) || PlaybackAndRecordingState.STOPPED.Equals(session.PRState);

            if (session.CurrentStep == null)
            {
                _transactionStepId = null;
                _currentStepName = null;
                _propertyListCopy = null;
                clearAndDisposeControls();
            }
            else
            {
                _transactionStepId = session.CurrentStep.Id;
                _currentStepName = session.CurrentStep.Name;
                
                if (PropertyUtil.AreStructureEquivalent(session.CurrentStep.Properties, _propertyListCopy))
                {
                    // only update existing controls, avoid losing the users input focus:
                    _propertyListCopy = PropertyUtil.CopyPropertyList(session.CurrentStep.Properties);
                    updateControls();
                }
                else
                {
                    // renew control:
                    _propertyListCopy = PropertyUtil.CopyPropertyList(session.CurrentStep.Properties);
                    // The copy is taken before rebuilding because renewControls creates the
                    // editors from it.
                    clearAndDisposeControls();
                    renewControls();
                }
            }
        }

        private void clearAndDisposeControls()
        {
            // Clear only detaches the children, so each one is disposed explicitly from a copy of
            // the collection.
            Control[] oldControls = new Control[Controls.Count];
            Controls.CopyTo(oldControls, 0);
            Controls.Clear();
            foreach (Control control in oldControls)
            {
                control.Dispose();
            }
        }

        private void updateControls()
        {
            PropertyUtil.UpdateControls(Controls, _propertyListCopy);
        }

        private void renewControls()
        {
			_rowLayouter.ClearPanel();

            Label titleLabel = new Label();
			titleLabel.Text = _textProvider.GetText(TextKeys.TRANSACTION_STEP_EDIT_CONTROL_TITLE);
			titleLabel.Font = new Font(titleLabel.Font, FontStyle.Bold);
			// The bold font is created here, so it is released together with the label.
			titleLabel.Disposed += delegate { titleLabel.Font.Dispose(); };
			titleLabel.AutoSize = true;
            titleLabel.Padding = new Padding(3, 3, 3, 3);
			_rowLayouter.AddControl(titleLabel);

			// Empty panels act as fixed spacers: 12 pixels above the editors and 6 below.
			Panel topSpacePanel = new Panel();
			topSpacePanel.Size = new Size(topSpacePanel.Width, 12);
			_rowLayouter.AddControl(topSpacePanel);

			foreach (Property property in _propertyListCopy)
			{
				PropertyEditControl control = _editControlFactory.CreateEditControl(property);
				// Every edit in any editor goes through applyChanges.
				control.ValueChanged += new PropertyEditControl.ValueChangedEventHandler(propertyEditControl_ValueChanged);
				_rowLayouter.AddControl(control);
			}

			Panel bottomSpacePanel = new Panel();
			bottomSpacePanel.Size = new Size(bottomSpacePanel.Width, 6);
			_rowLayouter.AddControl(bottomSpacePanel);

            _rowLayouter.UpdateControlLocations();

		}

		private void propertyEditControl_ValueChanged(object sender, EventArgs eventArgs)
		{
            applyChanges();
		}

		private void resetButton_Click(object sender, EventArgs e)
		{
			_commandExecutor(_commandFactory.CreateRefreshCommand());
		}

		private void applyChanges()
		{
            if (_transactionStepId.HasValue)
			{
                // Sends the command only if the check over the editors in Controls passes.
                bool checkOk = PropertyUtil.CheckAllProperties(Controls);
				
                if (checkOk)
				{
                    // The list sent is the copy the editors were built from.
                    _commandExecutor(_commandFactory.CreateModifyStepCommand(_transactionStepId.Value, _propertyListCopy));
				}
			}
		}

        public void ReloadTexts()
        {
            // Rebuilds only while a step is shown, so the title and labels are fetched again from
            // the text provider.
            if (_propertyListCopy != null)
            {
                clearAndDisposeControls();
                renewControls();
            }
        }
	}
}
