using System.Collections.Generic;
using Dalrotia.Acp;
using Dalrotia.Acp.Extensions;
using Dalrotia.Acp.Messages.JsonApi;
using Dalrotia.Acp.Resources;
using ServiceStack.Text;
using System;

namespace Dalrotia.SoftwareUpdater.CommunicationManager.Acp
{
    public class ActionHandler
    {
        private readonly AcpHandler acpHandler;
        /// <summary>
        /// Keyed by ActionWrapper.Id; Add and Update overwrite through the indexer, so the last
        /// callback set for an id wins.
        /// </summary>
        private readonly Dictionary<string, Action<string>> actions = new Dictionary<string, Action<string>>();

        public ActionHandler(AcpHandler acp)
        {
            acpHandler = acp;

            this.acpHandler.SwuActionRepository.Created += (s, a) =>
            {
                if (actions.ContainsKey(a.CreatedResource.Id))
                {
                    // Ids never added are ignored, and the null-conditional call skips an id
                    // registered with a null callback.
                    actions[a.CreatedResource.Id]?.Invoke(a.CreatedResource.Command);
                }
            };
        }

        public void Add(ActionWrapper action)
        {
            QuickAction quickaction = ToAcpQuickAction(action);

            actions[action.Id] = action.Action;
            acpHandler.QuickActionRepository.Add(action.Id,quickaction);
        }

        public void Update(ActionWrapper quickAction)
        {
           QuickAction qa = ToAcpQuickAction(quickAction);

            actions[quickAction.Id] = quickAction.Action;
            acpHandler.QuickActionRepository.UpdateResource(quickAction.Id,qa);
        }


        private QuickAction ToAcpQuickAction(ActionWrapper action)
        {
            // Falls back to updater when either the broker or its host name is missing, for
            // example before MessageBroker is assigned.
            string actionUri = acpHandler?.MessageBroker?.HostName;
            if (string.IsNullOrWhiteSpace(actionUri))
            {
                actionUri = "updater";
            }

            return new QuickAction
            {
                ActionPayload = CreateActionPayload(action.Id, action.Command),
                Text = action.Text,
                Order = 1,
                ActionVerb = "POST",
                ActionUri = "acp://" + actionUri + "/swu-actions",
                Enabled = action.Enabled
            };
        }

        private JsonObject CreateActionPayload(string id, string command)
        {
            var document = new SingleResourceDocument<SwuAction>
            {
                Data = new Resource<SwuAction>
                {
                        Type = typeof(SwuAction).GetAcpTypeName(),
                        Attributes = new SwuAction { Command = command, Id = id }
                }
            };

            // Serializes with ServiceStack and parses the result back to get a JsonObject; the id
            // travels inside attributes, not as the resource id.
            return JsonObject.Parse(JsonSerializer.SerializeToString(document));
        }
    }
}
