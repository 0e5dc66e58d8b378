/*
 * Waits for a fixed time, stored as text with a default of "3" and converted from seconds text to
 * milliseconds when played. It uses the same waiting-time key as ManualPauseStep, but it is not a
 * ManualPauseStep, so a transaction never hides it.
 */
using System;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.Model.TransactionSteps
{
    /// <summary>
    /// TransactionStep, at which the play is paused for a specified amount of time.
    /// </summary>
    public class PauseStep : TransactionStep
    {
        public PauseStep(long id, string name)
                        : base(id, name)
        {
            Properties.Add(new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_waitingTime, "3", new IntegerChecker(true, 1)));
        }

        public override String GetTypeKey()
        {
            return TransactionStepKeys.PAUSE_TYPE;
        }

        public override void Play(IBrowserController browserController)
        {
            long pausetimeMs = DateTimeUtil.SecondsStringToMilliseconds((GetProperty(PropertyKeys.TransactionStepProperty_waitingTime) as AtomicProperty<String>).Value);
            browserController.Pause(pausetimeMs);
        }
    }
}
