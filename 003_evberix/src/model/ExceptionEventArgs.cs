/*
 * Carries an exception through an event; a null exception is rejected with ArgumentNullException.
 */
using System;

namespace evberix.model
{
    public class ExceptionEventArgs : EventArgs
    {
        public Exception Exception { get; }
        public ExceptionEventArgs(Exception exception) =>
            Exception = exception ?? throw new ArgumentNullException(nameof(exception));
    }
}
