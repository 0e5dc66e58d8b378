using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using log4net;
using System.Collections.Generic;
#if !(PocketPC || Smartphone)
using DorveRix.ZaldaTor.Utils;
using System.Windows.Forms;
using DorveRix.ZaldaTor.View;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.resources;

namespace DorveRix.ZaldaTor.Remote
{
	/// <summary>
	/// Serverconnection interface for Watchdog24-Server
	/// </summary>
	public class WDS24ServerConnector : IServerConnector
	{
		public class RequestFailedException : Exception 
		{
			private int _errorNumber;
			private string _errorMessage;

			public int ErrorNumber
			{
				get {return _errorNumber;}
			}

			public string ErrorMessage
			{
				get {return _errorMessage;}
			}

			public RequestFailedException(int errorNumber, string errorMessage) :
				base(errorNumber + ": " + errorMessage)
			{
				_errorNumber = errorNumber;
				_errorMessage = errorMessage;
			}

		}

		#region CONSTANTS

		private static readonly ILog log = LogManager.GetLogger(typeof(WDS24ServerConnector));

		private const string INTERFACE_ELEMENT_NAME = "interface";
		private const string HEADER_ELEMENT_NAME = "header";
		private const string SID_ELEMENT_NAME = "sid";
		private const string ERRNO_ELEMENT_NAME = "errno";
		private const string ERRMSG_ELEMENT_NAME = "errmsg";
		private const string REQUEST_ELEMENT_NAME = "request";
		private const string ACTION_ATTRIBUTE_NAME = "action";
		private const string RESPONSE_ELEMENT_NAME = "response";
		//parameters
		private const string LOGIN_ELEMENT_NAME = "login";
		private const string PASSWORD_ELEMENT_NAME = "password";
		private const string VERSION_ELEMENT_NAME = "version";
		private const string LANGUAGE_ELEMENT_NAME = "language";
		private const string ID_ELEMENT_NAME = "id";
		private const string NAME_ELEMENT_NAME = "name";
		private const string RUN_ELEMENT_NAME = "run";
		private const string CREATED_ELEMENT_NAME = "created";
		private const string EDITED_ELEMENT_NAME = "edited";
		private const string STEPS_ELEMENT_NAME = "steps";
		private const string DEFINITION_ELEMENT_NAME = "definition";
		private const string TRANSACTION_ELEMENT_NAME = "transaction";
		private const string TRANSACTIONS_ELEMENT_NAME = "transactions";
		private const string LOG_ELEMENT_NAME = "log";
		//commands:
		private const string COMMAND_LOGIN = "login";
		private const string COMMAND_SAVE_TRANSACTION = "save_transaction";
		private const string COMMAND_GET_TRANSACTION = "get_transaction";
		private const string COMMAND_GET_TRANSACTIONS = "get_transactions";
		private const string COMMAND_SAVE_ERRORLOG = "save_errorlog";
		private const string COMMAND_DELETE_TRANSACTION = "delete_transaction";

		private enum ErrorCode
		{
			OK = 100,
			UNKOWN_COMMAND = 200,
			WRONG_FUNCTION_PARAMETER = 210,
			SESSION_INVALID = 220,
			AUTHORIZATION_FAILED = 301,
			ACCOUNT_BLOCKED = 302,
		    PLAN_INCLUDES_NO_TRANSACTIONS = 303,
		    CLIENT_VERSION_TOO_OLD = 304
		}	

		#endregion

		private string _url;
		private string _language;
		private string _programVersion;
		private ITextProvider _textProvider;

		private string _userName;
		private string _password;

		private bool _interactiveModeOn;

		private string _sessionId;

		public System.Text.Encoding Encoding
		{
			get
			{
				return System.Text.Encoding.UTF8;
			}
		}

		public WDS24ServerConnector(string url, string language, string programVersion, ITextProvider textProvider)
		{
			_url = url;
			_language = language;
			_programVersion = programVersion;
			_textProvider = textProvider;

			_userName = null;
			_password = null;

			_interactiveModeOn = true;

			_sessionId = null;
		}

		private string makeRequest(string url, byte[] data)
		{
			log.Info("making request to '" + url + "'");
			log.Debug("data sent with post: " + data.Length + " bytes");
			HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
			request.Method = "POST";
			request.ContentType = "application/xml";
			request.ContentLength = data.Length;
			using (Stream requestStream = request.GetRequestStream())
			{
				requestStream.Write(data, 0, data.Length);
			}
	
			string responseText;
			// the reader, response and response stream objects are closed, also when reading fails
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			using (Stream responseStream = response.GetResponseStream())
			using (StreamReader reader = new StreamReader(responseStream))
			{
				responseText = reader.ReadToEnd();
			}
			log.Debug("SG24-Response: '" + responseText + "'");
			return responseText;
		}

