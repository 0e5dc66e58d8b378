/*
 * Converts a transaction session to and from XML, and writes run results as a separate XML report.
 * WriteSession walks the visible steps and serializes each step's property tree recursively by
 * runtime type. ReadSession asks the step factory for a fresh step of each stored type and fills
 * in that step's existing properties by key. So the XML supplies values only; the property
 * structure comes from the factory. The id provider is reset at the start of every read and told
 * about each id found in the file. Both writers and the reader dispose the stream they are given.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Exceptions;


namespace DorveRix.ZaldaTor.Controller
{
    /// <summary>
    /// The tag-name constants below are shared by the writing and reading paths. Renaming one
    /// changes the file format, and ReadSession would then reject or skip elements in files written
    /// under the old name.
    /// </summary>
    public class XMLSessionIO : ISessionIO
    {
        /// <summary>
        /// Written into the Metadata element of transaction files. ReadSession never reads
        /// Metadata, so this value is not checked when loading.
        /// </summary>
        private const string TRANSACTION_FILE_FORMAT_VERSION = "1.1";
        /// <summary>
        /// Written into the Metadata element of result reports produced by WriteTransactionResult.
        /// </summary>
        private const string RESULT_FILE_FORMAT_VERSION = "1.0";

        private const string TRANSACTION_TAG_NAME = "Transaction";
        private const string METADATA_TAG_NAME = "Metadata";
        private const string FORMAT_VERSION_TAG_NAME = "FormatVersion";
        private const string PROGRAM_VERSION_TAG_NAME = "ProgramVersion";
        private const string CREATION_DATE_TAG_NAME = "CreationDate";
        private const string TIMEOUT_TAG_NAME = "Timeout";
        private const string MANUAL_DELAYS_ACTIVE_TAG_NAME = "ManualDelaysActive";
        private const string LANGUAGE_TAG_NAME = "Language";

        private const string TRANSACTION_STEPS_TAG_NAME = "TransactionSteps";
        private const string TRANSACTION_STEP_TAG_NAME = "TransactionStep";
        private const string ID_TAG_NAME = "Id";
        private const string TYPE_TAG_NAME = "Type";
        private const string PROPERTIES_TAG_NAME = "Properties";

        private const string ATOMIC_PROPERTY_TAG_NAME = "AtomicProperty";
        private const string KEY_TAG_NAME = "Key";
        private const string VALUE_TAG_NAME = "Value";
        private const string MULTIPLIABLE_PROPERTY_TAG_NAME = "MultipliableProperty";
        private const string CHOICE_PROPERTY_TAG_NAME = "ChoiceProperty";
        private const string COMPOSED_PROPERTY_TAG_NAME = "ComposedProperty";
        private const string CHOICE_SELECTION_TAG_NAME = "ChoiceSelection";

        private const string RESULT_TAG_NAME = "Result";
        private const string TRANSACTION_ID_TAG_NAME = "TransactionId";
        private const string START_TIME_TAG_NAME = "StartTime";
        private const string OVERALL_RESULT_TAG_NAME = "OverallResult";
        private const string OVERALL_DURATION_TAG_NAME = "OverallDuration";
        private const string STEPS_TAG_NAME = "Steps";
        private const string STEP_TAG_NAME = "Step";
        private const string NAME_TAG_NAME = "Name";
        private const string RESULT_CODE_TAG_NAME = "ResultCode";
        private const string ERROR_PAGE_TAG_NAME = "ErrorPage";
        private const string STEP_ID_TAG_NAME = "StepId";
        private const string SCREENSHOT_TAG_NAME = "Screenshot";
        private const string URL_TAG_NAME = "Url";
        private const string FILES_TAG_NAME = "Files";
        private const string FILE_TAG_NAME = "File";
        private const string CONTENT_TAG_NAME = "Content";
        private const string NAVIGATE_ERROR_CODE_TAG_NAME = "NavigateErrorCode";
        private const string EXCEPTION_TAG_NAME = "Exception";
        private const string DURATION_TAG_NAME = "Duration";

        /// <summary>
        /// UTF-8 is used for every document written, and the XML declaration names this encoding.
        /// </summary>
        private static Encoding ENCODING = Encoding.UTF8;

        /// <summary>
        /// Reset at the start of ReadSession, then given each step id read from the file through
        /// MarkUsed.
        /// </summary>
        private IIdProvider _idProvider;
        /// <summary>
        /// Creates an empty step for a stored type key; xmlToStep treats a null result as an
        /// unknown step type.
        /// </summary>
        private TransactionStepFactory _transactionStepFactory;


        /// <summary>
        /// Copied into the ProgramVersion element of every metadata block, in both transaction
        /// files and result reports.
        /// </summary>
        private string _programVersion;

        public XMLSessionIO(IIdProvider idProvider, TransactionStepFactory transactionStepFactory, string programVersion)

        {
            _idProvider = idProvider;
            _transactionStepFactory = transactionStepFactory;
            _programVersion = programVersion;
        }

        /// <summary>
        /// Element order is Metadata, Timeout, ManualDelaysActive, Language, TransactionSteps. The
        /// reader looks elements up by name, so order is not needed for reading back.
        /// </summary>
        public void WriteSession(TransactionSession session, Stream streamToWriteSession)
        {
            XmlDocument document = new XmlDocument();
            XmlNode transaction = document.CreateElement(TRANSACTION_TAG_NAME);
            document.AppendChild(transaction);

            XmlNode metadata = CreateMetadata(document, TRANSACTION_FILE_FORMAT_VERSION);
            transaction.AppendChild(metadata);

            XmlNode timeout = document.CreateElement(TIMEOUT_TAG_NAME);
            // Read back with int.Parse. An absent element leaves the session's default timeout in
            // place.
            timeout.InnerText = session.Transaction.TimeOut.ToString();
            transaction.AppendChild(timeout);

            XmlNode manualDelaysActive = document.CreateElement(MANUAL_DELAYS_ACTIVE_TAG_NAME);
            // bool.ToString gives "True" or "False", which bool.Parse in ReadSession accepts.
            manualDelaysActive.InnerText = session.Transaction.ManualPausesActive.ToString();
            transaction.AppendChild(manualDelaysActive);


            XmlNode language = document.CreateElement(LANGUAGE_TAG_NAME);
            language.InnerText = session.Transaction.Language;
            transaction.AppendChild(language);



            // create steps node
            XmlNode steps = document.CreateElement(TRANSACTION_STEPS_TAG_NAME);
            transaction.AppendChild(steps);
            // Only steps in VisibleStepList are saved, each with its id, type key and properties.
            foreach (TransactionStep step in session.Transaction.VisibleStepList)
            {
                steps.AppendChild(stepToXml(step, document));
            }

            // WriteDocument disposes the caller's stream after saving, so the stream cannot be
            // reused afterwards.
            WriteDocument(streamToWriteSession, document);
        }

        /// <summary>
        /// Builds the Metadata block shared by transaction files and result reports. The creation
        /// date is the local current time, formatted by StringUtil.DateToXsDateTimeString.
        /// </summary>
        private XmlNode CreateMetadata(XmlDocument doc, String formatVersionString)
        {
            XmlNode metadata = doc.CreateElement(METADATA_TAG_NAME);

            XmlNode formatVersion = doc.CreateElement(FORMAT_VERSION_TAG_NAME);
            formatVersion.InnerText = formatVersionString;
            metadata.AppendChild(formatVersion);

            XmlNode programVersion = doc.CreateElement(PROGRAM_VERSION_TAG_NAME);
            programVersion.InnerText = _programVersion;
            metadata.AppendChild(programVersion);

            XmlNode creationDate = doc.CreateElement(CREATION_DATE_TAG_NAME);
            metadata.AppendChild(creationDate);
            creationDate.InnerText = StringUtil.DateToXsDateTimeString(DateTime.Now);
            return metadata;
        }

        /// <summary>
        /// The using on the passed stream makes this method its owner. The stream is closed when
        /// saving finishes, even if Save throws.
        /// </summary>
        private static void WriteDocument(Stream streamToWriteSession, XmlDocument doc)
        {
            XmlWriterSettings xmlWriterSettings = CreateXmlWriterSettings();

            using (streamToWriteSession)
            using (XmlWriter writer = XmlWriter.Create(streamToWriteSession, xmlWriterSettings))
            {
                doc.Save(writer);
            }
        }

        /// <summary>
        /// Indented output, one root element required by ConformanceLevel.Document, and
        /// CheckCharacters on. With CheckCharacters, text containing characters not allowed in XML
        /// makes the write throw instead of producing an unreadable file.
        /// </summary>
        private static XmlWriterSettings CreateXmlWriterSettings()
        {
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.Indent = true;
            xmlWriterSettings.Encoding = ENCODING;
            xmlWriterSettings.ConformanceLevel = ConformanceLevel.Document;
            xmlWriterSettings.CheckCharacters = true;
            return xmlWriterSettings;
        }

        /// <summary>
        /// The type key written here is what ReadSession passes to
        /// TransactionStepFactory.CreateStepByType to rebuild the step.
        /// </summary>
        private XmlNode stepToXml(TransactionStep step, XmlDocument doc)
        {
            XmlNode transactionStep = doc.CreateElement(TRANSACTION_STEP_TAG_NAME);

            // create id node
            XmlNode id = doc.CreateElement(ID_TAG_NAME);
            id.InnerText = step.Id.ToString();
            transactionStep.AppendChild(id);

            // create type node
            XmlNode type = doc.CreateElement(TYPE_TAG_NAME);
            type.InnerText = step.GetTypeKey();
            transactionStep.AppendChild(type);

            XmlNode properties = doc.CreateElement(PROPERTIES_TAG_NAME);
            transactionStep.AppendChild(properties);
            // Properties are written in list order, but reading matches them by Key, except inside
            // a MultipliableProperty, where position is used.
            foreach (Property property in step.Properties)
            {
                properties.AppendChild(propertyToXml(property, doc));
            }

            return transactionStep;
        }

        /// <summary>
        /// Chooses the element kind by runtime type, checked in the order shown. Any property
        /// matching none of the four checks makes saving throw, before anything is written to the
        /// stream.
        /// </summary>
        private XmlNode propertyToXml(Property property, XmlDocument doc)
        {
            XmlNode result = null;
            // Only AtomicProperty<String> is recognised; an AtomicProperty with another type
            // argument falls through the checks below.
            if (property is AtomicProperty<String>)
            {
                result = atomicPropertyToXml((AtomicProperty<String>)property, doc);
            }
            else if (property is MultipliableProperty)
            {
                result = multipliablePropertyToXml((MultipliableProperty)property, doc);
            }
            else if (property is ChoiceProperty)
            {
                result = choicePropertyToXml((ChoiceProperty)property, doc);
            }
            else if (property is ComposedProperty)
            {
                result = composedPropertyToXml((ComposedProperty)property, doc);
            }
            else
            {
                throw new Exception("Property hat einen nicht bekannt Typ: " + property.GetType().FullName);
            }
            return result;
        }

        /// <summary>
        /// Writes Key and Value as element text. Values are trimmed on reading, so leading or
        /// trailing spaces are lost on a round trip; for example, " abc " reads back as "abc".
        /// </summary>
        private XmlNode atomicPropertyToXml(AtomicProperty<String> atomicProperty, XmlDocument doc)
        {
            XmlNode result = doc.CreateElement(ATOMIC_PROPERTY_TAG_NAME);

            XmlNode key = doc.CreateElement(KEY_TAG_NAME);
            key.InnerText = atomicProperty.Key;
            result.AppendChild(key);

            XmlNode value = doc.CreateElement(VALUE_TAG_NAME);
            value.InnerText = atomicProperty.Value;
            result.AppendChild(value);

            return result;
        }

        /// <summary>
        /// Contained properties are nested under Properties through propertyToXml, so arbitrarily
        /// deep trees are written recursively.
        /// </summary>
        private XmlNode multipliablePropertyToXml(MultipliableProperty multipliableProperty, XmlDocument doc)
        {
            XmlNode result = doc.CreateElement(MULTIPLIABLE_PROPERTY_TAG_NAME);

            // create key
            XmlNode key = doc.CreateElement(KEY_TAG_NAME);
            key.InnerText = multipliableProperty.Key;
            result.AppendChild(key);

            // create subProperties root
            XmlNode properties = doc.CreateElement(PROPERTIES_TAG_NAME);
            result.AppendChild(properties);

            // create each subproperty
            foreach (Property subProperty in multipliableProperty.ContainedProperties)
            {
                properties.AppendChild(propertyToXml(subProperty, doc));
            }

            return result;

        }

        /// <summary>
        /// The selected option goes into ChoiceSelection. The contained properties are written
        /// under Properties, just as for multipliable and composed properties.
        /// </summary>
        private XmlNode choicePropertyToXml(ChoiceProperty choiceProperty, XmlDocument doc)
        {
            XmlNode result = doc.CreateElement(CHOICE_PROPERTY_TAG_NAME);

            // create key
            XmlNode key = doc.CreateElement(KEY_TAG_NAME);
            key.InnerText = choiceProperty.Key;
            result.AppendChild(key);

            // create selection
            XmlNode selection = doc.CreateElement(CHOICE_SELECTION_TAG_NAME);
            selection.InnerText = choiceProperty.Value;
            result.AppendChild(selection);

            // create subProperties root
            XmlNode properties = doc.CreateElement(PROPERTIES_TAG_NAME);
            result.AppendChild(properties);

            // create each subproperty
            foreach (Property subProperty in choiceProperty.ContainedProperties)
            {
                properties.AppendChild(propertyToXml(subProperty, doc));
            }

            return result;

        }

        /// <summary>
        /// Has only a Key and nested Properties, with no value of its own.
        /// </summary>
        private XmlNode composedPropertyToXml(ComposedProperty composedProperty, XmlDocument doc)
        {
            XmlNode result = doc.CreateElement(COMPOSED_PROPERTY_TAG_NAME);

            // create key
            XmlNode key = doc.CreateElement(KEY_TAG_NAME);
            key.InnerText = composedProperty.Key;
            result.AppendChild(key);

            // create subProperties root
            XmlNode properties = doc.CreateElement(PROPERTIES_TAG_NAME);
            result.AppendChild(properties);

            // create each subproperty
            foreach (Property subProperty in composedProperty.ContainedProperties)
            {
                properties.AppendChild(propertyToXml(subProperty, doc));
            }
            return result;
        }


        /// <summary>
        /// The steps are rebuilt in document order. Timeout, ManualDelaysActive and Language are
        /// optional, while the root name and TransactionSteps are required. Malformed XML makes
        /// document.Load throw; an unparsable number or boolean makes int.Parse or bool.Parse
        /// throw.
        /// </summary>
        public TransactionSession ReadSession(Stream streamToReadSession)
        {
            TransactionSession session = new TransactionSession();
            // Done before parsing so that only ids from this file are marked used through
            // xmlToStep.
            _idProvider.Reset();

            XmlDocument document = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();

            // load document
            using (streamToReadSession)
            using (XmlReader reader = XmlReader.Create(streamToReadSession, settings))
            {
                // The using blocks close the caller's stream once loading ends, whether or not
                // Load succeeds.
                document.Load(reader);
            }

            XmlNode root = document.DocumentElement;
            // The root element's name must be exactly "Transaction", compared case-sensitively.
            if (!TRANSACTION_TAG_NAME.Equals(root.Name))
            {
                throw new InvalidInputDocumentException(InvalidInputDocumentException.Cause.UNEXPECTED_FORMAT, "Der Wurzelknoten hat nicht den Namen 'Transaction'!");
            }
            // SelectSingleNode with a bare name matches a direct child element of the root only.
            XmlNode timeoutNode = root.SelectSingleNode(TIMEOUT_TAG_NAME);
            if (timeoutNode != null)
            {
                int timeout = int.Parse(timeoutNode.InnerText.Trim());
                session.Transaction.TimeOut = timeout;
            }
            XmlNode manualDelaysActiveNode = root.SelectSingleNode(MANUAL_DELAYS_ACTIVE_TAG_NAME);
            if (manualDelaysActiveNode != null)
            {
                bool manualPausesActive = bool.Parse(manualDelaysActiveNode.InnerText.Trim());
                session.Transaction.ManualPausesActive = manualPausesActive;
            }
            // Files without a Language element get "de"; an explicit element is used after
            // trimming.
            XmlNode languageNode = root.SelectSingleNode(LANGUAGE_TAG_NAME);
            if (languageNode != null)
            {
                String language = languageNode.InnerText.Trim();
                session.Transaction.Language = language;
            }
            else
            {
                session.Transaction.Language = "de";
            }

            // A missing TransactionSteps element is an error, but an empty one yields a session
            // with no steps.
            XmlNode stepsNode = root.SelectSingleNode(TRANSACTION_STEPS_TAG_NAME);
            if (stepsNode == null)
            {
                throw new InvalidInputDocumentException(InvalidInputDocumentException.Cause.UNEXPECTED_FORMAT, "Kein Tag mit Namen 'TransactionSteps' gefunden!");
            }

            // read each step
            foreach (XmlNode transactionStepXml in stepsNode.SelectNodes(TRANSACTION_STEP_TAG_NAME))
            {
                TransactionStep newStep = xmlToStep(transactionStepXml);
                // Steps are added one by one in the order they appear in the file.
                session.Transaction.Add(newStep, null);
            }

            return session;
        }


        /// <summary>
        /// Id and Type elements are required. If either is absent, SelectSingleNode returns null
        /// and accessing InnerText throws a NullReferenceException rather than an
        /// InvalidInputDocumentException.
        /// </summary>
        private TransactionStep xmlToStep(XmlNode transactionStepXml)
        {
            long id = long.Parse(transactionStepXml.SelectSingleNode(ID_TAG_NAME).InnerText.Trim());
            // The id is recorded with the provider before the step is created.
            _idProvider.MarkUsed(id);
            String typeKey = transactionStepXml.SelectSingleNode(TYPE_TAG_NAME).InnerText.Trim();

            TransactionStep result = _transactionStepFactory.CreateStepByType(id, typeKey);
            // A null from the factory means the type key is unknown to this program, and is
            // reported as a file format newer than supported.
            if (result == null)
            {
                throw new InvalidInputDocumentException(InvalidInputDocumentException.Cause.FORMAT_VESION_TOO_NEW, "Der Transaktionsschritttyp '" + typeKey + "' ist in dieser Programmversion nicht bekannt!");
            }

            XmlNode propertiesXmlNode = transactionStepXml.SelectSingleNode(PROPERTIES_TAG_NAME);
            if (propertiesXmlNode == null)
            {
                throw new InvalidInputDocumentException(InvalidInputDocumentException.Cause.UNEXPECTED_FORMAT, "Ein 'TransactionStep' enthält kein 'Properties' Element!");
            }

            // The step's properties already exist, as created by the factory. The XML only
            // overwrites their values, so stored keys must match keys the step defines.
            IList<Property> existingProperties = result.Properties;
            xmlToPropertiesByKey(propertiesXmlNode, existingProperties);

            return result;
        }

        /// <summary>
        /// Every child node of the given Properties element must have a Key. The key selects the
        /// target from existingProperties through PropertyUtil.GetProperty, and the child is then
        /// read into that target.
        /// </summary>
        private void xmlToPropertiesByKey(XmlNode propertiesXmlNode, IList<Property> existingProperties)
        {
            foreach (XmlNode propertyXml in propertiesXmlNode.ChildNodes)
            {

                XmlNode keyXml = propertyXml.SelectSingleNode(KEY_TAG_NAME);
                if (keyXml == null)
                {
                    throw new InvalidInputDocumentException(InvalidInputDocumentException.Cause.UNEXPECTED_FORMAT, "Ein '" + propertyXml.Name + "' enthält kein 'Key' Element!");
                }
                String key = keyXml.InnerText.Trim();

                xmlToProperty(propertyXml, PropertyUtil.GetProperty(key, existingProperties));
            }

        }

        /// <summary>
        /// Dispatches on the element name and casts the target to the matching class. If the
        /// element kind and the step's property type disagree, the cast throws an
        /// InvalidCastException.
        /// </summary>
        private void xmlToProperty(XmlNode propertyXml, Property targetProperty)
        {
            if (ATOMIC_PROPERTY_TAG_NAME.Equals(propertyXml.Name))
            {
                xmlToAtomicProperty(propertyXml, (AtomicProperty<String>)targetProperty);
            }
            else if (CHOICE_PROPERTY_TAG_NAME.Equals(propertyXml.Name))
            {
                xmlToChoiceProperty(propertyXml, (ChoiceProperty)targetProperty);
            }
            else if (COMPOSED_PROPERTY_TAG_NAME.Equals(propertyXml.Name))
            {
                xmlToComposedProperty(propertyXml, (ComposedProperty)targetProperty);
            }
            else if (MULTIPLIABLE_PROPERTY_TAG_NAME.Equals(propertyXml.Name))
            {
                xmlToMultipliableProperty(propertyXml, (MultipliableProperty)targetProperty);
            }
            else
            {
                // Element kinds other than the four written by propertyToXml are reported as a
                // newer format.
                throw new InvalidInputDocumentException(InvalidInputDocumentException.Cause.FORMAT_VESION_TOO_NEW, "Unbekannter Property Typ '" + propertyXml.Name + "'!");
            }

        }


        private void xmlToAtomicProperty(XmlNode propertyXml, AtomicProperty<String> targetProperty)
        {
            // The Value element is required here; the text is trimmed before assignment.
            String value = propertyXml.SelectSingleNode(VALUE_TAG_NAME).InnerText.Trim();
            targetProperty.Value = value;
        }

        /// <summary>
        /// The selection is assigned before the nested properties are read, then the contained
        /// properties are filled by key.
        /// </summary>
        private void xmlToChoiceProperty(XmlNode propertyXml, ChoiceProperty targetProperty)
        {
            string choice = propertyXml.SelectSingleNode(CHOICE_SELECTION_TAG_NAME).InnerText.Trim();
            targetProperty.Value = choice;
            xmlToPropertiesByKey(propertyXml.SelectSingleNode(PROPERTIES_TAG_NAME), targetProperty.ContainedProperties);
        }

        /// <summary>
        /// Only nested values are read; a composed property has no own value.
        /// </summary>
        private void xmlToComposedProperty(XmlNode propertyXml, ComposedProperty targetProperty)
        {
            xmlToPropertiesByKey(propertyXml.SelectSingleNode(PROPERTIES_TAG_NAME), targetProperty.ContainedProperties);
        }

        /// <summary>
        /// Fills entries by position, not by key. The target is grown until it has at least as many
        /// entries as there are XML children. Example: 3 XML children and 1 existing entry give
        /// ExtendAfter(0) and then ExtendAfter(1), after which children 0 to 2 fill entries 0 to 2.
        /// </summary>
        private void xmlToMultipliableProperty(XmlNode propertyXml, MultipliableProperty targetProperty)
        {
            XmlNode subPropertiesXmlNode = propertyXml.SelectSingleNode(PROPERTIES_TAG_NAME);
            // The loop ends only when ContainedProperties.Count reaches the XML child count, so it
            // relies on each ExtendAfter call growing that list.
            while (subPropertiesXmlNode.ChildNodes.Count > targetProperty.ContainedProperties.Count)
            {
                targetProperty.ExtendAfter(targetProperty.ContainedProperties.Count - 1);
            }
            // If the target already has more entries than the XML, the extra entries keep their
            // current values.
            int i = 0;
            foreach (XmlNode subPropertyXml in subPropertiesXmlNode.ChildNodes)
            {
                xmlToProperty(subPropertyXml, targetProperty.ContainedProperties[i]);
                i++;
            }
        }


        /// <summary>
        /// Writes a Result document with Metadata, StartTime, OverallResult and OverallDuration.
        /// Without an exception it also writes every visible step's outcome, plus the error page of
        /// the first failed step when the run was not OK. With an exception it writes that
        /// exception's text and its error page instead of the step list.
        /// </summary>
        public void WriteTransactionResult(TransactionSession session, Stream streamToWriteSession,
            DateTime startTime, long duration, Exception exception)
        {
            XmlDocument document = new XmlDocument();
            XmlNode result = document.CreateElement(RESULT_TAG_NAME);
            document.AppendChild(result);

            XmlNode metadata = CreateMetadata(document, RESULT_FILE_FORMAT_VERSION);
            result.AppendChild(metadata);

            XmlNode startTimeNode = document.CreateElement(START_TIME_TAG_NAME);
            startTimeNode.InnerText = StringUtil.DateToXsDateTimeString(startTime);
            result.AppendChild(startTimeNode);

            XmlNode overallResult = document.CreateElement(OVERALL_RESULT_TAG_NAME);
            // "OK" needs both no exception and a passing transaction; either failing gives "NOK".
            if ((exception == null) && session.Transaction.IsOverallResultOk())
            {
                overallResult.InnerText = "OK";
            }
            else
            {
                overallResult.InnerText = "NOK";
            }
            result.AppendChild(overallResult);

            XmlNode overallDuration = document.CreateElement(OVERALL_DURATION_TAG_NAME);
            overallDuration.InnerText = duration.ToString();
            result.AppendChild(overallDuration);

            if (exception == null)
            {
                XmlNode steps = document.CreateElement(STEPS_TAG_NAME);
                foreach (TransactionStep step in session.Transaction.VisibleStepList)
                {
                    steps.AppendChild(createStepElement(step, document));
                }
                result.AppendChild(steps);

                if (!session.Transaction.IsOverallResultOk())
                {
                    // get first step that contains error-information
                    TransactionStep firstStepWithError = null;
                    // Steps are scanned in visible order. Only the first step in ERROR state is
                    // used, and only if it carries an exception.
                    foreach (TransactionStep step in session.Transaction.VisibleStepList)
                    {
                        if (TransactionStep.RunState.ERROR.Equals(step.State))
                        {
                            firstStepWithError = step;
                            break;
                        }
                    }
                    if ((firstStepWithError != null) && (firstStepWithError.Exception != null))
                    {
                        appendErrorPageIfPossible(firstStepWithError.Exception, document, result);
                    }
                }
            }
            else
            {
                // The exception text is written first, then an ErrorPage if the exception carries
                // browser information.
                result.AppendChild(createExceptionElement(exception, document));
                appendErrorPageIfPossible(exception, document, result);
            }
            WriteDocument(streamToWriteSession, document);
        }

        /// <summary>
        /// Adds an ErrorPage only for a ZaldaTorException whose BrowserExceptionInfos is non-null;
        /// any other exception adds nothing.
        /// </summary>
        private void appendErrorPageIfPossible(Exception exception, XmlDocument doc, XmlNode resultElement)
        {
            if ((exception is ZaldaTorException)
                && (((ZaldaTorException)exception).BrowserExceptionInfos != null))
            {
                resultElement.AppendChild(createErrorPageElement(((ZaldaTorException)exception).BrowserExceptionInfos, doc));
            }


        }

        /// <summary>
        /// StepId and Files are always written, while Url and Screenshot appear only when present.
        /// Files may be empty when no HTML files were captured.
        /// </summary>
        private XmlNode createErrorPageElement(BrowserExceptionInfos browserExceptionInfos, XmlDocument doc)
        {
            XmlNode errorPage = doc.CreateElement(ERROR_PAGE_TAG_NAME);
            errorPage.AppendChild(createElement(STEP_ID_TAG_NAME, browserExceptionInfos.StepId.ToString(), doc));
            if (browserExceptionInfos.Url != null)
            {
                errorPage.AppendChild(createElement(URL_TAG_NAME, browserExceptionInfos.Url, doc));
            }
            if (browserExceptionInfos.Screenshot != null)
            {
                // The screenshot bytes are stored as Base64 text so they fit in an XML element.
                errorPage.AppendChild(createElement(SCREENSHOT_TAG_NAME,
                    Convert.ToBase64String(browserExceptionInfos.Screenshot), doc));
            }
            XmlNode files = doc.CreateElement(FILES_TAG_NAME);
            errorPage.AppendChild(files);
            foreach (BrowserExceptionInfos.HtmlFile htmlFile in browserExceptionInfos.Files)
            {
                files.AppendChild(createFileElement(htmlFile.Url, htmlFile.Content, doc));
            }

            return errorPage;
        }

        /// <summary>
        /// Url is optional per file; Content is always written.
        /// </summary>
        private XmlNode createFileElement(String url, String content, XmlDocument doc)
        {
            XmlNode file = doc.CreateElement(FILE_TAG_NAME);
            if (url != null)
            {
                file.AppendChild(createElement(URL_TAG_NAME, url, doc));
            }
            file.AppendChild(createElement(CONTENT_TAG_NAME, content, doc));
            return file;
        }


        /// <summary>
        /// Setting InnerText escapes markup characters, so HTML content is stored as text rather
        /// than as nested elements.
        /// </summary>
        private XmlNode createElement(string name, string innerText, XmlDocument doc)
        {
            XmlNode element = doc.CreateElement(name);
            element.InnerText = innerText;
            return element;
        }

        /// <summary>
        /// Uses StringUtil.ExceptionToString for the text, both for the run-level exception and for
        /// per-step unknown errors.
        /// </summary>
        private XmlNode createExceptionElement(Exception exception, XmlDocument doc)
        {
            XmlNode exceptionElement = doc.CreateElement(EXCEPTION_TAG_NAME);
            exceptionElement.InnerText = StringUtil.ExceptionToString(exception);
            return exceptionElement;
        }

        /// <summary>
        /// Every step gets Id, Name, Type and ResultCode. At most one of NavigateErrorCode or
        /// Exception follows, chosen by the result code, and then Duration if a time was measured.
        /// </summary>
        private XmlNode createStepElement(TransactionStep step, XmlDocument doc)
        {
            XmlNode stepElement = doc.CreateElement(STEP_TAG_NAME);
            XmlNode idElement = doc.CreateElement(ID_TAG_NAME);
            idElement.InnerText = step.Id.ToString();
            stepElement.AppendChild(idElement);

            XmlNode nameElement = doc.CreateElement(NAME_TAG_NAME);
            nameElement.InnerText = step.Name;
            stepElement.AppendChild(nameElement);

            XmlNode type = doc.CreateElement(TYPE_TAG_NAME);
            type.InnerText = step.GetTypeKey();
            stepElement.AppendChild(type);

            XmlNode resultCodeElement = doc.CreateElement(RESULT_CODE_TAG_NAME);
            resultCodeElement.InnerText = step.ResultCode.ToString();
            stepElement.AppendChild(resultCodeElement);

            // navigateErrorCode
            if ((step.ResultCode == (int)ZaldaTorException.ErrorCode.NavigateError) && (step.Exception != null) && (step.Exception.NavigateErrorStatusCode != null))
            {
                // Written only when the result code is NavigateError and the step's exception has
                // a non-null NavigateErrorStatusCode.
                XmlNode navigateErrorCodeElement = doc.CreateElement(NAVIGATE_ERROR_CODE_TAG_NAME);
                navigateErrorCodeElement.InnerText = step.Exception.NavigateErrorStatusCode;
                stepElement.AppendChild(navigateErrorCodeElement);
            }
            else if ((step.ResultCode == (int)ZaldaTorException.ErrorCode.UnkownError) && (step.Exception != null))
            {
                // Reached only for the UnkownError result code with an exception present; the full
                // exception text is then included.
                stepElement.AppendChild(createExceptionElement(step.Exception, doc));
            }

            // time taken
            if (step.TimeTakenMs.HasValue)
            {
                // Duration is left out for steps whose TimeTakenMs has no value; otherwise the
                // number of milliseconds is written.
                XmlNode stepDuration = doc.CreateElement(DURATION_TAG_NAME);
                stepDuration.InnerText = step.TimeTakenMs.ToString();
                stepElement.AppendChild(stepDuration);
            }
            return stepElement;
        }
    }
}
