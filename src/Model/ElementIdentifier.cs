/*
 * Describes an HTML element by an optional tag name, attribute name-value pairs and optional
 * contained text, and tests WinForms HtmlElement objects against that description. An instance is
 * built from a tag and an attribute dictionary, from an existing element by copying its name and
 * id, or for a form field from a name alone. Matches applies each stored criterion in turn and
 * stops at the first mismatch. An identifier with a null tag, no attributes and no text matches
 * any element.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.Model {
    /// <summary>Encapsulates the most important HTML element attributes to identify it. These are: tag name, name, id.</summary>
    public class ElementIdentifier {
        private const string ID = "id";
        private const string NAME = "name";
        private string _tagName;
        /// <summary>
        /// The two-argument constructor keeps the caller's dictionary reference, so changes made
        /// through either side are seen by both.
        /// </summary>
        private IDictionary<string, string> _attributes;
        /// <summary>
        /// Null means Matches applies no text criterion.
        /// </summary>
        private string _containedText;

        public string TagName {
            get { return _tagName; }
            set { _tagName = value; }
        }

        public IDictionary<string, string> Attributes
        {
            get { return _attributes; }
        }

        public string ContainedText {
            get { return _containedText; }
            set { _containedText = value; }
        }

        public ElementIdentifier(string tagName)
            : this(tagName, new Dictionary<string, string>()) {
        }

        public ElementIdentifier(string tagName, IDictionary<string, string> attributes) {
            _tagName = tagName;
            _attributes = attributes;
            _containedText = null;
        }

        public ElementIdentifier(HtmlElement element)
            : this(element.TagName) {
            if (!StringUtil.IsEmpty(element.Name)) {
                SetAttributeValue(NAME, element.Name);
            }
            if (!StringUtil.IsEmpty(element.Id)) {
                SetAttributeValue(ID, element.Id);
            }
        }

        public static ElementIdentifier CreateElementIdentifierForFormField(string name) {
            // With a null tag name, Matches skips the tag test, so only the name attribute, if
            // given, is checked.
            ElementIdentifier elementIdentifier = new ElementIdentifier((string)null);
            if (name != null && name.Length > 0) {
                elementIdentifier.SetAttributeValue(NAME, name);
            }
            return elementIdentifier;
        }

        public void SetAttributeValue(string key, string value) {
            // Keys are lower-cased, so "Name" and "name" share one entry and the last value set
            // wins.
            _attributes[key.ToLower()] = value;
        }

        public string GetAttributeValue(string key) {
            // With the default Dictionary, a key that was never set makes the indexer throw
            // KeyNotFoundException.
            return _attributes[key.ToLower()];
        }

        public bool Matches(HtmlElement element) {
            // The tag test runs only when a tag was set.
            if (_tagName != null && !StringUtil.EqualsAllowingNull(_tagName, element.TagName, true)) {
                return false;
            }
            
            foreach (KeyValuePair<string, string> attribute in _attributes) {
                dynamic value;
                // The class attribute is read through the DOM's className property, and all other
                // attributes are read through getAttribute.
                if (attribute.Key.ToLower().Equals("class")) {
                    value = ((mshtml.IHTMLElement)element.DomElement).className;
                } else {
                    value = ((mshtml.IHTMLElement)element.DomElement).getAttribute(attribute.Key, 2);
                }
                // When the DOM gives no value or a non-string value, the code falls back to the
                // WinForms GetAttribute.
                if (value == null || !(value is string)) {
                    value = element.GetAttribute(attribute.Key);
                }
                // A single attribute mismatch rejects the element, and an empty dictionary imposes
                // no attribute test.
                if (!StringUtil.EqualsAllowingNull(attribute.Value, value, false)) {
                    return false;
                }
            }

            if (_containedText != null) {
                // The text test is an ordinal substring search on InnerHtml, so it also matches
                // inside markup; for example, "b>" is found in "<b>x</b>".
                if (element.InnerHtml == null) {
                    return false;
                }
                if (!element.InnerHtml.Contains(_containedText)) {
                    return false;
                }
            }

            return true;
        }
        
        public override string ToString() {
            string attributesString;
            // The "name=" label holds the tag name, and attribute pieces are joined by " ," in
            // dictionary order; for example, tag input with name=q gives
            // ElementIdentifier(name='input', attributes='name=q').
            if (_attributes.Count == 0) {
                attributesString = null;
            } else {
                attributesString = "";
                bool firstAttribute = true;
                foreach (KeyValuePair<string, string> attribute in _attributes) {
                    if (firstAttribute) {
                        firstAttribute = false;
                    } else {
                        attributesString += " ,";
                    }
                    attributesString += "'" + attribute.Key + "=" + attribute.Value + "'";
                }
            }
            return "ElementIdentifier(name='" + TagName + "'" + (attributesString == null ? "" : ", attributes=" + attributesString) + (_containedText == null ? "" : ", containedText=" + _containedText) + ")";
        }
    }
}
