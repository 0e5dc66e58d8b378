/*
 * Deletes the .txt files in the current user's Cookies special folder. In batch mode deletion runs
 * at once and its success flag is discarded. Otherwise the user confirms first, is told about
 * success, and a ZaldaTorException is thrown when any file could not be removed.
 */
using System;
using System.Windows.Forms;
using log4net;
using System.IO;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.resources;

namespace DorveRix.ZaldaTor.Utils
{
    public class PersistentCookieDeleter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PersistentCookieDeleter));
        private ITextProvider _textProvider;
        /// <summary>
        /// Chooses between silent deletion and the confirm-and-report path in DeleteCookies.
        /// </summary>
        private bool _batchMode;

        public PersistentCookieDeleter(ITextProvider textProvider, bool batchMode) {
            _textProvider = textProvider;
            _batchMode = batchMode;
        }


        /// <summary>
        /// Deletes the cookies from the cookies folder
        /// </summary>
        public void DeleteCookies() {
            if (_batchMode) {
                performDeletion();
            } else { //client mode has prompt for confirmation
                deleteCookiesClientMode();
            }
        }

        private void deleteCookiesClientMode() {
            DialogResult res = MessageBox.Show(_textProvider.GetText(TextKeys.DIALOG_TEXT_DELETE_COOKIES_PROMPT), 
            _textProvider.GetText(TextKeys.DIALOG_TITLE_DELETE_PROMPT),
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question);

            // Any answer other than Yes leaves every file in place and shows nothing further.
            if (DialogResult.Yes == res) {
                bool success = performDeletion();
                if (success) {
                    MessageBox.Show(_textProvider.GetText(TextKeys.DIALOG_TEXT_DELETE_COOKIES_SUCCESSFUL), _textProvider.GetText(TextKeys.DIALOG_TITLE_INFORMATION), MessageBoxButtons.OK, MessageBoxIcon.Information);
                } else {
                    // Thrown only after the loop has tried every matching file, so some files may
                    // already be gone; each individual failure has been logged as a warning.
                    throw new ZaldaTorException(TextKeys.ERROR_MESSAGE_COULD_NOT_DELETE_COOKIES, null, "Es konnten nicht alle cookies gelöscht werden - siehe log.");
                }                
            }
        }

        private bool performDeletion() {
            log.Info("Deleting persistent cookies ...");
            string cookiesDir = Environment.GetFolderPath(Environment.SpecialFolder.Cookies);

            bool success;
            if (Directory.Exists(cookiesDir)) {
                log.Debug("Cookies dir: '" + cookiesDir+ "'");

                string[] files = Directory.GetFiles(cookiesDir);
                success = true;
                foreach (string file in files) {
                    // Only files ending in .txt, in any letter case, are deleted; GetFiles lists
                    // no subfolders and all other files are skipped.
                    if (file.ToLower().EndsWith(".txt")) {
                        try {
                            File.Delete(file);
                        } catch (Exception e) {
                            // A failed delete marks the run unsuccessful but the loop goes on with
                            // the remaining files.
                            success = false;
                            log.Warn(e);                            
                        }
                    } else {
                        log.Debug("Skipping '" + file + "' (does not end on '.txt').");
                    }
                }
            } else {
                // A missing cookies folder counts as failure, so the client path reports an error.
                log.Warn("Could not delete cookies dir (" + cookiesDir + ")!");
                success = false;
            }
            log.Info("Finished deleting persistent cookies (success=" + success + ").");
            return success;
        }
    }
}
