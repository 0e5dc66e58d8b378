/*
 * Reads and writes the user-entered state of HTML form elements in a hosted browser document and
 * computes element positions on the page. Text, email, password, radio and checkbox inputs,
 * textareas and selects count as user-value elements. GetFormValue and SetFormValue share one
 * string encoding per kind: the checked attribute for checkable inputs, a comma-separated list of
 * option indices for selects, and the value attribute otherwise, so a value read by one can be
 * written back by the other. Tag and type comparisons ignore case through StringUtil.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using log4net;
using System.Linq;
using System.Drawing;

namespace DorveRix.ZaldaTor.Utils
{
	/// <summary>
	/// Provides utility methods related to html specific stuff. 
	/// </summary>
	public class HtmlUtil {
        private static readonly ILog log = LogManager.GetLogger(typeof(HtmlUtil));
        /// <summary>
        /// Separates option indices in the string form of a select's value, as in "0,2".
        /// </summary>
        private const char SELECT_SELECTION_INDEX_SEPARATOR = ',';

		public static bool IsUserValueFormElement(HtmlElement element) {
			if (IsInputElement(element)) {
				// An input of any other type, such as submit, hidden or button, is not treated as
				// user input.
				return StringUtil.EqualsAllowingNull(element.GetAttribute("type"), "text", true) || StringUtil.EqualsAllowingNull(element.GetAttribute("type"), "email", true) 
                    || StringUtil.EqualsAllowingNull(element.GetAttribute("type"), "password", true) || IsInputCheckable(element);
			} else if (IsTextArea(element)) {
				return true;
			} else if (IsSelect(element)) {
				return true;
			} else {
				return false;
			}
		}
		
		public static bool IsInputElement(HtmlElement element) {
			return StringUtil.EqualsAllowingNull(element.TagName, "input", true);			
		}

		public static bool IsTextArea(HtmlElement element) {
			return StringUtil.EqualsAllowingNull(element.TagName, "textarea", true);			
		}

		public static bool IsInputCheckable(HtmlElement inputElement) {
			return StringUtil.EqualsAllowingNull(inputElement.GetAttribute("type"), "radio", true) || StringUtil.EqualsAllowingNull(inputElement.GetAttribute("type"), "checkbox", true);
		}

		public static bool IsSelect(HtmlElement element) {
			return StringUtil.EqualsAllowingNull(element.TagName, "select", true);
		}

		/// <summary>
		/// Tests each element of the given collection on its own, without descending into children,
		/// and appends matches in collection order.
		/// </summary>
		public static void CollectUserValueFormElements(HtmlElementCollection elementsToCheck, IList<HtmlElement> listToFill) {
			foreach (HtmlElement e in elementsToCheck) {
				if (IsUserValueFormElement(e)) {
					listToFill.Add(e);
				}
			}
		}


        public static string GetFormValue(HtmlElement formElement)
        {
            if (IsInputCheckable(formElement))
            {
                // Returns the checked attribute as the browser reports it; SetFormValue writes
                // that same string back.
                return formElement.GetAttribute("checked");
            }
            else if (IsSelect(formElement))
            {             
                string selection = "";
                int currentIndex = 0;
                
                // Only direct children are visited and only option tags advance the counter, so an
                // index is the option's position among its sibling options; with four options
                // where the second and fourth are selected the result is "1,3", and with none
                // selected it is empty.
                foreach (HtmlElement child in formElement.Children)
                {
                    log.Debug(HtmlElementToString(child) + " selected=" + child.GetAttribute("selected"));
                    if (StringUtil.EqualsAllowingNull(child.TagName, "option", true)) {
                        if (StringUtil.EqualsAllowingNull(child.GetAttribute("selected"), "true", true)) {
                            if (!selection.Equals("")) {
                                selection += SELECT_SELECTION_INDEX_SEPARATOR;
                            }
                            selection += currentIndex.ToString();
                            log.Debug("selectedIndex = " + currentIndex);                            
                        }
                        currentIndex++;
                    }                    
                }                
                return selection;
            }
            else
            {
                return formElement.GetAttribute("value");
            }
        }

        public static void SetFormValue(HtmlElement formElement, string value)
        {
            if (IsInputCheckable(formElement))
            {
                formElement.SetAttribute("checked", value);
            }
            else if(IsSelect(formElement))
            {
                ISet<int> selectedIndexes = createSelectedIndexesSet (value);
                int currentIndex = 0;

                foreach (HtmlElement child in formElement.Children) {
                    log.Debug(HtmlElementToString(child) + " selected=" + child.GetAttribute("selected"));
                    if (StringUtil.EqualsAllowingNull(child.TagName, "option", true)) {
                        if (selectedIndexes.Contains(currentIndex)) {
                            child.SetAttribute("selected", "true");
                        } else {
                            // Setting null deselects each option whose index is not in the set, so
                            // the stored list fully replaces the current selection.
                            child.SetAttribute("selected", null);
                        }
                        currentIndex++;
                    }
                }
            }
            else
            {
                formElement.SetAttribute("value", value);
            }
        }

        /// <summary>
        /// Turns "1, 3" into {1, 3}; a null, empty or blank string yields an empty set, which
        /// deselects all options, and int.Parse throws FormatException on a non-numeric part.
        /// </summary>
        private static ISet<int> createSelectedIndexesSet(string value) {
            ISet<int> selectedIndexes = new HashSet<int>();
            if (!StringUtil.IsEmpty(value)) {
                if (value.Contains(SELECT_SELECTION_INDEX_SEPARATOR)) {
                    foreach (string index in value.Split(SELECT_SELECTION_INDEX_SEPARATOR)) {
                        selectedIndexes.Add(int.Parse(index.Trim()));
                    }
                } else {
                    selectedIndexes.Add(int.Parse(value.Trim()));
                }
            }
            return selectedIndexes;
        }

        public static string HtmlElementToString(HtmlElement element) {
            return "TagName='" + element.TagName + "', ID='" + element.Id + "', Name='" + element.Name + "'";
        }

        public static bool UriHasHttpSchema(Uri uri) {
            // Any scheme beginning with http matches, including https, after lowercasing and
            // trimming the URI text.
            return uri != null && uri.ToString().ToLower().Trim().StartsWith("http");
        }

        /// <summary>
		/// Normalizes a String - making it lower case 
        /// and reducing whitespace characters by replacing them with space chars
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static string Normalize(string str) {
			StringBuilder normStr = new StringBuilder();

			// Collapses whitespace runs into one space, lowercases letters, drops quotation marks
			// and keeps every other character; leading or trailing whitespace still leaves one
			// space. Example: Say  "OK" becomes "say ok".
			bool spaceSkippedPreviously = false;
            foreach (char c in str) {
                if (char.IsLetter(c)) {
                    normStr.Append(char.ToLower(c));
                    spaceSkippedPreviously = false;
                } else if (char.IsWhiteSpace(c)) {
                    if (!spaceSkippedPreviously) {
					    normStr.Append(' ');
					}
					spaceSkippedPreviously = true;                    
                } else if (c == '"' || c == '\'') { //remove quotation marks                                    
					spaceSkippedPreviously = false;
				} else {
                    normStr.Append(c);
                    spaceSkippedPreviously = false;
                }
			}
			return normStr.ToString();
		}
		
		/// <summary>
		/// Keeps the element's offset size but replaces its location with the offset summed over
		/// the offset parent chain by GetOffset.
		/// </summary>
		public static Rectangle GetClientRectangle(HtmlElement element) {			
			Rectangle elementRect = element.OffsetRectangle;
			Point offset = GetOffset(element);
			elementRect.Location = offset;
			return elementRect;
		}

		/// <summary>
		/// Calculates the offset of an element's offsetRectangle by adding up 
		/// the offsetRectangle positions of the element and all of its 
		/// offset parent elements.
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public static Point GetOffset(HtmlElement element) {
			// Start with the element's own offset
			Point result = new Point(element.OffsetRectangle.Left, element.OffsetRectangle.Top);

			// Add the offsets of all offset parents
			HtmlElement parent = element.OffsetParent;
			// Example: an element at (10, 5) inside an offset parent at (100, 50) that has no
			// further parent ends at (110, 55).
			while (parent != null) {
				result.X += parent.OffsetRectangle.Left;
				result.Y += parent.OffsetRectangle.Top;				
				parent = parent.OffsetParent;
			}
			return result;			
		}

	}
}
