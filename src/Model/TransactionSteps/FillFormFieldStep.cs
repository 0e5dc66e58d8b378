/*
 * Types a value into a named form field, choosing the hitNumber-th matching field when several
 * match. All three settings are stored as text properties and read back when the step is played.
 */
using System;
using DorveRix.ZaldaTor.Controller;

namespace DorveRix.ZaldaTor.Model.TransactionSteps
{
    /// <summary>
    /// TransactionStep that fills a formular-field on the current page. HitNumber is the n-th element seen at this point in time - might change over time.
    /// </summary>
    public class FillFormFieldStep : TransactionStep
    {
        /// <summary>
        /// Defaults to an empty field name and an empty value, with hit number 1.
        /// </summary>
        public FillFormFieldStep(long id, string name) 
            : this(id, name, "", "", 1)
        {                
        }

        public FillFormFieldStep(long id, string name, string fieldName, string value, int hitNumber)
            : base(id, name)
        {
            Properties.Add(new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_fieldName, fieldName, new PeacefulChecker<string>()));
            Properties.Add(new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_hitNumber, hitNumber.ToString(), new IntegerChecker(true, 1)));
            Properties.Add(new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_value, value, new PeacefulChecker<string>()));
        }

        public override String GetTypeKey()
        {
            return TransactionStepKeys.FILL_FORM_FIELD_TYPE;
        }

        public override void Play(IBrowserController browserController)
        {
            // Arguments go in the order field name, hit number, value. The hit number text is
            // parsed here, and text that is not an integer throws FormatException before the
            // browser is called.
            browserController.FillFormField((GetProperty(PropertyKeys.TransactionStepProperty_fieldName) as AtomicProperty<string>).Value,
                                            int.Parse((GetProperty(PropertyKeys.TransactionStepProperty_hitNumber) as AtomicProperty<string>).Value),
                                            (GetProperty(PropertyKeys.TransactionStepProperty_value) as AtomicProperty<string>).Value);
        }
    }
}
