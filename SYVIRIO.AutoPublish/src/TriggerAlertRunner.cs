/*
 * Triggers one alert whose id comes from an integer argument and maps the outcome to a process
 * return code. Database, data and version exceptions become Failed_ProblemsInTheFramework, and any
 * other exception propagates to the caller.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.Wmi;

namespace SYVIRIO.AutoPublish
{
    internal sealed class TriggerAlertRunner
    {
        public TriggerAlertRunner(ISccmConnection sccmConnection, int triggerAlertArg)
        {
            Argument.NotNull(sccmConnection, nameof(sccmConnection));
            _sccmConnection = sccmConnection;
            _triggerAlertArg = triggerAlertArg;
        }

        public async Task<ReturnCode> RunAsync(CancellationToken cancellationToken)
        {
            var alertsController = new AlertsController(_sccmConnection);
            try
            {
                // The integer is cast straight to AlertId; an enum cast accepts any int value
                // without checking it is defined.
                await alertsController.TriggerAlertAsync((AlertId)_triggerAlertArg, cancellationToken)
                                      .ConfigureAwait(continueOnCapturedContext: false);
                return ReturnCode.Success;
            }
            catch (Exception ex) when (ex is DatabaseFrameworkException || ex is DataException || ex is VersionException)
            {
                // The exception and all its inner exceptions are logged before the failure code is
                // returned.
                Logging.WriteExceptionAndInnerExceptions(ex);
                return ReturnCode.Failed_ProblemsInTheFramework;
            }
        }

        #region Private Vars

        private readonly ISccmConnection _sccmConnection;
        private readonly int _triggerAlertArg;

        #endregion
    }
}
