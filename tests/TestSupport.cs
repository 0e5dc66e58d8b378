using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace DorveRix.ZaldaTor
{
    /// <summary>
    /// Runs the program and the Watchdog24 stand-in as processes, and answers the dialogs that the program shows.
    /// </summary>
    internal static class TestSupport
    {
        private static string RepositoryRoot
        {
            // The repository root is two levels above the test output directory.
            get { return Path.GetFullPath(Path.Combine(TestContext.CurrentContext.TestDirectory, "..", "..")); }
        }

        /// <summary>Runs ZaldaTor.exe with the given arguments; returns its exit code and fills its standard output.</summary>
        public static int RunProgram(string arguments, out string output)
        {
            // The path is put in quotes so that a path with spaces stays one argument.
            using (Process process = start("mono", "\"" + Path.Combine(RepositoryRoot, "bin", "ZaldaTor.exe") + "\" " + arguments))
            {
                // All output is read before waiting for the exit; a child that fills a full pipe
                // buffer would otherwise block, and both would wait forever.
                output = process.StandardOutput.ReadToEnd();
                Assert.IsTrue(process.WaitForExit(60000), "the program did not end");
                return process.ExitCode;
            }
        }

        /// <summary>Starts the Watchdog24 stand-in on the given port, or a free one, of this machine; returns its URL.</summary>
        public static Process StartServer(string user, string password, string dataDir, out string url, int port = 0)
        {
            if (port == 0)
            {
                // Binding to port 0 makes the system pick a free port; the listener is then
                // released so the server can take that port.
                TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
            }
            Process server = start("python3", string.Format("\"{0}\" --port {1} --user {2} --password {3} --data \"{4}\"",
                Path.Combine(RepositoryRoot, "stubs", "wds24", "wds24_server.py"), port, user, password, dataDir));
            url = "http://127.0.0.1:" + port + "/";
            // The server counts as ready once it accepts a TCP connection; every failed attempt is
            // simply tried again.
            WaitUntil(() => { try { using (new TcpClient("127.0.0.1", port)) { return true; } } catch (SocketException) { return false; } });
            return server;
        }

        private static Process start(string fileName, string arguments)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(fileName, arguments);
            // Output can only be redirected when the shell is not used.
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.StandardOutputEncoding = System.Text.Encoding.UTF8;
            // a locale that the C library has, so that Mono writes UTF-8
            startInfo.EnvironmentVariables["LANG"] = "C.UTF-8";
            return Process.Start(startInfo);
        }

        /// <summary>Waits, handling the window messages, until the condition holds (at most 20 seconds).</summary>
        public static void WaitUntil(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                Assert.Less(DateTime.Now, end, "timed out");
                // Handling messages keeps dialogs, timers and queued commands moving while the
                // test waits.
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// While it lives, hands each dialog that opens on this thread to the answer, once.
        /// </summary>
        public class DialogAnswerer : IDisposable
        {
            private System.Windows.Forms.Timer _timer;
            private List<Form> _answered;

            public DialogAnswerer(Action<Form> answer)
            {
                _answered = new List<Form>();
                // A Windows Forms timer ticks on this thread's message loop, so it fires only
                // while messages are handled, for example inside ShowDialog or WaitUntil.
                _timer = new System.Windows.Forms.Timer();
                _timer.Interval = 100;
                _timer.Tick += (sender, e) =>
                {
                    // Only visible modal forms count, and a form already in _answered is skipped,
                    // so each dialog is answered once even while it stays open.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !_answered.Contains(f)).ToList())
                    {
                        _answered.Add(form);
                        // answered outside the timer's tick, so that the timer answers a dialog that the answer opens
                        form.BeginInvoke(answer, form);
                    }
                };
                _timer.Start();
            }

            public IList<Form> Answered
            {
                get { return _answered; }
            }

            public void Dispose()
            {
                // Once the timer is disposed, dialogs that open later get no answer.
                _timer.Dispose();
            }
        }

        /// <summary>Types the text into the dialog's n-th text box.</summary>
        public static void Type(Form dialog, int textBoxIndex, string text)
        {
            // Only text boxes placed directly on the dialog are counted, not those inside nested
            // containers.
            dialog.Controls.OfType<TextBox>().ElementAt(textBoxIndex).Text = text;
        }

        public static void Click(Form dialog, string buttonText)
        {
            // First throws if the dialog has no button with that text.
            dialog.Controls.OfType<Button>().First(button => button.Text == buttonText).PerformClick();
        }
    }
}
