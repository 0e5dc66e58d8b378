/*
 * Builds the concrete TransactionStep subclasses and gives each an id and a display name. The id
 * is the caller's when one is given and otherwise a new one from the id provider. The name is the
 * text for the step's type key, sometimes followed by details such as the URL, tag, field or
 * window index. CreateStepByType maps a type key to the matching id-based creator and returns null
 * for any other key. Every creator reads the text provider, which only the two-argument
 * constructor sets.
 */
using DorveRix.ZaldaTor.Model.TransactionSteps;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.resources;

namespace DorveRix.ZaldaTor.Model {
    public class TransactionStepFactory {
        private IIdProvider _idProvider;
        private ITextProvider _textProvider;

        public TransactionStepFactory(IIdProvider idProvider, ITextProvider textProvider) {
            this._idProvider = idProvider;
            this._textProvider = textProvider;
        }

        public TransactionStepFactory() {
        }

        public virtual TransactionStep CreateOpenUrlStep(long? id, string url) {
            url = url == null ? "http://" : url;
            return new OpenUrlStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText(TransactionStepKeys.OPEN_URL_TYPE) + (StringUtil.IsEmpty(url) ? "" : " \"" + url + "\""), url);
        }

        public TransactionStep CreateMouseClickStep(long? id) {
            // The id-based variant takes its name from TextKeys.MOUSE_CLICK_PLAIN_TYPE, while the
            // element variant uses TransactionStepKeys.MOUSE_CLICK_TYPE plus the tag.
            return new MouseClickStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText(TextKeys.MOUSE_CLICK_PLAIN_TYPE), _textProvider);
        }

        public TransactionStep CreateMouseClickStep(ElementIdentifier elementIdentifier, int hitNumber) {
            // A new id is always drawn, and only the tag, attributes and hit number reach the
            // step; the identifier's ContainedText is not passed on. For tag "a", the name is the
            // type text followed by " \"a\"".
            return new MouseClickStep(_idProvider.NewId(), _textProvider.GetText(TransactionStepKeys.MOUSE_CLICK_TYPE) + " \"" + elementIdentifier.TagName + "\"", elementIdentifier.TagName, elementIdentifier.Attributes, hitNumber, _textProvider);
        }

        public TransactionStep CreateFillFormFieldStep(long? id) {
            return new FillFormFieldStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText(TransactionStepKeys.FILL_FORM_FIELD_TYPE));
        }

        public TransactionStep CreateFillFormFieldStep(string fieldName, string value, int hitNumber) {
            // For field "q" with value "x", the name is the fill type text, then " q ", then the
            // "with" text, then " x".
            return new FillFormFieldStep(_idProvider.NewId(), _textProvider.GetText(TransactionStepKeys.FILL_FORM_FIELD_TYPE) + " " + fieldName + " " + _textProvider.GetText(TextKeys.GENERAL_WITH) + " " + value, fieldName, value, hitNumber);
        }

        public TransactionStep CreateWaitForStep(long? id) {
            return new WaitForStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText(TransactionStepKeys.WAIT_FOR_TYPE));
        }

        public TransactionStep CreatePauseStep(long? id) {
            return new PauseStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText(TransactionStepKeys.PAUSE_TYPE));
        }

        public TransactionStep CreateChangeWindowStep(long? id) {
            // A change-window step created from an id starts at window index 1, while a
            // close-window step created from an id starts at 0.
            return new ChangeWindowStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText(TransactionStepKeys.CHANGE_WINDOW_TYPE), 1);
        }

        public TransactionStep CreateChangeWindowStep(int windowsIndex) {
            // For windowsIndex 2, the name is the type text followed by " 2".
            return new ChangeWindowStep(_idProvider.NewId(), _textProvider.GetText(TransactionStepKeys.CHANGE_WINDOW_TYPE) + " " + windowsIndex.ToString(), windowsIndex);
        }

        public TransactionStep CreateCloseWindowStep(long? id) {
            return new CloseWindowStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText(TransactionStepKeys.CLOSE_WINDOW_TYPE), 0);
        }

        public TransactionStep CreateCloseWindowStep(int windowsIndex) {
            return new CloseWindowStep(_idProvider.NewId(), _textProvider.GetText(TransactionStepKeys.CLOSE_WINDOW_TYPE) + " " + windowsIndex.ToString(), windowsIndex);
        }

        public TransactionStep CreateStopWatchStep(long? id) {
            return new StopWatchStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText(TransactionStepKeys.STOP_WATCH_TYPE));
        }

        public TransactionStep CreateCheckStep(long? id) {
            return new CheckStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText(TransactionStepKeys.CHECK_TYPE));
        }

        public TransactionStep CreateParserStep(long? id) {
            return new ParserStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText(TransactionStepKeys.PARSER_TYPE), _textProvider);
        }

        public TransactionStep CreatePopupHandlerStep(long? id) {
            return new PopupHandlerStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText(TransactionStepKeys.POPUP_HANDLER_TYPE));
        }

        public virtual TransactionStep CreateManualPauseStep(long? id, long millis) {
            return new ManualPauseStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText(TransactionStepKeys.MANUAL_PAUSE_TYPE), millis);
        }

        /// <summary>
        /// Each type is matched with an exact, case-sensitive Equals on the key constant, and a
        /// null or unknown type leaves the step null.
        /// </summary>
        public TransactionStep CreateStepByType(long id, string type) {
            TransactionStep step = null;

            if (TransactionStepKeys.CHANGE_WINDOW_TYPE.Equals(type)) {
                step = CreateChangeWindowStep(id);
            } else if (TransactionStepKeys.CHECK_TYPE.Equals(type)) {
                step = CreateCheckStep(id);
            } else if (TransactionStepKeys.CLOSE_WINDOW_TYPE.Equals(type)) {
                step = CreateCloseWindowStep(id);
            } else if (TransactionStepKeys.FILL_FORM_FIELD_TYPE.Equals(type)) {
                step = CreateFillFormFieldStep(id);
            } else if (TransactionStepKeys.MOUSE_CLICK_TYPE.Equals(type)) {
                step = CreateMouseClickStep(id);
            } else if (TransactionStepKeys.OPEN_URL_TYPE.Equals(type)) {
                step = CreateOpenUrlStep(id, null);
            } else if (TransactionStepKeys.PARSER_TYPE.Equals(type)) {
                step = CreateParserStep(id);
            } else if (TransactionStepKeys.PAUSE_TYPE.Equals(type)) {
                step = CreatePauseStep(id);
            } else if (TransactionStepKeys.STOP_WATCH_TYPE.Equals(type)) {
                step = CreateStopWatchStep(id);
            } else if (TransactionStepKeys.WAIT_FOR_TYPE.Equals(type)) {
                step = CreateWaitForStep(id);
            } else if (TransactionStepKeys.POPUP_HANDLER_TYPE.Equals(type)) {
                step = CreatePopupHandlerStep(id);
            } else if (TransactionStepKeys.MANUAL_PAUSE_TYPE.Equals(type)) {
                // A manual pause created from its type starts with 0 milliseconds.
                step = CreateManualPauseStep(id, 0);
            }
            return step;
        }
    }
}
