/*
 * Tests transaction storage on a server process through the running program's ApplicationContext
 * and its dialogs. SetUp starts the server with a fresh data directory, points
 * serverUrl_productive at it, configures logging, builds the context with an empty session and
 * shows the main form; TearDown disposes the form, ends the server and deletes the directory. The
 * callbacks given to TestSupport.DialogAnswerer fill each dialog the program shows, mostly through
 * answer, so the tests follow the same login, save, open and delete paths a user takes;
 * serverTransactions checks the outcome over a separate connection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Properties;
using DorveRix.ZaldaTor.Remote;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.View;
using log4net.Config;
using NUnit.Framework;

namespace DorveRix.ZaldaTor.Controller
{
    /// <summary>
    /// Transactions opened, saved and deleted on the Watchdog24 server (its stand-in), and error reports sent there,
    /// through the program as ApplicationContext joins it, with the default data source.
    /// </summary>
    [TestFixture]
    public class RemoteTransactionStorageTest
    {
        private const string USER = "tester";
        private const string PASSWORD = "secret";

        private string _dataDir;
        private Process _server;
        private string _serverUrl;
        private ApplicationContext _context;

        [SetUp]
        public void SetUp()
        {
            _dataDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The server accepts this one user and password, and hands its URL back through the
            // out parameter.
            _server = TestSupport.StartServer(USER, PASSWORD, _dataDir, out _serverUrl);
            // Writing through the indexer changes the setting in memory only, and it happens
            // before the context is built so the program uses this server.
            Settings.Default["serverUrl_productive"] = _serverUrl;
            log4net.GlobalContext.Properties["LogFile"] = Path.Combine(_dataDir, "zaldator.log");
            // The logging configuration is read from the built program's config file, two levels
            // above the test directory in bin.
            XmlConfigurator.Configure(new FileInfo(Path.Combine(TestContext.CurrentContext.TestDirectory, "..", "..", "bin", "ZaldaTor.exe.config")));

            _context = new ApplicationContext();
            _context.Initialize(new Program.Options(), "1.0.0");
            // Every test starts from an empty session.
            _context.CommandExecutor(_context.CommandFactory.CreateCreateNewEmptySessionTransactionCommand());
            // The storage manager observes the controller, and the main form registers its
            // observers before it is shown.
            _context.ApplicationController.Subscribe(_context.TransactionStorageManager);
            _context.MainForm.RegisterObservers();
            _context.MainForm.Show();
            // SetUp waits until the controller reports a session before any test begins.
            TestSupport.WaitUntil(() => session != null);
        }

        [TearDown]
        public void TearDown()
        {
            _context.MainForm.Dispose();
            // Kill only if still running, since some tests stop the server themselves; WaitForExit
            // then lets the process end before its directory is deleted.
            if (!_server.HasExited)
            {
                _server.Kill();
            }
            _server.WaitForExit();
            Directory.Delete(_dataDir, true);
        }

        [Test]
        public void TestSaveAsStoresTheTransactionOnTheServer()
        {
            saveAs("Erste", 1);

            // Single fails unless exactly one transaction is on the server.
            TransactionMetadata stored = serverTransactions().Single();
            Assert.AreEqual("Erste", stored.Name);
            Assert.AreEqual(1, stored.StepCount);
            Assert.IsFalse(stored.Run);
        }

        [Test]
        public void TestOpenLoadsTheChosenTransactionWithItsSteps()
        {
            saveAs("Erste", 2);
            // Clears the session so the loaded steps can only come from the server.
            _context.CommandExecutor(_context.CommandFactory.CreateCreateNewEmptySessionTransactionCommand());
            TestSupport.WaitUntil(() => session.Transaction.IsEmpty);

            TestSupport.DialogAnswerer answerer = new TestSupport.DialogAnswerer(dialog => answer(dialog, "Erste"));
            using (answerer)
            {
                _context.TransactionStorageManager.LoadTransaction();
            }
            // Exactly one dialog was shown, so the login from saveAs still held and no second
            // login was asked for; that dialog has been disposed.
            Assert.IsTrue(answerer.Answered.Single().IsDisposed);
            TestSupport.WaitUntil(() => session.Transaction.StepList.Count == 2);
            Assert.AreEqual("Erste", session.Transaction.Metadata.Name);
        }

        [Test]
        public void TestSaveStoresUnderTheCurrentNameAgainAndOverwritingAsks()
        {
            saveAs("Erste", 1);
            addPauseStep();
            // SaveTransaction runs outside any DialogAnswerer and stores under the current name,
            // so the server's single entry grows to 2 steps.
            _context.TransactionStorageManager.SaveTransaction();
            TestSupport.WaitUntil(() => serverTransactions().Single().StepCount == 2);

            // A second transaction "Zweite" with 3 steps becomes current; saving it as "Erste"
            // then overwrites the first one.
            saveAs("Zweite", 3);
            List<string> prompts = new List<string>();
            using (new TestSupport.DialogAnswerer(dialog => { prompts.Add(dialog.GetType().Name); answer(dialog, "Erste"); }))
            {
                _context.TransactionStorageManager.SaveTransactionAs();
            }
            // Afterwards both entries hold 3 steps: "Zweite" from its own save, "Erste" from the
            // overwrite.
            TestSupport.WaitUntil(() => serverTransactions().Count == 2 && serverTransactions().All(t => t.StepCount == 3));
            Assert.AreEqual(2, prompts.Count, "the save dialog, then the question whether to overwrite");
        }

        [Test]
        public void TestCancelledLoginWhileOpeningLoadsNothing()
        {
            saveAs("Erste", 2);
            _context.CommandExecutor(_context.CommandFactory.CreateCreateNewEmptySessionTransactionCommand());
            TestSupport.WaitUntil(() => session.Transaction.IsEmpty);

            // Only the open dialog is answered normally; every other dialog, including the login
            // asked for after the restart, is cancelled.
            using (new TestSupport.DialogAnswerer(dialog =>
            {
                if (dialog is OpenTransactionDialog)
                {
                    // the server restarts and forgets the session, so loading the chosen transaction asks for the login again
                    int port = new Uri(_serverUrl).Port;
                    _server.Kill();
                    _server.WaitForExit();
                    // The same port gives the same URL, so the program reaches the new server at
                    // the address it already holds.
                    _server = TestSupport.StartServer(USER, PASSWORD, _dataDir, out _serverUrl, port);
                    answer(dialog, "Erste");
                }
                else
                {
                    ((Button)dialog.CancelButton).PerformClick();
                }
            }))
            {
                _context.TransactionStorageManager.LoadTransaction();
            }
            // Cancelling the login leaves the emptied session unchanged.
            Assert.IsTrue(session.Transaction.IsEmpty);
        }

        [Test]
        public void TestDeleteInTheOpenDialogRemovesTheTransaction()
        {
            saveAs("Erste", 1);

            using (new TestSupport.DialogAnswerer(dialog =>
            {
                if (dialog is OpenTransactionDialog)
                {
                    // Delete acts on the selected row; the confirmation is answered with Yes
                    // through answer in the else branch, and the row is gone from the list before
                    // the dialog is cancelled.
                    select(dialog, "Erste");
                    TestSupport.Click(dialog, "Löschen");
                    Assert.AreEqual(0, dialog.Controls.OfType<ListView>().Single().Items.Count);
                    ((Button)dialog.CancelButton).PerformClick();
                }
                else
                {
                    answer(dialog, null);
                }
            }))
            {
                _context.TransactionStorageManager.LoadTransaction();
            }
            // Cancelling after the delete loads nothing, and the server list is empty.
            Assert.IsEmpty(serverTransactions());
        }

        [Test]
        public void TestLoginFailsAfterThreeWrongPasswords()
        {
            int logins = 0;
            ZaldaTorException exception;
            // Every login dialog is counted and answered with a wrong password, until the load
            // gives up.
            using (new TestSupport.DialogAnswerer(dialog => { logins++; login(dialog, "wrong"); }))
            {
                exception = Assert.Throws<ZaldaTorException>(() => _context.TransactionStorageManager.LoadTransaction());
            }
            Assert.AreEqual("errorMessage_loginFailed", exception.ErrorMessageKey);
            Assert.AreEqual(3, logins);
        }

        [Test]
        public void TestServerDownIsAConnectionFailure()
        {
            // With the server stopped the load ends in a ZaldaTorException; any dialog shown
            // meanwhile is answered as usual.
            _server.Kill();
            _server.WaitForExit();
            ZaldaTorException exception;
            using (new TestSupport.DialogAnswerer(dialog => answer(dialog, null)))
            {
                exception = Assert.Throws<ZaldaTorException>(() => _context.TransactionStorageManager.LoadTransaction());
            }
            Assert.AreEqual("errorMessage_serverConnectionFailure", exception.ErrorMessageKey);
        }

        [Test]
        public void TestErrorReportIsStoredByTheServer()
        {
            TestSupport.DialogAnswerer answerer = new TestSupport.DialogAnswerer(dialog => answer(dialog, null));
            using (answerer)
            {
                // OnError leads to the error dialog, which answer fills and sends; the report
                // reaches the server later as an errorlog file in the data directory, hence the
                // wait.
                _context.MainForm.OnError(new InvalidOperationException("Unerwarteter Fehler"));
                TestSupport.WaitUntil(() => Directory.GetFiles(_dataDir, "errorlog-*").Length == 1);
            }
            Assert.IsTrue(answerer.Answered.All(dialog => dialog.IsDisposed));
            string report = File.ReadAllText(Directory.GetFiles(_dataDir, "errorlog-*").Single());
            StringAssert.Contains("UserMessage:\nIch habe gespeichert.", report);
            StringAssert.Contains("Unerwarteter Fehler", report);
            StringAssert.Contains("Log:", report);
        }

        private TransactionSession session
        {
            // Read fresh on each access, since commands replace the controller's session.
            get { return _context.ApplicationController.GetCurrentTransactionSession(); }
        }

        private void addPauseStep()
        {
            // The helper waits until the step list has grown by one; the pause's argument, 100
            // plus the current count, differs for each new step.
            int steps = session.Transaction.StepList.Count;
            // A separate step factory with its own id provider and German texts builds the step.
            _context.CommandExecutor(_context.CommandFactory.CreateNewStepCommand(new TransactionStepFactory(new DefaultIdProvider(), new DefaultTextProvider(Program.Language.DE)).CreatePauseStep(100 + steps)));
            TestSupport.WaitUntil(() => session.Transaction.StepList.Count == steps + 1);
        }

        /// <summary>Adds steps up to the given count, then saves the transaction as a new one under the given name.</summary>
        private void saveAs(string name, int stepCount)
        {
            while (session.Transaction.StepList.Count < stepCount)
            {
                addPauseStep();
            }
            // The count before saving lets the wait below tell the new entry from those already
            // stored.
            int stored = serverTransactions().Count;
            TestSupport.DialogAnswerer answerer = new TestSupport.DialogAnswerer(dialog => answer(dialog, name));
            using (answerer)
            {
                _context.TransactionStorageManager.SaveTransactionAs();
            }
            Assert.IsTrue(answerer.Answered.All(dialog => dialog.IsDisposed), "the login and save dialogs are released");
            // Waits both for the server to list one more transaction and for the session to carry
            // the new name.
            TestSupport.WaitUntil(() => serverTransactions().Count == stored + 1 && name.Equals(session.Transaction.Metadata.Name));
        }

        /// <summary>The transactions on the server, as another client sees them.</summary>
        private List<TransactionMetadata> serverTransactions()
        {
            // The new connector logs in on its own, and this answerer answers only its login
            // dialog, so it sees the server as a second client would.
            using (new TestSupport.DialogAnswerer(dialog => login(dialog, PASSWORD)))
            {
                return new WDS24ServerConnector(_serverUrl, "DE", "1.0.0", new DefaultTextProvider(Program.Language.DE)).GetTransactionList();
            }
        }

        private static void answer(Form dialog, string transactionName)
        {
            // Dialogs are told apart by type; a login dialog always gets the right password.
            if (dialog is LoginDialog)
            {
                login(dialog, PASSWORD);
            }
            else if (dialog is SaveTransactionDialog)
            {
                ((SaveTransactionDialog)dialog).SelectedTransactionName = transactionName;
                ((Button)dialog.AcceptButton).PerformClick();
            }
            else if (dialog is OpenTransactionDialog)
            {
                select(dialog, transactionName);
                ((Button)dialog.AcceptButton).PerformClick();
            }
            else if (dialog is ErrorDialog)
            {
                TestSupport.Type(dialog, 0, "Ich habe gespeichert.");
                ((Button)dialog.AcceptButton).PerformClick();
            }
            else
            {
                // the question whether to overwrite or delete
                dialog.DialogResult = DialogResult.Yes;
            }
        }

        private static void login(Form dialog, string password)
        {
            // The user name and the password go to the text fields at indexes 0 and 1, in the
            // order LoginDialog adds its two boxes, then the accept button is clicked.
            TestSupport.Type(dialog, 0, USER);
            TestSupport.Type(dialog, 1, password);
            ((Button)dialog.AcceptButton).PerformClick();
        }

        private static void select(Form dialog, string transactionName)
        {
            // Single fails unless the dialog holds exactly one ListView with exactly one row
            // showing that text.
            dialog.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Single(item => item.Text == transactionName).Selected = true;
        }
    }
}
