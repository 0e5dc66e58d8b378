/*
 * Describes closing a browser window. It carries the window index as a text property under the
 * same window key that ChangeWindowStep uses, and it reports the close-window type key.
 */
using System;
using DorveRix.ZaldaTor.Controller;

namespace DorveRix.ZaldaTor.Model.TransactionSteps
{
    /// <summary>
    /// TransactionStep that closes a browser window if possible.
    /// </summary>
    public class CloseWindowStep : TransactionStep
    {

        public CloseWindowStep(long id, String name, int windowIndex)
            : base(id, name)
        {
            Properties.Add(new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_window, windowIndex.ToString(), new IntegerChecker(true, 1)));
        }

        public override String GetTypeKey()
        {
            return TransactionStepKeys.CLOSE_WINDOW_TYPE;
        }

        public override void Play(IBrowserController browserController)
        {
        }
    }
}
