/*
 * Exception carrying a message and a Cause value, read through ErrorCause, that tells an
 * unexpected format apart from a too new format version.
 */
using System;

namespace DorveRix.ZaldaTor.Exceptions {
	public class InvalidInputDocumentException: Exception	{
    public enum Cause {
      UNEXPECTED_FORMAT
      ,FORMAT_VESION_TOO_NEW
    }

    private Cause _cause;
    public Cause ErrorCause {
      get {return _cause;}
    }

		public InvalidInputDocumentException(Cause cause, string errorMessage) : base(errorMessage)	{
      _cause = cause;
		}
	}
}
