using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using System;
using System.Web.Script.Serialization;


namespace Dalrotia.SoftwareUpdater.WebUI
{
    /// <summary>
    /// IScriptApi Interface. It exposes the operations, that are visible to Javascript
    /// </summary>
    public interface IScriptApi
    {
        /// <summary>
        /// Raised after the UI reports an action through SendActionEvent.
        /// </summary>
        event EventHandler<UiActionEventArgs> ActionCompleted;
        
        IBrowserControl Browser { get; }

        /// <summary>
        /// Shared serializer for building the json passed to CallJavascriptMethod and other script
        /// calls.
        /// </summary>
        JavaScriptSerializer ScriptSerializer { get; }

        void ActivateView();

        void RefreshView();

        void SetProVersion(bool isPro);

        /// <summary>
        /// Calls a method on the active view
        /// </summary>
        /// <param name="methodName">Name of method to be called</param>
        /// <param name="jsonizedParameter">Parameters to be passed to the js method</param>
        /// <param name="paramIsString"></param>
        void CallJavascriptMethod(string methodName, string jsonizedParameter, bool paramIsString = false);

        /// <summary>
        /// Closes application.
        /// </summary>
        void CloseApplication();

        /// <summary>
        /// Determines whether this instance can close application.
        /// </summary>
        /// <returns></returns>
        bool CanCloseApplication();

        /// <summary>
        /// Minimizes the application window to taskbar.
        /// </summary>
        void MinimizeApplication();

        /// <summary>
        /// Invokes a bookmark link
        /// </summary>
        /// <param name="anchor">anchor</param>
        void GotoAnchor(string anchor);

        /// <summary>
        /// Handles the parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        void HandleParameters(string parameters);

        /// <summary>
        /// Sets a property to be readable from the js side
        /// </summary>
        /// <param name="name">name of the global property</param>
        /// <param name="value">value of the global property</param>
        void SetGlobalProperty(string name, object value);

        /// <summary>
        /// Selects the Chromium browser path; IsChromium reports the current choice.
        /// </summary>
        void SetToChroniumBrowser(bool useChromium);

        bool IsChromium();

        /// <summary>
        /// Notifies JS for product changes
        /// </summary>
        /// <param name="productChanges">The product changes.</param>
        void ProductChanged(ProductEventArg productChanges);

        /// <summary>
        /// Notifies JS about general messages.
        /// </summary>
        /// <param name="generalMessage">The general message.</param>
        void GeneralMessage(GeneralMessageArg generalMessage);

        /// <summary>
        /// Notifies JS about notification data
        /// </summary>
        /// <param name="notification">Notification.</param>
        void ShowNotification(NotificationObject notification);

        /// <summary>
        /// Disables the application.
        /// </summary>
        void DisableApplication();

        /// <summary>
        /// Called when UI is active.
        /// </summary>
        void PostInitializeView();

        /// <summary>
        /// Displays a timed notification  json format: var notification = {"Type":"", "ResourceId":"", "Text": "", "Time":""};
        /// </summary>
        /// <param name="type">Type: Positive=0, Warning=1, Negative=2, 
        /// Information=3, Neutral=4, None=5</param>		
        /// <param name="text">The notification text.</param>
        /// <param name="resourceId">Resource id of the text.</param>
        /// <param name="param"></param>
        /// <param name="timeInMSec">Notification's life time.</param>
        void DisplayTimedNotification(EMessageType type, string text, string resourceId, string param, int timeInMSec = 4000);

        /// <summary>
        /// Action completed on the UI
        /// </summary>
        /// <param name="action">Action id</param>
        void SendActionEvent(UiActionEventArgs action);
        
        /// <summary>
        /// Called from the javascript with a timer.
        /// </summary>
        void TimerTick();

        /// <summary>
        /// Lets page script write into the host log.
        /// </summary>
        void JsLog(string logText);

        /// <summary>
        /// Error code is an integer defined by the host, not by the script side.
        /// </summary>
        void SetErrorState(int error);

        /// <summary>
        /// Navigation by page name goes through a NavigateToHandler, which returns whether the page
        /// was shown.
        /// </summary>
        void NavigateTo(string url);
     }

    public delegate bool NavigateToHandler(string pageName);
}
