using System;
using System.Threading;

namespace MELRERO.Core
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Whether the exception leaves the process in a state where it must not be caught and
        /// carried on from: out of memory, a stack overflow, a thread abort, an access violation.
        /// </summary>
        public static bool IsCritical(this Exception exception)
        {
            return exception is OutOfMemoryException
                || exception is StackOverflowException
                || exception is ThreadAbortException
                || exception is AccessViolationException
                || exception is System.Runtime.InteropServices.SEHException;
        }
    }
}
