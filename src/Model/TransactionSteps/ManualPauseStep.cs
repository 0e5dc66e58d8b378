/*
 * Pauses playback for a recorded length. The millisecond argument is stored as text through
 * DateTimeUtil and converted back to milliseconds when the step is played. It shares the
 * waiting-time key with PauseStep. Transaction leaves this step type out of its visible list while
 * manual pauses are inactive.
 */
using System;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.Model.TransactionSteps
{
    /// <summary>
    /// TransactionStep, at which the play is manually paused.
    /// </summary>
    public class ManualPauseStep : TransactionStep
    {
        public ManualPauseStep(long id, String name, long pauseMillis)
            : base(id, name)
        {
            Properties.Add(new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_waitingTime, DateTimeUtil.MillisecondsToStringWithOneDecimalPlace(pauseMillis), new DecimalNumberChecker(false, 0, null)));
        }

        public override string GetTypeKey()
        {
            return TransactionStepKeys.MANUAL_PAUSE_TYPE;
        }

        public override void Play(IBrowserController browserController)
        {
            long pausetimeMs = DateTimeUtil.SecondsStringToMilliseconds((GetProperty(PropertyKeys.TransactionStepProperty_waitingTime) as AtomicProperty<String>).Value);
            browserController.Pause(pausetimeMs);
        }
    }
}
