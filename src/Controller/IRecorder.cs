/*
 * Recorder contract that observes TransactionSession values and receives browser events to record:
 * opened URLs, clicked elements, filled form fields, selected windows and website completion.
 */
using System;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using System.Windows.Forms;


namespace DorveRix.ZaldaTor.Controller
{
    public interface IRecorder : IObserver<TransactionSession>
    {
        void WebsiteCompleted();
        bool GetRecordingActive();
        void OpenUrl(string url);
        void ElementClicked(HtmlElement clickedElement, int hitNumber);
    
        void FormFieldFilled(string fieldName,string value, int hitNumber);
        void WindowSelected(int windowIndex);

    }
}
