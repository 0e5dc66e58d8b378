using System;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.View
{
    /// <summary>
    /// Factory class that creates an editcontrol for a given property.
    /// That is the editcontrol is selected, created, initialized and returned.
    /// </summary>
    public class EditControlFactory
    {

        private ITextProvider _textProvider;

        public EditControlFactory(ITextProvider textProvider)
        {
            _textProvider = textProvider;
        }


        /// <summary>
        /// Create an edit control for the given property that can be added to any edit panel to allow
        /// the user to set the specified property.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public PropertyEditControl CreateEditControl(Property property)
        {
            // A null property is rejected up front so the type checks below never see null.
            if (property == null)
            {
                throw new ArgumentNullException("property may not be null!");
            }

            // Checks run in order and the first matching type wins, so a property matching several
            // types gets the earlier control.
            if (property is ChoiceProperty)
            {
                // The factory passes itself on, so these controls share this factory and its text
                // provider.
                return new ChoicePropertyEditControl((ChoiceProperty) property, _textProvider, this);
            }
            else if (property is AtomicProperty<string>)
            {
                return new StringPropertyEditControl((AtomicProperty<string>)property, _textProvider);
            }
            else if (property is ComposedProperty)
            {
                return new ComposedPropertyEditControl((ComposedProperty)property, _textProvider, this);
            }
            else if (property is MultipliableProperty)
            {
                return new MultipliablePropertyEditControl((MultipliableProperty)property, _textProvider, this);
            }
            else
                throw new ArgumentException("The property with type '" + property.GetType().Name + "' can not be handeled!");
        }

    }
}
