/*
 * Pairs one transaction with the currently selected step and the playback/recording state, forming
 * the context that editing and playback work against. Editing is allowed only while that state is
 * STOPPED. Selection helpers move the current step to either end of the full step list. Clone
 * copies the transaction and points the selection at the matching step inside the copy.
 */
using System;
using System.Linq;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Model.TransactionSteps;

namespace DorveRix.ZaldaTor.Model
{
    /// <summary>
    /// A Context-Object that holds the assets of a specific {@link Transaction}-Instance at a time.
    /// </summary>
    public class TransactionSession : ICloneable
    {
        private Transaction _transaction;
        private TransactionStep _currentStep;
        private PlaybackAndRecordingState _prState;

        public Transaction Transaction
        {
            get {
                return _transaction;
            }
            set {
                _transaction = value;
            }
        }

        public TransactionStep CurrentStep
        {
            get {
                return _currentStep;
            }
            set {
                _currentStep = value;
            }
        }

        public virtual PlaybackAndRecordingState PRState
        {
            get {
                return _prState;
            }
            set {
                _prState = value;
            }
        }

        /// <summary>
        /// Any state other than STOPPED disallows editing.
        /// </summary>
        public bool AllowEditing
        {
            get
            {
                return _prState.Equals(PlaybackAndRecordingState.STOPPED);
            }
        }

        public TransactionSession()
            : base()
        {
            _transaction = new Transaction();
            _currentStep = null;
            _prState = PlaybackAndRecordingState.STOPPED;
        }

        /// <summary>
        /// Compares by step ID, so a different step object with the same ID also counts as
        /// selected. With nothing selected the result is false.
        /// </summary>
        public bool IsStepSelected(long id)
        {
            if (_currentStep == null)
            {
                return false;
            }
            return _currentStep.Id == id;
        }

        /// <summary>
        /// Uses StepList, which includes manual pause steps even while they are hidden. On an empty
        /// transaction the current selection is left as it was.
        /// </summary>
        public void SelectFirstStep()
        {
            if (!_transaction.IsEmpty)
            {
                _currentStep = _transaction.StepList.First();
            }
        }

        public void SelectLastStep()
        {
            if (!_transaction.IsEmpty)
            {
                _currentStep = _transaction.StepList.Last();
            }
        }
		
		public object Clone()
		{
			TransactionSession clone = new TransactionSession();
			clone._prState = _prState;
			clone._transaction = (Transaction) _transaction.Clone();
			if(_currentStep == null) {
			    clone._currentStep = null;
			} else {
                // Looks the step up by ID in the cloned transaction so the clone's selection
                // refers to its own step copy. If no step there has that ID, the selection becomes
                // null.
                clone._currentStep = clone._transaction.GetStepById(_currentStep.Id);
			}
            return clone;
		}
    }
}
