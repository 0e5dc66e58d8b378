/*
 * Checks that a transaction saved to a local file and loaded back through the command factory
 * keeps its name, timeout, steps and step values, and that the German and English text tables
 * agree key by key. The first test wires a controller, id provider, step factory and command
 * factory by hand, with a mocked browser controller; the others check placeholders, parameter
 * substitution, language switching and unknown keys of DefaultTextProvider.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using DorveRix.ZaldaTor.resources;
using DorveRix.ZaldaTor.Utils;
using Moq;
using NUnit.Framework;

namespace DorveRix.ZaldaTor.Controller
{
    [TestFixture]
    public class LocalStorageAndTextsTest
    {
        [Test]
        public void TestSavedTransactionLoadsWithItsStepsAndValues()
        {
            ApplicationController controller = new ApplicationController();
            DefaultIdProvider idProvider = new DefaultIdProvider();
            TransactionStepFactory stepFactory = new TransactionStepFactory(idProvider, new DefaultTextProvider(Program.Language.DE));
            // The command factory reads and replaces the session through the controller's two
            // delegates, so the controller's current session is what the commands change.
            CommandFactory commandFactory = new CommandFactory(controller.GetCurrentTransactionSession, controller.SetNewTransactionSession, new XMLSessionIO(idProvider, stepFactory, "1.0.0"), idProvider);
            // A mock browser controller lets the commands run without a browser.
            commandFactory.BrowserController = new Mock<IBrowserController>().Object;
            string file = Path.GetTempFileName();

            commandFactory.CreateCreateNewEmptySessionTransactionCommand().Do();
            commandFactory.CreateNewStepCommand(stepFactory.CreateOpenUrlStep(null, "http://example.org/")).Do();
            // The waiting time is set through the step's property list by key, the same key the
            // assertion reads back after loading.
            TransactionStep waitFor = stepFactory.CreateWaitForStep(null);
            ((AtomicProperty<string>)waitFor.GetProperty("transactionStepProperty_maxWaitingTime")).Value = "7";
            commandFactory.CreateNewStepCommand(waitFor).Do();
            // The timeout is set directly on the transaction and must survive the round trip as
            // 42.
            controller.GetCurrentTransactionSession().Transaction.TimeOut = 42;
            // The file path becomes the metadata Name, which the loaded transaction must report
            // again.
            commandFactory.CreateSaveTransactionCommand(new StreamWithMetadata(new TransactionMetadata { Name = file }, File.Create(file))).Do();

            // A fresh empty session before loading proves the checked values come from the file
            // and not from memory.
            commandFactory.CreateCreateNewEmptySessionTransactionCommand().Do();
            commandFactory.CreateLoadTransactionCommand(new StreamWithMetadata(new TransactionMetadata { Name = file }, File.OpenRead(file))).Do();
            File.Delete(file);

            Transaction transaction = controller.GetCurrentTransactionSession().Transaction;
            Assert.AreEqual(file, transaction.Metadata.Name);
            Assert.AreEqual(42, transaction.TimeOut);
            Assert.AreEqual(2, transaction.StepList.Count);
            Assert.AreEqual("http://example.org/", ((OpenUrlStep)transaction.StepList[0]).Url);
            // The loaded step's name is the German text with the URL in quotes, matching the
            // German provider given to the step factory.
            Assert.AreEqual("URL öffnen \"http://example.org/\"", transaction.StepList[0].Name);
            Assert.AreEqual("7", ((AtomicProperty<string>)transaction.StepList[1].GetProperty("transactionStepProperty_maxWaitingTime")).Value);
        }

        [Test]
        public void TestEveryTextInBothLanguagesWithTheSamePlaceholders()
        {
            DefaultTextProvider german = new DefaultTextProvider(Program.Language.DE);
            DefaultTextProvider english = new DefaultTextProvider(Program.Language.EN);
            IEnumerable<string> keys = typeof(english).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(property => property.PropertyType == typeof(string)).Select(property => property.Name);

            // Pins the number of text keys at 143, so adding or removing a text means changing
            // this number.
            Assert.AreEqual(143, keys.Count());
            foreach (string key in keys)
            {
                Assert.IsNotEmpty(german.GetText(key), key);
                Assert.IsNotEmpty(english.GetText(key), key);
                // Placeholders are compared as sets, so the two languages may order them
                // differently within a sentence.
                Assert.AreEqual(placeholders(german.GetText(key)), placeholders(english.GetText(key)), key);
            }
            Assert.AreEqual("Abbrechen", german.GetText("button_cancel"));
            // SetLanguage switches an existing provider, so the same object returns the English
            // text afterwards.
            german.SetLanguage(Program.Language.EN);
            Assert.AreEqual("Cancel", german.GetText("button_cancel"));
        }

        [Test]
        public void TestTextsWithParametersAndUnknownKeys()
        {
            DefaultTextProvider texts = new DefaultTextProvider(Program.Language.DE);

            // A single parameter fills {0}, so "10" appears inside the sentence.
            Assert.AreEqual("Die Eingabe darf nicht kleiner als 10 sein.", texts.GetText("errorMessage_inputMayNotBeSmaller", "10"));
            StringAssert.StartsWith("ZaldaTor Transaction Manager\nVersion 1.2.3", texts.GetText("dialogText_about", new[] { "ZaldaTor Transaction Manager", "1.2.3" }));
            // A null parameter array gives the same text as no parameters at all.
            Assert.AreEqual(texts.GetText("errorMessage_internalError"), texts.GetText("errorMessage_internalError", (string[])null));
            // the server connector falls back to the general server error where no text exists for an error number
            Assert.IsNull(texts.GetText("errorMessage_serverError_220"));
        }

        private static string placeholders(string text)
        {
            // Matches single-digit placeholders only, {0} to {9}; sorting before joining makes
            // "{1} of {0}" and "{0} {1}" both yield "{0},{1}".
            return string.Join(",", Regex.Matches(text, @"\{\d\}").Cast<System.Text.RegularExpressions.Match>().Select(match => match.Value).OrderBy(value => value));
        }
    }
}
