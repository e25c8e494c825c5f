// Stand-in for the Task Scheduler 2.0 COM interop (TaskSchd.Interop): the interfaces, enums and
// structures its callers use, with only the members they call.
using System;
using System.Collections;

namespace TaskSchd.Interop
{
    public enum _TASK_ACTION_TYPE { TASK_ACTION_EXEC = 0, TASK_ACTION_COM_HANDLER = 5, TASK_ACTION_SEND_EMAIL = 6, TASK_ACTION_SHOW_MESSAGE = 7 }

    public enum _TASK_TRIGGER_TYPE2
    {
        TASK_TRIGGER_EVENT = 0, TASK_TRIGGER_TIME = 1, TASK_TRIGGER_DAILY = 2, TASK_TRIGGER_WEEKLY = 3, TASK_TRIGGER_MONTHLY = 4,
        TASK_TRIGGER_MONTHLYDOW = 5, TASK_TRIGGER_IDLE = 6, TASK_TRIGGER_REGISTRATION = 7, TASK_TRIGGER_BOOT = 8, TASK_TRIGGER_LOGON = 9
    }

    public enum _TASK_LOGON_TYPE { TASK_LOGON_NONE = 0, TASK_LOGON_PASSWORD = 1, TASK_LOGON_S4U = 2, TASK_LOGON_INTERACTIVE_TOKEN = 3, TASK_LOGON_GROUP = 4, TASK_LOGON_SERVICE_ACCOUNT = 5 }

    public enum _TASK_STATE { TASK_STATE_UNKNOWN = 0, TASK_STATE_DISABLED = 1, TASK_STATE_QUEUED = 2, TASK_STATE_READY = 3, TASK_STATE_RUNNING = 4 }

    /// <summary>
    /// The interop's enum also has TASK_VALIDATE_ONLY (1), TASK_DISABLE (8) and further flags,
    /// which are not defined here.
    /// </summary>
    public enum _TASK_CREATION { TASK_CREATE = 2, TASK_UPDATE = 4, TASK_CREATE_OR_UPDATE = 6 }

    public struct _SYSTEMTIME
    {
        public ushort wYear;
        public ushort wMonth;
        public ushort wDayOfWeek;
        public ushort wDay;
        public ushort wHour;
        public ushort wMinute;
        public ushort wSecond;
        public ushort wMilliseconds;
    }

    public interface IAction { _TASK_ACTION_TYPE Type { get; } }

    public interface IExecAction : IAction
    {
        string Path { get; set; }
        string Arguments { get; set; }
        string WorkingDirectory { get; set; }
    }

    public interface IComHandlerAction : IAction
    {
        string ClassId { get; set; }
        string Data { get; set; }
    }

    public interface IActionCollection : IEnumerable
    {
        int Count { get; }
        IAction Create(_TASK_ACTION_TYPE type);
        void Clear();
    }

    public interface IRepetitionPattern { string Interval { get; set; } }

    public interface ITrigger
    {
        _TASK_TRIGGER_TYPE2 Type { get; }
        bool Enabled { get; set; }
        string StartBoundary { get; set; }
        string EndBoundary { get; set; }
        string ExecutionTimeLimit { get; set; }
        IRepetitionPattern Repetition { get; }
    }

    public interface IBootTrigger : ITrigger { string Delay { get; set; } }

    public interface IRegistrationTrigger : ITrigger { string Delay { get; set; } }

    public interface ITimeTrigger : ITrigger { string RandomDelay { get; set; } }

    public interface IWeeklyTrigger : ITrigger
    {
        short DaysOfWeek { get; set; }
        short WeeksInterval { get; set; }
    }

    public interface IMonthlyTrigger : ITrigger { int DaysOfMonth { get; set; } }

    public interface IMonthlyDOWTrigger : ITrigger
    {
        short DaysOfWeek { get; set; }
        short MonthsOfYear { get; set; }
        short WeeksOfMonth { get; set; }
        bool RunOnLastWeekOfMonth { get; set; }
    }

    public interface ITriggerCollection : IEnumerable
    {
        int Count { get; }
        ITrigger Create(_TASK_TRIGGER_TYPE2 type);
        void Clear();
    }

    public interface IPrincipal
    {
        string UserId { get; set; }
        _TASK_LOGON_TYPE LogonType { get; set; }
    }

    public interface IRegistrationInfo
    {
        string Author { get; set; }
        string Date { get; set; }
        string Description { get; set; }
    }

    public interface ITaskSettings
    {
        bool Enabled { get; set; }
        bool Hidden { get; set; }
        string DeleteExpiredTaskAfter { get; set; }
        string ExecutionTimeLimit { get; set; }
    }

    public interface ITaskDefinition
    {
        IActionCollection Actions { get; }
        ITriggerCollection Triggers { get; }
        IPrincipal Principal { get; }
        IRegistrationInfo RegistrationInfo { get; }
        ITaskSettings Settings { get; }
        string Data { get; set; }
        string XmlText { get; set; }
    }

    public interface IRunningTask { string Path { get; } }

    public interface IRegisteredTask
    {
        string Name { get; }
        string Path { get; }
        _TASK_STATE State { get; }
        bool Enabled { get; set; }
        ITaskDefinition Definition { get; }
        int LastTaskResult { get; }
        DateTime LastRunTime { get; }
        DateTime NextRunTime { get; }
        IRunningTask Run(object parameters);
        void Stop(int flags);
        void GetRunTimes(ref _SYSTEMTIME pstStart, ref _SYSTEMTIME pstEnd, ref uint pCount, IntPtr pRunTimes);
    }

    public interface IRegisteredTaskCollection : IEnumerable { int Count { get; } }

    public interface ITaskFolderCollection : IEnumerable { int Count { get; } }

    public interface ITaskFolder
    {
        string Name { get; }
        string Path { get; }
        ITaskFolder GetFolder(string path);
        ITaskFolderCollection GetFolders(int flags);
        ITaskFolder CreateFolder(string subFolderName, object sddl);
        void DeleteFolder(string subFolderName, int flags);
        IRegisteredTask GetTask(string path);
        IRegisteredTaskCollection GetTasks(int flags);
        void DeleteTask(string name, int flags);
        IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition pDefinition, int flags, object userId, object password, _TASK_LOGON_TYPE logonType, object sddl);
        string GetSecurityDescriptor(int securityInformation);
    }

    /// <summary>
    /// These are plain interfaces without the ComImport and Guid attributes that the interop
    /// assembly's interfaces carry, so a Task Scheduler COM object can't be cast to them.
    /// </summary>
    public interface ITaskService
    {
        void Connect(object serverName, object user, object domain, object password);
        bool Connected { get; }
        ITaskFolder GetFolder(string path);
        ITaskDefinition NewTask(uint flags);
    }
}
