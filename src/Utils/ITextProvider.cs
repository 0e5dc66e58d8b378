using System;
using System.Globalization;
using System.Resources;
using System.Collections.Generic;
using DorveRix.ZaldaTor.resources;
using DorveRix.ZaldaTor.Controller;

namespace DorveRix.ZaldaTor.Utils {
    public interface ITextProvider {
        /// <summary>
        /// Retrieves the text using the given key.
        /// </summary>
        String GetText(String key);

        /// <summary>
        /// Retrieves the text using the given key and replacing the first occurrence of the
        /// replacement(s).
        /// </summary>
        String GetText(String key, String replacement);
        
        /// <summary>
        /// Retrieves the text using the given key and replacing all occurrences of the
        /// replacements.
        /// </summary>
        String GetText(String key, String[] replacements);
        
        /// <summary>
        /// Sets the language the text provider uses to return texts.
        /// </summary>
        void SetLanguage(Program.Language language);
    }

    /// <summary>
    /// Provides texts from the string files corresponding to the current language.
    /// </summary>
    public class DefaultTextProvider : ITextProvider
    {

        private List<ResourceManager> _resourceManagers;
        private List<CultureInfo> _cultureInfos;
        private ResourceManager _resourceManager;
        private CultureInfo _cultureInfo;


        public String GetText(String key)
        {
            return getString(key);
        }

        public String GetText(String key, String replacement)
        {
            // String.Format fills every {0} in the resource text; a text containing {1} or higher
            // throws FormatException. A null replacement returns the text unformatted, braces
            // included.
            return (replacement != null) ? String.Format(getString(key), replacement) : GetText(key);
        }

        public String GetText(String key, String[] replacements)
        {
            // The array fills {0}..{n-1}, and every index used in the text must exist in it.
            return (replacements != null) ? String.Format(getString(key), replacements) : GetText(key);
        }

        private String getString(String key)
        {
            // ResourceManager.GetString returns null for an unknown key, and the formatting
            // overloads then throw ArgumentNullException.
            return _resourceManager.GetString(key, _cultureInfo);
        }

        public DefaultTextProvider(Program.Language language)
        {
            _resourceManagers = new List<ResourceManager>();
            _cultureInfos = new List<CultureInfo>();
            // The two lists are parallel and indexed by the enum value. Insert needs an index no
            // greater than Count, so these calls must run in ascending enum order starting at 0.
            _resourceManagers.Insert((int)Program.Language.DE, german.ResourceManager);
            _cultureInfos.Insert((int)Program.Language.DE, german.Culture);
            _resourceManagers.Insert((int)Program.Language.EN, english.ResourceManager);
            _cultureInfos.Insert((int)Program.Language.EN, english.Culture);
            SetLanguage(language);
        }

        public void SetLanguage(Program.Language language)
        {
            // A language with no entry in the lists throws ArgumentOutOfRangeException.
            this._resourceManager = _resourceManagers[(int)language];
            this._cultureInfo = _cultureInfos[(int)language];
        }
    }
}
