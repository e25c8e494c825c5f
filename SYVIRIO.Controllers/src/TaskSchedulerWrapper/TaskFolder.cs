using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.AccessControl;
using MELRERO.Core.Security;
using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// A folder of registered tasks. This class cannot be inherited.
  /// </summary>
  public sealed class TaskFolder : IDisposable
  {
    private const string LocalSystem = "SYSTEM";
    private readonly ITaskFolder _folder;

    internal TaskFolder(ITaskFolder folder)
    {
      _folder = folder;
    }

    public string Name => _folder.Name;

    public string Path => _folder.Path;

    /// <summary>
    /// Creates a folder below this one; a path creates the folders along it.
    /// </summary>
    public TaskFolder Create(string path, string securityDescriptor) => new TaskFolder(_folder.CreateFolder(path, securityDescriptor));

    public void DeleteFolder(string name) => _folder.DeleteFolder(name, 0);

    public void DeleteTask(string name) => _folder.DeleteTask(name, 0);

    public TaskFolderCollection GetFolders() => new TaskFolderCollection(_folder.GetFolders(0));

    /// <summary>
    /// The registered tasks of this folder, hidden ones included.
    /// </summary>
    public RegisteredTaskCollection GetTasks() => new RegisteredTaskCollection(_folder.GetTasks(1));

    public RegisteredTaskCollection GetTasks(bool includeHidden) => new RegisteredTaskCollection(_folder.GetTasks(includeHidden ? 1 : 0));

    public string GetSecurityDescriptorSddlForm(SecurityInfos securityInfos) => _folder.GetSecurityDescriptor((int)securityInfos);

    /// <summary>
    /// Registers (creates or updates) the task under the given credential: the local system account
    /// runs as a service account, an account given without a password by its logon session (while it
    /// is logged on), any other account by its password.
    /// </summary>
    public RegisteredTask RegisterTaskDefinition(string name, TaskDefinition definition, Credential credential)
    {
      if (credential == null || string.Equals(credential.UserName, LocalSystem, StringComparison.OrdinalIgnoreCase))
      {
        return new RegisteredTask(_folder.RegisterTaskDefinition(name, definition.ComObject, (int)_TASK_CREATION.TASK_CREATE_OR_UPDATE,
          LocalSystem, null, _TASK_LOGON_TYPE.TASK_LOGON_SERVICE_ACCOUNT, null));
      }

      if (credential.Password == null || credential.Password.Length == 0)
      {
        return new RegisteredTask(_folder.RegisterTaskDefinition(name, definition.ComObject, (int)_TASK_CREATION.TASK_CREATE_OR_UPDATE,
          credential.UserName, null, _TASK_LOGON_TYPE.TASK_LOGON_INTERACTIVE_TOKEN, null));
      }

      using (SecureString password = credential.Password.FromSecureData())
      {
        IntPtr bstr = Marshal.SecureStringToBSTR(password);
        try
        {
          return new RegisteredTask(_folder.RegisterTaskDefinition(name, definition.ComObject, (int)_TASK_CREATION.TASK_CREATE_OR_UPDATE,
            credential.UserName, Marshal.PtrToStringBSTR(bstr), _TASK_LOGON_TYPE.TASK_LOGON_PASSWORD, null));
        }
        finally
        {
          Marshal.ZeroFreeBSTR(bstr);
        }
      }
    }

    public void Dispose()
    {
      ComRelease.Release(_folder);
    }
  }
}
