using DorveRix.ZaldaTor.Model;

using NUnit.Framework;

using System.Windows.Forms;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.Controller.TransactionSteps;
using DorveRix.ZaldaTor.Exceptions;
using log4net.Config;

namespace DorveRix.ZaldaTor.View 
{
	class DocumentAccessorTest 
    {
        private DocumentAccessor _documentAccessor;
        private WebBrowser _webBrowser;
        private string document = "<html>" +
            "  <body>" +
            "    <h1>Hallo!</h1>" +
            "    <h1>Hallo Nochmal!</h1>" +
            "  </body>" +
            "</html>";      

        public DocumentAccessorTest() 
		{
            BasicConfigurator.Configure();
		}

        public void SetUp() {
            _webBrowser = new WebBrowser();

            Form f = new Form();
            f.Controls.Add(_webBrowser);

            displayHtml(document);
        }

        private void displayHtml(string html) {
            _webBrowser.Navigate("about:blank");
            if (_webBrowser.Document != null)
            {
                _webBrowser.Document.Write(string.Empty);
            }
            _webBrowser.DocumentText = html;
        }

        [Test]
        [RequiresSTA]
        public void TestContainsElement() {
            SetUp();
            // Arrange
            ElementIdentifier elementIdentifier = new ElementIdentifier("h1");
        }
    }
}
