/*
 * Checks that the step edit control disposes the controls it built for a step whenever it rebuilds
 * them. Rebuilds happen on reloading texts, on switching to another step type, and on clearing the
 * current step, after which the control holds no controls at all.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;
using NUnit.Framework;

namespace DorveRix.ZaldaTor.View
{
    [TestFixture]
    public class TransactionStepEditControlTest
    {
        [Test]
        public void TestControlsOfAStepAreDisposedWhenTheyAreReplaced()
        {
            ITextProvider texts = new DefaultTextProvider(Program.Language.DE);
            TransactionStepFactory stepFactory = new TransactionStepFactory(new DefaultIdProvider(), texts);
            TransactionSession session = new TransactionSession();
            session.CurrentStep = stepFactory.CreatePauseStep(100);
            // The command factory gets only the session getter, and the executor runs each command
            // at once.
            TransactionStepEditControl editControl = new TransactionStepEditControl(new EditControlFactory(texts), new CommandFactory(() => session, null, null, null), command => command.Do(), texts);
            Form form = new Form();
            form.Controls.Add(editControl);
            form.Show();

            // A pause step must produce controls; otherwise the disposal checks below would pass
            // on an empty list.
            List<Control> pauseControls = show(editControl, session);
            Assert.IsNotEmpty(pauseControls);
            editControl.ReloadTexts();
            Assert.IsTrue(pauseControls.All(control => control.IsDisposed));

            // The controls built by ReloadTexts are captured so that the step switch can be
            // checked to dispose them too.
            List<Control> reloadedControls = editControl.Controls.Cast<Control>().ToList();
            session.CurrentStep = stepFactory.CreateCheckStep(101);
            List<Control> checkControls = show(editControl, session);
            Assert.IsTrue(reloadedControls.All(control => control.IsDisposed));

            session.CurrentStep = null;
            Assert.IsEmpty(show(editControl, session));
            Assert.IsTrue(checkControls.All(control => control.IsDisposed));
            form.Dispose();
        }

        /// <summary>
        /// Pushes the session to the control, lets queued window messages run so that any deferred
        /// rebuild finishes, and then snapshots the top-level controls.
        /// </summary>
        private static List<Control> show(TransactionStepEditControl editControl, TransactionSession session)
        {
            editControl.OnNext(session);
            Application.DoEvents();
            return editControl.Controls.Cast<Control>().ToList();
        }
    }
}
