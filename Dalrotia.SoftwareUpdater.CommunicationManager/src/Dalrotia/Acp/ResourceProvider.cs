/*
 * Serves one location from a repository. GET answers 200 with all items; POST stores the posted
 * resource and answers 201; any other method answers 405.
 */
using Dalrotia.Acp.Messages.JsonApi;
using ServiceStack.Text;

namespace Dalrotia.Acp
{
    /// <summary>Answers the broker's requests for one location from its repository: GET lists, POST creates.</summary>
    public class ResourceProvider<T> where T : class
    {
        private readonly BaseResourceRepository<T> repository;

        public ResourceProvider(BaseResourceRepository<T> repository, ResourceLocation resourceLocation, IAcpMessageBroker broker)
        {
            this.repository = repository;
            ResourceLocation = resourceLocation;
        }

        public ResourceLocation ResourceLocation { get; }

        public void HandleMessage(Request request)
        {
            switch (request.Method)
            {
                case "GET":
                    request.Respond(200, repository.GetAll());
                    break;
                case "POST":
                    // The body arrives as a typed document from in-process callers, or as JSON
                    // text from the pipe, which is then parsed.
                    var document = request.Body as SingleResourceDocument<T>
                                   ?? JsonSerializer.DeserializeFromString<SingleResourceDocument<T>>(request.Body?.ToString());
                    // Answers with the posted resource unchanged, after it has been stored and
                    // Created has been raised.
                    request.Respond(201, repository.Create(document.Data));
                    break;
                default:
                    // The rejected method name is sent back as the body.
                    request.Respond(405, request.Method);
                    break;
            }
        }
    }
}
