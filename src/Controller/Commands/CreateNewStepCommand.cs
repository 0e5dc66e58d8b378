/*
 * Adds one step to the transaction of the session returned by the getter delegate, then makes that
 * step the current step. Every step's play results are reset first. The anchor id passed to
 * Transaction.Add depends on the session state. While recording it is the id of the transaction's
 * last step. Otherwise it is the id of the current step. In both cases it is null when there is
 * nothing to anchor to.
 */
using System;
using System.Linq;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Model.TransactionSteps;

namespace DorveRix.ZaldaTor.Controller.Commands
{
    public class CreateNewStepCommand : TransactionSessionCommand
    {
        private TransactionStep _newStep;

        public virtual TransactionStep NewStep
        {
            get { return _newStep; }
        }

        public CreateNewStepCommand()
            : base(null)
        { }

        public CreateNewStepCommand(TransactionStep newStep, ApplicationController.TransactionSessionGetterDelegate transactionSessionAccessor)
            :base(transactionSessionAccessor)
        {
            _newStep = newStep;
        }

        public override void Do()
        {
            // Immer alle prior results löschen
            ResetPlayResults(); 
            long? prevStepId;

            // Any state other than RECORDING takes the else branch, including STEP_PLAYING,
            // PLAY_PAUSED and STOPPED.
            if (PlaybackAndRecordingState.RECORDING.Equals(TransactionSessionGetter().PRState))
            {
                // es kann nur am Ende des Transaction-Verlaufs hinzugefügt werden
                if (TransactionSessionGetter().Transaction.IsEmpty)
                {
                    prevStepId = null;
                }
                else
                {
                    prevStepId = TransactionSessionGetter().Transaction.StepList.Last().Id;
                }
            }
            else // PLAYING
            {
                if (TransactionSessionGetter().CurrentStep == null)
                {
                    prevStepId = null;
                }
                else
                {
                    prevStepId = TransactionSessionGetter().CurrentStep.Id;
                }
                
            }

            // The session getter is called anew for each access; the command holds no session
            // reference of its own.
            TransactionSessionGetter().Transaction.Add(_newStep, prevStepId);

            // current step ist am Ende immer der neu erzeugte
            TransactionSessionGetter().CurrentStep = _newStep;
        }

        public override string ToString()
        {
            return base.ToString() + " (newStep='" + (_newStep == null ? "" : _newStep.ToString()) + "')";
        }
    }
}
