/*
 * Subscribes to one element's Click event when constructed and reports each click on that element
 * to the container's RecordClick. DeregisterListeners removes the subscription again.
 */
using System;
using System.Windows.Forms;
using log4net;

namespace DorveRix.ZaldaTor.View {
  [Obsolete]
  class ElementClickHandler {
    private HtmlElement _element;
    /// <summary>
    /// Kept so that DeregisterListeners removes the delegate the constructor added.
    /// </summary>
    private HtmlElementEventHandler _htmlElementEventHandler;
    private HtmlDocumentContainer _htmlDocumentContainer;

    public ElementClickHandler(HtmlElement element, HtmlDocumentContainer htmlDocumentContainer) {
      _element = element;
      _htmlDocumentContainer = htmlDocumentContainer;
      _htmlElementEventHandler = element_Click;
      _element.Click += _htmlElementEventHandler;
    }

    private void element_Click(object sender, HtmlElementEventArgs e) {
      log.Info("Click on Element " + Utils.HtmlUtil.HtmlElementToString(_element));
      _htmlDocumentContainer.RecordClick(_element);
    }

    public void DeregisterListeners() {
      _element.Click -= _htmlElementEventHandler;
    }

    private static readonly ILog log = LogManager.GetLogger(typeof(ElementClickHandler));
    

  }
}
