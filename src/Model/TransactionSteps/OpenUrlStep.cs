/*
 * Navigates the browser to a URL stored as a text property that is checked by a UrlChecker. Url
 * reads the property on every access, so the value opened at play time is the edited one.
 */
using System;
using DorveRix.ZaldaTor.Controller;

namespace DorveRix.ZaldaTor.Model.TransactionSteps
{
    /// <summary>
    /// TransactionStep that navigates to the given URL.
    /// </summary>
    public class OpenUrlStep : TransactionStep
    {
        public string Url 
        {
            get {
                return (GetProperty(PropertyKeys.TransactionStepProperty_url) as AtomicProperty<string>).Value;
            }
        }

        public OpenUrlStep(long id, string name, string url)
            : base(id, name)
        {
            Property urlProperty = new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_url, url, new UrlChecker());
            Properties.Add(urlProperty);
        }

        public override String GetTypeKey()
        {
            return TransactionStepKeys.OPEN_URL_TYPE;
        }

        public override void Play(IBrowserController browserController)
        {
            browserController.OpenUrl(Url);
        }
    }
}
