/*
 * Moves one step, found by id, within the step list of the session's transaction, after resetting
 * every step's play results. With no target id the step goes to the end of the list. Otherwise it
 * is removed and inserted at the target step's position, so it lands right before that step.
 */
using System;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using DorveRix.ZaldaTor.Controller.Commands;

namespace DorveRix.ZaldaTor.Controller.Commands
{
    public class MoveStepCommand : TransactionSessionCommand
    {
        private long _stepToMoveId;
        private long? _moveBeforeStepId; 

        public MoveStepCommand(long stepToMoveId, long? moveBeforeStepId,ApplicationController.TransactionSessionGetterDelegate transactionSessionGetter)
            :base(transactionSessionGetter)
        {
            _stepToMoveId = stepToMoveId;
            _moveBeforeStepId = moveBeforeStepId;
        }

        public override void Do()
        {
            // Immer alle results löschen beim move
            ResetPlayResults();
            TransactionStep step = TransactionSessionGetter().Transaction.GetStepById(_stepToMoveId);

            if (!_moveBeforeStepId.HasValue)
            {
                TransactionSessionGetter().Transaction.RemoveStepById(_stepToMoveId);
                TransactionSessionGetter().Transaction.StepList.Add(step);
                return;
            }

            // Moving a step before itself leaves the order unchanged, but the play results have
            // already been reset.
            if (_moveBeforeStepId.Value.Equals(_stepToMoveId))
            {
                return;
            }

            TransactionSessionGetter().Transaction.RemoveStepById(_stepToMoveId);
            // The index is read after removal, so it refers to the shortened list. For example,
            // moving A before C in A,B,C gives B,C with C at index 1, and the result is B,A,C.
            int index = TransactionSessionGetter().Transaction.GetIndexById(_moveBeforeStepId.Value);
            TransactionSessionGetter().Transaction.StepList.Insert(index, step);
            return;
        }

        public override string ToString()
        {
            return base.ToString() + " (stepToMoveId='" + _stepToMoveId.ToString() + "', moveBeforeStepId='" + _moveBeforeStepId.ToString() + "')";
        }
    }
}
