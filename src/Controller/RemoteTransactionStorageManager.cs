/*
 * Keeps transactions on a server. For reading it shows the server's transactions in a dialog and
 * returns the chosen definition as an in-memory stream. For writing it hands out an empty memory
 * stream whose content is sent to the server once the save command reports that writing has
 * finished. The metadata chosen for each save is queued when the stream is handed out and dequeued
 * in SaveCommand_WritingFinished, so saves are matched to their metadata in the order they
 * started. A null stream from either side means nothing is loaded or saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.View;
using System.Windows.Forms;
using System.IO;
using DorveRix.ZaldaTor.Remote;
using DorveRix.ZaldaTor.Controller.Commands;
using log4net;
using DorveRix.ZaldaTor.resources;

namespace DorveRix.ZaldaTor.Controller
{
	public class RemoteTransactionStorageManager : TransactionStorageManager
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(RemoteTransactionStorageManager));

		private IServerConnector _serverConnector;
		/// <summary>
		/// Holds one entry for each stream returned by GetTransactionStreamForWriting, in creation
		/// order.
		/// </summary>
		private Queue<TransactionMetadata> _transactionSaveQueue;

		public RemoteTransactionStorageManager(ApplicationController.CommandExecutorDelegate commandExecutor, CommandFactory commandFactory, ITextProvider textProvider, IServerConnector serverConnector)
			: base(commandExecutor, commandFactory, textProvider)
		{
			this._serverConnector = serverConnector;
			this._transactionSaveQueue = new Queue<TransactionMetadata>();
		}

		protected override StreamWithMetadata GetTransactionStreamForReading()
		{
			StreamWithMetadata result = null;
			// A null list from the connector ends reading and writing with a null result, so the
			// base class does nothing.
			List<TransactionMetadata> remoteTransactions = _serverConnector.GetTransactionList();

			if (remoteTransactions != null)
			{
                // The dialog receives the connector's delete method, so entries can be deleted
                // from within the dialog.
                using (OpenTransactionDialog dlg = new OpenTransactionDialog(base.TextProvider, remoteTransactions, _serverConnector.DeleteTransaction))
				{
					DialogResult dlgResult = dlg.ShowDialog();

					switch (dlgResult)
					{
						case DialogResult.OK:
							{
								// The selection is matched by name, and the full transaction is
								// then loaded by the Id of that list entry.
								TransactionMetadata selected = getTransactionByName(remoteTransactions, dlg.SelectedTransactionName);
								TransactionMetadata transaction = _serverConnector.LoadTransaction(selected.Id);

								// Hier einen StreamWithMetadata mit Informationen des Servers zurückgeben.
								if (transaction != null)
								{
									string definition = transaction.Definition;
									// The definition text is turned into bytes with the
									// connector's Encoding, which is the same encoding used to
									// turn saved bytes back into text.
									result = new StreamWithMetadata(transaction, new MemoryStream(_serverConnector.Encoding.GetBytes(definition)));
								}
							}
							break;
					}
				}
			}
			return result;
		}

		protected override StreamWithMetadata GetTransactionStreamForWriting(bool openSaveDialog)
		{
			List<TransactionMetadata> remoteTransactions = _serverConnector.GetTransactionList();
			StreamWithMetadata result = null;

			if (remoteTransactions != null)
			{
				TransactionMetadata selectedTransaction;
				if (openSaveDialog)
				{
					selectedTransaction = getTransactionFromSaveDialog(remoteTransactions);
				}
				else
				{
					// Without a dialog the current session name is used; if the server has no
					// transaction of that name, new metadata with only that name is created.
					selectedTransaction = getTransactionByName(remoteTransactions, TransactionName);
					if (selectedTransaction == null)
					{
						// Higher-level handler hat nicht die richtige Name mitgegeben.
                        selectedTransaction = new TransactionMetadata() { Name = TransactionName };
					}
				}

				if (selectedTransaction != null)
				{
					_transactionSaveQueue.Enqueue(selectedTransaction);
					result = new StreamWithMetadata(selectedTransaction, new MemoryStream());
				}
			}

			return result;
		}

		private TransactionMetadata getTransactionFromSaveDialog(List<TransactionMetadata> transactionList)
		{
			TransactionMetadata result;

			bool transactionNeedsToBeSelected;
			using (var saveDlg = new SaveTransactionDialog(TextProvider, transactionList))
			{
				saveDlg.SelectedTransactionName = TransactionName;
				// The loop repeats only after the user declines or cancels the overwrite prompt.
				// OK on a new name, OK on the current name, or a confirmed overwrite ends it, and
				// any other dialog result returns null.
				do
				{
					transactionNeedsToBeSelected = false;
					DialogResult dlgResult = saveDlg.ShowDialog();
					switch (dlgResult)
					{
						case DialogResult.OK:
							result = getTransactionByName(transactionList, saveDlg.SelectedTransactionName);

							if (result == null)
							{
								// Neue Transaktion gewählt.
                                result = new TransactionMetadata() { Name = saveDlg.SelectedTransactionName };
							}
							else if (!result.Name.Equals(TransactionName))
							{
								// Falls die gewählte Transaktion nicht der aktuellen entspricht, überschreiben wir eine vorhandene Transaction auf dem Server.
								DialogResult overwriteResult =
									MessageBox.Show(
										TextProvider.GetText(TextKeys.DIALOG_TEXT_OVERWRITE_PROMPT, result.Name),
										TextProvider.GetText(TextKeys.DIALOG_TITLE_OVERWRITE_PROMPT),
										MessageBoxButtons.YesNoCancel,
										MessageBoxIcon.Exclamation);

								if (DialogResult.Yes.Equals(overwriteResult))
								{
									// After confirmation the existing server entry is deleted
									// first, and the save continues with fresh metadata that
									// carries only the name.
									_serverConnector.DeleteTransaction(result.Id);
                                    result = new TransactionMetadata { Name = result.Name};
								}
								else
								{
									result = null;
								}

                                transactionNeedsToBeSelected = !DialogResult.Yes.Equals(overwriteResult);
							}
							break;
						default:
							result = null;
							break;
					}
				} while (transactionNeedsToBeSelected);
			}

			return result;
		}

		/// <summary>
		/// Uses an exact, case-sensitive comparison and returns the first match or null.
		/// </summary>
		private TransactionMetadata getTransactionByName(List<TransactionMetadata> transactionList, string name)
		{
			foreach (TransactionMetadata transaction in transactionList)
			{
				if (name.Equals(transaction.Name))
				{
					return transaction;
				}
			}
			return null;
		}

		protected override void SaveCommand_WritingFinished(object sender, EventArgs e)
		{
            // Takes the metadata queued when this command's stream was handed out; the pairing
            // holds only if writes finish in the order their streams were created.
            TransactionMetadata transaction = _transactionSaveQueue.Dequeue();
			SaveTransactionCommand saveCommand = (SaveTransactionCommand)sender;
			byte[] bytes = ((MemoryStream)saveCommand.StreamToWriteOn.Stream).ToArray();
			string definition = _serverConnector.Encoding.GetString(bytes);

            // work around bug
            if (!definition.StartsWith("<"))
            {
                log.Debug("Removed leading special character from XML!");
                definition = definition.Substring(1);
            }

            transaction.Definition = definition;
			_serverConnector.SaveTransaction(transaction);
		}

	}
}
