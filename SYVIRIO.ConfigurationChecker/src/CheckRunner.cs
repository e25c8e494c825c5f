/*
 * Runs a fixed sequence of environment checks for the current user and reports each one through an
 * event. The checks cover the profile directory, password, database, batch-job rights, group
 * membership, SCCM security, the WSUS connection, the license and the remote manifest. Every check
 * calls StartCheck to raise a Running notice, then EndCheck to log and raise its final Pass,
 * Warning or Fail status. The checks share one CheckData instance: they read the account,
 * password, server and port from it and write HasDatabaseAccess, Canceled and CanceledDueToFailure
 * back to it. After each step RunChecksAsync stops once Canceled is true.
 */
namespace SYVIRIO.ConfigurationChecker
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.DirectoryServices.AccountManagement;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Principal;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.UpdateServices.Administration;
    using MELRERO.Core;
    using MELRERO.Core.Net;
    using MELRERO.Core.Security;
    using MELRERO.Core.Win32;
    using SYVIRIO.Branding;
    using SYVIRIO.Controllers;
    using SYVIRIO.Controllers.DatabaseSchema;
    using SYVIRIO.Controllers.DatabaseSchema.Repositories;
    using SYVIRIO.Controllers.Licensing;
    using SYVIRIO.Controllers.ProductImprovement;
    using SYVIRIO.Controllers.Scheduler;
    using SYVIRIO.Controllers.Settings;
    using SYVIRIO.Controllers.Wmi;
    using SYVIRIO.Controllers.Wsus;
    using SYVIRIO.UserControls;
    using MELRERO.Wsus.Publisher;
    using PrincipalType = SYVIRIO.Controllers.PrincipalType;

    /// <summary>
    /// Holds no results of its own: outcomes leave through RaiseConfigurationCheck, and the flags
    /// that steer later steps live in the shared CheckData.
    /// </summary>
    public sealed class CheckRunner
    {
        /// <summary>
        /// Shared input and output for the whole run: it supplies user, password, profile
        /// directory, WSUS server and port, and the checks write Canceled, CanceledDueToFailure and
        /// HasDatabaseAccess back to it.
        /// </summary>
        private readonly CheckData _checkData;

        /// <summary>
        /// Used only by RunAdministratorSccmChecks, which wraps it in an SccmCommands instance for
        /// each run.
        /// </summary>
        private readonly ISccmConnection _sccmConnection;

        /// <summary>
        /// Filled only inside RunChecksAsync, and only when the database check reported access; it
        /// stays null otherwise.
        /// </summary>
        private SettingsData _settingsData;

        /// <summary>
        /// Both dependencies are validated before assignment, so the check methods use them without
        /// null tests.
        /// </summary>
        internal CheckRunner(CheckData checkData, ISccmConnection sccmConnection)
        {
            Argument.NotNull(sccmConnection, "sccmConnection");
            Argument.NotNull(checkData, "checkData");
            _sccmConnection = sccmConnection;
            _checkData = checkData;
        }

        /// <summary>
        /// Raised once with Running when a check starts and again with its final status.
        /// Subscribers pair the two by description text. RunBatchJobPrivilegeCheck runs through
        /// Task.Run, and most awaits use ConfigureAwait(false), so the event can arrive on a
        /// thread-pool thread.
        /// </summary>
        internal event EventHandler<ConfigurationCheckEventArgs> RaiseConfigurationCheck;

        /// <summary>
        /// The order matters. The profile-directory and database checks set Canceled on failure, so
        /// later checks are skipped. The WSUS connection check runs the certificate and publish
        /// checks inside it. The remote manifest check depends on settings that are read only after
        /// database access is confirmed.
        /// </summary>
        internal async Task RunChecksAsync()
        {
            RunProfileDirectoryAccessCheck();
            if (_checkData.Canceled)
            {
                return;
            }
            RunPasswordCheck();
            if (_checkData.Canceled)
            {
                return;
            }
            await RunDatabaseAccessCheckAsync().ConfigureAwait(continueOnCapturedContext: false);
            if (_checkData.Canceled)
            {
                return;
            }
            // The synchronous batch-privilege check runs on a thread-pool thread through Task.Run,
            // so the awaiting caller is not blocked while the logon test runs.
            await Task.Run(new Action(RunBatchJobPrivilegeCheck)).ConfigureAwait(continueOnCapturedContext: false);
            if (_checkData.Canceled)
            {
                return;
            }
            RunAdministratorGroupChecks();
            if (_checkData.Canceled)
            {
                return;
            }
            RunAdministratorSccmChecks();
            if (_checkData.Canceled)
            {
                return;
            }
            await RunWsusConnectionCheckAsync().ConfigureAwait(continueOnCapturedContext: false);
            if (_checkData.Canceled)
            {
                return;
            }
            RunLicenseCheck();
            if (_checkData.Canceled)
            {
                return;
            }
            // HasDatabaseAccess was set by RunDatabaseAccessCheckAsync above; without it no
            // settings are loaded and the manifest check is skipped entirely.
            if (_checkData.HasDatabaseAccess)
            {
                _settingsData = await SettingsDataFactory.GetSettingsForCurrentUserAsync(CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false);
                // When the user's settings say RunDisconnected, the internet manifest download is
                // not attempted and no event is raised for it.
                if (!_settingsData.RunDisconnected)
                {
                    await RunRemoteManifestCheckAsync().ConfigureAwait(continueOnCapturedContext: false);
                }
            }
        }

        /// <summary>
        /// Reports one store on one machine as its own check, so each store and machine pair gets
        /// its own Running and final event. The description is formatted with the store name and
        /// computer name.
        /// </summary>
        private void CheckCertificateStore(string computerName, CertStoreName certStoreName, X509Certificate certificate)
        {
            string format = Properties.Resources.WsusSigningCertificate_2;
            string description = string.Format(CultureInfo.CurrentCulture, format, certStoreName, computerName);
            StartCheck(description);
            CertStoreReader certStoreReader = new CertStoreReader(computerName);
            try
            {
                // Passes only when the certificate taken from the WSUS server is found among the
                // certificates the reader returns for that store.
                bool certificatePresent = certStoreReader.GetCertificates(certStoreName).Contains(certificate);
                if (!certificatePresent)
                {
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.WsusSigningCertInPlaceAndAccessible"));
                }
                // A missing certificate fails with the CertificateNotFound text, while a present
                // one passes with no details.
                EndCheck(certificatePresent ? CheckStatus.Pass : CheckStatus.Fail, description, certificatePresent ? null : Properties.Resources.CertificateNotFound);
            }
            catch (Exception ex)
            {
                // Exceptions for which IsCritical is true are rethrown; any other error from
                // reading the store becomes a failed check that carries the exception message.
                if (ex.IsCritical())
                {
                    throw;
                }
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.WsusSigningCertInPlaceAndAccessible"));
                EndCheck(CheckStatus.Fail, description, ex.Message);
            }
        }

        /// <summary>
        /// Checks the Root store first and then TrustedPublisher, each as a separate check.
        /// </summary>
        private void CheckCertificateStores(string computerName, X509Certificate certificate)
        {
            CheckCertificateStore(computerName, CertStoreName.Root, certificate);
            CheckCertificateStore(computerName, CertStoreName.TrustedPublisher, certificate);
        }

        /// <summary>
        /// Returns null when the lookup fails with access denied or a COM error. Callers treat null
        /// as unknown and fall back to the English group name.
        /// </summary>
        private GroupMember CheckLocalAdministratorsGroup()
        {
            GroupMember groupMember = null;
            try
            {
                // Resolves the group by its well-known built-in Administrators SID instead of by
                // name, so a localized group name is still found on the WSUS server.
                SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
                groupMember = ActiveDirectoryGroup.GetGroupBySid(_checkData.WsusServerName, sid.ToString());
                // Logs an empty name when the lookup returned null.
                Logging.WriteLog(Properties.Resources.LocalizedAdministratorGroupName_1, groupMember == null ? string.Empty : groupMember.Name);
            }
            catch (UnauthorizedAccessException ex)
            {
                Logging.WriteLog(ex.Message);
            }
            catch (COMException comException)
            {
                Logging.WriteLog(comException.Message);
            }
            return groupMember;
        }

        /// <summary>
        /// Only Fail and Warning are logged, with their details; Pass and Running go straight to
        /// the event. Every check reports its outcome through this method.
        /// </summary>
        private void EndCheck(CheckStatus status, string description, string details)
        {
            if (status == CheckStatus.Fail)
            {
                Logging.WriteLog(Properties.Resources.LogError_2, description, details);
            }
            else if (status == CheckStatus.Warning)
            {
                Logging.WriteLog(Properties.Resources.LogWarning_2, description, details);
            }
            OnRaiseConfigurationCheck(status, description, details);
        }

        /// <summary>
        /// Returns the names of groups on the WSUS server that match "*WSUS*", and whether the
        /// lookup worked. A COM error reports this check as Fail. An access-denied error reports it
        /// as a Warning.
        /// In both cases the flag is false and the caller stops the group checks.
        /// </summary>
        private (IList<string>, bool) GetGroupsContainingWsus(string description)
        {
            IList<string> groupNames = null;
            bool success = false;
            try
            {
                groupNames = ActiveDirectoryGroup.GetGroupNames(_checkData.WsusServerName, "*WSUS*");
                success = true;
            }
            catch (UnauthorizedAccessException ex)
            {
                Logging.WriteLog(ex.Message);
                EndCheck(CheckStatus.Warning, description, Properties.Resources.Warning_CannotReadSecurityDatabase);
            }
            catch (COMException comException)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.UserIsMemberOfAdministratorsGroup"));
                EndCheck(CheckStatus.Fail, description, comException.Message);
                success = false;
            }
            return (groupNames, success);
        }

        /// <summary>
        /// The administrators group argument may be null; it is passed through unchanged together
        /// with the configured user account.
        /// </summary>
        private bool IsDomainAdmin(GroupMember administratorsGroup)
        {
            return ActiveDirectoryDomain.IsDomainAdmin(administratorsGroup, _checkData.UserAccount);
        }

        /// <summary>
        /// Matches only members whose PrincipalType is User, searching nested groups too, and
        /// compares the member name to the UPN ignoring case.
        /// </summary>
        private bool IsWsusGroupMember(string groupName, string userPrincipalName)
        {
            try
            {
                // The recursive search means membership through a nested group counts. For
                // example, a user in a domain group that sits inside the local group is found.
                return ActiveDirectoryGroup.GetGroupMembers(_checkData.WsusServerName, groupName, recursive: true).FirstOrDefault((GroupMember member) => member.PrincipalType == PrincipalType.User && string.Equals(member.Name, userPrincipalName, StringComparison.OrdinalIgnoreCase)) != null;
            }
            catch (Exception exception) when (exception is UnauthorizedAccessException || exception is InvalidOperationException || exception is PrincipalException || exception is COMException)
            {
                // The four lookup failures are wrapped in one UserPrincipalException type, so
                // callers catch a single type and can still test the inner exception, as the
                // WSUS-group check does for access denied.
                throw new UserPrincipalException(exception.Message, exception);
            }
        }

        /// <summary>
        /// The null-conditional call makes raising the event a no-op when nothing has subscribed.
        /// </summary>
        private void OnRaiseConfigurationCheck(CheckStatus status, string description, string details)
        {
            RaiseConfigurationCheck?.Invoke(this, new ConfigurationCheckEventArgs(status, description, details));
        }

        /// <summary>
        /// Runs two checks: membership in the local Administrators group, then in the WSUS
        /// administrators group. If the group lookup fails, it returns after the first check's
        /// failure or warning and skips the second check.
        /// </summary>
        private void RunAdministratorGroupChecks()
        {
            GroupMember administratorsGroup = CheckLocalAdministratorsGroup();
            // Falls back to the English name when the SID lookup returned null; that name is used
            // both for display and for the membership test below.
            string administratorsGroupName = (administratorsGroup == null) ? "Administrators" : administratorsGroup.Name;
            string description = string.Format(CultureInfo.CurrentCulture, Properties.Resources.Check_UserIsAMemberOfGroup_1, administratorsGroupName);
            StartCheck(description);
            bool isDomainAdmin = false;
            try
            {
                // A failure here is reported as Fail, but the method continues. The same
                // description can then receive a second final status from the membership test
                // below.
                isDomainAdmin = IsDomainAdmin(administratorsGroup);
            }
            catch (UserPrincipalException domainAdminException)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.UserIsMemberOfAdministratorsGroup"));
                EndCheck(CheckStatus.Fail, description, domainAdminException.InnerException?.Message);
            }
            (IList<string> Names, bool IsPass) wsusGroups = GetGroupsContainingWsus(description);
            IList<string> wsusAdministratorsGroupNames = wsusGroups.Names;
            if (!wsusGroups.IsPass)
            {
                return;
            }
            string wsusAdministratorsGroupName = string.Empty;
            if (wsusAdministratorsGroupNames != null)
            {
                // Picks the first WSUS group whose name contains the administrators group name.
                // For example, with administratorsGroupName "Administrators" the list entry "WSUS
                // Administrators" matches. If nothing matches, the result is null.
                wsusAdministratorsGroupName = wsusAdministratorsGroupNames.FirstOrDefault((string group) => group.Contains(administratorsGroupName));
                Logging.WriteLog(Properties.Resources.LocalizedWsusAdministratorGroupName_1, wsusAdministratorsGroupName);
            }
            // Covers a null list, an empty list or no match, so the second check always has a
            // group name to test.
            if (string.IsNullOrEmpty(wsusAdministratorsGroupName))
            {
                wsusAdministratorsGroupName = "WSUS Administrators";
            }
            // Stays null if the UPN lookup throws; the WSUS-group check below reads that as
            // "cannot read the security database".
            string userUpn = null;
            try
            {
                userUpn = ActiveDirectoryUpn.GetUserPrincipalName(_checkData.UserAccount);
                // The && binds before ||. The check passes when the group lookup returned null and
                // the user is a domain admin. Otherwise it passes only on recursive membership in
                // the group named administratorsGroupName. With a resolved group, isDomainAdmin
                // has no effect.
                bool success = administratorsGroup == null && isDomainAdmin || IsWsusGroupMember(administratorsGroupName, userUpn);
                if (!success)
                {
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.UserIsMemberOfAdministratorsGroup"));
                }
                EndCheck(success ? CheckStatus.Pass : CheckStatus.Fail, description, success ? null : string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_UserIsAMemberOfGroup_1, administratorsGroupName));
            }
            catch (UserPrincipalException upnException)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.UserIsMemberOfAdministratorsGroup"));
                EndCheck(CheckStatus.Fail, description, upnException.InnerException?.Message);
            }
            // The description variable is reused for the second check, so its events carry the
            // WSUS group name.
            description = string.Format(CultureInfo.CurrentCulture, Properties.Resources.Check_UserIsAMemberOfGroup_1, wsusAdministratorsGroupName);
            StartCheck(description);
            // Without a UPN, membership cannot be tested, so the check is reported as a Warning
            // instead of a Fail.
            if (userUpn == null)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.UserIsMemberOfWSUSAdministratorsGroup"));
                EndCheck(CheckStatus.Warning, description, Properties.Resources.Warning_CannotReadSecurityDatabase);
                return;
            }
            try
            {
                bool wsusAdministratorGroupSuccess = IsWsusGroupMember(wsusAdministratorsGroupName, userUpn);
                if (!wsusAdministratorGroupSuccess)
                {
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.UserIsMemberOfWSUSAdministratorsGroup"));
                }
                EndCheck(wsusAdministratorGroupSuccess ? CheckStatus.Pass : CheckStatus.Fail, description, wsusAdministratorGroupSuccess ? null : string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_UserIsAMemberOfGroup_1, wsusAdministratorsGroupName));
            }
            catch (UserPrincipalException accessException) when (accessException.InnerException is UnauthorizedAccessException)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.UserIsMemberOfWSUSAdministratorsGroup"));
                EndCheck(CheckStatus.Warning, description, Properties.Resources.Warning_CannotReadSecurityDatabase);
            }
            catch (UserPrincipalException membershipException)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.UserIsMemberOfWSUSAdministratorsGroup"));
                EndCheck(CheckStatus.Fail, description, membershipException.Message);
            }
        }

        /// <summary>
        /// Passes as soon as any one account succeeds: the user's domain groups or the user account
        /// itself. It fails when none has the required role and scope, or when any non-critical
        /// error occurs.
        /// </summary>
        private void RunAdministratorSccmChecks()
        {
            string description = Properties.Resources.Check_UserHasCorrectSccmSecurity;
            StartCheck(description);
            try
            {
                using SccmCommands sccmCommands = new SccmCommands(_sccmConnection);
                using WindowsIdentity windowsIdentity = new WindowsIdentity(ActiveDirectoryUpn.GetUserPrincipalName(_checkData.UserAccount));
                // Builds a WindowsIdentity from the user's UPN to list the domain groups it
                // belongs to.
                IList<string> domainGroupNames = ActiveDirectoryGroup.GetDomainGroupNames(windowsIdentity);
                // The user account itself is added after the groups, so a role granted directly to
                // the user is checked last.
                domainGroupNames.Add(_checkData.UserAccount);
                foreach (string item in domainGroupNames)
                {
                    // Returning from inside the loop still disposes the SCCM commands and the
                    // identity through the using declarations.
                    if (item.DoesAccountHaveCorrectRoleAndScope(sccmCommands))
                    {
                        EndCheck(CheckStatus.Pass, description, null);
                        return;
                    }
                }
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.UserHasCorrectSccmSecurity"));
                EndCheck(CheckStatus.Fail, description, Properties.Resources.Error_UserHasCorrectSccmSecurity);
            }
            catch (Exception ex)
            {
                if (ex.IsCritical())
                {
                    throw;
                }
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.UserHasCorrectSccmSecurity"));
                EndCheck(CheckStatus.Fail, description, Properties.Resources.Error_UserHasCorrectSccmSecurity);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread through Task.Run from RunChecksAsync.
        /// </summary>
        private void RunBatchJobPrivilegeCheck()
        {
            string description = Properties.Resources.Check_UserHasBatchPrivilege;
            StartCheck(description);
            // A null or empty password cannot be used to build a credential, so the check ends as
            // a Warning instead of a Fail.
            if (_checkData.UserPassword == null || _checkData.UserPassword.Length == 0)
            {
                Logging.WriteLog(Properties.Resources.Warning_PasswordRequiredForThisCheck);
                EndCheck(CheckStatus.Warning, description, Properties.Resources.Warning_PasswordRequiredForThisCheck);
                return;
            }
            try
            {
                // The credential pairs the configured account with its password, which the
                // scheduler uses to test the Log on as a batch job right.
                Credential credential = new Credential(_checkData.UserAccount, _checkData.UserPassword);
                if (SYVIRIO.Controllers.Scheduler.TaskScheduler.HasLogOnAsBatchJobPrivileges(credential))
                {
                    EndCheck(CheckStatus.Pass, description, null);
                    return;
                }
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.UserHasLogOnAsBatchJobRights"));
                EndCheck(CheckStatus.Fail, description, SYVIRIO.ConfigurationChecker.Properties.Resources.Error_UserHasBatchPrivilege);
            }
            catch (Exception ex)
            {
                if (ex.IsCritical())
                {
                    throw;
                }
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.UserHasLogOnAsBatchJobRights"));
                EndCheck(CheckStatus.Fail, description, ex.Message);
            }
        }

        /// <summary>
        /// Compares the certificate's validity window with the current local time and always
        /// reports the window in the details, whether it passes or fails.
        /// </summary>
        private void RunCertificateDateCheck(X509Certificate2 certificate)
        {
            DateTime now = DateTime.Now;
            string description = Properties.Resources.Check_WsusCertificateDate;
            StartCheck(description);
            // Both bounds are strict, so a certificate fails at the exact instant of NotBefore or
            // NotAfter.
            bool isDateValid = now > certificate.NotBefore && now < certificate.NotAfter;
            // The dates are shown as local short dates, for example the start and end days of the
            // validity window, not full timestamps.
            string validDates = string.Format(CultureInfo.CurrentCulture, Properties.Resources.CertValidDates_2, certificate.NotBefore.ToLocalTime().ToShortDateString(), certificate.NotAfter.ToLocalTime().ToShortDateString());
            if (!isDateValid)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.WSUSCertificateExpirationDate"));
            }
            EndCheck(isDateValid ? CheckStatus.Pass : CheckStatus.Fail, description, validDates);
        }

        /// <summary>
        /// Always checks the stores of the machine running this code. The WSUS server's stores are
        /// checked as well only when it is another machine, so a local server is not checked twice.
        /// </summary>
        private void RunCertificatesInStoreCheck(X509Certificate certificate)
        {
            CheckCertificateStores(Environment.MachineName, certificate);
            if (!_checkData.WsusServerName.IsLocalMachine())
            {
                CheckCertificateStores(_checkData.WsusServerName, certificate);
            }
        }

        /// <summary>
        /// Passes only when the database validates as usable and the application settings can be
        /// loaded. The outcome is stored in HasDatabaseAccess for RunChecksAsync.
        /// </summary>
        private async Task RunDatabaseAccessCheckAsync()
        {
            StartCheck(Properties.Resources.DatabaseAccessCheck);
            (DatabaseState State, string Details) databaseValid = await DatabaseValidation.IsDatabaseValidAsync(CancellationToken.None).ConfigureAwait(continueOnCapturedContext: true);
            DatabaseState databaseState = databaseValid.State;
            string message = databaseValid.Details;
            switch (databaseState)
            {
                // Any state other than the two below fails with the validator's details. It clears
                // HasDatabaseAccess but does not set Canceled, so the following checks still run.
                default:
                    Logging.WriteLog(message);
                    EndCheck(CheckStatus.Fail, Properties.Resources.DatabaseAccessCheck, message);
                    _checkData.HasDatabaseAccess = false;
                    break;
                // A schema that needs read-only access is handled like a valid one; loading the
                // settings decides the result.
                case DatabaseState.Valid:
                case DatabaseState.SchemaRequiresReadOnlyAccess:
                    {
                        using (ApplicationSettingsRepository applicationSettingsRepository = new ApplicationSettingsRepository())
                        {
                            try
                            {
                                // Loading the settings proves the account can actually read from
                                // the database, not just that the database validates.
                                await applicationSettingsRepository.LoadAsync(CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false);
                                EndCheck(CheckStatus.Pass, Properties.Resources.DatabaseAccessCheck, string.Empty);
                                _checkData.HasDatabaseAccess = true;
                                break;
                            }
                            catch (Exception exception) when (exception is DatabaseFrameworkException || exception is DataException)
                            {
                                _checkData.HasDatabaseAccess = false;
                                EndCheck(CheckStatus.Fail, Properties.Resources.DatabaseAccessCheck, Properties.Resources.DatabaseAccessFailure);
                                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.HasDatabaseAccess"));
                            }
                            catch (VersionException ex)
                            {
                                _checkData.HasDatabaseAccess = false;
                                EndCheck(CheckStatus.Fail, Properties.Resources.DatabaseAccessCheck, ex.Message);
                                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.HasDatabaseAccess"));
                            }
                        }
                        // Reached only after one of the catch blocks ran. On success, the break
                        // above leaves the switch directly, disposing the repository on the way,
                        // so a load failure is the only path here that cancels the remaining
                        // checks.
                        _checkData.Canceled = true;
                        _checkData.CanceledDueToFailure = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// Refreshes the license state, then reports Fail when unlicensed, Warning when fewer than
        /// 60 days remain, and Pass otherwise.
        /// </summary>
        private void RunLicenseCheck()
        {
            string description = Properties.Resources.Check_License;
            StartCheck(description);
            Licensing.Refresh();
            string message;
            if (Licensing.IsUnlicensed)
            {
                message = Properties.Resources.NotLicensed;
                // An unregistered product keeps the plain NotLicensed message. Otherwise, an
                // expired trial is tested before an expired license, so a product that reports
                // both gets the trial message.
                if (!Licensing.IsUnregistered)
                {
                    if (Licensing.IsTrialExpired)
                    {
                        message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.LicenceHasExpired_1, Properties.Resources.Trial);
                    }
                    else if (Licensing.IsLicenseExpired)
                    {
                        message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.LicenceHasExpired_1, string.Empty);
                    }
                }
                EndCheck(CheckStatus.Fail, description, message);
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.ProductIsLicensed"));
                return;
            }
            int daysToExpiration = Licensing.DaysToExpiration;
            // For example, 45 days gives a Warning and 60 days gives a Pass; both use the same
            // expiration message, chosen by whether a trial is active.
            if (daysToExpiration < 60)
            {
                message = string.Format(CultureInfo.CurrentCulture, Licensing.IsTrialActive ? Properties.Resources.TrialLicenseExpirationNear_1 : Properties.Resources.LicenseExpirationNear_1, daysToExpiration);
                EndCheck(CheckStatus.Warning, description, message);
            }
            else
            {
                message = string.Format(CultureInfo.CurrentCulture, Licensing.IsTrialActive ? Properties.Resources.TrialLicenseExpirationNear_1 : Properties.Resources.LicenseExpirationNear_1, daysToExpiration);
                EndCheck(CheckStatus.Pass, description, message);
            }
        }

        /// <summary>
        /// Does nothing and raises no event when no password was given, so the user sees no
        /// password check at all in that case.
        /// </summary>
        private void RunPasswordCheck()
        {
            if (_checkData.UserPassword == null || _checkData.UserPassword.Length == 0)
            {
                return;
            }
            StartCheck(Properties.Resources.Check_Password);
            string checkPassword = Properties.Resources.Check_Password;
            // An account that cannot be parsed skips the logon and falls through to the failure
            // below.
            if (WindowsAccount.TryParse(_checkData.UserAccount, out WindowsAccount account))
            {
                try
                {
                    using WindowsIdentity windowsIdentity = WindowsIdentityExtensions.LogOnUser(account.UserName, account.Domain, _checkData.UserPassword, LogOnType.LOGON32_LOGON_NETWORK);
                    if (WindowsAccount.TryParse(windowsIdentity.Name, out WindowsAccount identityAccount) && string.Equals(account.Domain, identityAccount.Domain, StringComparison.OrdinalIgnoreCase) && windowsIdentity.IsAuthenticated)
                    {
                        EndCheck(CheckStatus.Pass, checkPassword, string.Empty);
                        return;
                    }
                }
                catch (Win32Exception)
                {
                }
            }
            // Reached when the account cannot be parsed, when the logon throws Win32Exception, or
            // when the identity does not match.
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.UserPasswordIsCorrect"));
            EndCheck(CheckStatus.Fail, checkPassword, Properties.Resources.Error_UserOrPasswordIncorrect);
        }

        /// <summary>
        /// Proves the profile directory is writable, readable and deletable by round-tripping a
        /// small marker file.
        /// </summary>
        private void RunProfileDirectoryAccessCheck()
        {
            // The file name is only built when the directory is known; a null directory is
            // reported just below.
            string fileName = _checkData.ProfileDirectory == null ? null : Path.Combine(_checkData.ProfileDirectory, "configcheck.txt");
            // "?" stands in for the directory name in the description when it is unknown.
            string description = string.Format(CultureInfo.CurrentCulture, Properties.Resources.Check_ProfileDirectoryAccess_1, _checkData.ProfileDirectory ?? "?");
            StartCheck(description);
            if (_checkData.ProfileDirectory == null)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.ProfileDirectoryAccessCheck"));
                EndCheck(CheckStatus.Fail, description, Properties.Resources.CouldNotGetProfileDirectory);
                _checkData.Canceled = true;
                _checkData.CanceledDueToFailure = true;
                return;
            }
            try
            {
                // Write failures cancel the remaining checks, because later work relies on this
                // directory.
                File.WriteAllText(fileName, Properties.Resources.StatusRunning);
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.ProfileDirectoryAccessCheck"));
                EndCheck(CheckStatus.Fail, description, Properties.Resources.ErrorWriting);
                _checkData.Canceled = true;
                _checkData.CanceledDueToFailure = true;
                return;
            }
            try
            {
                // The content read back must equal what was written, ignoring case; any other
                // content fails the check.
                if (!string.Equals(File.ReadAllText(fileName), Properties.Resources.StatusRunning, StringComparison.OrdinalIgnoreCase))
                {
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.ProfileDirectoryAccessCheck"));
                    EndCheck(CheckStatus.Fail, description, Properties.Resources.ErrorReading);
                    return;
                }
            }
            catch (Exception readException) when (readException is IOException || readException is UnauthorizedAccessException)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.ProfileDirectoryAccessCheck"));
                EndCheck(CheckStatus.Fail, description, Properties.Resources.ErrorReading);
                _checkData.Canceled = true;
                _checkData.CanceledDueToFailure = true;
                return;
            }
            try
            {
                // The marker file is removed so that repeated runs leave nothing behind; a delete
                // failure also cancels the run.
                File.Delete(fileName);
            }
            catch (Exception deleteException) when (deleteException is IOException || deleteException is UnauthorizedAccessException)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.ProfileDirectoryAccessCheck"));
                EndCheck(CheckStatus.Fail, description, Properties.Resources.ErrorDeleting);
                _checkData.Canceled = true;
                _checkData.CanceledDueToFailure = true;
                return;
            }
            EndCheck(CheckStatus.Pass, description, string.Empty);
        }

        /// <summary>
        /// Publishes a test update to WSUS, then expires and deletes it. A pass means the user can
        /// publish with this signing certificate.
        /// </summary>
        private async Task RunPublishUpdateCheckAsync(X509Certificate2 cert)
        {
            string description = string.Format(CultureInfo.CurrentCulture, Properties.Resources.Check_PublishUpdate_1, _checkData.UserAccount);
            StartCheck(description);
            if (cert == null)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.UpdateCanBePublished"));
                EndCheck(CheckStatus.Fail, description, Properties.Resources.CertificateLoadError);
                return;
            }
            // GetTempFileName creates the file, which is then overwritten with the embedded test
            // package definition.
            string tempFileName = Path.GetTempFileName();
            Assembly assembly = Assembly.GetExecutingAssembly();
            SoftwareDistributionPackage package;
            try
            {
                // Copies the embedded test1.xml into the temp file, because
                // SoftwareDistributionPackage is built from a path.
                using (Stream source = assembly.GetManifestResourceStream("SYVIRIO.ConfigurationChecker.Resources.test1.xml"))
                {
                    using Stream stream = File.Create(tempFileName);
                    await source.CopyToAsync(stream).ConfigureAwait(continueOnCapturedContext: true);
                }
                package = new SoftwareDistributionPackage(tempFileName);
            }
            catch (FileNotFoundException ex)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.UpdateCanBePublished"));
                EndCheck(CheckStatus.Fail, description, ex.Message);
                return;
            }
            // A fresh folder with a random name holds only the test executable, so publishing from
            // that folder picks up nothing else.
            string tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(tempFolder);
            string testApp = Path.Combine(tempFolder, "SCUPTestApp.exe");
            using (Stream source2 = assembly.GetManifestResourceStream("SYVIRIO.ConfigurationChecker.Resources.SCUPTestApp.exe"))
            {
                using Stream stream2 = File.Create(testApp);
                await source2.CopyToAsync(stream2).ConfigureAwait(continueOnCapturedContext: true);
            }
            try
            {
                // The update server, downloader and publisher are all built from the same server
                // name, port and SSL setting as the connection check.
                IUpdateServer updateServer = AdminProxy.GetUpdateServer(_checkData.WsusServerName, _checkData.PortSelection.IsSsl, _checkData.PortSelection.PortNumber);
                PackageDownloader packageDownloader = new PackageDownloader(Path.GetTempPath());
                PackagePublisher packagePublisher = new PackagePublisher(_checkData.WsusServerName, _checkData.PortSelection.PortNumber, _checkData.PortSelection.IsSsl, packageDownloader);
                await packagePublisher.ConnectAsync().ConfigureAwait(continueOnCapturedContext: false);
                using UpdatePublisher updatePublisher = new UpdatePublisher(updateServer, tempFileName);
                // The UpdatePublisher is disposed when the try block ends, through its using
                // declaration.
                updatePublisher.PublishPackage(tempFolder, null);
                // The test package is expired and then deleted from the server, so a successful
                // run does not leave the test update published.
                packagePublisher.ExpirePackage(new UpdateRevisionId(package.PackageId));
                updateServer.DeleteUpdate(package.PackageId);
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.UpdateCanBePublished"));
                EndCheck(CheckStatus.Pass, description, string.Empty);
            }
            catch (Exception publishException)
            {
                if (publishException.IsCritical())
                {
                    throw;
                }
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.UpdateCanBePublished"));
                EndCheck(CheckStatus.Fail, description, publishException.Message + " " + publishException.InnerException?.Message);
            }
            finally
            {
                // The executable is deleted before its folder, because Directory.Delete without
                // the recursive flag works only on an empty folder.
                File.Delete(testApp);
                Directory.Delete(tempFolder);
                File.Delete(tempFileName);
            }
        }

        /// <summary>
        /// Passes only when the manifest request succeeds and a single read of the response returns
        /// the full 1000-byte buffer. A shorter first read counts as failure. Only
        /// HttpRequestException and a timed-out request are caught here.
        /// </summary>
        private async Task RunRemoteManifestCheckAsync()
        {
            string description = string.Format(CultureInfo.CurrentCulture, SYVIRIO.ConfigurationChecker.Properties.Resources.Check_RetrieveCatalog_1, SYVIRIO.Branding.Branded.ShortProductName);
            StartCheck(description);
            bool success;
            // Uses the shared default client instead of creating one for this request.
            HttpClient defaultHttpClient = HttpExtensions.DefaultHttpClient;
            try
            {
                using (HttpResponseMessage response = await defaultHttpClient.GetAsync(PropertiesController.ManifestUri, CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        success = false;
                    }
                    else
                    {
                        using Stream httpStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(continueOnCapturedContext: false);
                        byte[] goodEnough = new byte[1000];
                        success = await httpStream.ReadAsync(goodEnough, 0, goodEnough.Length).ConfigureAwait(continueOnCapturedContext: false) == goodEnough.Length;
                    }
                }
            }
            catch (HttpRequestException ex)
            {
                success = false;
                Logging.WriteExceptionAndInnerExceptions(ex);
            }
            catch (TaskCanceledException timeoutException)
            {
                success = false;
                Logging.WriteExceptionAndInnerExceptions(timeoutException);
            }
            // Telemetry is published only on failure; the event is raised either way.
            if (!success)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.RetrieveQuameniaCatalogFromInternet"));
            }
            EndCheck(success ? CheckStatus.Pass : CheckStatus.Fail, description, success ? null : SYVIRIO.ConfigurationChecker.Properties.Resources.Error_CouldNotRetrieveCatalog);
        }

        /// <summary>
        /// Validates only that a signing certificate exists. The date and store checks run only
        /// when it does.
        /// </summary>
        private void RunWsusCertificateCheck(X509Certificate2 cert)
        {
            string description = Properties.Resources.Check_WsusSigningCertificate;
            StartCheck(description);
            if (cert == null)
            {
                EndCheck(CheckStatus.Fail, description, Properties.Resources.CertificateLoadError);
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.WSUSSigningCertificateInPlace"));
                return;
            }
            // The details show the certificate subject and serial number, so the user can tell
            // which certificate was found.
            string details = string.Format(CultureInfo.CurrentCulture, Properties.Resources.Format_CertSerialNumber_2, cert.Subject, cert.SerialNumber);
            EndCheck(CheckStatus.Pass, description, details);
            RunCertificateDateCheck(cert);
            RunCertificatesInStoreCheck(cert);
        }

        /// <summary>
        /// The WSUS connection gates the signing-certificate and publish checks. They run only
        /// after a successful connection, under the user's identity when a password was given.
        /// </summary>
        private async Task RunWsusConnectionCheckAsync()
        {
            string description = Properties.Resources.Check_ConnectToWsusServer;
            StartCheck(description);
            bool success;
            IWsusConnection wsusServer;
            try
            {
                wsusServer = await new WsusConnectionFactory().ConnectAsync(new WsusServer(_checkData.WsusServerName, _checkData.PortSelection.PortNumber, _checkData.PortSelection.IsSsl)).ConfigureAwait(continueOnCapturedContext: false);
                // A null connection counts as failure; the method returns below without running
                // the dependent checks.
                success = wsusServer != null;
                if (!success)
                {
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.ConnectionToWSUS"));
                }
                EndCheck(success ? CheckStatus.Pass : CheckStatus.Fail, description, success ? null : Properties.Resources.Error_ConnectToWsusServer);
            }
            catch (Exception ex)
            {
                if (ex.IsCritical())
                {
                    throw;
                }
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.ConnectionToWSUS"));
                EndCheck(CheckStatus.Fail, description, ex.Message);
                // A connection error ends here, so the dependent checks are not attempted.
                return;
            }
            if (!success)
            {
                return;
            }
            // The certificate is disposed when this block ends, after both dependent checks have
            // used it.
            using (X509Certificate2 cert = wsusServer.SigningCertificate())
            {
                // Plain HTTP is reported as its own Warning under a separate description, with no
                // Running event first.
                if (!_checkData.PortSelection.IsSsl)
                {
                    EndCheck(CheckStatus.Warning, Properties.Resources.Check_SecureConnection, Properties.Resources.Warning_SecureConnection);
                }
                // With a password, the dependent checks run while impersonating the user. Without
                // one, they run under the current identity below.
                if (_checkData.UserPassword != null && _checkData.UserPassword.Length > 0)
                {
                    try
                    {
                        using WindowsIdentity windowsIdentity = NetworkCredentials.GetWindowsIdentityForUser(_checkData.UserAccount, _checkData.UserPassword);
                        using (windowsIdentity.Impersonate())
                        {
                            if (!_checkData.Canceled)
                            {
                                RunWsusCertificateCheck(cert);
                            }
                            // The publish check runs only when a certificate was loaded and
                            // nothing has cancelled the run.
                            if (!_checkData.Canceled && cert != null)
                            {
                                await RunPublishUpdateCheckAsync(cert).ConfigureAwait(continueOnCapturedContext: false);
                            }
                            // Returns so that the non-impersonated checks below do not run a
                            // second time after a successful impersonated run.
                            return;
                        }
                    }
                    catch (IOException ioException)
                    {
                        // This specific HResult is reported as an invalid user name or password;
                        // any other IOException reports its own message.
                        if (ioException.HResult == -2147023570)
                        {
                            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.ConnectionToWSUS"));
                            EndCheck(CheckStatus.Fail, description, Properties.Resources.InvalidUserNameOrPassword);
                        }
                        else
                        {
                            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.ConnectionToWSUS"));
                            EndCheck(CheckStatus.Fail, description, ioException.Message);
                        }
                        return;
                    }
                    catch (FormatException)
                    {
                        StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Critical, "configurationChecker.CheckFail.ConnectionToWSUS"));
                        EndCheck(CheckStatus.Fail, description, Properties.Resources.CouldNotParseUserAccount);
                    }
                }
                if (!_checkData.Canceled)
                {
                    RunWsusCertificateCheck(cert);
                }
                if (!_checkData.Canceled && cert != null)
                {
                    await RunPublishUpdateCheckAsync(cert).ConfigureAwait(continueOnCapturedContext: false);
                }
            }
        }

        /// <summary>
        /// Raises only the Running notice, with null details; the matching EndCheck call supplies
        /// the final status.
        /// </summary>
        private void StartCheck(string description)
        {
            OnRaiseConfigurationCheck(CheckStatus.Running, description, null);
        }
    }
}
