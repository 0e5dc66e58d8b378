/*
 * Runs the built program as a separate process with command-line options and checks its exit code,
 * its status output and the files it leaves. Each test gets its own temporary directory from
 * SetUp, deleted with its contents by TearDown; the batch helpers write a transaction XML file
 * there, point -t, -r and -l into it and read the result XML back. The tests expect exit code 0
 * for OK, 2 for critical, 10 for a crash and 11 for a bad command line, each with a status line of
 * the form "Transaction STATE - message".
 */
using System.IO;
using System.Xml;
using NUnit.Framework;

namespace DorveRix.ZaldaTor.Controller
{
    /// <summary>
    /// The program run as a process, the way its users and a monitoring server start it.
    /// </summary>
    [TestFixture]
    public class ProgramTest
    {
        private string _dir;

        [SetUp]
        public void SetUp()
        {
            // A random name under the temp path keeps the runs of different tests apart.
            _dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(_dir);
        }

        [TearDown]
        public void TearDown()
        {
            // The recursive delete also removes the log, result and transaction files the program
            // wrote.
            Directory.Delete(_dir, true);
        }

        [Test]
        public void TestHelpListsEveryOption()
        {
            string output;
            // -h prints the help and ends with 0; the expected option description is in German.
            Assert.AreEqual(0, TestSupport.RunProgram("-h", out output));
            StringAssert.StartsWith("ZaldaTor Transaction Manager", output);
            StringAssert.Contains("-s, --data-source", output);
            StringAssert.Contains("-i, --id", output);
            StringAssert.Contains("Verhindert, dass im Batch-Modus das Logfile gelöscht wird.", output);
        }

        [Test]
        public void TestInvalidCommandLine()
        {
            string output;
            // An unknown option ends with 11 and a hint to -h.
            Assert.AreEqual(11, TestSupport.RunProgram("--unknown", out output));
            StringAssert.StartsWith("Transaction COMMAND_LINE_PARAMETER_INVALID - Kommandozeilenparameter sind nicht korrekt. -h zeigt", output);
            // -s with the value nowhere, and batch mode with -t but without -r, end with 11 as
            // well.
            Assert.AreEqual(11, TestSupport.RunProgram("-s nowhere", out output));
            Assert.AreEqual(11, TestSupport.RunProgram("-b -t only-transaction.xml", out output));
            StringAssert.Contains("Im Batch Modus müssen die Optionen -t und -r gesetzt sein!", output);
        }

        [Test]
        public void TestBatchPlaysTransactionAndWritesResult()
        {
            string output;
            // Two steps, a pause with waiting time 1 and a stop watch without properties, in a
            // transaction with timeout 60.
            int exitCode = runBatch("<Timeout>60</Timeout>", step(0, "transactionStep_pause", "transactionStepProperty_waitingTime", "1") + step(1, "transactionStep_stopWatch", null, null), "", out output);

            Assert.AreEqual(0, exitCode, output);
            StringAssert.IsMatch(@"^Transaction OK - All tests passed successfully in [0-9.]+ seconds\|time=[0-9.]+", output);
            XmlDocument result = readResult();
            Assert.AreEqual("OK", result.SelectSingleNode("/Result/OverallResult").InnerText);
            // Both steps must appear with ResultCode 0 and a Duration element.
            Assert.AreEqual(2, result.SelectNodes("/Result/Steps/Step[ResultCode='0'][Duration]").Count);
            // Without -k a successful batch removes its log from the -l directory.
            Assert.IsEmpty(Directory.GetFiles(_dir, "*.log"), "the log of a successful batch is deleted");
        }

        [Test]
        public void TestBatchReportsFailingStep()
        {
            string output;
            // The only step opens port 9 of the local host, where the test expects no page, so the
            // step fails; -k keeps the log for the check below.
            int exitCode = runBatch("", step(0, "transactionStep_openUrl", "transactionStepProperty_url", "http://127.0.0.1:9/"), "-k", out output);

            Assert.AreEqual(2, exitCode, output);
            // The message counts steps from 1, though this step's Id is 0.
            StringAssert.StartsWith("Transaction CRITICAL - Step 1 failed|time=", output);
            XmlDocument result = readResult();
            Assert.AreEqual("NOK", result.SelectSingleNode("/Result/OverallResult").InnerText);
            Assert.AreEqual("1", result.SelectSingleNode("/Result/Steps/Step/ResultCode").InnerText);
            Assert.IsNotEmpty(Directory.GetFiles(_dir, "*.log"), "-k keeps the log");
        }

        [Test]
        public void TestBatchCrashesWithoutTransactionFile()
        {
            string output;
            // The three-argument overload gets a path that does not exist, so the program stops
            // before any step with exit code 10 and names the exception both in the output and in
            // the result's Exception element.
            Assert.AreEqual(10, runBatch(Path.Combine(_dir, "missing.xml"), "", out output), output);
            StringAssert.StartsWith("Transaction CRASH - FileNotFoundException", output);
            StringAssert.Contains("FileNotFoundException", readResult().SelectSingleNode("/Result/Exception").InnerText);
            Assert.IsNotEmpty(Directory.GetFiles(_dir, "*.log"), "the log of a crash stays");
        }

        [Test]
        public void TestBatchEndsCriticalAfterTransactionTimeout()
        {
            string output;
            // The timeout of 10 is reported as 10000 ms, so the XML timeout is given in seconds;
            // the pause of 30 outlasts it and the run ends with exit code 2.
            int exitCode = runBatch("<Timeout>10</Timeout>", step(0, "transactionStep_pause", "transactionStepProperty_waitingTime", "30"), "", out output);

            Assert.AreEqual(2, exitCode, output);
            StringAssert.StartsWith("Transaction CRITICAL - Der Transaktionstimeout (10000 ms) wurde erreicht!", output);
        }

        private string resultFile
        {
            get { return Path.Combine(_dir, "result.xml"); }
        }

        /// <summary>
        /// Wraps the given properties and steps in a Transaction element with a TransactionSteps
        /// list and writes it as transaction.xml in the test directory.
        /// </summary>
        private int runBatch(string transactionProperties, string steps, string options, out string output)
        {
            string transactionFile = Path.Combine(_dir, "transaction.xml");
            File.WriteAllText(transactionFile, "<Transaction>" + transactionProperties + "<TransactionSteps>" + steps + "</TransactionSteps></Transaction>");
            return runBatch(transactionFile, options, out output);
        }

        private int runBatch(string transactionFile, string options, out string output)
        {
            // Each path is quoted so a directory with spaces stays one argument; the extra options
            // go last.
            return TestSupport.RunProgram(string.Format("-b -t \"{0}\" -r \"{1}\" -l \"{2}\" {3}", transactionFile, resultFile, _dir, options), out output);
        }

        private static string step(int id, string type, string propertyKey, string propertyValue)
        {
            // A step without a property key gets an empty Properties element, otherwise one
            // AtomicProperty with the given key and value.
            string property = propertyKey == null ? "" : "<AtomicProperty><Key>" + propertyKey + "</Key><Value>" + propertyValue + "</Value></AtomicProperty>";
            return "<TransactionStep><Id>" + id + "</Id><Type>" + type + "</Type><Properties>" + property + "</Properties></TransactionStep>";
        }

        private XmlDocument readResult()
        {
            XmlDocument result = new XmlDocument();
            result.Load(resultFile);
            return result;
        }
    }
}
