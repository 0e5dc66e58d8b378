/*
 * Extracts values from the page into named variables. Each definition row holds a left text, a
 * variable name and a right text. Play passes every row, in order, to the browser controller's
 * ParseVariable.
 */
using System;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.Model.TransactionSteps
{
    /// <summary>
    /// TransactionStep for parsing text into variables.
    /// </summary>
    public class ParserStep : TransactionStep
    {
        public ParserStep(long id, String name, ITextProvider textProvider) 
            : base(id, name)
        {
            // This composed property is the template for one row, and all three of its fields
            // start empty.
            ComposedProperty parserProperty = new ComposedProperty(PropertyKeys.TransactionStepProperty_variableDefinition);
            parserProperty.ContainedProperties.Add(new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_leftText, "", new PeacefulChecker<string>()));
            parserProperty.ContainedProperties.Add(new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_variableName, "", new PeacefulChecker<string>()));
            parserProperty.ContainedProperties.Add(new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_rightText, "", new PeacefulChecker<string>()));

            // The rows are stored under the check key, not under the template's variableDefinition
            // key, and Play must read this same key.
            Properties.Add(new MultipliableProperty(PropertyKeys.TransactionStepProperty_check, parserProperty));
        }

        public override String GetTypeKey()
        {
            return TransactionStepKeys.PARSER_TYPE;
        }

        public override void Play(IBrowserController browserController)
        {
            MultipliableProperty multiCheckProperty = (MultipliableProperty)GetProperty(PropertyKeys.TransactionStepProperty_check);

            
            // An empty row list makes Play do nothing. The arguments go in the order left text,
            // variable name, right text.
            foreach(Property property in multiCheckProperty.ContainedProperties)
            {
                ComposedProperty checkProperty = (ComposedProperty) property;

                browserController.ParseVariable((checkProperty.GetContainedProperty(PropertyKeys.TransactionStepProperty_leftText) as AtomicProperty<string>).Value,
                                                (checkProperty.GetContainedProperty(PropertyKeys.TransactionStepProperty_variableName) as AtomicProperty<string>).Value,
                                                (checkProperty.GetContainedProperty(PropertyKeys.TransactionStepProperty_rightText) as AtomicProperty<string>).Value);
            }
        }
    }
}
