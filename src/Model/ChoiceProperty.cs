using System.Collections.Generic;
using System;
#if !PocketPC && !Smartphone
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.Model
{
	public class ChoiceProperty : ComposedProperty
	{
		private IList<string> _choiceValues;
		private IDictionary<string, IList<Property> > _value2PropertyListMapping;	

		private int _selectedIndex;

		public IList<string> ChoiceValues
		{
			get {return _choiceValues;}
		}

		public int SelectedIndex
		{
			get {return _selectedIndex;}
			set {_selectedIndex = value;}
		}

		public string Value
		{
			get {return _choiceValues[_selectedIndex];}
			set {_selectedIndex = IndexOf(value);}
		}

		public override IList<Property> ContainedProperties
		{
			get
			{
				return _value2PropertyListMapping[Value];
			}
		}

		public ChoiceProperty(string key, int selectedIndex):
			base(key)
		{
			_selectedIndex = selectedIndex;
			_choiceValues = new List<string>();
			_value2PropertyListMapping = new Dictionary<string, IList<Property> >();
		}

		public int IndexOf(string value)
		{
			return ChoiceValues.IndexOf(value);
		}

		public void Add(string value, IList<Property> properties)
		{
			_choiceValues.Add(value);
			_value2PropertyListMapping.Add(value, properties);
		}

		public void Add(string value, Property property)
		{
			List<Property> list = new List<Property>();
			list.Add(property);
			Add(value, list);
		}

		public void Add(string value)
		{
			List<Property> list = new List<Property>();
			Add(value, list);
		}

		#region IProperty Members

		public override Property CloneWithoutChildren()
		{
			ChoiceProperty newProperty = new ChoiceProperty(Key, _selectedIndex);
			foreach(KeyValuePair<string, IList<Property >> pair in _value2PropertyListMapping)
			{
				newProperty.Add(pair.Key, new List<Property>());
			}
			return newProperty;
		}


		public override object Clone()
		{
			ChoiceProperty newProperty = new ChoiceProperty(Key, _selectedIndex);
			foreach(KeyValuePair<string, IList<Property >> pair in _value2PropertyListMapping)
			{
				newProperty.Add(pair.Key, PropertyUtil.CopyPropertyList(pair.Value));
			}
			return newProperty;
		}


		#endregion
	}
}
#endif