		private XmlNode makeSG24Request(string command, IDictionary<string, string> parameters)
		{
			XmlDocument requestDoc = createRequestDoc(command, parameters);
			MemoryStream requestStream = new MemoryStream();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.Encoding = Encoding;
			settings.ConformanceLevel = ConformanceLevel.Document;
			settings.CheckCharacters = true; 
			XmlWriter writer = XmlWriter.Create(requestStream, settings);
			requestDoc.Save(writer);
			writer.Close();
			requestStream.Close();
			byte[] data = requestStream.ToArray();

			string xml = Encoding.GetString(data);
			if(!xml.StartsWith("<"))
			{
				log.Debug("Removed leading special character from XML!");
				xml = xml.Substring(1);
			}

			try
			{
				string responseAsString = makeRequest(_url, Encoding.GetBytes(xml));
				XmlDocument responseDoc = new XmlDocument();
				MemoryStream readStream = new MemoryStream(Encoding.GetBytes(responseAsString), false);
				try
				{
					responseDoc.Load(readStream);
				}
				catch(XmlException e)
				{
					// this can happen if there is an unexpected char such as "%" or "§" in the response
					throw new InvalidInputDocumentException(InvalidInputDocumentException.Cause.UNEXPECTED_FORMAT, @"Response von SG24 konnte nicht geparst werden! Exception Message: " + e.Message + " - Response-String: '" + responseAsString + "'");
				}
				readStream.Close();
				checkResponseDoc(responseDoc);
				return responseDoc.SelectSingleNode(INTERFACE_ELEMENT_NAME).SelectSingleNode(RESPONSE_ELEMENT_NAME);
			}
			catch(WebException e)
			{
				throw new ZaldaTorException(TextKeys.ERROR_MESSAGE_SERVER_CONNECTION_FAILURE, null, "Problem mit der Serververbindung: " + e.GetType().Name + " " + e.Message);
			}
		}

		private void checkResponseDoc(XmlDocument responseDoc)
		{
			XmlNode interfaceNode = getChildNode(responseDoc, INTERFACE_ELEMENT_NAME, true, false);

			XmlNode headerNode = getChildNode(interfaceNode, HEADER_ELEMENT_NAME, true, false);

			XmlNode errNoNode = getChildNode(headerNode, ERRNO_ELEMENT_NAME, true, true);
			int errorNumber;
			try
			{
				errorNumber = int.Parse(errNoNode.InnerText);
			}
			catch(FormatException e)
			{
				throw new InvalidInputDocumentException(InvalidInputDocumentException.Cause.UNEXPECTED_FORMAT, "Element 'errno' enthält eine ungültige Zahl (" + errNoNode.InnerText + "): " + e.Message);
			}

			if(ErrorCode.OK != ((ErrorCode)errorNumber))
			{
				XmlNode errMsgNode = getChildNode(headerNode, ERRMSG_ELEMENT_NAME, true, true);
				throw new RequestFailedException(errorNumber, errMsgNode.InnerText);
			}
			getChildNode(interfaceNode, RESPONSE_ELEMENT_NAME, true, false);
		}

		private XmlDocument createRequestDoc(string command, IDictionary<string, string> parameters)
		{
			XmlDocument requestDoc = new XmlDocument();
			XmlElement rootElement = requestDoc.CreateElement(INTERFACE_ELEMENT_NAME);
			requestDoc.AppendChild(rootElement);

			XmlElement headerElement = requestDoc.CreateElement(HEADER_ELEMENT_NAME);
			rootElement.AppendChild(headerElement);

			if(null != _sessionId)
			{
				XmlElement sessionIdElement = requestDoc.CreateElement(SID_ELEMENT_NAME);
				sessionIdElement.InnerText = _sessionId;
				headerElement.AppendChild(sessionIdElement);
			}

			XmlElement requestElement = requestDoc.CreateElement(REQUEST_ELEMENT_NAME);
			requestElement.SetAttribute(ACTION_ATTRIBUTE_NAME, command);
			rootElement.AppendChild(requestElement);

			foreach(KeyValuePair<string, string> e in parameters)
			{
				XmlElement elem = requestDoc.CreateElement(e.Key);
				if(DEFINITION_ELEMENT_NAME.Equals(e.Key))
				{
					XmlCDataSection cDataSection = requestDoc.CreateCDataSection(e.Value);
					elem.AppendChild(cDataSection);
				}
				else
				{
					elem.InnerText = e.Value;
				}
				requestElement.AppendChild(elem);
				
			}

			return requestDoc;
		}

