/*
 * Receives the one answer to a request.
 */
namespace Dalrotia.Acp
{
    public delegate void ResponseHandler(Response response);
}
