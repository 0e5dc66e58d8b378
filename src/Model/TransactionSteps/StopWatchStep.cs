using System;
using DorveRix.ZaldaTor.Controller;

namespace DorveRix.ZaldaTor.Model.TransactionSteps
{
    /// <summary>
    /// TransactionStep that stops time on a Stopwatch. The measured time will be displayed in the name of this TransactionStep in the TransactionList.
    /// </summary>
    public class StopWatchStep : TransactionStep
    {
        /// <summary>
        /// This is null before the step is played and again after ResetPlayResults. Name shows the
        /// time only while it holds a value.
        /// </summary>
        private long? _timeMeasured;

        public long? TimeMeasured
        {
            get {
                return _timeMeasured;
            }
        }

        public override string Name
        {
            get
            {
                // e.g. a base name "Login" with 1234 ms measured reads "Login (1234 ms)".
                return base.Name + (_timeMeasured.HasValue ? " (" + _timeMeasured.Value + " ms)" : "");
            }
        }

        public StopWatchStep(long id, string name)
            : base(id, name)
        {

        }

        public override String GetTypeKey()
        {
            return TransactionStepKeys.STOP_WATCH_TYPE;
        }

        public override void Play(IBrowserController browserController)
        {
            _timeMeasured = browserController.MeasureTime();
        }

        public override void ResetPlayResults()
        {
            // The base results are reset first, then the measurement is cleared so that Name
            // reverts to the plain name.
            base.ResetPlayResults();
            _timeMeasured = null;
        }
    }
}
