/*
 * Holds a repeatable list of page checks, each pairing a check type (text, regexp or exclusion)
 * with a value. Play walks every check in order and hands its selected type and value to the
 * browser controller's Check.
 */
using System;
using DorveRix.ZaldaTor.Controller;

namespace DorveRix.ZaldaTor.Model.TransactionSteps
{
    /// <summary>
    /// TransactionStep that checks for content or patterns on the current page.
    /// </summary>
    public class CheckStep : TransactionStep
    {

        /// <summary>
        /// These constants serve both as the choice labels and as the type string passed to Check,
        /// so renaming one changes what the browser controller receives.
        /// </summary>
        public const string TEXT = "text";
        public const string REGEXP = "regexp";
        public const string EXCLUSION = "exclusion";

        public CheckStep(long id, String name) : base(id, name)
        {
            ChoiceProperty checkType = new ChoiceProperty(PropertyKeys.TransactionStepProperty_checkType, 0);
            // Each option gets its own value property, so every check type keeps a separate value,
            // and all of them start empty.
            checkType.Add(TEXT, new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_value, "", new PeacefulChecker<string>()));
            checkType.Add(REGEXP, new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_value, "", new PeacefulChecker<string>()));
            checkType.Add(EXCLUSION, new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_value, "", new PeacefulChecker<string>()));

            ComposedProperty checkProperty = new ComposedProperty(PropertyKeys.TransactionStepProperty_check);
            checkProperty.ContainedProperties.Add(checkType);

            // The composed check acts as the template of the multipliable property. Play reads
            // every entry back under this same checks key.
            Properties.Add(new MultipliableProperty(PropertyKeys.TransactionStepProperty_checks, checkProperty));
        }

        public override String GetTypeKey()
        {
            return TransactionStepKeys.CHECK_TYPE;
        }

        public override void Play(IBrowserController browserController)
        {
            MultipliableProperty multiCheckProperty = (MultipliableProperty)GetProperty(PropertyKeys.TransactionStepProperty_checks);

            
            // With no entries no check runs. Each entry must be a ComposedProperty containing the
            // checkType choice, or the cast fails.
            foreach(Property property in multiCheckProperty.ContainedProperties)
            {
                ComposedProperty checkProperty = (ComposedProperty) property;
                ChoiceProperty checkType = (ChoiceProperty)checkProperty.GetContainedProperty(PropertyKeys.TransactionStepProperty_checkType);

                browserController.Check(checkType.Value, (checkType.GetContainedProperty(PropertyKeys.TransactionStepProperty_value) as AtomicProperty<string>).Value);
            }
        }
    }
}
