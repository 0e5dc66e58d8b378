using DorveRix.ZaldaTor.Model.TransactionSteps;
using DorveRix.ZaldaTor.Utils;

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
            return new OpenUrlStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText("transactionStep_openUrl") + (StringUtil.IsEmpty(url) ? "" : " \"" + url + "\""), url);
        }

        public TransactionStep CreateMouseClickStep(long? id) {
            return new MouseClickStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText("transactionStep_mouseClickPlain"), _textProvider);
        }

        public TransactionStep CreateMouseClickStep(ElementIdentifier elementIdentifier, int hitNumber) {
            return new MouseClickStep(_idProvider.NewId(), _textProvider.GetText("transactionStep_mouseClick") + " \"" + elementIdentifier.TagName + "\"", elementIdentifier.TagName, elementIdentifier.Attributes, hitNumber, _textProvider);
        }

        public TransactionStep CreateFillFormFieldStep(long? id) {
            return new FillFormFieldStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText("transactionStep_fillFormField"));
        }

        public TransactionStep CreateFillFormFieldStep(string fieldName, string value, int hitNumber) {
            return new FillFormFieldStep(_idProvider.NewId(), _textProvider.GetText("transactionStep_fillFormField") + " " + fieldName + " " + _textProvider.GetText("general_with") + " " + value, fieldName, value, hitNumber);
        }

        public TransactionStep CreateWaitForStep(long? id) {
            return new WaitForStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText("transactionStep_waitFor"));
        }

        public TransactionStep CreatePauseStep(long? id) {
            return new PauseStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText("transactionStep_pause"));
        }

        public TransactionStep CreateChangeWindowStep(long? id) {
            return new ChangeWindowStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText("transactionStep_changeWindow"), 1);
        }

        public TransactionStep CreateChangeWindowStep(int windowsIndex) {
            return new ChangeWindowStep(_idProvider.NewId(), _textProvider.GetText("transactionStep_changeWindow") + " " + windowsIndex.ToString(), windowsIndex);
        }

        public TransactionStep CreateCloseWindowStep(long? id) {
            return new CloseWindowStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText("transactionStep_closeWindow"), 0);
        }

        public TransactionStep CreateCloseWindowStep(int windowsIndex) {
            return new CloseWindowStep(_idProvider.NewId(), _textProvider.GetText("transactionStep_closeWindow") + " " + windowsIndex.ToString(), windowsIndex);
        }

        public TransactionStep CreateStopWatchStep(long? id) {
            return new StopWatchStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText("transactionStep_stopWatch"));
        }

        public TransactionStep CreateCheckStep(long? id) {
            return new CheckStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText("transactionStep_check"));
        }

        public TransactionStep CreateParserStep(long? id) {
            return new ParserStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText("transactionStep_parser"), _textProvider);
        }

        public TransactionStep CreatePopupHandlerStep(long? id) {
            return new PopupHandlerStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText("transactionStep_popupHandler"));
        }

        public virtual TransactionStep CreateManualPauseStep(long? id, long millis) {
            return new ManualPauseStep(id.HasValue ? id.Value : _idProvider.NewId(), _textProvider.GetText("transactionStep_manualPause"), millis);
        }

        public TransactionStep CreateStepByType(long id, string type) {
            TransactionStep step = null;

            if ("transactionStep_changeWindow".Equals(type)) {
                step = CreateChangeWindowStep(new long?(id));
            } else if ("transactionStep_check".Equals(type)) {
                step = CreateCheckStep(id);
            } else if ("transactionStep_closeWindow".Equals(type)) {
                step = CreateCloseWindowStep(new long?(id));
            } else if ("transactionStep_fillFormField".Equals(type)) {
                step = CreateFillFormFieldStep(id);
            } else if ("transactionStep_mouseClick".Equals(type)) {
                step = CreateMouseClickStep(id);
            } else if ("transactionStep_openUrl".Equals(type)) {
                step = CreateOpenUrlStep(id, null);
            } else if ("transactionStep_parser".Equals(type)) {
                step = CreateParserStep(id);
            } else if ("transactionStep_pause".Equals(type)) {
                step = CreatePauseStep(id);
            } else if ("transactionStep_stopWatch".Equals(type)) {
                step = CreateStopWatchStep(id);
            } else if ("transactionStep_waitFor".Equals(type)) {
                step = CreateWaitForStep(id);
            } else if ("transactionStep_popupHandler".Equals(type)) {
                step = CreatePopupHandlerStep(id);
            } else if ("transactionStep_manualPause".Equals(type)) {
                step = CreateManualPauseStep(id, 0);
            }
            return step;
        }
    }
}
