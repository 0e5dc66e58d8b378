/*
 * Keeps a name-to-value table of variables and substitutes ${name} placeholders with their values.
 * The string overload splits on the opening marker and rebuilds the text piece by piece. The
 * ElementIdentifier overload runs that on the tag name, each attribute name and value, and the
 * contained text, and builds a new identifier from the results instead of changing the one passed
 * in.
 */
using System;
using System.Linq;
using System.Resources;
using System.Collections.Generic;
using log4net;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.Model;

namespace DorveRix.ZaldaTor.Utils
{
    public class VariableManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(VariableManager));

        private const String _PLACEHOLDER_BEGIN_STRING = "${";
        private const String _PLACEHOLDER_END_STRING = "}";

        /// <summary>
        /// The setter swaps in the caller's dictionary, so later SetVariable calls write into that
        /// same dictionary object.
        /// </summary>
        private IDictionary<String, String> _variables;

        public IDictionary<String, String> Variables
        {
            get { return _variables; }
            set { this._variables = value; }
        }

        public VariableManager()
        {
            this._variables = new Dictionary<string, string>();
        }

        public void SetVariable(String name, String value)
        {
            // Indexer assignment overwrites an existing value for the same name instead of
            // throwing on a duplicate.
            _variables[name] = value;
        }

        public String ReplacePlaceholders(String str)
        {
            if (str == null)
            {
                return null;
            }

            // Split keeps the empty pieces, so the first piece is the text before the first placeholder (empty if the string starts with one)
            String[] strPieces = str.Split(new String[] { _PLACEHOLDER_BEGIN_STRING }, StringSplitOptions.None);

            String ret = "";

            // Example with x=1: "a${x}b${y" splits into "a", "x}b" and "y"; the second piece
            // becomes "1b", the third has no closing brace and is put back as "${y", giving
            // "a1b${y".
            for (int i = 0; i < strPieces.Count(); i++)
            {
                if (i > 0)
                {
                    // replace the contained variables with their values
                    if (strPieces[i].Contains(_PLACEHOLDER_END_STRING))
                    {
                        // Only the first closing brace ends the name, so in "x}}" the key is x and
                        // the second brace is kept as ordinary text.
                        int indexOfEndOfPlaceholder = strPieces[i].IndexOf(_PLACEHOLDER_END_STRING);
                        String key = strPieces[i].Substring(0, indexOfEndOfPlaceholder);

                        if (_variables.ContainsKey(key))
                        {
                            ret += _variables[key];
                            // pick the remaining fragment of the string
                            ret += (strPieces[i].Substring(indexOfEndOfPlaceholder + 1));
                        }
                        else
                        {
                            log.Info("Variable '" + key + "' not found!");
                            // An unknown name is written back with its opening marker, so the
                            // placeholder stays in the output unchanged.
                            ret += (_PLACEHOLDER_BEGIN_STRING + strPieces[i]);
                        }
                    }
                    else
                    {
                        // the place holder wasn't completed, no variable name in here
                        ret += (_PLACEHOLDER_BEGIN_STRING + strPieces[i]);
                    }
                }
                else
                {
                    ret += strPieces[i];
                }
            }

            return ret;
        }

        public ElementIdentifier ReplacePlaceholders(ElementIdentifier elementIdentifier)
        {
            ElementIdentifier ret = new ElementIdentifier(ReplacePlaceholders(elementIdentifier.TagName));

            foreach (KeyValuePair<String, String> attrPair in elementIdentifier.Attributes)
            {
                ret.SetAttributeValue(ReplacePlaceholders(attrPair.Key), ReplacePlaceholders(attrPair.Value));
            }

            // Contained text is only replaced when it is set; otherwise the new identifier keeps
            // whatever its constructor gives it.
            if (elementIdentifier.ContainedText != null)
            {
                ret.ContainedText = ReplacePlaceholders(elementIdentifier.ContainedText);
            }

            return ret;
        }
    }
}
