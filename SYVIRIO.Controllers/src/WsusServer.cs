using System;
using System.Collections.Generic;
using System.Management;
using Microsoft.UpdateServices.Administration;
using MELRERO.Core;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.Properties;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using SYVIRIO.Controllers.Wsus;

namespace SYVIRIO.Controllers
{
  /// <summary>
  /// Represents a WSUS server. This class cannot be inherited.
  /// </summary>
  public sealed class WsusServer
  {
    private int _port;
    private string _serverName;
    private bool _useSSL;

    /// <summary>
    /// Initializes a new instance of the <see cref="WsusServer"/> class.
    /// </summary>
    /// <param name="name">The name of the WSUS server.</param>
    /// <param name="port">The port number of the WSUS Server.</param>
    /// <param name="useSsl">if SSL should be used. <c>true</c> if SSL has to be used; otherwise <c>false</c>.</param>
    public WsusServer(
        string name,
        int port,
        bool useSsl)
    {
      _serverName = name;
      _port = port;
      _useSSL = useSsl;
    }

    /// <summary>
    /// Gets or sets the port.
    /// </summary>
    /// <value>The port.</value>
    public int Port
    {
      get
      {
        return _port;
      }
      set
      {
        _port = value;
      }
    }

    /// <summary>
    /// Gets or sets the name of the server.
    /// </summary>
    /// <value>The name of the server.</value>
    public string ServerName
    {
      get
      {
        return _serverName;
      }
      set
      {
        _serverName = value;
      }
    }

    /// <summary>
    /// Gets a value indicating wether to use ssl.
    /// </summary>
    /// <value><c>true</c> if [use SSL]; otherwise, <c>false</c>.</value>
    public bool UseSsl
    {
      get
      {
        return _useSSL;
      }
      set
      {
        _useSSL = value;
      }
    }

    #region Method FindWsusServer(WqlConnectionManager connectionManager)

    /// <summary>
    /// Finds the active WSUS server of the specified SCCM connection.
    /// </summary>
    /// <param name="connectionManager">The SCCM connection to find WSUS server.</param>
    /// <returns>The <see cref="WsusServer"/> object that represents the WSUS server.</returns>
    public static WsusServer FindWsusServer(
        ConnectionManagerBase connectionManager)
    {
      Argument.NotNull(connectionManager, "connectionManager");

      // The connection's named values are expected to hold the site server under "ServerName"; if
      // the entry is missing or not a string, the overload below rejects the null name.
      return FindWsusServer(connectionManager.NamedValueDictionary["ServerName"] as string);
    }

    #endregion

    #region Method FindWsusServer(string sccmServerName)

    /// <summary>
    /// Finds the active WSUS server of the specified SCCM server.
    /// </summary>
    /// <param name="sccmServerName">Name of the SCCM server to find WSUS server.</param>
    /// <returns>The <see cref="WsusServer"/> object that represents the WSUS server.</returns>
    public static WsusServer FindWsusServer(
        string sccmServerName)
    {
      // Every failure below ends in a null return except critical exceptions, so callers must
      // treat null as "no WSUS server found".
      Argument.NotNullOrEmpty(sccmServerName, "sccmServerName");

      try
      {
        WqlQueryResult wsusResult;
        using (WqlQuery wqlQuery = new WqlQuery(sccmServerName))
        {
          IReadOnlyList<WqlQueryResult> wsusInfo;
          try
          {
            // Provider errors from the query are logged and turned into null rather than passed to
            // the outer handler.
            wsusInfo = wqlQuery.RunQuery(
              @"select * from SMS_SCI_Component where ComponentName = 'SMS_WSUS_CONFIGURATION_MANAGER'");
          }
          catch (SmsException ex)
          {
            Logging.WriteLog(ex);
            return null;
          }

          if (wsusInfo == null || wsusInfo.Count == 0)
          {
            return null;
          }

          // Only the first component instance is read; any further rows are ignored.
          wsusResult = wsusInfo[0];
        }

        // The query object is already disposed here, so only the copied result row is used from
        // this point on.
        string wsusDefaultServer = (string)wsusResult.GetEmbeddedPropertyValue(
          "DefaultWSUS",
          ConfigItemPropertyType.String);

        // The embedded value is unboxed as uint; a value stored under another type fails the cast
        // and ends in the general handler, which returns null.
        bool wsusDefaultUseParentWsus = (uint)wsusResult.GetEmbeddedPropertyValue(
            "DefaultUseParentWSUS",
            ConfigItemPropertyType.UInt32) == 1;

        string wsusParentWsus = (string)wsusResult.GetEmbeddedPropertyValue(
            "ParentWSUS",
            ConfigItemPropertyType.String);

        // 443 (standard SSL port) has to be used for version 3.x,
        // 8531 (WSUS SSL port) has to be used for later versions
        int port = WsusConnectionFactory.WsusClientVersion.Major == 3 ? WsusPort.DefaultServerSsl : WsusPort.WsusServerSsl;
        // When the site is set to use a parent WSUS, the parent name wins over the default server;
        // SSL is always requested in both cases.
        if (wsusDefaultUseParentWsus)
        {
          return new WsusServer(wsusParentWsus, port, true);
        }
        else
        {
          return new WsusServer(wsusDefaultServer, port, true);
        }
      }
      catch (Exception ex)
      {
        // Critical exceptions are rethrown; everything else is logged with its type, message and
        // inner message, then reported as null.
        if (ex.IsCritical())
        {
          throw;
        }

        Logging.WriteLog(
            Resources.ExceptionMessage_3,
            ex.GetType().ToString(),
            ex.Message,
            ex.InnerException?.Message);
        return null;
      }
    }

    #endregion
  }
}
