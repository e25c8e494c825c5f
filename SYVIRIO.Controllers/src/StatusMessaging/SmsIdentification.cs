using System;
using System.Collections.Generic;
using MELRERO.Core;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.Properties;
using Microsoft.ConfigurationManagement.ManagementProvider;

namespace SYVIRIO.Controllers.StatusMessaging
{
  /// <summary>
  /// Contains information about the SMS_Identification WMI class of SCCM. This class cannot be inherited.
  /// </summary>
  public sealed class SmsIdentification
  {
    private readonly uint _localeId;
    private readonly string _serviceAccountName;
    private readonly string _siteCode;
    private readonly string _siteName;
    private readonly uint _smsBuildNumber;
    private readonly string _smsProviderServer;
    private readonly string _smsSiteServer;
    private readonly string _smsVersion;

    /// <summary>
    /// Each property is cast directly, so a missing or differently typed WMI value throws
    /// InvalidCastException or NullReferenceException here instead of leaving a default.
    /// </summary>
    private SmsIdentification(WqlQueryResult result)
    {
      _localeId = (uint)result.GetPropertyValue("LocaleID");
      _serviceAccountName = (string)result.GetPropertyValue("ServiceAccountName");
      _smsBuildNumber = (uint)result.GetPropertyValue("SMSBuildNumber");
      _smsProviderServer = (string)result.GetPropertyValue("SMSProviderServer");
      _smsSiteServer = (string)result.GetPropertyValue("SMSSiteServer");
      _smsVersion = (string)result.GetPropertyValue("SMSVersion");
      _siteCode = (string)result.GetPropertyValue("ThisSiteCode");
      _siteName = (string)result.GetPropertyValue("ThisSiteName");
    }

    /// <summary>
    /// The locale ID of the SMS provider.
    /// </summary>
    /// <value>The locale ID.</value>
    public uint LocaleId
    {
      get
      {
        return _localeId;
      }
    }

    /// <summary>
    /// The user account of the SMS provider.
    /// </summary>
    /// <value>The name of the service account.</value>
    public string ServiceAccountName
    {
      get
      {
        return _serviceAccountName;
      }
    }

    /// <summary>
    /// The site code of the site.
    /// </summary>
    /// <value>The site code.</value>
    public string SiteCode
    {
      get
      {
        return _siteCode;
      }
    }

    /// <summary>
    /// The site name of the site.
    /// </summary>
    /// <value>The name of the site.</value>
    public string SiteName
    {
      get
      {
        return _siteName;
      }
    }

    /// <summary>
    /// Build number of the SMS provider.
    /// </summary>
    /// <value>The SMS build number.</value>
    public uint SmsBuildNumber
    {
      get
      {
        return _smsBuildNumber;
      }
    }

    /// <summary>
    /// The server of the SMS provider.
    /// </summary>
    /// <value>The SMS provider server.</value>
    public string SmsProviderServer
    {
      get
      {
        return _smsProviderServer;
      }
    }

    /// <summary>
    /// The server the SMS site server.
    /// </summary>
    /// <value>The SMS site server.</value>
    public string SmsSiteServer
    {
      get
      {
        return _smsSiteServer;
      }
    }

    /// <summary>
    /// The version number of the SMS provider.
    /// </summary>
    /// <value>The SMS version.</value>
    public string SmsVersion
    {
      get
      {
        return _smsVersion;
      }
    }

    /// <summary>
    /// Returns null when SMS_Identification has no rows, and only the first row is used. Provider
    /// errors are logged and then rethrown, so callers see both a null result and exceptions.
    /// </summary>
    internal static SmsIdentification Create(
        WqlQuery wqlQuery)
    {
      Argument.NotNull(wqlQuery, "wqlQuery");

      try
      {
        IReadOnlyList<WqlQueryResult> result = wqlQuery.RunQuery("SELECT * FROM SMS_Identification");
        if (result == null || result.Count <= 0)
        {
          return null;
        }

        return new SmsIdentification(result[0]);
      }
      catch (SmsException ex)
      {
        Logging.WriteLog(Resources.FailedToReadSmsIdentification_1, ex.Message);

        throw;
      }
    }
  }
}
