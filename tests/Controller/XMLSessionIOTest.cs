/*
 * Checks XMLSessionIO by writing sessions to memory streams and reading them back, comparing
 * transaction settings, step ids, names and properties, and the result XML. Each test gets a fresh
 * factory with a real DefaultIdProvider, so steps are numbered from 0, while the session IO gets a
 * mocked id provider whose recorded calls show how reading registers the loaded ids. The text
 * provider mock returns each key unchanged, so step names appear as resource keys such as
 * transactionStep_waitFor. The last test checks that streams are closed when reading or writing
 * fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;
using NUnit.Framework;
using log4net;
using Moq;

namespace DorveRix.ZaldaTor.Controller {
    [TestFixture]
    public class XMLSessionIOTest {
        private Mock<IIdProvider> _idProviderMock;
        private TransactionStepFactory _transactionStepFactory;
        private XMLSessionIO _xmlSessionIO;

        [SetUp]
        public void SetUp() {
            _idProviderMock = new Mock<IIdProvider>();
            Mock<ITextProvider> textProviderMock = new Mock<ITextProvider>();
            // Echoes the key back, so any text the factory or the steps build is predictable in
            // assertions.
            textProviderMock.Setup<String>(mock => mock.GetText(It.IsAny<String>())).Returns<String>(s => s);
            // The factory gets its own real id provider, separate from the mock handed to the
            // session IO.
            _transactionStepFactory = new TransactionStepFactory(new DefaultIdProvider(), textProviderMock.Object);
            _xmlSessionIO = new XMLSessionIO(_idProviderMock.Object, _transactionStepFactory, "0.5");
        }
        [Test]
        public void TestWriteReadSessionTransactionProperties() {
            TransactionSession session = new TransactionSession();
            session.Transaction.ManualPausesActive = true;
            session.Transaction.TimeOut = 59;
            MemoryStream outStreamNew = new MemoryStream();
            _xmlSessionIO.WriteSession(session, outStreamNew);
            // ToArray still works if writing closed the stream, and the new stream starts at
            // position 0 for reading.
            MemoryStream inStream = new MemoryStream(outStreamNew.ToArray());

            TransactionSession readSession = _xmlSessionIO.ReadSession(inStream);

            Assert.AreEqual(59, readSession.Transaction.TimeOut);
            // TimeOutMs is TimeOut in seconds times 1000: 59 gives 59000.
            Assert.AreEqual(59000, readSession.Transaction.TimeOutMs);
            Assert.AreEqual(true, readSession.Transaction.ManualPausesActive);
        }
        [Test]
        public void TestWriteReadSessionTransactionPropertyDefaults() {
            TransactionSession session = new TransactionSession();
            MemoryStream outStreamNew = new MemoryStream();
            _xmlSessionIO.WriteSession(session, outStreamNew);
            MemoryStream inStream = new MemoryStream(outStreamNew.ToArray());

            TransactionSession readSession = _xmlSessionIO.ReadSession(inStream);

            // An untouched session round-trips with a timeout of 60 and manual pauses off.
            Assert.AreEqual(60, readSession.Transaction.TimeOut);
            Assert.AreEqual(false, readSession.Transaction.ManualPausesActive);
        }

        [Test]
        public void TestWriteReadSession1Step() {
            TransactionSession session = new TransactionSession();
            WaitForStep waitForStep = (WaitForStep)_transactionStepFactory.CreateWaitForStep(null);
            ChoiceProperty waitOnWhat = (ChoiceProperty) waitForStep.GetProperty("transactionStepProperty_onWhat");
            // Index 1 picks the second choice, whose contained text property is then filled and
            // must survive the round trip.
            waitOnWhat.SelectedIndex = 1;
            AtomicProperty<String> text = (AtomicProperty<String>) waitOnWhat.GetContainedProperty("transactionStepProperty_choice_text");
            text.Value = "testText";

            session.Transaction.Add(waitForStep, null);
            MemoryStream outStreamNew = new MemoryStream();
            _xmlSessionIO.WriteSession(session, outStreamNew);
            MemoryStream inStream = new MemoryStream(outStreamNew.ToArray());

            TransactionSession readSession = _xmlSessionIO.ReadSession(inStream);

            Assert.AreEqual(1, readSession.Transaction.StepList.Count);
            WaitForStep readStep = (WaitForStep)readSession.Transaction.StepList[0];
            // The read step keeps the id 0 that the fresh factory assigned before writing.
            Assert.AreEqual(0, readStep.Id);
            Assert.AreEqual("transactionStep_waitFor", readStep.Name);
            ChoiceProperty readWaitOnWhat = (ChoiceProperty)readStep.GetProperty("transactionStepProperty_onWhat");
            Assert.AreEqual(1, readWaitOnWhat.SelectedIndex);
            AtomicProperty<String> readText = (AtomicProperty<String>) readWaitOnWhat.GetContainedProperty("transactionStepProperty_choice_text");
            Assert.NotNull(readText);
            Assert.AreEqual("testText", readText.Value);

            // Reading resets the session IO's id provider and marks each loaded id as used.
            _idProviderMock.Verify(mock => mock.Reset());
            _idProviderMock.Verify(mock => mock.MarkUsed(0));
        }

        [Test]
        public void TestWriteReadSession2Steps() {
            TransactionSession session = new TransactionSession();
            session.Transaction.Add(_transactionStepFactory.CreateOpenUrlStep(null, "http://www.google.de"), null);
            ElementIdentifier mouseClickTag = new ElementIdentifier("tagName");
            mouseClickTag.SetAttributeValue("attrName1", "attrValue1");
            mouseClickTag.SetAttributeValue("attrName2", "attrValue2");
            session.Transaction.Add(_transactionStepFactory.CreateMouseClickStep(mouseClickTag, 2), null);

            MemoryStream outStreamNew = new MemoryStream();
            _xmlSessionIO.WriteSession(session, outStreamNew);
            MemoryStream inStream = new MemoryStream(outStreamNew.ToArray());

            TransactionSession readSession = _xmlSessionIO.ReadSession(inStream);


            Assert.AreEqual(2, readSession.Transaction.StepList.Count);
            OpenUrlStep readStep1 = (OpenUrlStep)readSession.Transaction.StepList[0];
            Assert.AreEqual(0, readStep1.Id);
            // The name is the resource key followed by the URL in double quotes.
            Assert.AreEqual("transactionStep_openUrl \"http://www.google.de\"", readStep1.Name);
            Assert.AreEqual("http://www.google.de", readStep1.Url);

            MouseClickStep readStep2 = (MouseClickStep)readSession.Transaction.StepList[1];
            Assert.AreEqual(1, readStep2.Id);
            Assert.AreEqual("transactionStep_mouseClick \"tagName\"", readStep2.Name);
            Assert.AreEqual(2, readStep2.HitNumber);
            Assert.AreEqual("tagName", readStep2.TagName);
            IDictionary<String, String> readAttributes = readStep2.Attributes;
            Assert.AreEqual(2, readAttributes.Count);
            // Attribute keys are looked up in lower case.
            Assert.AreEqual("attrValue1", readAttributes["attrName1".ToLower()]);
            Assert.AreEqual("attrValue2", readAttributes["attrName2".ToLower()]);

            _idProviderMock.Verify(mock => mock.Reset());
            _idProviderMock.Verify(mock => mock.MarkUsed(0));
            _idProviderMock.Verify(mock => mock.MarkUsed(1));
        }
        
        [Test]
        public void TestWriteTransactionResultOfStepNotRun() {
            // The pause step is never played, so the result reports an overall NOK and the step's
            // ResultCode is -1.
            TransactionSession session = new TransactionSession();
            session.Transaction.Add(_transactionStepFactory.CreatePauseStep(100), null);
            MemoryStream outStream = new MemoryStream();

            _xmlSessionIO.WriteTransactionResult(session, outStream, DateTime.Now, 0, null);

            System.Xml.XmlDocument result = new System.Xml.XmlDocument();
            result.Load(new MemoryStream(outStream.ToArray()));
            Assert.AreEqual("NOK", result.SelectSingleNode("/Result/OverallResult").InnerText);
            Assert.AreEqual("-1", result.SelectSingleNode("/Result/Steps/Step/ResultCode").InnerText);
        }

        [Test]
        public void TestStreamIsClosedWhenReadingOrWritingFails() {
            // A document cut off after its opening tags makes reading fail with XmlException; the
            // stream must still be closed, which CanRead being false shows.
            MemoryStream truncatedStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes("<Transaction><TransactionSteps>"));
            Assert.Throws<System.Xml.XmlException>(() => _xmlSessionIO.ReadSession(truncatedStream));
            Assert.IsFalse(truncatedStream.CanRead);

            TransactionSession session = new TransactionSession();
            // The control character U+0001 is not allowed in XML, so writing this URL fails with
            // ArgumentException, and the output stream must be closed afterwards.
            session.Transaction.Add(_transactionStepFactory.CreateOpenUrlStep(null, "http://example.com/\u0001"), null);
            MemoryStream outStream = new MemoryStream();
            Assert.Throws<ArgumentException>(() => _xmlSessionIO.WriteSession(session, outStream));
            Assert.IsFalse(outStream.CanWrite);
        }
    }
}
