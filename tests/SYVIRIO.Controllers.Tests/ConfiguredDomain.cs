using System;
using System.IO;
using Xunit;

namespace SYVIRIO.Controllers.Tests
{
    /// <summary>
    /// Runs a check in an application domain of its own, whose PropertiesController reads SYVIRIO.Controllers.dll.config
    /// with one setting changed; the tests that change that file run one after another.
    /// </summary>
    internal static class ConfiguredDomain
    {
        internal const string Collection = "SYVIRIO.Controllers.dll.config";

        internal static string Run(string settingValue, string newValue, CrossAppDomainDelegate check)
        {
            string configFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYVIRIO.Controllers.dll.config");
            string config = File.ReadAllText(configFile);
            Assert.Contains(settingValue, config);
            File.WriteAllText(configFile, config.Replace(settingValue, newValue));
            AppDomain domain = AppDomain.CreateDomain("configured", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                domain.DoCallBack(check);
                return (string)domain.GetData("result");
            }
            finally
            {
                AppDomain.Unload(domain);
                File.WriteAllText(configFile, config);
            }
        }
    }
}
