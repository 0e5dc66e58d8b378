/*
 * Tracks the current session's transaction name as an observer and turns load and save requests
 * into commands for the command executor. Subclasses choose the source and target streams and
 * handle the end of writing. A null stream from a subclass cancels the operation silently, and
 * saving subscribes SaveCommand_WritingFinished to the command before executing it.
 */
using System;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.Controller.Commands;
using System.Xml.XPath;
using System.Windows.Forms;

namespace DorveRix.ZaldaTor.Controller
{
	public abstract class TransactionStorageManager : IObserver<TransactionSession>
	{
		private ApplicationController.CommandExecutorDelegate _commandExecutor;
		private CommandFactory _commandFactory;
		/// <summary>
		/// Stays null until the first session notification, and while it is null SaveTransaction
		/// always asks for a target through the dialog.
		/// </summary>
		private string _transactionName;
		private ITextProvider _textProvider;

		public TransactionStorageManager(ApplicationController.CommandExecutorDelegate commandExecutor, CommandFactory commandFactory, ITextProvider textProvider)
		{
			this._commandExecutor = commandExecutor;
			this._commandFactory = commandFactory;
			this._textProvider = textProvider;
			this._transactionName = null;
		}

		protected String TransactionName
		{
			get { return _transactionName; }
		}


		protected ITextProvider TextProvider
		{
			get { return _textProvider; }
		}

		public void OnCompleted()
		{
		}

		public void OnError(Exception error)
		{
		}

		public void OnNext(TransactionSession value)
		{
			// Each session update replaces the name, so a later save without a dialog targets the
			// most recent transaction name.
			this._transactionName = value.Transaction.Metadata.Name;
		}

		public void LoadTransaction()
		{
			StreamWithMetadata stream = GetTransactionStreamForReading();

			if (stream != null)
			{
				_commandExecutor(_commandFactory.CreateLoadTransactionCommand(stream));
			}
		}

		public void SaveTransaction()
		{
			// Plain Save shows the dialog only while no name is known, while SaveTransactionAs
			// always shows it.
			StreamWithMetadata stream = GetTransactionStreamForWriting(_transactionName == null);

			fireSaveCommand(stream);
		}

		public void SaveTransactionAs()
		{
			StreamWithMetadata stream = GetTransactionStreamForWriting(true);

			fireSaveCommand(stream);
		}

		private void fireSaveCommand(StreamWithMetadata stream)
		{
			if (stream != null)
			{
				SaveTransactionCommand saveCommand = _commandFactory.CreateSaveTransactionCommand(stream);
				// The handler is attached before the command is executed, so it is already in
				// place when writing finishes.
				saveCommand.WritingFinished += SaveCommand_WritingFinished;
				_commandExecutor(saveCommand);
			}
		}

		protected abstract void SaveCommand_WritingFinished(object sender, EventArgs e);

		protected abstract StreamWithMetadata GetTransactionStreamForWriting(bool openSaveDialog);

		protected abstract StreamWithMetadata GetTransactionStreamForReading();

	}
}
