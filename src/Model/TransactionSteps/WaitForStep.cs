/*
 * Waits, up to a maximum waiting time, for an element, a text or a piece of HTML to appear on the
 * page. What to wait for is a choice property. The element option carries the same element
 * properties a click step uses, while the text and html options each carry one text property. Play
 * reads the maximum waiting time first, then builds the browser call that matches the selected
 * option.
 */
using System.Collections.Generic;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.Model.TransactionSteps
{
    /// <summary>
    /// TransactionStep that waits for an element or content and fails if it isn't found within a specified timeout.
    /// </summary>
    public class WaitForStep : TransactionStep
    {
        /// <summary>
        /// These labels are the choice values. For text and html they are also passed as the wait
        /// type to WaitFor.
        /// </summary>
        public const string ELEMENT = "element";
        public const string TEXT = "text";
        public const string HTML = "html";

        public WaitForStep(long id, string name)
            : base(id, name)
        {
            ChoiceProperty waitForType = new ChoiceProperty(PropertyKeys.TransactionStepProperty_onWhat, 0);
            IList<Property> elementProperties = new List<Property>();
            // The element option gets its own list from AddElementProperties, and Play reads tag
            // name, attributes, contained text and hit number back from it.
            PropertyUtil.AddElementProperties(elementProperties);
            waitForType.Add(ELEMENT, elementProperties);

            waitForType.Add(TEXT, new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_choice_text, "", new PeacefulChecker<string>()));
            waitForType.Add(HTML, new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_choice_html, "", new PeacefulChecker<string>()));

            Properties.Add(waitForType);
            // The maximum waiting time defaults to "5" and is stored as text.
            Properties.Add(new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_maxWaitingTime, "5", new IntegerChecker(true, 1)));
        }

        public override string GetTypeKey()
        {
            return TransactionStepKeys.WAIT_FOR_TYPE;
        }

        public override void Play(IBrowserController browserController)
        {
            // Parsed before the option is inspected, so text that is not an integer throws
            // FormatException even for text or html waits.
            int maxWaitingTime = int.Parse((GetProperty(PropertyKeys.TransactionStepProperty_maxWaitingTime) as AtomicProperty<string>).Value);

            ChoiceProperty waitForType = (ChoiceProperty) GetProperty(PropertyKeys.TransactionStepProperty_onWhat);
            if(ELEMENT.Equals(waitForType.Value)) {
                string tagName = (waitForType.GetContainedProperty(PropertyKeys.TransactionStepProperty_tag_name) as AtomicProperty<string>).Value;
                IDictionary<string, string> attributes = PropertyUtil.AttributesPropertyToDictionary((MultipliableProperty) waitForType.GetContainedProperty(PropertyKeys.TransactionStepProperty_attributes));
                ElementIdentifier elementIdentifier = new ElementIdentifier(tagName, attributes);
                string containedText = (waitForType.GetContainedProperty(PropertyKeys.TransactionStepProperty_elementContains) as AtomicProperty<string>).Value;
                // As in MouseClickStep, contained text narrows the match only when it is not
                // empty.
                if(!StringUtil.IsEmpty(containedText)) {
                    elementIdentifier.ContainedText = containedText;
                }

                int hitNumber = int.Parse((waitForType.GetContainedProperty(PropertyKeys.TransactionStepProperty_hitNumber) as AtomicProperty<string>).Value);

                browserController.WaitForElement(elementIdentifier, hitNumber, maxWaitingTime);
            } else if(TEXT.Equals(waitForType.Value) || HTML.Equals(waitForType.Value)) {
                AtomicProperty<string> property;
                if(TEXT.Equals(waitForType.Value)) {
                    property = (AtomicProperty<string>) waitForType.GetContainedProperty(PropertyKeys.TransactionStepProperty_choice_text);
                } else {
                    property = (AtomicProperty<string>) waitForType.GetContainedProperty(PropertyKeys.TransactionStepProperty_choice_html);
                }

                browserController.WaitFor(waitForType.Value, property.Value, maxWaitingTime);
            } else {
                // Reached only when the choice holds a value other than the three options added in
                // the constructor.
                throw new IllegalStateException("Unbekannter Warte-Auf Typ '" + waitForType.Value + "'!");
            }
        }
    }
}
