/*
 * Application exception that carries, besides the technical message, a text key and parameters for
 * a user message, an error code, an optional navigation status code and attached browser infos.
 * The three constructors differ in how key and code are set: a given key with UnkownError, a key
 * derived from an error code, or a wrapped exception marked as internal error. Clone copies the
 * parameter array and clones the browser infos, so the copy can be changed without affecting the
 * original.
 */
using System;
using DorveRix.ZaldaTor.resources;

namespace DorveRix.ZaldaTor.Exceptions {
	public class ZaldaTorException: Exception, ICloneable {
    /// <summary>
    /// The numbers are set explicitly, so they stay fixed when members are added or reordered.
    /// </summary>
    public enum ErrorCode {
			UnkownError=1
      ,NavigateError=2
			,NoWindowOpen=100 
			,CheckFailed=101
			,ClickTargetNotFound=102
			,FormFieldNotFound=103
			,ParserVariableDefinitionIncomplete=104
    }


    private ErrorCode _errorCode;
    public ErrorCode ErrorCodeForResultFile {
        get { return _errorCode; }
        set { _errorCode = value; }
    }

		private string _navigateErrorStatusCode = null;
		public string NavigateErrorStatusCode {
        get { return _navigateErrorStatusCode; }
        set { _navigateErrorStatusCode = value; }
    }

		private bool _isInternalError;
    public bool IsInternalError {
        get { return _isInternalError; }
    }

    private String _errorMessageKey;
    public String ErrorMessageKey {
        get { return _errorMessageKey; }
        set { _errorMessageKey = value; }
    }
    
    private String[] _errorMessageParams;
    public String[] ErrorMessageParams {
        get { return _errorMessageParams; }
        set { _errorMessageParams = value; }
    }

	  private BrowserExceptionInfos _browserExceptionInfos = null;
    public BrowserExceptionInfos BrowserExceptionInfos {
      get { return _browserExceptionInfos; }
      set { _browserExceptionInfos = value; }
    }

    public ZaldaTorException(
        String errorMessageKey
        , String[] errorMessageParams
        , String technicalMessage)
    : base(technicalMessage) {
        _errorMessageKey = errorMessageKey;
        _errorMessageParams = errorMessageParams;
	      _errorCode = ErrorCode.UnkownError;
				_isInternalError = false;
    }

    public ZaldaTorException(
			ErrorCode errorCode
			, String[] errorMessageParams
			, String technicalMessage)
		: base(technicalMessage) {
		    _errorCode = errorCode;
		    // The key is the prefix plus the member name, e.g. CheckFailed gives the prefix
		    // followed by CheckFailed; an undefined code yields a null name and thus the prefix
		    // alone.
		    _errorMessageKey = TextKeys.ERROR_MESSAGE_ERROR_CODE_PREFIX + Enum.GetName(typeof(ErrorCode), errorCode);
		    _errorMessageParams = errorMessageParams;
	      _isInternalError = false;
		}

    /// <summary>
    /// The wrapped exception becomes InnerException and must not be null, since its Message is
    /// read.
    /// </summary>
    public ZaldaTorException(Exception e)
        : base(e.Message, e) {
        _errorMessageKey = TextKeys.ERROR_MESSAGE_INTERNAL_ERROR;
        _errorMessageParams = null;
	      _errorCode = ErrorCode.UnkownError;
				_isInternalError = true;
    }
		
		public object Clone() {
      // MemberwiseClone shares reference fields, so the array and browser infos are replaced by
      // copies below.
      ZaldaTorException clone = (ZaldaTorException) MemberwiseClone();
      if (_errorMessageParams != null) {
        string[] cloneErrorMessageParams = new string[_errorMessageParams.Length];
        Array.Copy(_errorMessageParams, cloneErrorMessageParams, _errorMessageParams.Length);
        clone._errorMessageParams = cloneErrorMessageParams;
      }
      if (_browserExceptionInfos != null) {
        clone._browserExceptionInfos = (BrowserExceptionInfos) _browserExceptionInfos.Clone();
        }
      return clone;
    }
	}
}
