using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using MELRERO.Core;

namespace MELRERO.Deployment.Distribution
{
    /// <summary>
    /// Creates, finds and deletes Windows services on a machine through its service control manager.
    /// </summary>
    internal static class ServiceControllerExtensions
    {
        private const uint ScManagerAllAccess = 0xF003F;
        private const uint ServiceAllAccess = 0xF01FF;
        private const uint DeleteAccess = 0x10000;
        private const uint ServiceErrorNormal = 1;

        /// <summary>
        /// Returns whether a service of that name is installed on the machine.
        /// </summary>
        internal static bool Exists(string serviceName, string machineName)
        {
            Argument.NotNullOrEmpty(serviceName, nameof(serviceName));

            return ServiceController.GetServices(machineName)
                .Any(service => string.Equals(service.ServiceName, serviceName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Installs a service on the machine.
        /// </summary>
        internal static void CreateService(string machineName, string binaryPath, string serviceName, string displayName, ServiceStartMode startMode, ServiceType serviceType)
        {
            Argument.NotNullOrEmpty(binaryPath, nameof(binaryPath));
            Argument.NotNullOrEmpty(serviceName, nameof(serviceName));

            IntPtr manager = OpenManager(machineName);
            try
            {
                IntPtr service = NativeCreateService(manager, serviceName, displayName, ServiceAllAccess, (uint)serviceType, (uint)startMode,
                    ServiceErrorNormal, binaryPath, null, IntPtr.Zero, null, null, null);
                if (service == IntPtr.Zero)
                    throw new Win32Exception();
                CloseServiceHandle(service);
            }
            finally
            {
                CloseServiceHandle(manager);
            }
        }

        /// <summary>
        /// Marks the service of the controller for deletion from its machine.
        /// </summary>
        internal static void DeleteService(ServiceController controller)
        {
            Argument.NotNull(controller, nameof(controller));

            IntPtr manager = OpenManager(controller.MachineName);
            try
            {
                IntPtr service = OpenService(manager, controller.ServiceName, DeleteAccess);
                if (service == IntPtr.Zero)
                    throw new Win32Exception();
                try
                {
                    if (!NativeDeleteService(service))
                        throw new Win32Exception();
                }
                finally
                {
                    CloseServiceHandle(service);
                }
            }
            finally
            {
                CloseServiceHandle(manager);
            }
        }

        private static IntPtr OpenManager(string machineName)
        {
            IntPtr manager = OpenSCManager(machineName == "." ? null : machineName, null, ScManagerAllAccess);
            if (manager == IntPtr.Zero)
                throw new Win32Exception();
            return manager;
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr OpenSCManager(string machineName, string databaseName, uint desiredAccess);

        [DllImport("advapi32.dll", EntryPoint = "CreateServiceW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr NativeCreateService(IntPtr manager, string serviceName, string displayName, uint desiredAccess, uint serviceType,
            uint startType, uint errorControl, string binaryPathName, string loadOrderGroup, IntPtr tagId, string dependencies, string serviceStartName, string password);

        [DllImport("advapi32.dll", EntryPoint = "OpenServiceW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr OpenService(IntPtr manager, string serviceName, uint desiredAccess);

        [DllImport("advapi32.dll", EntryPoint = "DeleteService", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool NativeDeleteService(IntPtr service);

        [DllImport("advapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool CloseServiceHandle(IntPtr handle);
    }
}
