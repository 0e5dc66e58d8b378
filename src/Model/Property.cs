using System;
using System.Collections.Generic;
using DorveRix.ZaldaTor.Utils;
namespace DorveRix.ZaldaTor.Model
{
	/// <summary>
	/// Property
	/// <br>Es wird bei Properties die Möglichkeit eingeführt, dass diese ihre enthaltenen Unter-Properties (muss nicht eigentlich ein Unter-Property sein)
	/// per get-Methode ansprechbar sein können.</br>
	/// </summary>
	public abstract class Property : ICloneable
	{
		private string _key;
		
		/// <summary>
		/// Hier enthaltene Properties der zugehörigen Klasse sind ausgenommen. <br>Für diese kann jedoch die Methode getContainedProperties() eine aus den Properties erstellte Liste zurückliefern.</br>
		/// </summary>
		public abstract IList<Property> ContainedProperties { get; }

		/// <summary>
		/// Copy of this property without its contained properties.
		/// </summary>
		public abstract Property CloneWithoutChildren();
		
		/// <summary>
		/// In the subclasses shown, this copies the contained properties too.
		/// </summary>
		public abstract object Clone();

		public string Key {
			get { return _key; }
		}
		
		/// <summary>
		/// The key is stored as given and cannot change afterwards, because there is no setter.
		/// </summary>
		public Property(string key) {
			this._key = key;
		}
		
		/// <summary>Gibt das Property (instance of Property) mit dem gewünschten Schlüssel zurück. Es wird in den enthaltenen Properties rekursiv in die Tiefe gesucht.
		/// Gibt es weitere Properties mit dem gleichen Schlüssel (in den enthaltenen Properties) wird stets nur das erste zurückgeliefert.</summary>
		/// <param name="key"></param>
		/// <returns></returns>
        public Property GetContainedProperty(string key) {
            // A null list means there is nothing to search, so the lookup yields null instead of
            // failing.
            if (ContainedProperties != null) {
                return PropertyUtil.GetProperty(key, ContainedProperties);
            }
            return null;
        }
    }
}
