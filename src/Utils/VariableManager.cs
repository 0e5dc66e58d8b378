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
            _variables.Add(name, value);
        }

        public String ReplacePlaceholders(String str)
        {
            if (str == null)
            {
                return null;
            }

            // handle the case that the string starts with a placeholder
            // because Split cuts the empty in the beginning away as it requires at least one character of the delimitor in the beginning
            bool startsWithPlaceholder = str.StartsWith(_PLACEHOLDER_BEGIN_STRING);

            String[] strPieces = str.Split(new String[] { _PLACEHOLDER_BEGIN_STRING }, StringSplitOptions.RemoveEmptyEntries);

            String ret = "";

            for (int i = 0; i < strPieces.Count(); i++)
            {
                if (i > 0 | startsWithPlaceholder)
                {
                    // replace the contained variables with their values
                    if (strPieces[i].Contains(_PLACEHOLDER_END_STRING))
                    {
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

            if (elementIdentifier.ContainedText != null)
            {
                ret.ContainedText = ReplacePlaceholders(elementIdentifier.ContainedText);
            }

            return ret;
        }
    }
}
