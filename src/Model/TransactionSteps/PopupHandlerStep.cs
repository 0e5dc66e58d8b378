/*
 * Answers a JavaScript popup of a chosen kind. An alert is only acknowledged, a confirm is
 * answered yes or no, and a prompt is given a text. The popup kind is a choice property whose
 * confirm and prompt options each carry their own nested answer property. Play dispatches on the
 * selected kind to the matching browser controller call.
 */
using System;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Exceptions;

namespace DorveRix.ZaldaTor.Model.TransactionSteps
{
    /// <summary>
    /// TransactionStep for handling JavaScript-Popups like alerts, confirm-boxes and prompts.
    /// </summary>
    public class PopupHandlerStep : TransactionStep
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(PopupHandlerStep));

        /// <summary>
        /// These strings are the option labels stored in the choice properties and compared in
        /// Play, so both uses must stay in step.
        /// </summary>
        public const string ALERT = "alert";
        public const string CONFIRM = "confirm";
        public const string PROMPT = "prompt";

        public const string YES = "yes";
        public const string NO = "no";



        public PopupHandlerStep(long id, string name)
            : base(id, name)
        {

            ChoiceProperty answerChoiceProperty = new ChoiceProperty(PropertyKeys.TransactionStepProperty_answer, 0); // if there is an answer, it is yes or no
            answerChoiceProperty.Add(YES);
            answerChoiceProperty.Add(NO);

            ChoiceProperty popupType = new ChoiceProperty(PropertyKeys.TransactionStepProperty_popupType, 0);
            popupType.Add(ALERT);
            popupType.Add(CONFIRM, answerChoiceProperty);
            popupType.Add(PROMPT, new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_choice_text, "", new PeacefulChecker<string>()));

            Properties.Add(popupType);
        }

        public override string GetTypeKey()
        {
            return TransactionStepKeys.POPUP_HANDLER_TYPE;
        }

        public override void Play(IBrowserController browserController)
        {
            ChoiceProperty popupType = (ChoiceProperty) GetProperty(PropertyKeys.TransactionStepProperty_popupType);
            if(ALERT.Equals(popupType.Value)) {
                browserController.AnswerAlert();
            } else if(CONFIRM.Equals(popupType.Value)) {
                string answer = ((ChoiceProperty) popupType.GetContainedProperty(PropertyKeys.TransactionStepProperty_answer)).Value;
                // Any answer other than exactly "yes" is passed as false.
                browserController.AnswerConfirm(YES.Equals(answer));
            } else if(PROMPT.Equals(popupType.Value)) {
                string answer = ((AtomicProperty<string>)popupType.GetContainedProperty(PropertyKeys.TransactionStepProperty_choice_text)).Value;
                browserController.AnswerPrompt(answer);
            } else {
                // Reached only when the choice holds a value other than the three options added in
                // the constructor.
                throw new IllegalStateException("Unkown popup type '" + popupType.Value + "'!");
            }
         }   
    }
}
