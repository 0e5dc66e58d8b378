using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.resources;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using DorveRix.ZaldaTor.View;
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor {
    /// <summary>
    /// Contains helper and duty-work-code for property handling, related to the GUI display of the properties.
    /// This includes methods for managing lists of properties and for validation of their content. Mainly used by the property editing dialogs.
    /// </summary>
    class PropertyUtil {
        /// <summary>
        /// Creates a new list containing cloned object of all properties in the original list. Primitive return copies,
        /// because string is immutable, see http://msdn.microsoft.com/en-us/library/system.string.aspx
        /// </summary>
        /// <param name="propertyList">the list that is going to be cloned and all its properties</param>
        /// <returns>the new list containing copies of the original properties in the original order</returns>
        public static IList<Property> CopyPropertyList(IList<Property> propertyList) {
            // important!!! the whole thing is a deep-copy!!! do not use just C# List::AddRange here, keep the calls to clone()!!!
            IList<Property> ret = new List<Property>();
            foreach (Property property in propertyList) {
                // The copy keeps the source order, which the index-based comparison in
                // AreStructureEquivalent depends on.
                ret.Add((Property) property.Clone());
            }
            return ret;
        }

        /// <summary>
        /// Searches the property list for a property with the given key.
        /// </summary>
        /// <param name="key">the key to be search for</param>
        /// <param name="properties">the list of properties that are searched</param>
        /// <returns>the found property or null, if none is found</returns>
        public static Property GetProperty(string key, IList<Property> properties) {
            // could be a dictionary but there normally aren't more than about ten properties, so a simple search is ok
            foreach (Property property in properties) {
                // The comparison is exact and the first match is returned, so a later property
                // with the same key is never found.
                if (property.Key.Equals(key)) {
                    return property;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds all property objects for an element-based transaction step to the list. These properties are:
        /// tag name, contained text, attributes, hit number
        /// </summary>
        /// <param name="propertyList">the list of properties that is extended with the element-based properties</param>
        public static void AddElementProperties(IList<Property> propertyList) {
            propertyList.Add(new AtomicProperty<String>(PropertyKeys.TransactionStepProperty_tag_name, "", new PeacefulChecker<String>()));
            propertyList.Add(
                new AtomicProperty<String>(PropertyKeys.TransactionStepProperty_elementContains, "", new PeacefulChecker<String>()));
            propertyList.Add(
                new AtomicProperty<String>(PropertyKeys.TransactionStepProperty_hitNumber, "1", new IntegerChecker(true, 1, null)));

            // the attribute property is a special property supporting a variable number of contained attributes/value pairs
            ComposedProperty attribute = new ComposedProperty(PropertyKeys.TransactionStepProperty_attribute);
            attribute.ContainedProperties.Add(new AtomicProperty<String>(PropertyKeys.TransactionStepProperty_attributeName, "", new PeacefulChecker<string>()));
            attribute.ContainedProperties.Add(new AtomicProperty<String>(PropertyKeys.TransactionStepProperty_value, "", new PeacefulChecker<string>()));
            propertyList.Add(new MultipliableProperty(PropertyKeys.TransactionStepProperty_attributes, attribute));
        }

        /// <summary>
        /// IMPORTANT!!!!!!!!!!!! Controls have to be visible before calling this method, otherwise it fails!!!!!!!!!!!!!!
        /// Checks the properties of all {@link PropertyEditControl}s in the collection. The properties that don't pass the checks are
        /// marked as wrong.
        /// </summary>
        /// <param name="controls">the collection of controls with properties to be checked</param>
        /// <returns>true, if all properties pass, false, if one or more fail</returns>
        public static bool CheckAllProperties(Control.ControlCollection controls) {
            bool allPassed = true;
            foreach (Control control in controls) {
                if (control is PropertyEditControl) {
                    // The &= runs every check without short-circuiting, so all failing controls
                    // show their errors, not just the first one. An empty collection yields true.
                    allPassed &= ((PropertyEditControl) control).CheckAndShowErrors();
                }
            }
            return allPassed;
        }

        /// <summary>
        /// Converts a {@link #MultipliableProperty} that represents attributes into a dictionary containing all attribute names mapped to the
        /// attribute values.
        /// </summary>
        /// <param name="attributesProperty">the {@link MultipliableProperty} to convert.</param>
        public static IDictionary<string, string> AttributesPropertyToDictionary(MultipliableProperty attributesProperty) {
            // use an ordinary hash map here (not a samll map), because it's i/o and therefore slow anyway
            IDictionary<string, string> ret = new Dictionary<string, string>();
            foreach (ComposedProperty attributeProperty in attributesProperty.ContainedProperties) {
                // Rows with an empty name are skipped. If a name appears twice, the indexer
                // assignment means the later row's value wins.
                string name = ((AtomicProperty<string>) attributeProperty.GetContainedProperty(PropertyKeys.TransactionStepProperty_attributeName)).Value;
                if (!StringUtil.IsEmpty(name)) {
                    ret[name] = ((AtomicProperty<string>) attributeProperty.GetContainedProperty(PropertyKeys.TransactionStepProperty_value)).Value;
                }
            }
            return ret;
        }

        /// <summary>
        /// Copies the name-value mapping contained in the given dictionary into the given property structure.
        /// Normally, this is used to set the attributes of an element.
        /// </summary>
        /// <param name="attributesMap">the dictionary containing the name-value mappings</param>
        /// <param name="attributesProperty">the property structure to be initialized with the given pairs</param>
        public static void DictionaryToAttributesProperty(IDictionary<string, string> attributesMap, MultipliableProperty attributesProperty) {
            int index = 0;
            // Row order follows the enumeration order of the dictionary, which is not defined for
            // a plain Dictionary.
            foreach (KeyValuePair<string, string> attribute in attributesMap) {
                // if we don't have enough rows in the property, then we extend the property structure where the last
                // suitable row is at the current index - 1 (the last row was the first row in the beginning)
                if (attributesProperty.ContainedProperties.Count == index) {
                    attributesProperty.ExtendAfter(index - 1);
                }
                ComposedProperty attributeProperty = (ComposedProperty) attributesProperty.ContainedProperties[index];
                (
                    (AtomicProperty<string>) attributeProperty.GetContainedProperty(PropertyKeys.TransactionStepProperty_attributeName)).Value = attribute.Key;
                ((AtomicProperty<string>) attributeProperty.GetContainedProperty(PropertyKeys.TransactionStepProperty_value)).Value = attribute.Value;
                index++;
            }

            // delete rows that are left, because maybe there are more rows than contained into the dictionary
            for (; index < attributesProperty.ContainedProperties.Count(); ) {
                attributesProperty.ContainedProperties.RemoveAt(index);
            }
        }

        /// <summary>
        /// Copying the values of properties only makes sense if the given property lists have the same structure. There should be
        /// less expensive ways to test this, but for now this is how we do it.
        /// </summary>
        /// <param name="propA">list of properties A</param>
        /// <param name="propB">list of properties B</param>
        /// <returns>True, if the lists are structure-equivalent, false otherwise</returns>
        public static bool AreStructureEquivalent(IList<Property> propA, IList<Property> propB) {
            bool ret;
            // A null list or differing counts give false. Two empty lists give true.
            if (propA != null && propB != null && propA.Count == propB.Count) {
                ret = true;
                for (int i = 0; i < propA.Count; i++) {
                    // Only top-level keys are compared, and only by position. Equal keys in a
                    // different order give false, and contained properties are not compared.
                    if (!(propA[i].Key.Equals(propB[i].Key))) {
                        ret = false;
                        break;
                    }
                }
            } else {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Removes all occurrances of ManualPauseStep from the list.
        /// </summary>
        /// <param name="listToFilter">The list to be filtered. Is only read, line the contained objects.</param>
        /// <returns>A new list containing the remaining elements. Has the same iteration order as the given list.</returns>
        public static IList<TransactionStep> FilterOutManualPauses(IList<TransactionStep> listToFilter) {
            IList<TransactionStep> ret = new List<TransactionStep>();
            foreach (TransactionStep step in listToFilter) {
                // The kept steps are the same objects, not copies, and they stay in their original
                // order.
                if (!(step is ManualPauseStep)) {
                    ret.Add(step);
                }
            }
            return ret;
        }

        /// <summary>
        /// Programmatically changes the property of property editing controls to those of the given list.
        /// It is assumed, that the controls and the properties are parallel.
        /// </summary>
        /// <param name="controls">the column of {@link PropertyEditingControl}s to be changed</param>
        /// <param name="propertyList">the list of properties the controls are reading from</param>
        public static void UpdateControls(Control.ControlCollection controls, IList<Property> propertyList) {
            int index = 0;
            foreach (Control currentControl in controls) {
                if (currentControl is PropertyEditControl) {
                    ((PropertyEditControl) currentControl).Property = propertyList[index];
                    index++;
                }
            }
        }
    }
}
