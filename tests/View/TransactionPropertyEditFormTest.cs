/*
 * Drives the transaction property dialog with a real controller and command factory, and an
 * executor that records each command and then runs it. It checks that a timeout below the minimum
 * is refused with a message and leaves the session unchanged, and that a valid timeout is applied
 * through exactly one command.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Controller.Commands;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;
using Moq;
using NUnit.Framework;

namespace DorveRix.ZaldaTor.View
{
    [TestFixture]
    public class TransactionPropertyEditFormTest
    {
        [Test]
        public void TestOnlyValidPropertiesAreApplied()
        {
            ApplicationController controller = new ApplicationController();
            DefaultIdProvider idProvider = new DefaultIdProvider();
            ITextProvider texts = new DefaultTextProvider(Program.Language.EN);
            CommandFactory commandFactory = new CommandFactory(controller.GetCurrentTransactionSession, controller.SetNewTransactionSession, null, idProvider);
            commandFactory.BrowserController = new Mock<IBrowserController>().Object;
            commandFactory.CreateCreateNewEmptySessionTransactionCommand().Do();
            List<ICommand> executed = new List<ICommand>();
            // Because the executor both records and runs each command, the test can check what was
            // requested and its effect on the session.
            TransactionPropertyEditForm form = new TransactionPropertyEditForm(texts, new EditControlFactory(texts), command => { executed.Add(command); command.Do(); }, commandFactory);
            // The session created above is handed to the form here, so the form shows and edits
            // that transaction.
            form.OnNext(controller.GetCurrentTransactionSession());

            form.Initialize();
            form.Show();
            TextBox timeout = allControls(form).OfType<TextBox>().First();
            // The first text box in depth-first order is the timeout, and a new empty session
            // shows 60.
            Assert.AreEqual("60", timeout.Text);

            // 5 is below the minimum of 10, so no command runs, the timeout stays 60 and the error
            // label appears.
            timeout.Text = "5";
            ((Button)form.AcceptButton).PerformClick();
            Assert.IsEmpty(executed);
            Assert.AreEqual(60, controller.GetCurrentTransactionSession().Transaction.TimeOut);
            Assert.IsTrue(allControls(form).OfType<Label>().Any(label => label.Text == "The input may not be smaller than 10."));

            // 120 passes validation, so a single ModifyTransactionCommand runs, the timeout
            // becomes 120 and DialogResult is OK.
            timeout.Text = "120";
            ((Button)form.AcceptButton).PerformClick();
            Assert.IsInstanceOf<ModifyTransactionCommand>(executed.Single());
            Assert.AreEqual(120, controller.GetCurrentTransactionSession().Transaction.TimeOut);
            Assert.AreEqual(DialogResult.OK, form.DialogResult);
            form.Dispose();
        }

        /// <summary>
        /// Yields every control depth first, each parent before its children, because Controls
        /// lists only direct children.
        /// </summary>
        private static IEnumerable<Control> allControls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (Control child in allControls(control))
                {
                    yield return child;
                }
            }
        }
    }
}
