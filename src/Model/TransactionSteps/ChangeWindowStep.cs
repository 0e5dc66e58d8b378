/*
 * Stores a window index as a text property. When played, the step parses that text and asks the
 * browser controller to switch to that window. Play throws FormatException if the stored text has
 * been changed to something that is not an integer.
 */
using DorveRix.ZaldaTor.Controller;

namespace DorveRix.ZaldaTor.Model.TransactionSteps
{
    /// <summary>
    /// TransactionStep for changing the active browser window.
    /// </summary>
    public class ChangeWindowStep : TransactionStep
    {
        public ChangeWindowStep(long id, string name, int windowIndex)
            : base(id, name)
        {
            Properties.Add(new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_window, windowIndex.ToString(), new IntegerChecker(true, 1)));
        }

        public override string GetTypeKey()
        {
            return TransactionStepKeys.CHANGE_WINDOW_TYPE;
        }

        public override void Play(IBrowserController browserController)
        {
            int windowIndex = int.Parse((GetProperty(PropertyKeys.TransactionStepProperty_window) as AtomicProperty<string>).Value);
            browserController.SelectWindow(windowIndex);

        }
    }
}
