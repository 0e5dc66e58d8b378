// Stand-in for the command line parser library CommandLineParser 1.x, written from
// ZaldaTor's use of it: only the members that Program calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace CommandLine
{
    /// <summary>Base class of an options object whose fields carry OptionAttribute.</summary>
    public abstract class CommandLineOptionsBase
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class OptionAttribute : Attribute
    {
        public OptionAttribute(string shortName, string longName)
        {
            ShortName = shortName;
            LongName = longName;
        }

        public string ShortName { get; private set; }

        public string LongName { get; private set; }

        public string HelpText { get; set; }
    }

    public class CommandLineParserSettings
    {
        public CommandLineParserSettings(TextWriter helpWriter)
        {
            HelpWriter = helpWriter;
        }

        public TextWriter HelpWriter { get; private set; }
    }

    public interface ICommandLineParser
    {
        bool ParseArguments(string[] args, object options);
    }

    public class CommandLineParser : ICommandLineParser
    {
        private CommandLineParserSettings _settings;

        public CommandLineParser(CommandLineParserSettings settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// Fills the option fields of the given object from "-s value" / "--data-source value"; bool fields are flags.
        /// Values that belong to no option are ignored. Returns false on an unknown option, a missing value or a
        /// value that does not fit the field.
        /// </summary>
        public bool ParseArguments(string[] args, object options)
        {
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if (arg.Length < 2 || arg[0] != '-')
                {
                    continue;
                }
                // An argument in the form "--data-source=x" is looked up whole and fails as
                // unknown in this stub, whereas the CommandLineParser library splits such an
                // argument into option and value.
                FieldInfo field = FindOption(options, arg.StartsWith("--") ? null : arg.Substring(1), arg.StartsWith("--") ? arg.Substring(2) : null);
                if (field == null)
                {
                    return fail("Unknown option '" + arg + "'.");
                }
                if (field.FieldType == typeof(bool))
                {
                    field.SetValue(options, true);
                    continue;
                }
                if (i + 1 >= args.Length || (args[i + 1].Length > 1 && args[i + 1][0] == '-'))
                {
                    return fail("Option '" + arg + "' needs a value.");
                }
                string value = args[++i];
                try
                {
                    field.SetValue(options, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value, true) : Convert.ChangeType(value, field.FieldType));
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException || e is OverflowException)
                {
                    return fail("Invalid value '" + value + "' for option '" + arg + "'.");
                }
            }
            return true;
        }

        private bool fail(string message)
        {
            if (_settings.HelpWriter != null)
            {
                _settings.HelpWriter.WriteLine(message);
            }
            return false;
        }

        private static FieldInfo FindOption(object options, string shortName, string longName)
        {
            foreach (KeyValuePair<FieldInfo, OptionAttribute> option in OptionFields(options))
            {
                if ((shortName != null && shortName == option.Value.ShortName) || (longName != null && longName == option.Value.LongName))
                {
                    return option.Key;
                }
            }
            return null;
        }

        /// <summary>The fields of the options object that carry OptionAttribute, with their attribute.</summary>
        internal static IEnumerable<KeyValuePair<FieldInfo, OptionAttribute>> OptionFields(object options)
        {
            foreach (FieldInfo field in options.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                OptionAttribute option = (OptionAttribute)Attribute.GetCustomAttribute(field, typeof(OptionAttribute));
                if (option != null)
                {
                    yield return new KeyValuePair<FieldInfo, OptionAttribute>(field, option);
                }
            }
        }
    }
}

namespace CommandLine.Text
{
    public class HeadingInfo
    {
        private string _programName;
        private string _version;

        public HeadingInfo(string programName, string version)
        {
            _programName = programName;
            _version = version;
        }

        public override string ToString()
        {
            return _programName + " " + _version;
        }
    }

    public class HelpText
    {
        private System.Text.StringBuilder _text;

        public HelpText(HeadingInfo heading)
        {
            _text = new System.Text.StringBuilder(heading.ToString());
            _text.AppendLine();
        }

        public bool AdditionalNewLineAfterOption { get; set; }

        /// <summary>Lists each option of the options object: short name, long name and help text.</summary>
        public void AddOptions(object options)
        {
            foreach (OptionAttribute option in CommandLineParser.OptionFields(options).Select(pair => pair.Value))
            {
                _text.AppendLine();
                _text.AppendFormat("  -{0}, --{1}", option.ShortName, option.LongName);
                _text.AppendLine();
                _text.Append("      " + option.HelpText);
                if (AdditionalNewLineAfterOption)
                {
                    _text.AppendLine();
                }
            }
        }

        public override string ToString()
        {
            return _text.ToString();
        }

        public static implicit operator string(HelpText helpText)
        {
            return helpText.ToString();
        }
    }
}
