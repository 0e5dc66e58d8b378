/*
 * Type key strings, one per step kind, returned by each step class's GetTypeKey. They let code
 * tell step types apart by comparing strings instead of checking types.
 */
namespace DorveRix.ZaldaTor.Model.TransactionSteps
{
    /// <summary>
    /// Class with constants for all TransactionSteps' type keys.
    /// </summary>
    public class TransactionStepKeys
    {

        /// <summary>
        /// Every value here is distinct, so a key names exactly one step kind.
        /// </summary>
        public const string OPEN_URL_TYPE = "transactionStep_openUrl";

        public const string MOUSE_CLICK_TYPE = "transactionStep_mouseClick";

        public const string FILL_FORM_FIELD_TYPE = "transactionStep_fillFormField";

        public const string WAIT_FOR_TYPE = "transactionStep_waitFor";

        public const string PAUSE_TYPE = "transactionStep_pause";

        public const string MANUAL_PAUSE_TYPE = "transactionStep_manualPause";

        public const string CHANGE_WINDOW_TYPE = "transactionStep_changeWindow";

        public const string CLOSE_WINDOW_TYPE = "transactionStep_closeWindow";

        public const string STOP_WATCH_TYPE = "transactionStep_stopWatch";

        public const string CHECK_TYPE = "transactionStep_check";

        public const string PARSER_TYPE = "transactionStep_parser";

        public const string POPUP_HANDLER_TYPE = "transactionStep_popupHandler";

    }
}
