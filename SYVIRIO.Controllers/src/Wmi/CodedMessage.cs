namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// A progress message with a status code; code 1001 tells the receiver to reload its categories.
    /// </summary>
    public sealed class CodedMessage
    {
        public CodedMessage(int statusCode, string message)
        {
            StatusCode = statusCode;
            Message = message;
        }

        public int StatusCode { get; }

        public string Message { get; }
    }
}
