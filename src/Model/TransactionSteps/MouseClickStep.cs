/*
 * Clicks one element identified by tag name, attributes, optional contained text and a hit number
 * that chooses among matches. PropertyUtil.AddElementProperties supplies the property entries, and
 * the typed accessors read and write them as text, so the step's state lives only in its property
 * list. Play assembles an ElementIdentifier from those values and passes it, with the hit number,
 * to the browser controller.
 */
using System.Collections.Generic;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.Model.TransactionSteps
{
    /// <summary>
    /// TransactionStep that clicks on a DOM-element (such as a Button) on the page.
    /// </summary>
    public class MouseClickStep : TransactionStep
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof( MouseClickStep ));

        /// <summary>
        /// Each accessor looks up its property on every call, so edits to the property list are
        /// seen at once. All of them rely on AddElementProperties having created their keys.
        /// </summary>
        public string TagName
        {
            get {
                return (GetProperty(PropertyKeys.TransactionStepProperty_tag_name) as AtomicProperty<string>).Value;
            }
            set {
                (GetProperty(PropertyKeys.TransactionStepProperty_tag_name) as AtomicProperty<string>).Value = value;
            }
        }

        /// <summary>
        /// Parsed on every read; text that is not an integer throws FormatException.
        /// </summary>
        public int HitNumber
        {
            get {
                return int.Parse((GetProperty(PropertyKeys.TransactionStepProperty_hitNumber) as AtomicProperty<string>).Value);
            }
            set {
                (GetProperty(PropertyKeys.TransactionStepProperty_hitNumber) as AtomicProperty<string>).Value = value.ToString();
            }
        }

        public string ContainedText
        {
            get {
                return (GetProperty(PropertyKeys.TransactionStepProperty_elementContains) as AtomicProperty<string>).Value;
            }
            set {
                (GetProperty(PropertyKeys.TransactionStepProperty_elementContains) as AtomicProperty<string>).Value = value;
            }
        }

        /// <summary>
        /// Converted to and from the multipliable attributes property through PropertyUtil on every
        /// access, so the dictionary handed out is a conversion result rather than the stored
        /// state.
        /// </summary>
        public IDictionary<string, string> Attributes 
        {
            get {
                return PropertyUtil.AttributesPropertyToDictionary((MultipliableProperty) GetProperty(PropertyKeys.TransactionStepProperty_attributes));
            }
            set {
                PropertyUtil.DictionaryToAttributesProperty(value, (MultipliableProperty) GetProperty(PropertyKeys.TransactionStepProperty_attributes));
            }
        }

        public MouseClickStep(long id, string name, ITextProvider textProvider)
            : base(id, name)
        {            
            PropertyUtil.AddElementProperties(Properties);
        }

        public MouseClickStep(long id, string name, string tagName, int hitNumber, ITextProvider textProvider)
            : this(id, name, textProvider) 
        {
            this.TagName = tagName;
            this.HitNumber = hitNumber;
        }

        /// <summary>
        /// An empty dictionary leaves the attributes property as AddElementProperties created it.
        /// </summary>
        public MouseClickStep(long id, string name, string tagName, IDictionary<string, string> attributes, int hitNumber, ITextProvider textProvider)
            : this(id, name, tagName, hitNumber, textProvider) 
        {
            if(attributes.Count > 0) {
                this.Attributes = attributes;
            }
        }

        public override string GetTypeKey()
        {
            return TransactionStepKeys.MOUSE_CLICK_TYPE;
        }

        public override void Play(IBrowserController browserController)
        {
            ElementIdentifier elementId = new ElementIdentifier(TagName, Attributes);
            log.Info("Playing click on " + elementId + ", hit number " + HitNumber.ToString());
            // Contained text is added to the identifier only when it is not empty, so an empty
            // value does not narrow the match.
            if(!StringUtil.IsEmpty(ContainedText)) {
                elementId.ContainedText = ContainedText;
                log.Debug("containedText='" + ContainedText + "'");
            }
            browserController.ClickOnElement(elementId, HitNumber);
        }
    }
}