		private string login()
		{
			int triesLeft = 3;
			bool loginSucceeded = false;
				
			XmlNode loginResponseNode = null;

			while(triesLeft > 0 && (!loginSucceeded))
			{
				if(_interactiveModeOn)
				{
					using (LoginDialog loginDialog = new LoginDialog(_textProvider, _userName, _password))
					{
						DialogResult loginResult = loginDialog.ShowDialog();
						if(DialogResult.OK.Equals(loginResult))
						{
							_userName = loginDialog.UserName;
							_password = loginDialog.Password;
						}
						else
						{
							return null;
						}
					}
				}

				IDictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add(LOGIN_ELEMENT_NAME, _userName);
				parameters.Add(PASSWORD_ELEMENT_NAME, _password);
				parameters.Add(VERSION_ELEMENT_NAME, _programVersion);
				parameters.Add(LANGUAGE_ELEMENT_NAME, _language);

				try
				{
					loginResponseNode = makeSG24Request(COMMAND_LOGIN, parameters);
					loginSucceeded = true;
				}
				catch(RequestFailedException e)
				{
					log.Info(e.Message);
					if((int)ErrorCode.AUTHORIZATION_FAILED == e.ErrorNumber)
					{
						triesLeft--;
					}
					else
					{
						throw e;
                    }
				}
			}

			if (!loginSucceeded)
			{
				throw new ZaldaTorException(TextKeys.ERROR_MESSAGE_LOGIN_FAILED, null, "Login nach 3 Versuchen fehlgeschlagen!");
			}

			XmlNode sessionIdNode = getChildNode(loginResponseNode, SID_ELEMENT_NAME, true, true);
			return sessionIdNode.InnerText.Trim();
		}

		private ZaldaTorException handleConnectException(RequestFailedException e)
		{
			string errorCodeKey = TextKeys.ERROR_MESSAGE_SERVER_WITH_ERRNO + e.ErrorNumber;
			string errorCodeText = _textProvider.GetText(errorCodeKey);
			ZaldaTorException exception;
                if(null == errorCodeText)
				{
					exception = new ZaldaTorException(TextKeys.ERROR_MESSAGE_SERVER_ERROR_GENERAL, new string[]{e.ErrorNumber.ToString()}, e.ErrorMessage);
				}
				else
				{
					exception = new ZaldaTorException(errorCodeKey, null, e.GetType().Name + " " + e.ErrorMessage);					
				}
			return exception;
		}
		
		/// <summary>
		/// Makes a Watchdog24-Request and automatically receives a new session-id and restarts the request
		///  if the old session-id is not valid. 
		/// In this case, this method asks the user for his login credentials.
		/// </summary>
		/// <param name="command"></param>
		/// <param name="parameters"></param>
		/// <returns></returns>
		private XmlNode makeSG24RequestWithLogin(string command, IDictionary<string, string> parameters)
		{
			try
			{
				if(null == _sessionId)
				{
					_sessionId = login();
				}

				if(null == _sessionId)
				{
					return null;
				}

				int maxRetries = 2;
				while(!(maxRetries < 0))
				{
					try
					{
						return makeSG24Request(command, parameters);
					}
					catch(RequestFailedException e)
					{
						log.Info(e.Message);
						if((int)ErrorCode.SESSION_INVALID == e.ErrorNumber)
						{
							_sessionId = login();
							if(null == _sessionId)
							{
								return null;
							}
							maxRetries--;
						}
						else
						{
							throw e;
						}
					}
				}
				throw new IllegalStateException("Die Session ist nicht valide, obwohl der Login erfolgreich war ...");
			}
			catch(RequestFailedException e)
			{
				throw handleConnectException(e);
			}
		}

		/// <summary>
		/// Gets a child node. If the child does not exist or is required not to be empty and 
		/// really is empty, an exception is thrown.
		/// </summary>
		/// <param name="parent">The parent node</param>
		/// <param name="tagName">The tag name of the child node</param>
		/// <param name="checkExistence">True, if the child node is required to exist</param>
		/// <param name="checkNotEmpty">True, if the child node is required not te be empty</param>
		/// <returns>The child node, which is not null</returns>
		private XmlNode getChildNode(XmlNode parent, string tagName, bool checkExistence, bool checkNotEmpty)
		{
			XmlNode child = parent.SelectSingleNode(tagName);
			if(checkExistence && null == child)
			{
				throw new InvalidInputDocumentException(
					InvalidInputDocumentException.Cause.UNEXPECTED_FORMAT, 
					"Element '" + tagName + "' fehlt!");
			}
			if(checkNotEmpty && StringUtil.IsEmpty(child.InnerText))
			{
				throw new InvalidInputDocumentException(
					InvalidInputDocumentException.Cause.UNEXPECTED_FORMAT, 
					"Element '" + tagName + "' ist leer!");
			}
			return child;
		}

		#region IServerConnector Members

