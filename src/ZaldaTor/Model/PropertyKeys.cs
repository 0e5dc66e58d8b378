namespace DorveRix.ZaldaTor.Model
{
	public class PropertyKeys
    {
		// General Property Keys
		public const string NAME = "transactionStepProperty_name";
		public const string ATTRIBUTE_NAME = "transactionStepProperty_attributeName";
		public const string URL = "transactionStepProperty_url";
		public const string ELEMENT = "transactionStepProperty_choice_element";
		public const string ELEMENT_TAG_NAME = "transactionStepProperty_tag_name";
		public const string ELEMENT_SELECTION = "transactionStepProperty_elementSelection";
		public const string VALUE = "transactionStepProperty_value";
		public const string ELEMENT_ATTRIBUTES = "transactionStepProperty_attributes";
		public const string ELEMENT_ATTRIBUTE = "transactionStepProperty_attribute";
		public const string ELEMENT_CONTAINS = "transactionStepProperty_elementContains";
		public const string HIT_NUMBER = "transactionStepProperty_hitNumber";
		public const string FIELD_NAME = "transactionStepProperty_fieldName";
		public const string ON_WHAT = "transactionStepProperty_onWhat";
		public const string TEXT = "transactionStepProperty_choice_text";
		public const string HTML = "transactionStepProperty_choice_html";

		// Specific Property Keys
		public const string MAX_WAITING_TIME = "transactionStepProperty_maxWaitingTime";
		public const string WAITING_TIME = "transactionStepProperty_waitingTime";
		public const string WINDOW = "transactionStepProperty_window";
		public const string CHECK = "transactionStepProperty_check";
		public const string CHECKS = "transactionStepProperty_checks";
		public const string CHECK_TYPE = "transactionStepProperty_checkType";
		public const string MANUAL_PAUSES_TYPE = "transactionStepProperty_manualPausesType";
		public const string LANGUAGE_TYPE = "transactionStepProperty_languageType";
		public const string POPUP_TYPE = "transactionStepProperty_popupType";
		public const string ANSWER = "transactionStepProperty_answer";
		public const string VARIABLE_DEFINITION = "transactionStepProperty_variableDefinition";
		public const string LEFT_TEXT = "transactionStepProperty_leftText";
		public const string VARIABLE_NAME = "transactionStepProperty_variableName";
		public const string RIGHT_TEXT = "transactionStepProperty_rightText";
		public const string CHOICE_PREFIX = "transactionStepProperty_choice_";
    }
}
