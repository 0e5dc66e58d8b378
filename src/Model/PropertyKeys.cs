/*
 * Holds the string keys that name the properties of transaction steps, for use when properties are
 * created and when they are looked up by key. Each constant's value is its own name with the first
 * letter lower-cased. The keys are plain strings, so a lookup succeeds only with the exact same
 * spelling and case.
 */
namespace DorveRix.ZaldaTor.Model
{
	public class PropertyKeys
    {
		// General Property Keys
		public const string TransactionStepProperty_name = "transactionStepProperty_name";
		public const string TransactionStepProperty_attributeName = "transactionStepProperty_attributeName";
		public const string TransactionStepProperty_url = "transactionStepProperty_url";
		/// <summary>
		/// This key and the two other choice keys below all begin with the value of
		/// TransactionStepProperty_choice_.
		/// </summary>
		public const string TransactionStepProperty_choice_element = "transactionStepProperty_choice_element";
		public const string TransactionStepProperty_tag_name = "transactionStepProperty_tag_name";
		public const string TransactionStepProperty_elementSelection = "transactionStepProperty_elementSelection";
		public const string TransactionStepProperty_value = "transactionStepProperty_value";
		/// <summary>
		/// This key and the next one differ only by the trailing "s", as do the check and checks
		/// keys further down.
		/// </summary>
		public const string TransactionStepProperty_attributes = "transactionStepProperty_attributes";
		public const string TransactionStepProperty_attribute = "transactionStepProperty_attribute";
		public const string TransactionStepProperty_elementContains = "transactionStepProperty_elementContains";
		public const string TransactionStepProperty_hitNumber = "transactionStepProperty_hitNumber";
		public const string TransactionStepProperty_fieldName = "transactionStepProperty_fieldName";
		public const string TransactionStepProperty_onWhat = "transactionStepProperty_onWhat";
		public const string TransactionStepProperty_choice_text = "transactionStepProperty_choice_text";
		public const string TransactionStepProperty_choice_html = "transactionStepProperty_choice_html";

		// Specific Property Keys
		public const string Property_timeout = "property_timeout";
		/// <summary>
		/// This key and the next one are separate entries that differ only by the "max" prefix.
		/// </summary>
		public const string TransactionStepProperty_maxWaitingTime = "transactionStepProperty_maxWaitingTime";
		public const string TransactionStepProperty_waitingTime = "transactionStepProperty_waitingTime";
		public const string TransactionStepProperty_window = "transactionStepProperty_window";
		public const string TransactionStepProperty_check = "transactionStepProperty_check";
		public const string TransactionStepProperty_checks = "transactionStepProperty_checks";
		public const string TransactionStepProperty_checkType = "transactionStepProperty_checkType";
		public const string TransactionStepProperty_manualPausesType = "transactionStepProperty_manualPausesType";
		public const string TransactionStepProperty_languageType = "transactionStepProperty_languageType";
		public const string TransactionStepProperty_popupType = "transactionStepProperty_popupType";
		public const string TransactionStepProperty_answer = "transactionStepProperty_answer";
		public const string TransactionStepProperty_variableDefinition = "transactionStepProperty_variableDefinition";
		public const string TransactionStepProperty_leftText = "transactionStepProperty_leftText";
		public const string TransactionStepProperty_variableName = "transactionStepProperty_variableName";
		public const string TransactionStepProperty_rightText = "transactionStepProperty_rightText";
		/// <summary>
		/// The value is exactly the shared prefix of the three choice keys above.
		/// </summary>
		public const string TransactionStepProperty_choice_ = "transactionStepProperty_choice_";
    }
}
