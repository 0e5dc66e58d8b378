/*
 * Parses the command line, chooses and configures the log file, then starts the Windows Forms
 * application in either interactive or batch mode. Main creates a Program whose SetArgs fills
 * Options and may end the process before logging exists. Only after that is the log file path
 * placed in the log4net global context and the configuration loaded, because the file name depends
 * on the parsed options. Run then sets the browser emulation registry value, installs certificate
 * checking and the exception handlers, initializes the application context, wires the observers,
 * optionally starts batch processing, and finally blocks in the message loop. Exit prints one
 * status line ending in a time field and terminates the process with the matching exit code.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net;
using DorveRix.ZaldaTor.Model;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using DorveRix.ZaldaTor.Utils;
using Microsoft.Win32;
using System.Reflection;
using DorveRix.ZaldaTor.View;
using CommandLine;
using CommandLine.Text;
using log4net;
using log4net.Appender;
using System.Threading;
using log4net.Config;

namespace DorveRix.ZaldaTor.Controller
{
    public class Program
    {
		private static readonly ILog log = LogManager.GetLogger(typeof(Program));
		/// <summary>
		/// _headingInfo reads ProgramVersion during static initialization, so the assembly version
		/// appears in the heading of the help text.
		/// </summary>
		private static readonly HeadingInfo _headingInfo = new HeadingInfo("ZaldaTor Transaction Manager", ProgramVersion);
		/// <summary>
		/// Name des in der Log-Datei erzeugten Appenders.
		/// </summary>
		public static readonly string FILE_APPENDER_NAME = "RollingFile";
		public enum Language
		{
			DE, EN
		};

		/// <summary>
		/// Member names are used verbatim to build settings keys in GetServerUrl, so renaming a
		/// member also requires a matching serverUrl_ setting.
		/// </summary>
		public enum DataSource
		{
			local, productive, test, development
		}

		/// <summary>
		/// Mögliche Statuscodes bzw. Exitcodes des Programms.
		/// </summary>
		public enum ExitCode : int
		{
			/// <summary>
			/// Alles OK.
			/// </summary>
			OK = 0,
			/// <summary>
			/// Beim Ausführen des Checks ist eine Warnung aufgetreten.
			/// </summary>
			WARNING = 1,
			/// <summary>
			/// Beim Ausführen des Checks ist ein Fehler aufgetreten.
			/// </summary>
			CRITICAL = 2,
			/// <summary>
			/// Programmabbruch.
			/// </summary>
			CRASH = 10,
			/// <summary>
			/// Die übergebenen Kommandozeilenparameter sind invalid bzw. unvollständig.
			/// </summary>
			COMMAND_LINE_PARAMETER_INVALID = 11,
			/// <summary>
			/// Timeout
			/// </summary>
			TIMEOUT = 12
		}

		/// <summary>
		/// The CommandLine parser fills these fields from their Option attributes, and the
		/// initializers are the values left in place when an option is absent.
		/// </summary>
		public class Options : CommandLineOptionsBase
		{
			private const string SERVER_URL_PREFIX = "serverUrl_";
			/// <summary>
			/// Builds the help text from the Option attributes of this instance and relies on
			/// HelpText converting to string for the return value.
			/// </summary>
			public string GetUsage()
			{
				HelpText help = new HelpText(_headingInfo);
				help.AdditionalNewLineAfterOption = true;

				help.AddOptions(this);
				return help;
			}

			public string GetServerUrl()
			{
				// Reads the setting whose key is the prefix followed by the data source member
				// name, e.g. DataSource.test reads serverUrl_test.
				return (string)Properties.Settings.Default[SERVER_URL_PREFIX + Enum.GetName(typeof(DataSource), DataSource)];
			}

			[Option("s", "data-source", HelpText = "Gibt an, auf welche Datenquelle " +
				"Zugegriffen wird. Möglich: local, productive, test, development. Default: productive.")]
			public DataSource DataSource = DataSource.productive;

			[Option("b", "batch-mode", HelpText = "Führe die Applikation im Batch-Modus aus (für die Serverseite).")]
			public bool BatchMode = false;

			[Option("t", "transaction", HelpText = "Der Dateiname der Transkation, die abgespielt werden soll.")]
			public string TransactionFile = string.Empty;

			[Option("r", "result", HelpText = "Der Name der Datei, in die die Ergebnisse geschrieben werden sollen.")]
			public string ResultFile = string.Empty;

			[Option("d", "delete-cookies", HelpText = "Wenn diese Option gesetzt ist, werden vor der Verarbeitung im Batch-Modus alle persistenten Cookies gelöscht.")]
			public bool DeleteCookies = false;

			[Option("k", "keep-log", HelpText = "Verhindert, dass im Batch-Modus das Logfile gelöscht wird.")]
			public bool KeepLog = false;

			/// <summary>
			/// A null value makes determineLogFileForBatch fall back to the user's temp directory.
			/// </summary>
			[Option("l", "log-dir", HelpText = "Verzeichnis, in das das Logfile im Batch-Modus geschrieben werden soll.")]
			public string LogDir = null;

			[Option("h", "help", HelpText = "Hilfe anzeigen.")]
			public bool Help = false;

			/// <summary>
			/// The value is used only in the startup log lines written by Main.
			/// </summary>
			[Option("i", "id", HelpText = "ID der Transaktion (optional - dient lediglich zur Logfilesuche).")]
			public string TransactionID = string.Empty;
		}

		/// <summary>
		/// The handler is kept in a field so that exactly this delegate instance can be removed
		/// from Application.ThreadException on exit.
		/// </summary>
		private ThreadExceptionEventHandler _exceptionHandler;
		private ApplicationContext _applicationContext;
		private Options _options;

		public static string ProgramVersion
		{
			get
			{
				Assembly assembly = Assembly.GetExecutingAssembly();
				return assembly.GetName().Version.Major + "." + assembly.GetName().Version.Minor + "." + assembly.GetName().Version.Build;
			}
		}



		public Program()
		{
			_applicationContext = new ApplicationContext();
			_exceptionHandler = new ThreadExceptionEventHandler(Application_ThreadException);
			_options = new Options();
		}

		/// <summary>
		/// Windows Forms needs the UI thread to run in a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// The command line is read here instead of from a Main parameter; its first element is
			// the program path, so the logged argument line starts with it.
			string[] args = Environment.GetCommandLineArgs();
			Program program = new Program();
			// SetArgs must run before logging is configured, because the log path depends on the
			// batch mode and log directory options; if it exits for help or invalid arguments,
			// nothing is logged.
			program.SetArgs(args);

			// activiting logging
			log4net.GlobalContext.Properties["LogFile"] = determineLogFile(program._options);
			// The LogFile property is set before Configure so that the configuration can use it
			// when the appenders are created.
			XmlConfigurator.Configure();

			// The blank lines and the banner make the start of each run easy to find in a log that
			// holds several runs.
			log.Info("");
			log.Info("");
			log.Info("");
			log.Info("***************************************************");
			log.Info("* Starting application ...                        *");
			log.Info("***************************************************");
			log.Info("");
			log.Info("ZaldaTor Transaction Manager " + ProgramVersion);

			log.Info("Given command line arguments: '" + string.Join(" ", args) + "'");
			log.Info("");

			log.Info("Transaction ID to be processed: " + program._options.TransactionID);
			log.Info("");

			log.Info("Environment information:");
			log.Info("current directory: '" + Environment.CurrentDirectory + "'");
			log.Info("machine name: '" + Environment.MachineName + "'");
			log.Info("OS version: '" + Environment.OSVersion + "'");
			log.Info("processor count: '" + Environment.ProcessorCount + "'");
			log.Info("system directory: '" + Environment.SystemDirectory + "'");
			log.Info("user domain name: '" + Environment.UserDomainName + "'");
			log.Info("user interactive: '" + Environment.UserInteractive + "'");
			log.Info("user name: '" + Environment.UserName + "'");
			log.Info("CLR version: '" + Environment.Version + "'");
			log.Info("application data dir: '" + Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "'");
			log.Info("cookies dir: '" + Environment.GetFolderPath(Environment.SpecialFolder.Cookies) + "'");
			log.Info("user profile dir: '" + Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "'");
			log.Info("personal dir: '" + Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "'");
			log.Info("");

			// Run returns only after the main form's message loop ends.
			program.Run();
		}

		/// <summary>
		/// Interactive runs always log to one fixed zaldator.log in a subfolder of the application
		/// data folder, while batch runs get a new file each time.
		/// </summary>
		private static string determineLogFile(Options options)
		{
			string logfile;
			if (options.BatchMode)
			{
				logfile = determineLogFileForBatch(options.LogDir, options.TransactionFile);
			}
			else
			{
				logfile = Path.Combine(
					Path.Combine(
						Environment.GetFolderPath(
							Environment.SpecialFolder.ApplicationData),
						"ZaldaTor"),
					"zaldator.log");
			}
			return logfile;
		}

		private static string determineLogFileForBatch(string logDir, string transactionFile)
		{
			string logfile = Path.Combine(
					logDir == null ? Path.GetTempPath() : logDir,
					"zaldator-" + String.Format("{0:yyyy-MM-dd_HH-mm-ss_fff}", DateTime.Now) + "-" + getPartAfterLastSlash(Environment.UserName) + "-" + getPartAfterLastSlash(transactionFile) + ".log");
			if (File.Exists(logfile))
			{
				// Wait a bit ...
				Thread.Sleep(20 * (new Random()).Next(1, 20));
				logfile = determineLogFileForBatch(logDir, transactionFile);
			}
			return logfile;
		}

		/// <summary>
		/// Cuts off everything up to the last backslash or slash, e.g. a/b\c.xml becomes c.xml; a
		/// string without either separator is returned unchanged.
		/// </summary>
		private static string getPartAfterLastSlash(string str)
		{
			if (str.Contains('\\') || str.Contains('/'))
			{
				return str.Substring(str.LastIndexOfAny(new Char[] { '\\', '/' }) + 1);
			}
			else
			{
				return str;
			}
		}

		public void SetArgs(string[] args)
		{
			// Parser messages go to a StringWriter that is closed and then discarded, so the user
			// sees only the message that is passed to Exit.
			StringWriter consoleWriter = new StringWriter();
			ICommandLineParser parser = new CommandLineParser(new CommandLineParserSettings(consoleWriter));
			string error;
			bool valid;
			if (!parser.ParseArguments(args, _options))
			{
				error = "Kommandozeilenparameter sind nicht korrekt.";
				valid = false;
			}
			else if (!checkRequiredOptionsSet(_options))
			{
				error = "Im Batch Modus müssen die Optionen -t und -r gesetzt sein!";
				valid = false;
			}
			else
			{
				error = null;
				valid = true;
			}

			consoleWriter.Close();

			// Help is checked before validity, so -h prints the usage and exits with code 0 even
			// when the batch options are missing.
			if (_options.Help)
			{
				Console.WriteLine(_options.GetUsage());
				Environment.Exit(0);
			}
			else if (!valid)
			{
				// The time is 0 ms because no transaction has run yet.
				Exit(Program.ExitCode.COMMAND_LINE_PARAMETER_INVALID, error + " -h zeigt eine Übersicht der Parameter.", 0);
			}
		}

		/// <summary>
		/// Prints a line of the form "Transaction &lt;CODE&gt; -
		/// &lt;message&gt;|time=&lt;value&gt;" and ends the process with the enum value as exit
		/// code. Pipes are removed and line breaks become " - " so the message stays one segment
		/// before the time field; e.g. WARNING with "a|b\r\nc" prints "Transaction WARNING - ab -
		/// c|time=" followed by the value from StringUtil.MillisecondsToSecondsAsString.
		/// </summary>
		public static void Exit(ExitCode exitCode, string message, long timeMs)
		{
			StringBuilder sb = new StringBuilder("Transaction ");
			sb.Append(Enum.GetName(typeof(ExitCode), exitCode));
			sb.Append(" - ");
			if (message == null)
			{
				sb.Append("No message");
			}
			else
			{
				sb.Append(message.Replace("|", "").Replace("\r", "").Replace("\n", " - "));
			}
			sb.Append("|time=");
			sb.Append(StringUtil.MillisecondsToSecondsAsString(timeMs));
			string result = sb.ToString();
            Console.WriteLine(result);
			Environment.Exit((int)exitCode);
		}

		/// <summary>
		/// Outside batch mode every combination of options passes this check.
		/// </summary>
		private bool checkRequiredOptionsSet(Options options)
		{
			bool result = true;
			if (options.BatchMode)
			{
				// Im Batch-Modus benötigen wir den Transaktions-Dateinamen UND den Ergebnisdateinamen.
				if (StringUtil.IsEmpty(options.TransactionFile) || StringUtil.IsEmpty(options.ResultFile))
				{
					result = false;
				}
			}

			return result;
		}

		public void Run()
		{
			// IE-Registry-Patch: siehe https://stackoverflow.com/a/47531234
			// HKEY_CURRENT_USER\SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION	ZaldaTor.exe REG_DWORD 0x23b0
			// ggf. auch für 32bit (Wow6432Node):
			// HKEY_CURRENT_USER\SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION	ZaldaTor.exe REG_DWORD 0x3a98
			string currentProcessName = System.Diagnostics.Process.GetCurrentProcess().ProcessName + ".exe";
			// The registry value is written first, before the main form and its controls exist.
			SetIEKeyForWebBrowserControl(currentProcessName);

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			log.Info("Activating certificate validation ...");
			// The callback covers every connection made through ServicePointManager in this
			// process and accepts a certificate only when no SSL policy error was reported.
			ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
			log.Info("Initializing application context ...");
			// The members of the context are used below only after Initialize has received the
			// options and the version.
			_applicationContext.Initialize(_options, ProgramVersion);
			log.Info("Registering Exception handler ...");
			Application.ThreadException += _exceptionHandler;
			Application.ApplicationExit += Application_ApplicationExit;

			log.Info("Putting CreateNewEmptySessionTransactionCommand into queue ...");
			// The initial command is queued before the observers subscribe and before the GUI
			// starts; as the log message below says, the queue is processed after GUI startup.
			_applicationContext.CommandExecutor(_applicationContext.CommandFactory.CreateCreateNewEmptySessionTransactionCommand());
			log.Info("Subscribing observers ...");
			_applicationContext.ApplicationController.Subscribe(_applicationContext.Recorder);
			_applicationContext.ApplicationController.Subscribe(_applicationContext.TransactionStorageManager);
			_applicationContext.MainForm.RegisterObservers();

			if (_options.BatchMode)
			{
				log.Info("Setting up BATCH mode ...");
				// The batch controller subscribes only in batch mode, and RunBatch is called
				// before Application.Run, so the message loop still starts afterwards in both
				// modes.
				_applicationContext.ApplicationController.Subscribe(_applicationContext.BatchController);

				log.Info("Starting BATCH processing ...");
				_applicationContext.BatchController.RunBatch();
			}
			else
			{
				log.Info("Using CLIENT mode ...");
			}

			_applicationContext.MainForm.ApplyLanguage(GetLanguage());

			log.Info("Starting GUI (which will trigger command processing after startup) ...");
			Application.Run(_applicationContext.MainForm);
		}

		/// <summary>
		/// Parses the language setting ignoring case, so "de" or "En" both work; any value other
		/// than DE or EN makes Enum.Parse throw.
		/// </summary>
		public static Language GetLanguage()
		{
			return (Language)Enum.Parse(typeof(Language), Properties.Settings.Default.language, true);
		}

		private bool ValidateServerCertificate(
			  object sender,
			  X509Certificate certificate,
			  X509Chain chain,
			  SslPolicyErrors sslPolicyErrors)
		{
			// Any policy error, such as a name mismatch or an untrusted chain, rejects the
			// connection, with no exceptions made.
			return sslPolicyErrors == SslPolicyErrors.None;
		}

		private void Application_ApplicationExit(object sender, EventArgs e)
		{
			Application.ThreadException -= _exceptionHandler;
		}

		/// <summary>
		/// Exceptions on the UI thread go to the batch controller in batch mode and are shown by
		/// the main form otherwise.
		/// </summary>
		private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			if (_options.BatchMode)
			{
				_applicationContext.BatchController.ReportError(e.Exception);
			}
			else
			{
				_applicationContext.MainForm.OnError(e.Exception);
			}
		}

		/// <summary>
		/// Liefert die in die Session geschriebenen Log-Zeilen.
		/// </summary>
		/// <returns></returns>
		public static string GetSessionLog()
		{
			StringWriter writer = new StringWriter();
			// Relies on an appender named MemoryAppender in the log4net configuration and formats
			// each buffered event with that appender's layout, in the stored order.
			foreach (var @event in getMemoryAppender().GetEvents())
			{
				getMemoryAppender().Layout.Format(writer, @event);
			}
			writer.Close();
			return writer.ToString();
		}

		private static MemoryAppender getMemoryAppender()
		{
			return (MemoryAppender)FindAppender("MemoryAppender");
		}

		/// <summary>
		/// Versucht den angegebenen Appender zu finden.
		/// </summary>
		/// <param name="appenderName">Name des gesuchten Appenders, wie auch in der Log4Net-Config definiert.</param>
		/// <returns>Appender</returns>
		public static IAppender FindAppender(string appenderName)
		{
			// Compares the names exactly against all appenders of the default repository and
			// returns the first match, or null when none matches.
			foreach (IAppender appender in LogManager.GetRepository().GetAppenders())
			{
				if (appender.Name == appenderName)
					return appender;
			}
			return null;
		}

		/// <summary>
		/// Opens the per-user emulation key for writing. It leaves without any change when the key
		/// doesn't exist, and writes 11001 as a DWORD under the executable name only when the
		/// stored value differs.
		/// </summary>
		private void SetIEKeyForWebBrowserControl(String appName)
		{
			log.Info("Setting IE registry key 'FEATURE_BROWSER_EMULATION' to 11001 for '" + appName + "'");

			RegistryKey key = null;

			try
			{

				key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
					@"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION", true);

				if (key == null)
					return;

				// Get the value based on appName as keyname.
				String value = Convert.ToString(key.GetValue(appName));

				//Check whether the currently set value is IE11(11001) mode, no need to set value again then.
				if (value == "11001")
				{
					//Close the key then and return.
					key.Close();
					return;
				}

				//If you are here, that means you need to set the correct value
				//IE11 value is 11001, IE10 for 10001, ie9 - 9999, IE8 - 8888, IE7 - 7000

				//Specifiying IE11 mode here, you will need to choose the value you want on above comment lines
				// HEX = 2AF9
				key.SetValue(appName, 11001, RegistryValueKind.DWord);
			}
			finally
			{
				// Closes the key on every path once it has been opened, including when SetValue
				// throws.
				if (key != null)
					key.Close();
			}
		}
	}
}
