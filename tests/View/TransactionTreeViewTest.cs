/*
 * Tests the transaction tree view's keyboard and drag handling by calling its protected Control
 * handlers through reflection. Forms are shown so that the tree has handles and can hold a
 * selected node. The tests cover three cases: Delete creates a DeleteStepCommand only when
 * playback is stopped, deleting the first of two steps makes the second current, and a dragged
 * step node is accepted as a move while a file drop is refused.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Controller.Commands;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Model.TransactionSteps;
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
            // The executor only records commands without running them, so the step stays and both
            // key presses act on the same tree.
            TransactionTreeView tree = new TransactionTreeView(command => executed.Add(command), new CommandFactory(() => session, null, null, null), texts);
            Form form = new Form();
            form.Controls.Add(tree);
            form.Show();

            session.PRState = PlaybackAndRecordingState.PLAYING;
            showAndPressDelete(tree, session);
            // The check filters by type, so any other commands the tree issues while PLAYING are
            // tolerated.
            Assert.IsEmpty(executed.OfType<DeleteStepCommand>());

            session.PRState = PlaybackAndRecordingState.STOPPED;
            showAndPressDelete(tree, session);
            // After switching to STOPPED, the same key press must yield exactly one delete
            // command.
            Assert.AreEqual(1, executed.OfType<DeleteStepCommand>().Count());
            form.Dispose();
        }

        [Test]
        public void TestDeletingTheFirstStepSelectsTheNextOne()
        {
            ITextProvider texts = new DefaultTextProvider(Program.Language.DE);
            TransactionStepFactory stepFactory = new TransactionStepFactory(new DefaultIdProvider(), texts);
            TransactionSession session = new TransactionSession();
            session.CurrentStep = stepFactory.CreatePauseStep(100);
            session.Transaction.Add(session.CurrentStep, null);
            TransactionStep secondStep = stepFactory.CreatePauseStep(101);
            // The second step is added with the first step's id, and the test expects it to become
            // current once the first, selected step is deleted.
            session.Transaction.Add(secondStep, session.CurrentStep.Id);
            // Here commands run at once, so the deletion really changes the transaction.
            TransactionTreeView tree = new TransactionTreeView(command => command.Do(), new CommandFactory(() => session, null, null, null), texts);
            Form form = new Form();
            form.Controls.Add(tree);
            form.Show();

            // The first step is current, so it is the one selected and deleted; one step remains
            // and becomes current.
            showAndPressDelete(tree, session);
            Assert.AreEqual(1, session.Transaction.StepList.Count);
            Assert.AreSame(secondStep, session.CurrentStep);
            form.Dispose();
        }

        [Test]
        public void TestOnlyAStepCanBeDraggedOntoTheTree()
        {
            ITextProvider texts = new DefaultTextProvider(Program.Language.DE);
            // No session is given, since the drag checks only inspect the dragged data.
            TransactionTreeView tree = new TransactionTreeView(command => { }, new CommandFactory(() => null, null, null, null), texts);
            TransactionTreeNode stepNode = new TransactionTreeNode(new TransactionStepFactory(new DefaultIdProvider(), texts).CreatePauseStep(100), texts);

            // A file list gets None, while a TransactionTreeNode gets Move.
            Assert.AreEqual(DragDropEffects.None, dragOver(tree, new DataObject(DataFormats.FileDrop, new string[] { "transaction.xml" })));
            Assert.AreEqual(DragDropEffects.Move, dragOver(tree, new DataObject(stepNode)));
        }

        private static DragDropEffects dragOver(TransactionTreeView tree, IDataObject data)
        {
            // Effect starts as None, so the returned value is whatever OnDragOver set; Move is
            // among the allowed effects.
            DragEventArgs args = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
            typeof(Control).GetMethod("OnDragOver", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { args });
            return args.Effect;
        }

        /// <summary>
        /// Pushes the session and lets pending messages run so that the tree is filled and a node
        /// is selected. It then asserts the selection and raises KeyUp with Delete through the
        /// protected handler, as a key release would.
        /// </summary>
        private static void showAndPressDelete(TransactionTreeView tree, TransactionSession session)
        {
            tree.OnNext(session);
            Application.DoEvents();
            Assert.IsNotNull(tree.SelectedNode);
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { new KeyEventArgs(Keys.Delete) });
        }
    }
}
