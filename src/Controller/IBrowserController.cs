/*
 * Declares the browser operations a controller offers: opening URLs, clicking elements, filling
 * form fields, selecting windows, checks, waits with timeouts, variable parsing, pauses and time
 * measurement. It also covers playing a step through a StepPlayer, answering alert, confirm and
 * prompt dialogs, and wrapping an exception with browser details and a step id into a
 * ZaldaTorException.
 */
using System;
using System.Windows.Forms;

using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.Remote;
using DorveRix.ZaldaTor.View;


namespace DorveRix.ZaldaTor.Controller
{
    public interface IBrowserController
    {
        void OpenUrl(string url);

        void ClickOnElement(ElementIdentifier elementIdentifier, int hitNumber);

        void FillFormField(string name, int hitNumber, string value);

        void SelectWindow(int windowIndex);

        void Check(string checkType, string value);

        void WaitForElement(ElementIdentifier elementIdentifier, int hitNumber, int timeoutSeconds);

        void WaitFor(string type, string value, int timeoutSeconds);

        void ParseVariable(string leftText, string variableName, string rightText);

        void Pause(long waitTime);

        long MeasureTime();

        StepPlayer.PlayResult Play(StepPlayer stepPlayer);
        void StopWaiting();

        void Reset();

        ZaldaTorException AttachBrowserExceptionInfos(Exception e, long transactionStepId, bool useBeginInvoke);

        void AnswerAlert();
        void AnswerConfirm(bool confirm);
        void AnswerPrompt(string text);
    }
}
