/*
 * Checks that clicking the main form's refresh-structure toolbar button before any page has been
 * opened throws nothing.
 */
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace DorveRix.ZaldaTor.View
{
    [TestFixture]
    public class MainFormTest
    {
        [Test]
        public void TestRefreshBeforeAnyPageIsOpenDoesNothing()
        {
            Controller.ApplicationContext context = new Controller.ApplicationContext();
            context.Initialize(new Controller.Program.Options(), "1.0.0");
            context.MainForm.Show();
            // The button field is private, so it is read by reflection; if the field is renamed,
            // GetField returns null and the test fails on GetValue.
            ToolStripItem refreshButton = (ToolStripItem)typeof(MainForm).GetField("refreshHtmlStructureButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context.MainForm);

            Assert.DoesNotThrow(refreshButton.PerformClick);
            context.MainForm.Dispose();
        }
    }
}
