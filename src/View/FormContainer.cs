/*
 * Subscribes to the onchange event of one HTML form element and, each time that event fires, logs
 * the element and passes the recorder the element's name, its current form value and a hit number
 * computed by the shared document container. The handler delegate is kept so that
 * DeregisterListeners can detach the same instance that the constructor attached.
 */
using System;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Utils;
using log4net;

namespace DorveRix.ZaldaTor.View
{
    /// <summary>
    /// Watches a form element whose value the user sets and records each change of its value.
    /// </summary>
    public class FormContainer
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FormContainer));

        private HtmlElement _element;
        private HtmlDocumentContainer _htmlDocumentContainer;
        private IRecorder _recorder;
        private EventHandler _changeHandler;

        public FormContainer(HtmlElement element, HtmlDocumentContainer htmlDocumentContainer, IRecorder recorder)
        {
            _element = element;
            _htmlDocumentContainer = htmlDocumentContainer;
            _recorder = recorder;
            _changeHandler = element_Change;
            _element.AttachEventHandler("onchange", _changeHandler);
        }

        private void element_Change(object sender, EventArgs e)
        {
            log.Info("Value of form element changed: " + HtmlUtil.HtmlElementToString(_element));
            // The value and the hit number are read when the event fires, so they reflect the
            // element and the document at that moment rather than at construction.
            _recorder.FormFieldFilled(_element.Name, HtmlUtil.GetFormValue(_element), _htmlDocumentContainer.ComputeHitNumberForFormField(_element));
        }

        public void DeregisterListeners()
        {
            _element.DetachEventHandler("onchange", _changeHandler);
        }
    }
}
