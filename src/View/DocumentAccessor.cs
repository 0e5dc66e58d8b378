/*
 * Finds, clicks and searches elements or text in a WinForms HtmlDocument and, by recursion, in the
 * documents of all its frames. A new DocumentAccessor is created for each accessible frame
 * document, and each one searches its own document before handing on to its frames. Element
 * lookups gather every element accepted by ElementIdentifier.Matches into one shared list, which a
 * 1-based hit number then indexes. Text and HTML searches check the current body first and only
 * descend into frames when that fails.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using log4net;

namespace DorveRix.ZaldaTor.View {
  public class DocumentAccessor {
    private HtmlDocument _document;

    public DocumentAccessor(HtmlDocument document) {
      _document = document;
    }

    /// <summary>
    /// True when getElement finds an element for this identifier at the given 1-based hit position.
    /// </summary>
    public bool ContainsElement(ElementIdentifier elementIdentifier, int hitNumber) {
      log.Debug("ContainsElement called");
      return getElement(elementIdentifier,hitNumber) != null;
    }

    protected HtmlElement getElement(ElementIdentifier elementIdentifier,int hitNumber) {
      log.Debug("getElement() called");

      // hitNumber counts from 1, so hitNumber 2 selects hitList[1], the second match.
      int hit = hitNumber-1;
      IList<HtmlElement> hitList = new List<HtmlElement>();
      createHitList(elementIdentifier, hitList);

      log.Debug("hitList count:" + hitList.Count);

      // A hit number beyond the collected matches yields null rather than an exception, so callers
      // test for null.
      HtmlElement elementToClick= hit < hitList.Count ? hitList[hit] : null;
      log.Debug("elementToClick:" + elementToClick);

      return elementToClick;
    }

    /// <summary>
    /// Matches from this document's All collection are added first, then each frame appends its own
    /// matches recursively. The list is therefore ordered top document first, then frames
    /// depth-first.
    /// </summary>
    private void createHitList(ElementIdentifier searchedElementIdentifier
    , IList<HtmlElement> hitList) {
      log.Debug("createHitList(2) called");
      // If one of these exceptions is thrown, the matches added so far stay in the list and the
      // frames are still searched.
      try {
        createHitList(searchedElementIdentifier, _document.All,hitList);
      }
      catch (UnauthorizedAccessException uae) {
        log.Debug("Ignoring UnauthorizedAccessException (document probably not completely loaded): " + uae.Message);
      }
      catch (IndexOutOfRangeException iore) {
        log.Debug("Ignoring IndexOutOfRangeException (document probably changed during evaluation): " + iore.Message);
      }
      catch (ArgumentOutOfRangeException aoore) {
        log.Debug("Ignoring ArgumentOutOfRangeException (document probably changed during evaluation): " + aoore.Message);
      }

      IList<DocumentAccessor> documentAccessors = documentAccessorsForFrames();

      foreach (DocumentAccessor accessor in documentAccessors) {
        accessor.createHitList(searchedElementIdentifier, hitList);
      }
    }

    /// <summary>
    /// A frame whose Document access throws UnauthorizedAccessException is left out, so the
    /// returned list may be shorter than Frames.
    /// </summary>
    private List<DocumentAccessor> documentAccessorsForFrames() {
      List<DocumentAccessor> documentAccessors = new List<DocumentAccessor>();
      foreach (HtmlWindow window in _document.Window.Frames) {
        try {
          documentAccessors.Add(new DocumentAccessor(window.Document));
        }
        catch (UnauthorizedAccessException uae) {
          log.Debug("Ignoring UnauthorizedAccessException (document probably not completely loaded): " + uae.Message);
        }
      }
      return documentAccessors;
    }

    private void createHitList(ElementIdentifier searchedElementIdentifier
      , HtmlElementCollection elementListToCheck, IList<HtmlElement> hitList) {
      log.Debug("createHitList(3) called");
      foreach (HtmlElement elementToCheck in elementListToCheck) {
        checkHit(searchedElementIdentifier, elementToCheck, hitList);
      }
    }

    private void checkHit(ElementIdentifier searchedElementIdentifier
      , HtmlElement elementToCheck, IList<HtmlElement> hitList) {
      if (searchedElementIdentifier.Matches(elementToCheck)) {
        hitList.Add(elementToCheck);
      }
    }


    /// <summary>
    /// Throws ZaldaTorException with ClickTargetNotFound and the identifier text when no element
    /// exists at that hit number.
    /// </summary>
    public void ClickOnElement(ElementIdentifier elementIdentifier, int hitNumber) {
      HtmlElement element = getElement(elementIdentifier,hitNumber);
      if (element == null) throw new Exceptions.ZaldaTorException(Exceptions.ZaldaTorException.ErrorCode.ClickTargetNotFound, new string[] { elementIdentifier.ToString() }, "Klick-Ziel nicht vorhanden!");
      log.Debug("performing click on element " + Utils.HtmlUtil.HtmlElementToString(element));

      mshtml.IHTMLElement htmlElement = element.DomElement as mshtml.IHTMLElement;
      try {
        // The click goes through the mshtml interface first. If that throws
        // UnauthorizedAccessException, it falls back to InvokeMember("click") on the managed
        // element.
        htmlElement.click();
      }
      catch (UnauthorizedAccessException) {
        element.InvokeMember("click");
      }
    }
    private bool innerBodyTextSet() {
      return _document != null && _document.Body != null && _document.Body.InnerText != null;
    }

    private bool innerBodyHtmlSet() {
      return _document != null && _document.Body != null && _document.Body.InnerHtml != null;
    }

    private bool outerBodyHtmlSet() {
      return _document != null && _document.Body != null && _document.Body.OuterHtml != null;
    }


    /// <summary>
    /// The type must equal WaitForStep.TEXT or WaitForStep.HTML, otherwise ArgumentException is
    /// thrown. TEXT searches the body's InnerText, and HTML searches the body's OuterHtml with both
    /// sides passed through HtmlUtil.Normalize. A missing body counts as not found.
    /// </summary>
    public bool Contains(string type, string value) {
      bool result;
      if (WaitForStep.TEXT.Equals(type)) {
        result = innerBodyTextSet() && _document.Body.InnerText.Contains(value);
      }
      else if (WaitForStep.HTML.Equals(type)) {
        result = outerBodyHtmlSet() && (Utils.HtmlUtil.Normalize(_document.Body.OuterHtml)).Contains(Utils.HtmlUtil.Normalize(value));
      }
      else
        throw new ArgumentException("Ungültiger Typ '" + type + "'! (gültig wäre 'text' oder 'html')");

      // Frames are only searched when this document has no match, and the loop stops at the first
      // frame that reports one.
      if (!result) {
        IList<DocumentAccessor> documentAccessors = documentAccessorsForFrames();

        foreach (DocumentAccessor accessor in documentAccessors) {
          result |= accessor.Contains(type, value);
          if (result) {
            break;
          }
        }
      }
      return result;
    }

    private static readonly ILog log = LogManager.GetLogger(typeof(DocumentAccessor));

  }
}
