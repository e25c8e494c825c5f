/*
 * Names telemetry categories, numbered by declared position from None at 0 to Wsus at 34, so
 * inserting a member shifts every later value.
 */
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using System;

namespace SYVIRIO.Controllers.ProductImprovement
{
    public enum TelemetryCategory
    {
        None,
        Action,
        Timeout,
        StartOperation,
        StopOperation,
        PageView,
        Failure,
        Navigate,
        Breadcrumb,
        Critical,
        DropDown,
        Error,
        ExpectedState,
        Feature,
        FormOpened,
        Info,
        /// <summary>
        /// Info (15) and Information (16) are distinct values, as are UI (28) and UserInterface
        /// (32).
        /// </summary>
        Information,
        License,
        Local,
        Logging,
        Method,
        Migrator,
        Noisy,
        Operation,
        OperationComplete,
        ProductFailure,
        ProductUsage,
        SmartFilter,
        UI,
        UnhandledException,
        UpdateEditor,
        Usage,
        UserInterface,
        Verbose,
        Wsus
    }
}
