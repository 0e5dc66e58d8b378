using System;
using System.Collections.Generic;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using DorveRix.ZaldaTor.Utils;
using log4net;
using mshtml;
using static DorveRix.ZaldaTor.Exceptions.BrowserExceptionInfos;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Drawing;


namespace DorveRix.ZaldaTor.View
{
    /// <summary>
    /// A container class that associates functions and listeners with a html document. 
    /// This may be a whole html file or a frame of a complex frameset.
    /// Frames are structured into a tree structure, so every document may have multiple parents.
    /// </summary>
    public class HtmlDocumentContainer
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(HtmlDocumentContainer));

        private HtmlDocument _content;
        private HtmlDocumentContainer _parent;
        private IRecorder _recorder;

        /// <summary>
        /// Always set by the constructor; the recursive walks rely on it.
        /// </summary>
        private IList<HtmlDocumentContainer> _subFrames;
        /// <summary>
        /// Null unless recording was active at construction.
        /// </summary>
        private IList<FormContainer> _formContainerList;
        /// <summary>
        /// We save the HtmlElementEventHandler only once when creating it for avoiding double events
        /// during deregistering (which would raise an exception).
        /// </summary>
        private HtmlElementEventHandler _enterKeyCancellingEventHandler;
        /// <summary>
        /// One handler per registered element, kept so each can be deregistered later.
        /// </summary>
        private IList<ElementClickHandler> _elementClickHandlerList;
        
        private bool _recordingActive;


        public bool IsRoot
        {
            // A container without a parent is the top document; hit and form numbering start from
            // it.
            get {return _parent == null;}
        }


        public HtmlDocumentContainer Root
        {
            // Walks up the parent chain one frame level per step.
            get
            {
                if (IsRoot)
                {
                    return this;
                }
                else
                {
                    return _parent.Root;
                }
            }
        }


        public string Name
        {
            get
            {
                // Frame names are joined with '>' from the top down: a root window with an empty
                // name, a frame "top" and its child "menu" give "top>menu". An empty parent name
                // adds no separator.
                return (IsRoot ?
                        "" :
                        (StringUtil.IsEmpty(_parent.Name) ? "" : _parent.Name + ">")) + 
                               _content.Window.Name;
            }
        }



        public HtmlDocumentContainer(HtmlDocument content, HtmlDocumentContainer parent, IRecorder recorder)
        {
            _content = content;
            _parent  = parent;
            _recorder = recorder;
            _elementClickHandlerList = new List<ElementClickHandler>();
            // Recording state is read once here. DeregisterListeners checks the same flag, so
            // handlers are removed only from containers that registered them.
            _recordingActive = _recorder.GetRecordingActive();

            log.Debug("HtmlDocumentContainer for " + urlOf(_content) + " (" + elementCountOf(_content) + " elements)");

            // Every document gets the alert override, whether recording or not.
            createAlertBlocker();

            if (_recordingActive)
            {
                registerClickListeners();
                registerEnterKeyCancelEvents();
                // The form container list exists only while recording; deregisterFormContainers is
                // reached only under the same flag.
                createFormContainers();
            }

            // Subframes are built last and recursively, each with this container as parent, so the
            // whole frame tree exists when the constructor returns.
            createSubFrames();
        }

        
        /// <summary>
        /// Override javascript's window.alert function to avoid blocking the browser with a html;alert window
        /// and provide the user with the information about the alert in the batch log.
        /// </summary>
        private void createAlertBlocker()
        {
            if (_content != null)
            {
                HtmlElementCollection heads = _content.GetElementsByTagName("head");
                if (heads.Count > 0)
                {
                    HtmlElement head = heads[0];
                    String overrideAlert = "window.alert = function () { }";

                    // The script is skipped if the head text already holds the override, so a
                    // second container on the same document does not append it again.
                    if (head.InnerText == null || !head.InnerText.Contains(overrideAlert))
                    {
                        appendScript(head, overrideAlert);
                    }
                }
            }
        }
        

        private void appendScript(HtmlElement head, string script)
        {
            // The script text is set through the DOM interface before the element is attached at
            // the end of the head.
            HtmlElement scriptElem = _content.CreateElement("script");
            IHTMLScriptElement scriptDOM = (IHTMLScriptElement)scriptElem.DomElement;

            scriptDOM.text = script;
            head.AppendChild(scriptElem);
        }


        /// <summary>
        /// Runs the given javascript in this document and all of its subframes.
        /// </summary>
        /// <param name="script"></param>
        public void RunScript(string script)
        {
            if (_content != null)
            {
                HtmlElementCollection heads = _content.GetElementsByTagName("head");
                if (heads.Count > 0)
                {
                    // A document without a head gets no script, but its subframes still do.
                    appendScript(heads[0], script);
                }
            }
            foreach (HtmlDocumentContainer htmlDocumentContainer in _subFrames)
            {
                htmlDocumentContainer.RunScript(script);
            }
        }


        private void registerClickListeners()
        {
            try
            {
                // A document without a body gets no click listeners.
                if (_content != null && _content.Body != null)
                {
                    registerClickListeners(_content.Body);
                }
            }
            catch (UnauthorizedAccessException uae)
            {
                log.Debug("Ignoring UnauthorizedAccessException (document probably not completely loaded): " + uae.Message);
            }
        }


        /// <summary>
        /// Visits all elements of the document recursively and finds link, image, input elements to
        /// add click listeners to.
        /// </summary>
        /// <param name="htmlElement"></param>
        private void registerClickListeners(HtmlElement htmlElement)
        {
            // Recursion stops at the first clickable element, so children of a link, input or
            // button get no handler of their own. Elements without children are registered as
            // well, whatever their tag.
            if (isClickable(htmlElement) || htmlElement.Children.Count == 0)
            {
                // This HtmlElement has been found to be clickable
                _elementClickHandlerList.Add(new ElementClickHandler(htmlElement, this));
            }
            else
            {
                // Check all children of this element
                foreach (HtmlElement child in htmlElement.Children)
                {
                    registerClickListeners(child);
                }
            }
        }


        /// <summary>
        /// Suppresses current enter-key-event to avoid the form being automatically submitted after the filling out of the form.
        /// When hitting ENTER inside a form field modern browsers will submit the form automatically instead of respecting
        /// the new-line event. This behaviour (usually) is undesired for test scripts.
        /// </summary>
        private void registerEnterKeyCancelEvents()
        {
            _enterKeyCancellingEventHandler = new HtmlElementEventHandler(cancelEnterKey);

            try
            {
                if (_content != null)
                {
                    // Both KeyDown and KeyUp are hooked, only on elements HtmlUtil counts as input
                    // elements.
                    foreach (HtmlElement element in _content.All)
                    {
                        if (HtmlUtil.IsInputElement(element))
                        {
                            element.KeyDown += _enterKeyCancellingEventHandler;
                            element.KeyUp += _enterKeyCancellingEventHandler;
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException uae)
            {
                log.Debug("Ignoring UnauthorizedAccessException (document probably not completely loaded): " + uae.Message);
            }
        }

        /// <summary>
        /// Cancels the "enter"-key event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelEnterKey(object sender, HtmlElementEventArgs e)
        {
            // Only Enter is cancelled; every other key keeps its default action.
            if (e.KeyPressedCode == (int)Keys.Enter)
            {
                //cancel press enter button
                e.ReturnValue = false;
            }
        }


        /// <summary>
        /// Removes all event handlers from all elements of the document and its subframes.
        /// </summary>
        public void DeregisterListeners()
        {
            log.Debug("DeregisterListeners for " + urlOf(_content) + " (" + elementCountOf(_content) + " elements)");

            if (_recordingActive)
            {
                deregisterClickListeners();
                deregisterEnterKeyCancelEvents();
                deregisterFormContainers();
            }

            // Subframes are deregistered even when this container itself was not recording.
            foreach (HtmlDocumentContainer htmlDocumentContainer in _subFrames)
            {
                htmlDocumentContainer.DeregisterListeners();
            }
        }

        private void deregisterClickListeners()
        {
            foreach (ElementClickHandler elementClickHandler in _elementClickHandlerList)
            {
                elementClickHandler.DeregisterListeners();
            }
        }

        private void deregisterEnterKeyCancelEvents()
        {
            try
            {
                if (_content != null)
                {
                    // The element set is read again here, so it may differ from the one seen at
                    // registration.
                    foreach (HtmlElement element in _content.All)
                    {
                        if (HtmlUtil.IsInputElement(element))
                        {
                            element.KeyDown -= _enterKeyCancellingEventHandler;
                            element.KeyUp -= _enterKeyCancellingEventHandler;
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException uae)
            {
                log.Debug("Ignoring UnauthorizedAccessException (document probably not completely loaded): " + uae.Message);
            }
        }

        private void deregisterFormContainers()
        {
            foreach (FormContainer formContainer in _formContainerList)
            {
                formContainer.DeregisterListeners();
            }
        }


        private void createFormContainers()
        {
            _formContainerList = new List<FormContainer>();

            if (_content != null && _content.All != null)
            {
                IList<HtmlElement> formElementList = new List<HtmlElement>();

                // Only fields the user can enter a value into are collected, and each gets its own
                // FormContainer sharing this recorder.
                HtmlUtil.CollectUserValueFormElements(_content.All, formElementList);
                foreach (HtmlElement formElement in formElementList)
                {
                    log.Debug("Processing form " + HtmlUtil.HtmlElementToString(formElement));
                    _formContainerList.Add(new FormContainer(formElement, this, _recorder));
                }
            }

        }


        private void createSubFrames()
        {
            _subFrames = new List<HtmlDocumentContainer>();

            if (_content != null)
            {
                // A frame whose document cannot be read gets no container; the remaining frames
                // are still added.
                foreach (HtmlWindow frame in _content.Window.Frames)
                {
                    try
                    {
                        _subFrames.Add(new HtmlDocumentContainer(frame.Document, this, _recorder));
                    }
                    catch (UnauthorizedAccessException uae)
                    {
                        log.Debug("Ignoring UnauthorizedAccessException (document probably not completely loaded): " + uae.Message);
                    }
                }
            }
        }


        public void ClearSubFrames()
        {
            // Depth-first: the whole subtree is cleared before this list is emptied. Afterwards
            // all searches and checks cover this document only. Listeners are not deregistered
            // here.
            foreach (HtmlDocumentContainer subFrame in _subFrames)
            {
                subFrame.ClearSubFrames();
            }
            _subFrames.Clear();
        }


        public void RecordClick(HtmlElement clickedElement)
        {
            // The hit number is counted across the whole frame tree from the root, in the same
            // order getElement uses, so replaying the identifier with this number reaches the same
            // element.
            int nodeNumber = ComputeHitNumber(clickedElement, new ElementIdentifier(clickedElement));
            
            log.Info("Click on tag " + clickedElement.TagName + " (name " + clickedElement.Name + ", id " + clickedElement.Id + ") in frame " + Name + " (hit number " + nodeNumber + ")");

            _recorder.ElementClicked(clickedElement, nodeNumber);
        }


        private bool isClickable(HtmlElement element)
        {
            return element != null && element.TagName != null &&
                    (element.TagName.ToUpper().Equals("A") || element.TagName.ToUpper().Equals("INPUT") || element.TagName.ToUpper().Equals("BUTTON"));
        }


        private HtmlElement findFirstClickableChild(HtmlElement clickedElement, Point clientMousePosition)
        {
            foreach (HtmlElement childElement in clickedElement.All)
            {
                childElement.Style = null;
                if (isClickable(childElement) && HtmlUtil.GetClientRectangle(childElement).Contains(clientMousePosition))
                {
                    return childElement;
                }
            }
            return null;
        }


        /// <summary>
        /// Determines the position of the specified element in the list of all elements in this frame and its
        /// subframes that match the specified identifier.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="elementIdentifier"></param>
        /// <returns></returns>
        public int ComputeHitNumber(HtmlElement element, ElementIdentifier elementIdentifier)
        {
            IList<HtmlElement> hitList = new List<HtmlElement>();

            log.Debug("Compute hit number for " + elementIdentifier);
            Root.createHitList(elementIdentifier, hitList);
            
            // Counting is 1-based: the first hit returns 1.
            int count = 0;
            foreach (HtmlElement listElement in hitList)
            {
                count++;
                if (listElement == element)
                {
                    return count;
                }
            }
            throw new IllegalStateException("Kein Element, das auf " + elementIdentifier.ToString() + 
                " matcht ist identisch mit dem gesuchten Html-Element (" + HtmlUtil.HtmlElementToString(element) + ")");
        }


        /// <summary>
        /// Does a click on the element specified found in this frame or one of its subframes.
        /// </summary>
        /// <param name="elementIdentifier">The identifier used to identify the element to be clicked</param>
        /// <param name="hitNumber">the n-th hit used to identify the element to be clicked</param>
        public void ClickOnElement(ElementIdentifier elementIdentifier, int hitNumber)
        {
            // fetch element to select
            HtmlElement elementToClick = getElement(elementIdentifier, hitNumber);

            if (elementToClick == null)
            {
                throw new ZaldaTorException(ZaldaTorException.ErrorCode.ClickTargetNotFound, new String[]{elementIdentifier.ToString()}, "Klick-Ziel nicht vorhanden!");
            }

            log.Debug("performing click on element " + HtmlUtil.HtmlElementToString(elementToClick));

            IHTMLElement iHtmlElement = elementToClick.DomElement as IHTMLElement;
            try
            {
                iHtmlElement.click();   // important to use dom-element directly, because there might be javascript-listeners (onclick()) that would not be called otherwise
            }
            catch (UnauthorizedAccessException)  // This can happen with html for non input elements that javascript functions has been triggered which load other pages.
            {
                elementToClick.InvokeMember("click");
            }
        }


        /// <summary>
        /// Search for the n-th. element inside this frame or one of its subframes that matches the
        /// specified identifier.
        /// </summary>
        /// <param name="elementIdentifier">The identifier used to identify the element to be clicked</param>
        /// <param name="hitNumber">the n-th hit used to identify the element to be clicked</param>
        /// <returns></returns>
        protected HtmlElement getElement(ElementIdentifier elementIdentifier, int hitNumber)
        {
            log.Debug("getElement() called");

            // Searching starts at Root, not here, so the number refers to the whole tree even when
            // called on a subframe. A hitNumber beyond the hit count yields null.
            int zeroBasedHitNumber = hitNumber - 1;
            IList<HtmlElement> hitList = new List<HtmlElement>();

            Root.createHitList(elementIdentifier, hitList);
            
            log.Debug("hitList count:" + hitList.Count);
            HtmlElement elementToClick = zeroBasedHitNumber < hitList.Count ? hitList[zeroBasedHitNumber] : null;
            log.Debug("elementToClick:" + elementToClick);

            return elementToClick;
        }


        public void FillFormField(string name, int hitNumber, string value)
        {
            // This is the same list, in the same order, that ComputeHitNumberForFormField counts
            // in, so a recorded hit number names the same field on replay.
            int zeroBasedHitNumber = hitNumber - 1;
            IList<HtmlElement> formElementList = getAllUserValueFormElementsByName(name);

            // The count test comes first, so the list is never indexed past its end.
            if (hitNumber > formElementList.Count || formElementList[zeroBasedHitNumber] == null)
            {
                throw new ZaldaTorException(ZaldaTorException.ErrorCode.FormFieldNotFound, new String[]{"Name = " + name + ", hitNumber= " + hitNumber}, "Formular Feld nicht vorhanden!");
            }
            HtmlUtil.SetFormValue(formElementList[zeroBasedHitNumber], value);
        }


        /// <summary>
        /// Find all html elements of one document (this and its subframes) that match the specified identifier.
        /// </summary>
        /// <param name="searchedElementIdentifier"></param>
        /// <param name="hitList">The resulting hit list (which will be filled)</param>
        private void createHitList(ElementIdentifier searchedElementIdentifier, IList<HtmlElement> hitList)
        {
            log.Debug("createHitList(2) called");
            // Access errors are logged and swallowed. This document then adds none or only part of
            // its hits, and subframes are still searched.
            try
            {
                // katalogisiere Treffer an dieser Stelle
                createHitList(searchedElementIdentifier, _content.All, hitList);
            }
            catch (UnauthorizedAccessException uae)
            {
                log.Debug("Ignoring UnauthorizedAccessException (document probably not completely loaded): " + uae.Message);
            }
            catch (IndexOutOfRangeException ioore)
            {
                log.Debug("Ignoring IndexOutOfRangeException (document probably changed during evaluation): " + ioore.Message);
            }
            catch (ArgumentOutOfRangeException aoore)
            {
                log.Debug("Ignoring ArgumentOutOfRangeException (document probably changed during evaluation): " + aoore.Message);
            }
            // katalogisiere Treffer im Unterbaum
            foreach (HtmlDocumentContainer documentContainer in _subFrames)
            {
                documentContainer.createHitList(searchedElementIdentifier, hitList);
            }
        }


        /// <summary>
        /// Find all elements of this document that match the specified identifier.
        /// A list of all elements matching the identifier (hitList) is created.
        /// </summary>
        /// <param name="searchedElementIdentifier"></param>
        /// <param name="elementListToCheck"></param>
        /// <param name="hitList">The resulting hit list (which will be filled)</param>
        private void createHitList(ElementIdentifier searchedElementIdentifier, HtmlElementCollection elementListToCheck, IList<HtmlElement> hitList)
        {
            log.Debug("createHitList(3) called");
            foreach (HtmlElement elementToCheck in elementListToCheck)
            {
                checkHit(searchedElementIdentifier, elementToCheck, hitList);
            }
        }


        /// <summary>
        /// Inspects the specified HtmlElement, if it matches the specified ElementIdentifier.
        /// If so, it is added to the end of the specified hitList.
        /// </summary>
        /// <param name="searchedElementIdentifier"></param>
        /// <param name="elementToCheck"></param>
        /// <param name="hitList">the list to which the matching element may be added</param>
        private void checkHit(ElementIdentifier searchedElementIdentifier, HtmlElement elementToCheck, IList<HtmlElement> hitList)
        {
            if (searchedElementIdentifier.Matches(elementToCheck))
            {
                hitList.Add(elementToCheck);
            }
        }


        /// <summary>
        /// Examines the text of this document and all of its subframes if the specified value is contained in the text
        /// depending on the specified check type (text, regexp or exclusion):
        ///   - checkType=text - The value simply must be included in the text.
        ///   - checkType=regexp - The value is treated as a regular espression and is compared to the text.
        ///   - checkType=exclusion - The value must NOT be included in the text.       
        /// </summary>
        /// <param name="checkType"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Check(string checkType, string value)
        {
            bool textChecked;

            // With no body text, this document passes only an exclusion check, since missing text
            // cannot contain the value.
            if (innerBodyTextSet())
            {
                if (CheckStep.TEXT.Equals(checkType))
                {
                    textChecked = _content.Body.InnerText.Contains(value);
                }
                else if (CheckStep.REGEXP.Equals(checkType))
                {
                    // The pattern is compiled on every call; an invalid pattern makes the Regex
                    // constructor throw ArgumentException.
                    Regex regEx = new Regex(value);
                    textChecked = regEx.IsMatch(_content.Body.InnerText);
                }
                else if (CheckStep.EXCLUSION.Equals(checkType))
                {
                    textChecked = !_content.Body.InnerText.Contains(value);
                }
                else
                {
                    throw new ArgumentException("Unbekannter checkType '" + checkType + "' (value = '" + value + "')!");
                }
            }
            else
            {
                textChecked = CheckStep.EXCLUSION.Equals(checkType);
            }

            // an exclusion holds only if it holds in every frame, the other checks if they hold in any frame
            bool exclusion = CheckStep.EXCLUSION.Equals(checkType);
            foreach (HtmlDocumentContainer htmlDocumentContainer in _subFrames)
            {
                if (exclusion)
                {
                    textChecked &= htmlDocumentContainer.Check(checkType, value);
                }
                else
                {
                    textChecked |= htmlDocumentContainer.Check(checkType, value);
                }
                // Stops once the result can no longer change: an exclusion at the first frame that
                // fails it, the other types at the first frame that passes. For an exclusion with
                // frames true, false, true, the loop stops after the second frame with false.
                if (textChecked != exclusion)
                {
                    break;
                }
            }
            return textChecked;
        }


        private bool innerBodyTextSet()
        {
            return _content != null && _content.Body != null && _content.Body.InnerText != null;
        }

        private bool innerBodyHtmlSet()
        {
            return _content != null && _content.Body != null && _content.Body.InnerHtml != null;
        }

        private bool outerBodyHtmlSet()
        {
            return _content != null && _content.Body != null && _content.Body.OuterHtml != null;
        }

        /// <summary>
        /// Examines the text or the html of this document and all of its subframes if the specified value is contained in it
        /// according to the specified type (which must be either "text" or "html").
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Contains(string type, string value)
        {
            bool contained;

            // Only the WaitForStep text and html types are accepted; anything else throws before
            // any frame is searched.
            if (WaitForStep.TEXT.Equals(type))
            {
                contained = innerBodyTextSet() && _content.Body.InnerText.Contains(value);
            }
            else if (WaitForStep.HTML.Equals(type))
            {
                // Both sides go through HtmlUtil.Normalize, so markup is compared in normalized
                // form. OuterHtml also includes the body tag itself.
                contained = outerBodyHtmlSet() && HtmlUtil.Normalize(_content.Body.OuterHtml).Contains(HtmlUtil.Normalize(value));
            }
            else
            {
                throw new ArgumentException("Ungültiger Typ '" + type + "'! (gültig wäre 'text' oder 'html')");
            }

            // Frames are searched only when this document has no match, stopping at the first
            // frame that has one.
            if (!contained)
            {
                foreach (HtmlDocumentContainer htmlDocumentContainer in _subFrames)
                {
                    contained |= htmlDocumentContainer.Contains(type, value);
                    if (contained)
                    {
                        break;
                    }
                }
            }

            return contained;
        }


        /// <summary>
        /// Check if this document or any of its subframes contain an element that matches the specified identifier.
        /// </summary>
        /// <param name="elementIdentifier"></param>
        /// <param name="hitNumber"></param>
        /// <returns></returns>
        public bool ContainsElement(ElementIdentifier elementIdentifier, int hitNumber)
        {
            log.Debug("ContainsElement called");
            return getElement(elementIdentifier, hitNumber) != null;
        }


        /// <summary>
        /// Extract a text element via left boundary, right boundary and store it in a variable.
        /// The left and right text are not part of the variable itself.
        /// </summary>
        /// <param name="leftText"></param>
        /// <param name="variableName"></param>
        /// <param name="rightText"></param>
        /// <param name="variables"></param>
        public bool ParseVariable(string leftText, string variableName, string rightText, 
                                  IDictionary<string, string> variables)
        {
            bool parsed = false;
            if (innerBodyTextSet())
            {
                string bodyText = _content.Body.InnerText;
                int leftIndex = bodyText.IndexOf(leftText);
                // Only the first occurrence of the left text is used; if no right boundary follows
                // it, later occurrences are not tried.
                if (leftIndex != -1)
                {
                    // The right boundary is searched only after the end of the left text. With
                    // body "Order: 42 items", left "Order: " and right " items": leftIndex is 0,
                    // the search starts at 7, rightIndex is 9, and "42" is stored.
                    int rightIndex = bodyText.IndexOf(rightText, leftIndex + leftText.Length);
                    if (rightIndex != -1)
                    {
                        // search for the substring between left and right text
                        // cut left and right text
                        string parsedString = bodyText.Substring(leftIndex + leftText.Length, rightIndex - (leftIndex + leftText.Length)); 
                        
                        // store the parsed string in the specified variable
                        variables[variableName] = parsedString;
                        parsed = true;
                    }
                }
            }

            // examine subframes
            if (!parsed)
            {
                // Frames are tried only if this document yields nothing. The first frame that
                // parses wins, so the variable is written at most once.
                foreach (HtmlDocumentContainer htmlDocumentContainer in _subFrames)
                {
                    parsed = htmlDocumentContainer.ParseVariable(leftText, variableName, rightText, variables);
                    if (parsed)
                    {
                        break;
                    }
                }
            }

            return parsed;
        }


        /// <summary>
        /// Collects the html document content out of this document and out of all of its subframes.
        /// The result is stored in the files collection passed (CollectFile).
        /// </summary>
        /// <param name="files"></param>
        public void CollectFiles(IList<HtmlFile> files)
        {
            if (_content != null)
            {
                // The file is stored with a null url when the document has none.
                string url = _content.Url == null ? null : _content.Url.ToString();
                // Only the first HTML element is taken. A document without one adds no file, but
                // its subframes are still collected.
                HtmlElementCollection c = _content.GetElementsByTagName("HTML");
                if (c.Count > 0)
                {
                    files.Add(new HtmlFile(url, c[0].OuterHtml));
                }
            }
            foreach (HtmlDocumentContainer htmlDocumentContainer in _subFrames)
            {
                htmlDocumentContainer.CollectFiles(files);
            }
        }


        /// <summary>
        /// Like CollectFiles() this collects the html document content out of all subframes. 
        /// Not out of this document since we may only access out of the context of the document event
        /// handler, e.g. when dealing with html elements originating from the document 
        /// related to this container.
        /// The result is stored in the files collection passed (CollectFile).
        /// </summary>
        /// <param name="files"></param>
        public void CollectFilesForSubframes(IList<HtmlFile> files)
        {
            foreach (HtmlDocumentContainer htmlDocumentContainer in _subFrames)
            {
                htmlDocumentContainer.CollectFiles(files);
            }
        }


        /// <summary>
        /// Computes the hit number of the given element inside all user edit form elements with the same name.
        /// The hit number is 1-based.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public int ComputeHitNumberForFormField(HtmlElement element)
        {
            IList<HtmlElement> formElementList = getAllUserValueFormElementsByName(element.Name);
            // Counting is 1-based, over the same list FillFormField indexes into.
            int hitNumber = 1;
            foreach (HtmlElement candidateFormElement in formElementList)
            {
                if (candidateFormElement.Equals(element))
                {
                    return hitNumber;
                }
                hitNumber++;
            }
            throw new IllegalStateException("Fomularelement nicht gefunden (" + HtmlUtil.HtmlElementToString(element) + ")!");
        }


        /// <summary>
        /// Searches all document including subframes for the form elements with the specified name
        /// that allow the user to set the value by hand.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private IList<HtmlElement> getAllUserValueFormElementsByName(string name)
        {
            IList<HtmlElement> allUserValueFormElementsOfContainerTree = new List<HtmlElement>();
            IList<HtmlElement> formElementListToBeReturned;

            Root.collectUserValueFormElements(allUserValueFormElementsOfContainerTree);

            // A null or empty name matches every user-editable field in the tree, so unnamed
            // fields are numbered among all fields.
            if (name != null && name.Length > 0)
            {
                formElementListToBeReturned = new List<HtmlElement>();
                foreach (HtmlElement candidateFormElement in allUserValueFormElementsOfContainerTree)
                {
                    // The comparison is ordinal and case-sensitive.
                    if (candidateFormElement.Name != null && name.Equals(candidateFormElement.Name))
                    {
                        formElementListToBeReturned.Add(candidateFormElement);
                    }
                }
            }
            else
            {
                formElementListToBeReturned = allUserValueFormElementsOfContainerTree;
            }

            return formElementListToBeReturned;
        }


        private void collectUserValueFormElements(IList<HtmlElement> userFormElementListToBeFilled)
        {
            try
            {
                // Fields are collected in tree order: this document first, then each subframe
                // depth-first. An unreadable document adds none, but its subframes are still
                // visited.
                HtmlUtil.CollectUserValueFormElements(_content.All, userFormElementListToBeFilled);
            }
            catch (UnauthorizedAccessException uae)
            {
                log.Debug("Ignoring UnauthorizedAccessException (document probably not completely loaded): " + uae.Message);
            }
            foreach (HtmlDocumentContainer htmlDocumentContainer in _subFrames)
            {
                htmlDocumentContainer.collectUserValueFormElements(userFormElementListToBeFilled);
            }
        }


        private string urlOf(HtmlDocument content)
        {
            try
            {
                // On an access error the log shows "-" instead of failing construction.
                if (content == null || content.Url == null)
                {
                    return "-";
                }
                else
                {
                    return _content.Url.ToString();
                }
            }
            catch (UnauthorizedAccessException)
            {
                // no log here... (no matter what the message is... since once created the object access worked...
                return "-";
            }
        }


        private string elementCountOf(HtmlDocument content)
        {
            try
            {
                if (content == null || content.All == null)
                {
                    return "-";
                }
                else
                {
                    return _content.All.Count.ToString();
                }
            }
            catch (UnauthorizedAccessException)
            {
                // no log here... (no matter what the message is... since once created the object access worked...
                return "-";
            }
        }

    }    
}
