/*
 * Turns download and install progress into calls on the page. Each static handler takes the script
 * object and the event data, then sends the product id with a fixed numeric action state to
 * ExternalSetProductActionState. Where the step has them, it also sends serialized job state,
 * install info or a timed notification. The install-completed handler then maps the final job
 * state to a product change status and reports it through ProductChanged.
 */
using Dalrotia.SoftwareUpdater.Core.JobFunctionality;
using Dalrotia.SoftwareUpdater.WebUI.ResultEntities;
using Dalrotia.SoftwareUpdater.WebUI.ScriptApis;
using static Dalrotia.SoftwareUpdater.Core.ProductSettingsEntity;
using Dalrotia.SoftwareUpdater.Core.Products;
using Dalrotia.SoftwareUpdater.Core.Enums;

namespace Dalrotia.SoftwareUpdater.WebUI
{
    public class UiActionsHelper
    {
        public static void HandleActionDownloadStarted(ScriptApiBase api, Product product)
        {
            // Only the product's UniqueId and state 2 are sent; the same value 2 is also sent for
            // download progress and install waiting.
            api.CallJavascriptMethod("ExternalSetProductActionState", string.Format("{{\"id\":\"{0}\",\"state\":2 }}", product.UniqueId));
        }

        public static void HandleActionDownloadProgressing(ScriptApiBase api, StateChangedEventArgs args)
        {
            var productDetails = api.ScriptSerializer.Serialize(args.State);
            api.CallJavascriptMethod("ExternalUpdateProductState", productDetails);
            // Example: ObjectId "p1" at 40 percent gives {"id":"p1","state":2,"progress":40  };
            // the full state has already gone out through ExternalUpdateProductState.
            var json = string.Format("{{\"id\":\"{0}\",\"state\":2,\"progress\":{1}  }}", args.State.ObjectId,
                                                                                args.State.ProgressPercentage);
            api.CallJavascriptMethod("ExternalSetProductActionState", json);
        }

        public static void HandleActionDownloadCompleted(ScriptApiBase api, CompletedEventArgs<object> args)
        {
            string message;
            // On success the page gets, in order, a 4000 ms notice, the job state, the serialized
            // job result as install info, and then state 4.
            if (args.State.SuccessfullEnd())
            {
                message = "global.downloadOf.complete";
                api.DisplayTimedNotification(EMessageType.InformationTimeout, null, message, args.State.ObjectId, 4000);

                var productDetails = api.ScriptSerializer.Serialize(args.State);
                api.CallJavascriptMethod("ExternalUpdateProductState", productDetails);

                var progressInfo = api.ScriptSerializer.Serialize(args.Result);
                api.CallJavascriptMethod("ExternalUpdateProductInstallInfo", progressInfo);

                api.CallJavascriptMethod("ExternalSetProductActionState", string.Format("{{\"id\":\"{0}\",\"state\":4 }}", args.State.ObjectId));
            }
            else
            {
                // Any unsuccessful end resets the product to state 1 first, then picks the notice:
                // cancelled and partial results warn, and everything else counts as failed and
                // shows an error.
                api.CallJavascriptMethod("ExternalSetProductActionState", string.Format("{{\"id\":\"{0}\",\"state\":1 }}", args.State.ObjectId));

                EMessageType messageType;
                if (args.State.StateValue == (int)EJobState.Canceled)
                {
                    message = "global.downloadOf.cancelled";
                    messageType = EMessageType.Warning;
                }
                else if (args.State.StateValue == (int)EJobState.PartiallySuccessful)
                {
                    message = "global.downloadOf.partiallyCompleted";
                    messageType = EMessageType.Warning;
                }
                else
                {
                    message = "global.downloadOf.failed"; 
                    messageType = EMessageType.Error;
                }
                api.DisplayTimedNotification(messageType, null, message, args.State.ObjectId, 4000);
            }
        }

        public static void HandleActionInstallWaiting(ScriptApiBase api, StateChangedEventArgs args)
        {
            api.CallJavascriptMethod("ExternalSetProductActionState", string.Format("{{\"id\":\"{0}\",\"state\":2 }}", args.State.ObjectId));

        }

        public static void HandleActionPreparing(ScriptApiBase api, Product product)
        {
            api.CallJavascriptMethod("ExternalSetProductActionState", string.Format("{{\"id\":\"{0}\",\"state\":8192 }}", product.UniqueId));
        }

        public static void HandleActionCancelRequested(ScriptApiBase api, Product product)
        {
            api.CallJavascriptMethod("ExternalSetProductActionState", string.Format("{{\"id\":\"{0}\",\"state\":16384 }}", product.UniqueId));
        }

        public static void HandleActionInstallStarted(ScriptApiBase api, StateChangedEventArgs args)
        {
            api.CallJavascriptMethod("ExternalSetProductActionState", string.Format("{{\"id\":\"{0}\",\"state\":8 }}", args.State.ObjectId));
        }
        public static void HandleActionInstallCompleted(ScriptApiBase api, UiActionEventArgs args)
        {
            // Arguments must hold CompletedEventArgs<object>; any other type makes this cast
            // throw.
            var result = (CompletedEventArgs<object>)args.Arguments;

            // A successful end sends state 16; any other end sends state 1.
            if (result.State.SuccessfullEnd())
            {
                api.CallJavascriptMethod("ExternalSetProductActionState", string.Format("{{\"id\":\"{0}\",\"state\":16 }}", result.State.ObjectId));
            }
            else
            {
                if (result.State.ErrorId == (int)ApiDomain.Helpers.ErrorType.UserInputRequired ||
                    result.State.ErrorId == (int)ApiDomain.Helpers.ErrorType.AdminRightsRequired)
                {
                    api.CallJavascriptMethod("ExternalSetProductActionState", 
                        string.Format("{{\"id\":\"{0}\",\"state\":1 }}", result.State.ObjectId));
                }
                else
                {
                    api.CallJavascriptMethod("ExternalSetProductActionState", string.Format("{{\"id\":\"{0}\",\"state\":1 }}", result.State.ObjectId));
                }
            }

            // Status starts as Updated, and only Canceled, Failed, or PartiallySuccessful with
            // ElevationRequired change it. So a successful job, or a PartiallySuccessful job with
            // another error id, is reported as Updated.
            var status = EProductChangeState.Updated;
            switch (result.State.StateValue)
            {
                case (int)EJobState.Canceled:
                    status = EProductChangeState.Cancelled;
                    break;

                case (int)EJobState.Failed:
                    status = EProductChangeState.Failed;
                    break;

                case (int)EJobState.PartiallySuccessful:
                    if (result.State.ErrorId == (int) ApiDomain.Helpers.ErrorType.ElevationRequired)
                    {
                        status = EProductChangeState.UpdateNeedsElevation;
                    }

                    break;
            }

            // Reported after the action state, together with the job's error message and the job
            // type cast from CurrentJobTypeValue.
            api.ProductChanged(status, result.State.ErrorMessage, (EJobType)result.State.CurrentJobTypeValue);
        }

    }
}