		public List<TransactionMetadata> GetTransactionList()
		{
			IDictionary<string, string> parameters = new Dictionary<string, string>();

			XmlNode transactionsResponseNode = makeSG24RequestWithLogin(COMMAND_GET_TRANSACTIONS, parameters);
			List<TransactionMetadata> result = null;
			if(null != transactionsResponseNode)
			{
				result = new List<TransactionMetadata>();

				XmlNode transactionsNode = getChildNode(transactionsResponseNode, TRANSACTIONS_ELEMENT_NAME, true, false);

				foreach(XmlNode t in transactionsNode.SelectNodes(TRANSACTION_ELEMENT_NAME))
				{
					XmlNode idNode = getChildNode(t, ID_ELEMENT_NAME, true, true);
					XmlNode nameNode = getChildNode(t, NAME_ELEMENT_NAME, true, true);
					XmlNode runNode = getChildNode(t, RUN_ELEMENT_NAME, true, true);
					XmlNode editNode = getChildNode(t, EDITED_ELEMENT_NAME, true, true);
					XmlNode creationNode = getChildNode(t, CREATED_ELEMENT_NAME, true, true);
					XmlNode stepsNode = getChildNode(t, STEPS_ELEMENT_NAME, true, true);
					TransactionMetadata transactionMetadata = new TransactionMetadata();
					transactionMetadata.Id = idNode.InnerText.Trim();
					transactionMetadata.Name = nameNode.InnerText.Trim();
					transactionMetadata.Run = bool.Parse(runNode.InnerText.Trim()); 
					transactionMetadata.EditDate = DateTime.Parse(editNode.InnerText.Trim());
					transactionMetadata.CreationDate = DateTime.Parse(creationNode.InnerText.Trim());
					transactionMetadata.StepCount = int.Parse(stepsNode.InnerText.Trim());

					result.Add(transactionMetadata);
				}
			}
			return result;
		}

		public TransactionMetadata LoadTransaction(string id)
		{
			IDictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add(ID_ELEMENT_NAME, id);

			XmlNode transactionResponseNode = makeSG24RequestWithLogin(COMMAND_GET_TRANSACTION, parameters);
			if(null == transactionResponseNode)
			{
				return null;
			}
			XmlNode transactionNode = getChildNode(transactionResponseNode, TRANSACTION_ELEMENT_NAME, true, false);

			XmlNode idNode = getChildNode(transactionNode, ID_ELEMENT_NAME, true, true);
			XmlNode nameNode = getChildNode(transactionNode, NAME_ELEMENT_NAME, true, true);
			XmlNode runNode = getChildNode(transactionNode, RUN_ELEMENT_NAME, true, true);
			XmlNode editNode = getChildNode(transactionNode, EDITED_ELEMENT_NAME, true, true);
			XmlNode creationNode = getChildNode(transactionNode, CREATED_ELEMENT_NAME, true, true);
			XmlNode stepsNode = getChildNode(transactionNode, STEPS_ELEMENT_NAME, true, true);

			XmlNode defNode = getChildNode(transactionNode, DEFINITION_ELEMENT_NAME, true, true);

			TransactionMetadata transactionMetadata = new TransactionMetadata();
			transactionMetadata.Id = idNode.InnerText.Trim();
			transactionMetadata.Name = nameNode.InnerText.Trim();
			transactionMetadata.Run = bool.Parse(runNode.InnerText.Trim()); 
			transactionMetadata.EditDate = DateTime.Parse(editNode.InnerText.Trim());
			transactionMetadata.CreationDate = DateTime.Parse(creationNode.InnerText.Trim());
			transactionMetadata.StepCount = int.Parse(stepsNode.InnerText.Trim());

			transactionMetadata.Definition = defNode.InnerText.Trim();

			return transactionMetadata;
		}

		public void SaveTransaction(TransactionMetadata transactionInfo)
		{
			IDictionary<string, string> parameters = new Dictionary<string, string>();
			if(null != transactionInfo.Id)
			{
				parameters.Add(ID_ELEMENT_NAME, transactionInfo.Id);
			}
			parameters.Add(NAME_ELEMENT_NAME, transactionInfo.Name);
			parameters.Add(DEFINITION_ELEMENT_NAME, transactionInfo.Definition);

			makeSG24RequestWithLogin(COMMAND_SAVE_TRANSACTION, parameters);
		}

    	public void TransmitErrorReport(string errorReport)
		{
			IDictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add(LOG_ELEMENT_NAME, errorReport);

			makeSG24RequestWithLogin(COMMAND_SAVE_ERRORLOG, parameters);
		}

		public void DeleteTransaction(string id)
		{
			IDictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add(ID_ELEMENT_NAME, id);

			makeSG24RequestWithLogin(COMMAND_DELETE_TRANSACTION, parameters);
		}

		#endregion
	}
}
#endif
