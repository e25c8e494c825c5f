/*
 * Names the messages the updater reports: missing or updated configuration, connection and timeout
 * problems, version checks, update progress and self-update steps.
 */
using System;

namespace Dalrotia.SoftwareUpdater.Core.Enums
{

    public enum EMessage
    {
        /// <summary>
        /// Members take implicit values from 0 in order, so inserting one renumbers every member
        /// after it.
        /// </summary>
        None,
        MissingConfiguration,
        ConfigurationFileUpdate,
        NoConnectionToServer,
        ConnectionTimeout,
        ExecutionTimeout,
        TOKEN_NOT_AVAILABLE,
        CHECK_VERSION_SUCCESS,
        UnknownAppInstlalled,
        UpdateStarted,
        UpdateReady,
        UpdateNoUpdate,
        UpdateHasUpdatePerform,
        UpdateError,
        UpdateAborted,
        SelfUpdateNotAvailable,
        SelfUpdateDownloading,
        SelfUpdateDownloadError,
        SelfUpdateReady,
        SelfUpdateRequestToClose,
        SelfUpdateFailed
    }
}
