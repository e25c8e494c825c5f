/*
 * Manages Windows services through the service control manager: it looks services up through
 * ServiceController, and creates and deletes them through native calls. Both native paths open the
 * manager through OpenManager with just the access they need. They then create or open the service
 * handle under it and close both handles in using blocks, the service first. A failed native step
 * throws a Win32Exception.
 */
using System;
using System.ComponentModel;
using System.ServiceProcess;
using MELRERO.Core.Win32;

namespace MELRERO.Core
{
    /// <summary>
    /// Creates, finds and deletes Windows services, on this machine or another one.
    /// </summary>
    public static class ServiceControllerExtensions
    {
        public static bool Exists(string serviceName, string machineName)
        {
            Argument.NotNullOrEmpty(serviceName, nameof(serviceName));
            // Controllers are disposed as the loop visits them, and names match without regard to
            // case, so "Spooler" finds "spooler".
            foreach (ServiceController service in ServiceController.GetServices(machineName))
            {
                using (service)
                {
                    if (string.Equals(service.ServiceName, serviceName, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Installs the service, running as LocalSystem.
        /// </summary>
        public static void CreateService(string machineName, string binaryPath, string serviceName, string displayName, ServiceStartMode startMode, ServiceType serviceType)
        {
            Argument.NotNullOrEmpty(binaryPath, nameof(binaryPath));
            Argument.NotNullOrEmpty(serviceName, nameof(serviceName));

            // The null account name leaves the service running as LocalSystem, and an invalid
            // service handle means creation failed.
            using (SafeServiceHandle manager = OpenManager(machineName, NativeMethods.SC_MANAGER_CREATE_SERVICE))
            using (SafeServiceHandle service = NativeMethods.CreateService(manager, serviceName, displayName, NativeMethods.SERVICE_ALL_ACCESS,
                (uint)serviceType, (uint)startMode, NativeMethods.SERVICE_ERROR_NORMAL, binaryPath, null, IntPtr.Zero, null, null, null))
            {
                if (service.IsInvalid)
                    throw new Win32Exception();
            }
        }

        /// <summary>
        /// Marks the service for deletion; it goes once it has stopped and all its handles are closed.
        /// </summary>
        public static void DeleteService(ServiceController controller)
        {
            Argument.NotNull(controller, nameof(controller));

            using (SafeServiceHandle manager = OpenManager(controller.MachineName, NativeMethods.SC_MANAGER_CONNECT))
            using (SafeServiceHandle service = NativeMethods.OpenService(manager, controller.ServiceName, NativeMethods.DELETE))
            {
                // DeleteService is called only when OpenService gave a valid handle, and a failure
                // at either step throws.
                if (service.IsInvalid || !NativeMethods.DeleteService(service))
                    throw new Win32Exception();
            }
        }

        private static SafeServiceHandle OpenManager(string machineName, uint access)
        {
            // The "." that ServiceController uses for the local machine is passed as null, which
            // the service control manager takes as this machine.
            SafeServiceHandle manager = NativeMethods.OpenSCManager(machineName == "." ? null : machineName, null, access);
            if (manager.IsInvalid)
                throw new Win32Exception();
            return manager;
        }
    }
}
