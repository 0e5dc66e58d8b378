using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Controller.Commands;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;
using NUnit.Framework;

namespace DorveRix.ZaldaTor.View
{
    [TestFixture]
    public class TransactionTreeViewTest
    {
        [Test]
        public void TestDeleteKeyDeletesTheSelectedStepOnlyWhileEditingIsAllowed()
        {
            ITextProvider texts = new DefaultTextProvider(Program.Language.DE);
            TransactionSession session = new TransactionSession();
            session.CurrentStep = new TransactionStepFactory(new DefaultIdProvider(), texts).CreatePauseStep(100);
            session.Transaction.Add(session.CurrentStep, null);
            List<ICommand> executed = new List<ICommand>();
            TransactionTreeView tree = new TransactionTreeView(command => executed.Add(command), new CommandFactory(() => session, null, null, null), texts);
            Form form = new Form();
            form.Controls.Add(tree);
            form.Show();

            session.PRState = PlaybackAndRecordingState.PLAYING;
            showAndPressDelete(tree, session);
            Assert.IsEmpty(executed.OfType<DeleteStepCommand>());

            session.PRState = PlaybackAndRecordingState.STOPPED;
            showAndPressDelete(tree, session);
            Assert.AreEqual(1, executed.OfType<DeleteStepCommand>().Count());
            form.Dispose();
        }

        private static void showAndPressDelete(TransactionTreeView tree, TransactionSession session)
        {
            tree.OnNext(session);
            Application.DoEvents();
            Assert.IsNotNull(tree.SelectedNode);
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { new KeyEventArgs(Keys.Delete) });
        }
    }
}
