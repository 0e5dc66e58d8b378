/*
 * Exception type carrying only a message, derived from SystemException.
 */
using System;

namespace DorveRix.ZaldaTor.Exceptions {
  public class IllegalStateException: SystemException {
    public IllegalStateException(string message): base(message) { }
  }
}
