using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MELRERO.Core;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.Properties;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace SYVIRIO.Controllers.StatusMessaging
{
  /// <summary>
  /// Provides functionality to create status messages and queries.
  /// </summary>
  public static class StatusMessage
  {
    #region Fields

    /// <summary>
    /// The name of the SCCM component that will be displayed in the status messages and queries. This field is read-only.
    /// </summary>
    public static readonly string ComponentName = SYVIRIO.Branding.Branded.ShortProductName;

    /// <summary>
    /// The locale string is filled once per process from the first site queried, then reused for
    /// every connection.
    /// </summary>
    private static string _msLocale;

    #endregion

    #region Queries

    /// <summary>
    /// The status message query expression for messages created by this DLL.
    /// </summary>
    public const string QueryMessagesForComponent =
      "SELECT msg.*, insertString.* " +
      "FROM SMS_StatusMessage msg " +
      "JOIN SMS_StatMsgInsStrings insertString ON msg.RecordID = insertString.RecordID " +
      "WHERE msg.Component = \"{0}\" AND insertString.InsStrIndex = 0 ";

    /// <summary>
    /// The status message query expression for messages created by this DLL from a specific time.
    /// </summary>
    public const string QueryMessagesForComponentAndTime =
      "SELECT msg.*, insertString.* " +
      "FROM SMS_StatusMessage msg " +
      "JOIN SMS_StatMsgInsStrings insertString ON msg.RecordID = insertString.RecordID " +
      "WHERE msg.Component = \"{0}\" AND insertString.InsStrIndex = 0 AND Time >= \"{1}\" ";

    /// <summary>
    /// The status message query expression for messages created by this DLL. This field is read-only.
    /// </summary>
    public static readonly string QueryMessagesForPatch =
      string.Format(CultureInfo.CurrentCulture, QueryMessagesForComponent, ComponentName);

    #endregion

    #region Methods

    /// <summary>
    /// The context values are added only once per connection, keyed on ApplicationName; a context
    /// that already has that key is left unchanged.
    /// </summary>
    internal static void CreateMessage(
      WqlQuery wqlQuery,
      MessageSeverity messageSeverity,
      MessageType messageType,
      string text,
      Dictionary<int, object> attributes)
    {
      Argument.NotNull(wqlQuery, "wqlQuery");

      try
      {
        WqlConnectionManager connection = wqlQuery.Connection;
        Dictionary<string, object> values = new Dictionary<string, object>();

        if (!connection.Context.ContainsKey("ApplicationName"))
        {
          if (string.IsNullOrEmpty(_msLocale))
          {
            SmsIdentification smsIdentification = SmsIdentification.Create(wqlQuery);
            // The locale takes the form MS\ followed by the numeric ID, so locale 1033 gives
            // "MS\1033". A null identification result would throw here.
            _msLocale = string.Format(CultureInfo.InvariantCulture, @"MS\{0}", smsIdentification.LocaleId);
          }

          connection.Context.Add("ApplicationName", ComponentName);
          connection.Context.Add("MachineName", Environment.MachineName);
          connection.Context.Add("LocaleID", _msLocale);
        }

        values.Add("MessageText", text);
        values.Add("MessageType", (int)messageType);
        // The attribute ids and values are sent as two parallel arrays; both come from the same
        // dictionary, so their orders match.
        if (attributes != null && attributes.Count > 0)
        {
          values.Add("AttrIDs", attributes.Keys.ToArray());
          values.Add("AttrValues", attributes.Values.ToArray());
        }

        string methodName = null;
        // A severity outside these three cases leaves the method name null when it is passed to
        // ExecuteMethod.
        switch (messageSeverity)
        {
          case MessageSeverity.Informational:
            methodName = "RaiseInformationalStatusMsg";
            break;
          case MessageSeverity.Warning:
            methodName = "RaiseWarningStatusMsg";
            break;
          case MessageSeverity.Error:
            methodName = "RaiseErrorStatusMsg";
            break;
        }

        wqlQuery.ExecuteMethod("SMS_StatusMessage", methodName, values);
      }
      catch (SmsException ex)
      {
        // The failure goes to the console, not the log, and is then rethrown.
        Console.WriteLine(Resources.FailedToCreateStatusMessage_1, ex.Message);
        throw;
      }
    }

    internal static void CreatePatchForSccmQuery(
        WqlQuery wqlQuery)
    {
      // ##PRM:SMS_StatusMessage.Time## marks a prompted parameter, so the console asks for the
      // start time when the query runs.
      string selectString = $@"select stat.*, SMS_StatMsgInsStrings.* from " +
        $" SMS_StatusMessage as stat left join SMS_StatMsgInsStrings on SMS_StatMsgInsStrings.RecordID = stat.RecordID" +
        $@" where stat.Component = ""{ComponentName}"" AND stat.Time >= ##PRM:SMS_StatusMessage.Time## order by stat.Time desc";
      string comment = string.Format(
        CultureInfo.InvariantCulture,
        Resources.MessagesFrom_1, 
        ComponentName);
      // The query is created only if no query with this name exists; a false result means it
      // already existed.
      if (CreateStatusMessageQuery(
        wqlQuery,
        ComponentName,
        comment,
        selectString))
      {
        Logging.WriteLog(Resources.MessageQueryWasCreated_1, ComponentName);
      }
    }

    /// <summary>
    /// Creates a single status message.
    /// </summary>
    /// <param name="messageSeverity">The severity of the message.</param>
    /// <param name="messageType">The type of the message.</param>
    /// <param name="text">The text of the message.</param>
    /// <param name="attributes">Additional properties to supply for the message.</param>
    /// <param name="sccmConnection">The SCCM connection.</param>
    public static void CreateSingleMessage(
        MessageSeverity messageSeverity,
        MessageType messageType,
        string text,
        Dictionary<int, object> attributes,
        ISccmConnection sccmConnection)
    {
      Argument.NotNull(sccmConnection, "sccmConnection");

      using (WqlQuery wqlQuery = new WqlQuery(sccmConnection.ServerName))
      {
        // The saved query is checked before every message, so the first message on a site also
        // creates the query.
        CreatePatchForSccmQuery(wqlQuery);
        CreateMessage(wqlQuery, messageSeverity, messageType, text, attributes);
      }
    }

    #endregion

    internal static bool CreateStatusMessageQuery(
        WqlQuery wqlQuery,
        string name,
        string comment,
        string expression)
    {
      Argument.NotNull(wqlQuery, "wqlQuery");

      // The name is put between quotes without escaping, so a name containing a double quote
      // breaks the WQL.
      string findPatchQuery = string.Format(CultureInfo.InvariantCulture, "SELECT QueryID FROM SMS_Query WHERE Name = \"{0}\" ", name);

      // A query is found by name only, so an existing query with a different expression is left
      // unchanged.
      if (wqlQuery.RunQuery(findPatchQuery).Count > 0)
      {
        return false;
      }

      using (IResultObject newQuery = wqlQuery.Connection.CreateInstance("SMS_Query"))
      {
        newQuery["Comments"].StringValue = comment;
        newQuery["Expression"].StringValue = expression;

        // directly set IDMOF property to null
        newQuery["LimitToCollectionID"].StringValue = null;
        newQuery["Name"].StringValue = name;
        newQuery["TargetClassName"].StringValue = "SMS_StatusMessage";
        // Put commits the new instance; nothing is stored before this call.
        newQuery.Put();

        return true;
      }
    }
  }
}
