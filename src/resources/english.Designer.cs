using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace DorveRix.ZaldaTor.resources
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    internal class english
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal english()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("DorveRix.ZaldaTor.resources.english", typeof(english).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string button_apply { get { return ResourceManager.GetString("button_apply", resourceCulture); } }
        internal static string button_cancel { get { return ResourceManager.GetString("button_cancel", resourceCulture); } }
        internal static string button_delete { get { return ResourceManager.GetString("button_delete", resourceCulture); } }
        internal static string button_ok { get { return ResourceManager.GetString("button_ok", resourceCulture); } }
        internal static string button_open { get { return ResourceManager.GetString("button_open", resourceCulture); } }
        internal static string button_reset { get { return ResourceManager.GetString("button_reset", resourceCulture); } }
        internal static string button_save { get { return ResourceManager.GetString("button_save", resourceCulture); } }
        internal static string button_send { get { return ResourceManager.GetString("button_send", resourceCulture); } }

        internal static string dialogText_about { get { return ResourceManager.GetString("dialogText_about", resourceCulture); } }
        internal static string dialogText_deleteCookiesPrompt { get { return ResourceManager.GetString("dialogText_deleteCookiesPrompt", resourceCulture); } }
        internal static string dialogText_deleteCookiesSuccessful { get { return ResourceManager.GetString("dialogText_deleteCookiesSuccessful", resourceCulture); } }
        internal static string dialogText_deleteTransactionPrompt { get { return ResourceManager.GetString("dialogText_deleteTransactionPrompt", resourceCulture); } }
        internal static string dialogText_overwritePrompt { get { return ResourceManager.GetString("dialogText_overwritePrompt", resourceCulture); } }
        internal static string dialogTitle_deletePrompt { get { return ResourceManager.GetString("dialogTitle_deletePrompt", resourceCulture); } }
        internal static string dialogTitle_information { get { return ResourceManager.GetString("dialogTitle_information", resourceCulture); } }
        internal static string dialogTitle_login { get { return ResourceManager.GetString("dialogTitle_login", resourceCulture); } }
        internal static string dialogTitle_open { get { return ResourceManager.GetString("dialogTitle_open", resourceCulture); } }
        internal static string dialogTitle_overwritePrompt { get { return ResourceManager.GetString("dialogTitle_overwritePrompt", resourceCulture); } }
        internal static string dialogTitle_save { get { return ResourceManager.GetString("dialogTitle_save", resourceCulture); } }
        internal static string dialogTitle_sendErrorReport { get { return ResourceManager.GetString("dialogTitle_sendErrorReport", resourceCulture); } }
        internal static string dialogTitle_transactionProperties { get { return ResourceManager.GetString("dialogTitle_transactionProperties", resourceCulture); } }

        internal static string errorMessage_correctErrorsPromt { get { return ResourceManager.GetString("errorMessage_correctErrorsPromt", resourceCulture); } }
        internal static string errorMessage_couldNotAccesFile { get { return ResourceManager.GetString("errorMessage_couldNotAccesFile", resourceCulture); } }
        internal static string errorMessage_couldNotDeleteCookies { get { return ResourceManager.GetString("errorMessage_couldNotDeleteCookies", resourceCulture); } }
        internal static string errorMessage_errorCodeCheckFailed { get { return ResourceManager.GetString("errorMessage_errorCodeCheckFailed", resourceCulture); } }
        internal static string errorMessage_errorCodeClickTargetNotFound { get { return ResourceManager.GetString("errorMessage_errorCodeClickTargetNotFound", resourceCulture); } }
        internal static string errorMessage_errorCodeFormFieldNotFound { get { return ResourceManager.GetString("errorMessage_errorCodeFormFieldNotFound", resourceCulture); } }
        internal static string errorMessage_errorCodeNavigateError { get { return ResourceManager.GetString("errorMessage_errorCodeNavigateError", resourceCulture); } }
        internal static string errorMessage_errorCodeNoWindowOpen { get { return ResourceManager.GetString("errorMessage_errorCodeNoWindowOpen", resourceCulture); } }
        internal static string errorMessage_errorCodeParserVariableDefinitionIncomplete { get { return ResourceManager.GetString("errorMessage_errorCodeParserVariableDefinitionIncomplete", resourceCulture); } }
        internal static string errorMessage_errorCodeUnkownError { get { return ResourceManager.GetString("errorMessage_errorCodeUnkownError", resourceCulture); } }
        internal static string errorMessage_inputInvalid { get { return ResourceManager.GetString("errorMessage_inputInvalid", resourceCulture); } }
        internal static string errorMessage_inputIsNoNumber { get { return ResourceManager.GetString("errorMessage_inputIsNoNumber", resourceCulture); } }
        internal static string errorMessage_inputMayNotBeGreater { get { return ResourceManager.GetString("errorMessage_inputMayNotBeGreater", resourceCulture); } }
        internal static string errorMessage_inputMayNotBeSmaller { get { return ResourceManager.GetString("errorMessage_inputMayNotBeSmaller", resourceCulture); } }
        internal static string errorMessage_inputNumberTooBig { get { return ResourceManager.GetString("errorMessage_inputNumberTooBig", resourceCulture); } }
        internal static string errorMessage_internalError { get { return ResourceManager.GetString("errorMessage_internalError", resourceCulture); } }
        internal static string errorMessage_loginFailed { get { return ResourceManager.GetString("errorMessage_loginFailed", resourceCulture); } }
        internal static string errorMessage_protocolMissing { get { return ResourceManager.GetString("errorMessage_protocolMissing", resourceCulture); } }
        internal static string errorMessage_serverConnectionFailure { get { return ResourceManager.GetString("errorMessage_serverConnectionFailure", resourceCulture); } }
        internal static string errorMessage_serverError_302 { get { return ResourceManager.GetString("errorMessage_serverError_302", resourceCulture); } }
        internal static string errorMessage_serverError_303 { get { return ResourceManager.GetString("errorMessage_serverError_303", resourceCulture); } }
        internal static string errorMessage_serverError_304 { get { return ResourceManager.GetString("errorMessage_serverError_304", resourceCulture); } }
        internal static string errorMessage_serverErrorGeneral { get { return ResourceManager.GetString("errorMessage_serverErrorGeneral", resourceCulture); } }
        internal static string errorMessage_transactionNotPlayed { get { return ResourceManager.GetString("errorMessage_transactionNotPlayed", resourceCulture); } }
        internal static string errorMessageBoxCaption { get { return ResourceManager.GetString("errorMessageBoxCaption", resourceCulture); } }

        internal static string general_draft { get { return ResourceManager.GetString("general_draft", resourceCulture); } }
        internal static string general_empty { get { return ResourceManager.GetString("general_empty", resourceCulture); } }
        internal static string general_loading { get { return ResourceManager.GetString("general_loading", resourceCulture); } }
        internal static string general_monitoring { get { return ResourceManager.GetString("general_monitoring", resourceCulture); } }
        internal static string general_with { get { return ResourceManager.GetString("general_with", resourceCulture); } }

        internal static string label_address { get { return ResourceManager.GetString("label_address", resourceCulture); } }
        internal static string label_errorDescription { get { return ResourceManager.GetString("label_errorDescription", resourceCulture); } }
        internal static string label_errorOccured { get { return ResourceManager.GetString("label_errorOccured", resourceCulture); } }
        internal static string label_password { get { return ResourceManager.GetString("label_password", resourceCulture); } }
        internal static string label_username { get { return ResourceManager.GetString("label_username", resourceCulture); } }

        internal static string property_creationDate { get { return ResourceManager.GetString("property_creationDate", resourceCulture); } }
        internal static string property_editDate { get { return ResourceManager.GetString("property_editDate", resourceCulture); } }
        internal static string property_name { get { return ResourceManager.GetString("property_name", resourceCulture); } }
        internal static string property_state { get { return ResourceManager.GetString("property_state", resourceCulture); } }
        internal static string property_stepCount { get { return ResourceManager.GetString("property_stepCount", resourceCulture); } }
        internal static string property_timeout { get { return ResourceManager.GetString("property_timeout", resourceCulture); } }

        internal static string toolTipText_deleteCookies { get { return ResourceManager.GetString("toolTipText_deleteCookies", resourceCulture); } }
        internal static string toolTipText_deleteStep { get { return ResourceManager.GetString("toolTipText_deleteStep", resourceCulture); } }
        internal static string toolTipText_editTransactionProperties { get { return ResourceManager.GetString("toolTipText_editTransactionProperties", resourceCulture); } }
        internal static string toolTipText_insertStep_changeWindow { get { return ResourceManager.GetString("toolTipText_insertStep_changeWindow", resourceCulture); } }
        internal static string toolTipText_insertStep_check { get { return ResourceManager.GetString("toolTipText_insertStep_check", resourceCulture); } }
        internal static string toolTipText_insertStep_click { get { return ResourceManager.GetString("toolTipText_insertStep_click", resourceCulture); } }
        internal static string toolTipText_insertStep_closeWindow { get { return ResourceManager.GetString("toolTipText_insertStep_closeWindow", resourceCulture); } }
        internal static string toolTipText_insertStep_fillFormField { get { return ResourceManager.GetString("toolTipText_insertStep_fillFormField", resourceCulture); } }
        internal static string toolTipText_insertStep_openUrl { get { return ResourceManager.GetString("toolTipText_insertStep_openUrl", resourceCulture); } }
        internal static string toolTipText_insertStep_parser { get { return ResourceManager.GetString("toolTipText_insertStep_parser", resourceCulture); } }
        internal static string toolTipText_insertStep_pause { get { return ResourceManager.GetString("toolTipText_insertStep_pause", resourceCulture); } }
        internal static string toolTipText_insertStep_popupHandler { get { return ResourceManager.GetString("toolTipText_insertStep_popupHandler", resourceCulture); } }
        internal static string toolTipText_insertStep_stopWatch { get { return ResourceManager.GetString("toolTipText_insertStep_stopWatch", resourceCulture); } }
        internal static string toolTipText_insertStep_waitFor { get { return ResourceManager.GetString("toolTipText_insertStep_waitFor", resourceCulture); } }
        internal static string toolTipText_language { get { return ResourceManager.GetString("toolTipText_language", resourceCulture); } }
        internal static string toolTipText_new { get { return ResourceManager.GetString("toolTipText_new", resourceCulture); } }
        internal static string toolTipText_open { get { return ResourceManager.GetString("toolTipText_open", resourceCulture); } }
        internal static string toolTipText_pause { get { return ResourceManager.GetString("toolTipText_pause", resourceCulture); } }
        internal static string toolTipText_play { get { return ResourceManager.GetString("toolTipText_play", resourceCulture); } }
        internal static string toolTipText_playStep { get { return ResourceManager.GetString("toolTipText_playStep", resourceCulture); } }
        internal static string toolTipText_record { get { return ResourceManager.GetString("toolTipText_record", resourceCulture); } }
        internal static string toolTipText_save { get { return ResourceManager.GetString("toolTipText_save", resourceCulture); } }
        internal static string toolTipText_saveAs { get { return ResourceManager.GetString("toolTipText_saveAs", resourceCulture); } }
        internal static string toolTipText_showInfo { get { return ResourceManager.GetString("toolTipText_showInfo", resourceCulture); } }
        internal static string toolTipText_stop { get { return ResourceManager.GetString("toolTipText_stop", resourceCulture); } }

        internal static string transactionStep_changeWindow { get { return ResourceManager.GetString("transactionStep_changeWindow", resourceCulture); } }
        internal static string transactionStep_changeWindowPlain { get { return ResourceManager.GetString("transactionStep_changeWindowPlain", resourceCulture); } }
        internal static string transactionStep_check { get { return ResourceManager.GetString("transactionStep_check", resourceCulture); } }
        internal static string transactionStep_closeWindow { get { return ResourceManager.GetString("transactionStep_closeWindow", resourceCulture); } }
        internal static string transactionStep_fillFormField { get { return ResourceManager.GetString("transactionStep_fillFormField", resourceCulture); } }
        internal static string transactionStep_manualPause { get { return ResourceManager.GetString("transactionStep_manualPause", resourceCulture); } }
        internal static string transactionStep_mouseClick { get { return ResourceManager.GetString("transactionStep_mouseClick", resourceCulture); } }
        internal static string transactionStep_mouseClickPlain { get { return ResourceManager.GetString("transactionStep_mouseClickPlain", resourceCulture); } }
        internal static string transactionStep_openUrl { get { return ResourceManager.GetString("transactionStep_openUrl", resourceCulture); } }
        internal static string transactionStep_parser { get { return ResourceManager.GetString("transactionStep_parser", resourceCulture); } }
        internal static string transactionStep_pause { get { return ResourceManager.GetString("transactionStep_pause", resourceCulture); } }
        internal static string transactionStep_popupHandler { get { return ResourceManager.GetString("transactionStep_popupHandler", resourceCulture); } }
        internal static string transactionStep_stopWatch { get { return ResourceManager.GetString("transactionStep_stopWatch", resourceCulture); } }
        internal static string transactionStep_waitFor { get { return ResourceManager.GetString("transactionStep_waitFor", resourceCulture); } }
        internal static string transactionStepEditControl_title { get { return ResourceManager.GetString("transactionStepEditControl_title", resourceCulture); } }

        internal static string transactionStepProperty_answer { get { return ResourceManager.GetString("transactionStepProperty_answer", resourceCulture); } }
        internal static string transactionStepProperty_attribute { get { return ResourceManager.GetString("transactionStepProperty_attribute", resourceCulture); } }
        internal static string transactionStepProperty_attributeName { get { return ResourceManager.GetString("transactionStepProperty_attributeName", resourceCulture); } }
        internal static string transactionStepProperty_attributes { get { return ResourceManager.GetString("transactionStepProperty_attributes", resourceCulture); } }
        internal static string transactionStepProperty_check { get { return ResourceManager.GetString("transactionStepProperty_check", resourceCulture); } }
        internal static string transactionStepProperty_checkType { get { return ResourceManager.GetString("transactionStepProperty_checkType", resourceCulture); } }
        internal static string transactionStepProperty_choice_alert { get { return ResourceManager.GetString("transactionStepProperty_choice_alert", resourceCulture); } }
        internal static string transactionStepProperty_choice_confirm { get { return ResourceManager.GetString("transactionStepProperty_choice_confirm", resourceCulture); } }
        internal static string transactionStepProperty_choice_de { get { return ResourceManager.GetString("transactionStepProperty_choice_de", resourceCulture); } }
        internal static string transactionStepProperty_choice_element { get { return ResourceManager.GetString("transactionStepProperty_choice_element", resourceCulture); } }
        internal static string transactionStepProperty_choice_en { get { return ResourceManager.GetString("transactionStepProperty_choice_en", resourceCulture); } }
        internal static string transactionStepProperty_choice_exclusion { get { return ResourceManager.GetString("transactionStepProperty_choice_exclusion", resourceCulture); } }
        internal static string transactionStepProperty_choice_html { get { return ResourceManager.GetString("transactionStepProperty_choice_html", resourceCulture); } }
        internal static string transactionStepProperty_choice_id { get { return ResourceManager.GetString("transactionStepProperty_choice_id", resourceCulture); } }
        internal static string transactionStepProperty_choice_manualPausesActive { get { return ResourceManager.GetString("transactionStepProperty_choice_manualPausesActive", resourceCulture); } }
        internal static string transactionStepProperty_choice_manualPausesInactive { get { return ResourceManager.GetString("transactionStepProperty_choice_manualPausesInactive", resourceCulture); } }
        internal static string transactionStepProperty_choice_name { get { return ResourceManager.GetString("transactionStepProperty_choice_name", resourceCulture); } }
        internal static string transactionStepProperty_choice_no { get { return ResourceManager.GetString("transactionStepProperty_choice_no", resourceCulture); } }
        internal static string transactionStepProperty_choice_prompt { get { return ResourceManager.GetString("transactionStepProperty_choice_prompt", resourceCulture); } }
        internal static string transactionStepProperty_choice_regexp { get { return ResourceManager.GetString("transactionStepProperty_choice_regexp", resourceCulture); } }
        internal static string transactionStepProperty_choice_text { get { return ResourceManager.GetString("transactionStepProperty_choice_text", resourceCulture); } }
        internal static string transactionStepProperty_choice_yes { get { return ResourceManager.GetString("transactionStepProperty_choice_yes", resourceCulture); } }
        internal static string transactionStepProperty_elementContains { get { return ResourceManager.GetString("transactionStepProperty_elementContains", resourceCulture); } }
        internal static string transactionStepProperty_elementSelection { get { return ResourceManager.GetString("transactionStepProperty_elementSelection", resourceCulture); } }
        internal static string transactionStepProperty_fieldName { get { return ResourceManager.GetString("transactionStepProperty_fieldName", resourceCulture); } }
        internal static string transactionStepProperty_hitNumber { get { return ResourceManager.GetString("transactionStepProperty_hitNumber", resourceCulture); } }
        internal static string transactionStepProperty_languageType { get { return ResourceManager.GetString("transactionStepProperty_languageType", resourceCulture); } }
        internal static string transactionStepProperty_leftText { get { return ResourceManager.GetString("transactionStepProperty_leftText", resourceCulture); } }
        internal static string transactionStepProperty_manualPausesType { get { return ResourceManager.GetString("transactionStepProperty_manualPausesType", resourceCulture); } }
        internal static string transactionStepProperty_maxWaitingTime { get { return ResourceManager.GetString("transactionStepProperty_maxWaitingTime", resourceCulture); } }
        internal static string transactionStepProperty_name { get { return ResourceManager.GetString("transactionStepProperty_name", resourceCulture); } }
        internal static string transactionStepProperty_onWhat { get { return ResourceManager.GetString("transactionStepProperty_onWhat", resourceCulture); } }
        internal static string transactionStepProperty_popupType { get { return ResourceManager.GetString("transactionStepProperty_popupType", resourceCulture); } }
        internal static string transactionStepProperty_rightText { get { return ResourceManager.GetString("transactionStepProperty_rightText", resourceCulture); } }
        internal static string transactionStepProperty_tag_name { get { return ResourceManager.GetString("transactionStepProperty_tag_name", resourceCulture); } }
        internal static string transactionStepProperty_url { get { return ResourceManager.GetString("transactionStepProperty_url", resourceCulture); } }
        internal static string transactionStepProperty_value { get { return ResourceManager.GetString("transactionStepProperty_value", resourceCulture); } }
        internal static string transactionStepProperty_variableDefinition { get { return ResourceManager.GetString("transactionStepProperty_variableDefinition", resourceCulture); } }
        internal static string transactionStepProperty_variableName { get { return ResourceManager.GetString("transactionStepProperty_variableName", resourceCulture); } }
        internal static string transactionStepProperty_waitingTime { get { return ResourceManager.GetString("transactionStepProperty_waitingTime", resourceCulture); } }
        internal static string transactionStepProperty_window { get { return ResourceManager.GetString("transactionStepProperty_window", resourceCulture); } }
    }
}
