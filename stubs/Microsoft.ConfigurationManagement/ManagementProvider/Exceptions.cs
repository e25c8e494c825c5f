// Stand-in for the site server SDK's exceptions: a failed call, and a failed query with its WMI error code.
using System;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    public class SmsException : Exception
    {
        public SmsException(string message) : base(message)
        {
        }
    }

    public class SmsQueryException : SmsException
    {
        public SmsQueryException(string message, uint errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }

        public uint ErrorCode { get; }
    }
}
