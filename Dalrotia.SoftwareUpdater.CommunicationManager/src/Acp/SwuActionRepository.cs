/*
 * Repository whose Create stores nothing: it raises Created with the resource's attributes, id and
 * type and returns the resource unchanged.
 */
using Dalrotia.Acp;
using Dalrotia.Acp.Messages.JsonApi;

namespace Dalrotia.SoftwareUpdater.CommunicationManager.Acp
{
    public class SwuActionRepository : BaseResourceRepository<SwuAction>
    {
        public override Resource<SwuAction> Create(Resource<SwuAction> resource)
        {
            OnCreated(new CreatedEventArgs<SwuAction>(resource.Attributes, resource.Id, resource.Type));
            return resource;
        }
    }

}
