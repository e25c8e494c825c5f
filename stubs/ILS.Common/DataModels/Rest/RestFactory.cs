// Stand-in for the outside ILS.Common library: builds the answers that the client makes itself.
using System;

namespace ILS.Common.DataModels.Rest
{
    public static class RestFactory
    {
        public static RestContainer CreateError(string message, Uri uri)
        {
            return new ErrorContainer
            {
                href = uri?.ToString(),
                resources = new RestResources<RestError> { detailed = new RestError { developerMessage = message } }
            };
        }

        public static RestContainer CreateSingleReadOnly<T>(string name, T value, Uri uri)
        {
            return new RestContainer<T>
            {
                statusCode = 200,
                href = uri?.ToString(),
                resources = new RestResources<T> { name = name, detailed = value }
            };
        }
    }
}
