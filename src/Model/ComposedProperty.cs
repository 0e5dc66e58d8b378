/*
 * A property whose value is an ordered, mutable list of child properties that starts empty.
 * CloneWithoutChildren creates a new empty node with the same key, and Clone then fills that node
 * with PropertyUtil's copy of the child list.
 */
using System.Collections.Generic;
using DorveRix.ZaldaTor.Utils;
namespace DorveRix.ZaldaTor.Model
{
	/// <summary>
	/// Property aus weiteren Unter-Properties
	/// </summary>
	public class ComposedProperty : Property
    {
        private IList<Property> _subProperties;

        public override IList<Property> ContainedProperties {
            get { return _subProperties; }
        }

        public ComposedProperty(string key) : base(key) {
            // ContainedProperties returns this list itself, so callers add children through it.
            _subProperties = new List<Property>();
        }

        public override Property CloneWithoutChildren() {
            return new ComposedProperty(Key);
        }

        public override object Clone() {
            ComposedProperty clone = (ComposedProperty)CloneWithoutChildren();
            clone._subProperties = PropertyUtil.CopyPropertyList(_subProperties);
            return clone;
        }
    }
}
