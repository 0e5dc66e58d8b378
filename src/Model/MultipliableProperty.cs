/*
 * Holds a repeatable list of copies of a template property, starting with one clone of the
 * template. ExtendAfter inserts a fresh template clone directly after a given position. Cloning
 * copies the template and then replaces the child list with PropertyUtil's copy of the current
 * entries.
 */
using System.Collections.Generic;
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.Model {
    public class MultipliableProperty : Property {
        private Property _baseProperty;
        private IList<Property> _properties;

        public Property BaseProperty {
            get { return _baseProperty; }
        }

        public override IList<Property> ContainedProperties {
            get { return _properties; }
        }

        public MultipliableProperty(string key, Property baseProperty) : base(key) {
            _baseProperty = baseProperty;
            _properties = new List<Property>();
            // baseProperty must not be null, because it is cloned right away to create the first
            // entry.
            _properties.Add((Property)_baseProperty.Clone());
        }

        public void ExtendAfter(int index) {
            // For the list [a, b], ExtendAfter(0) gives [a, new, b]; index must be from -1 to
            // Count-1, or Insert throws ArgumentOutOfRangeException.
            ContainedProperties.Insert(index + 1, (Property)_baseProperty.Clone());
        }

        public override Property CloneWithoutChildren() {
            MultipliableProperty clone = new MultipliableProperty(Key, (Property)_baseProperty.Clone());
            // The constructor always adds one clone, so the list is cleared to leave the copy
            // without children.
            clone._properties.Clear();
            return clone;
        }

        public override object Clone() {
            MultipliableProperty clone = (MultipliableProperty)CloneWithoutChildren();
            clone._properties = PropertyUtil.CopyPropertyList(_properties);
            return clone;
        }
    }
}
