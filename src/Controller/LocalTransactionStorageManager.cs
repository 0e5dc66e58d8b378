/*
 * Lets the user pick a local XML file in a Windows Forms dialog and returns a stream on it to the
 * base storage manager. The stream is paired with metadata whose Name is the chosen path. If the
 * user cancels, or the file cannot be opened, the result is null.
 */
using System;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.Model;
using System.IO;
using log4net;
using DorveRix.ZaldaTor.resources;

namespace DorveRix.ZaldaTor.Controller
{
    public class LocalTransactionStorageManager : TransactionStorageManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LocalTransactionStorageManager));


        public LocalTransactionStorageManager(ApplicationController.CommandExecutorDelegate commandExecutor, CommandFactory commandFactory, ITextProvider textProvider)
            : base(commandExecutor, commandFactory, textProvider)
        {
        }


        /// <summary>
        /// Returns null both on cancel and when OpenFile throws. In the throwing case a warning is
        /// already logged and a localized message shown, so a null result needs no further error
        /// report.
        /// </summary>
        protected override StreamWithMetadata GetTransactionStreamForReading()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "XML Dateien|*.xml";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    TransactionMetadata metadata = new TransactionMetadata();
                    metadata.Name = dlg.FileName;
                    // The stream returned by OpenFile is handed to the caller inside
                    // StreamWithMetadata and is not disposed here.
                    return new StreamWithMetadata(metadata, dlg.OpenFile());
                }
                catch (Exception e)
                {
                    log.Warn("File '" + dlg.FileName + "' could not be read - exception message: " + e.Message);
                    MessageBox.Show(TextProvider.GetText(TextKeys.ERROR_MESSAGE_COULD_NOT_ACCESS_FILE));
                }
            }
            return null;
        }

        /// <summary>
        /// Uses a save dialog in the same way as reading. It returns null on cancel or when the
        /// file cannot be opened, after logging a warning and showing the same localized message.
        /// </summary>
        protected override StreamWithMetadata GetTransactionStreamForWriting(bool openDialog)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "XML Dateien|*.xml";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    TransactionMetadata metadata = new TransactionMetadata();
                    metadata.Name = dlg.FileName;
                    return new StreamWithMetadata(metadata, dlg.OpenFile());
                }
                catch (Exception e)
                {
                    log.Warn("File '" + dlg.FileName + "' could not be written - exception message: " + e.Message);
                    MessageBox.Show(TextProvider.GetText(TextKeys.ERROR_MESSAGE_COULD_NOT_ACCESS_FILE));
                }
            }
            return null;
        }

        protected override void SaveCommand_WritingFinished(object sender, EventArgs e)
        {
        }
    }
}
