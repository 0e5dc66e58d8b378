using System.Windows.Forms;
using DorveRix.ZaldaTor.Utils;
namespace DorveRix.ZaldaTor.Model
{
	/// <summary>
	/// Zusammengesetztes Property aus den Unter-Properties zur Selektion eines HtmlElements auf einer Webseite (tag (optional), name (optional), id (optional)).
	/// <seealso cref="HtmlElement" />
	/// </summary>
	public class ElementSelectionProperty : ComposedProperty
    {
		public const string TAG = "tag";
		public const string NAME = "name";
		public const string ID = "id";

        public ElementSelectionProperty(string key) : base(key) {
            // The sub-property list is filled through PropertyUtil during construction, so every
            // instance starts with it populated.
            PropertyUtil.AddElementProperties(ContainedProperties);
        }
    }
}
