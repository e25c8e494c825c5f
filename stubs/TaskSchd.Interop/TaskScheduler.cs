// Stand-in for the Task Scheduler 2.0 COM interop (TaskSchd.Interop): the task service and its
// folders. There is no Windows Task Scheduler here, so folders are directories and registered
// tasks are files holding the definition's XmlText, under the folder that the environment
// variable TASKSCHD_INTEROP_STORE names (else TaskSchd.Interop in the local application data).
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace TaskSchd.Interop
{
    public class TaskSchedulerClass : ITaskService
    {
        internal static string StoreRoot =>
            Environment.GetEnvironmentVariable("TASKSCHD_INTEROP_STORE") is string root && root.Length > 0
                ? root
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaskSchd.Interop");

        public bool Connected { get; private set; }

        /// <summary>
        /// Connect ignores all four arguments in this stub and only makes the store folder, so no
        /// remote computer or other account is reached, unlike Task Scheduler, which connects to
        /// the named computer with the given credentials.
        /// </summary>
        public void Connect(object serverName, object user, object domain, object password)
        {
            Directory.CreateDirectory(StoreRoot);
            Connected = true;
        }

        public ITaskFolder GetFolder(string path)
        {
            if (!Connected) throw new COMException("The Task Scheduler service is not connected.", unchecked((int)0x80041319));
            return new TaskFolder("\\").GetFolder(path);
        }

        public ITaskDefinition NewTask(uint flags) => new TaskDefinition();
    }

    public class TaskFolder : ITaskFolder
    {
        private const string DefaultSddl = "O:BAG:SYD:(A;OICI;FA;;;BA)(A;OICI;FA;;;SY)";
        private const string TaskExtension = ".task.xml";

        internal TaskFolder(string path) { Path = path; }

        public string Path { get; }

        public string Name => Path == "\\" ? "\\" : Path.Substring(Path.LastIndexOf('\\') + 1);

        internal string Directory => System.IO.Path.Combine(new[] { TaskSchedulerClass.StoreRoot }
            .Concat(Path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries)).ToArray());

        private string Combine(string name) => (Path == "\\" ? "" : Path) + "\\" + name.Trim('\\');

        public ITaskFolder GetFolder(string path)
        {
            var folder = path.StartsWith("\\", StringComparison.Ordinal) ? new TaskFolder("\\" + path.Trim('\\')) : new TaskFolder(Combine(path));
            if (folder.Path == "\\\\" ) folder = new TaskFolder("\\");
            if (!System.IO.Directory.Exists(folder.Directory))
                throw new FileNotFoundException("The system cannot find the file specified.", path);
            return folder;
        }

        public ITaskFolderCollection GetFolders(int flags) =>
            new Items(System.IO.Directory.GetDirectories(Directory).OrderBy(d => d, StringComparer.OrdinalIgnoreCase)
                .Select(d => (object)new TaskFolder(Combine(System.IO.Path.GetFileName(d)))).ToArray());

        public ITaskFolder CreateFolder(string subFolderName, object sddl)
        {
            var folder = new TaskFolder(Combine(subFolderName));
            if (System.IO.Directory.Exists(folder.Directory))
                throw new COMException("Cannot create a file when that file already exists.", unchecked((int)0x800700B7));
            System.IO.Directory.CreateDirectory(folder.Directory);
            return folder;
        }

        public void DeleteFolder(string subFolderName, int flags)
        {
            var folder = new TaskFolder(Combine(subFolderName));
            if (!System.IO.Directory.Exists(folder.Directory))
                throw new FileNotFoundException("The system cannot find the file specified.", subFolderName);
            if (System.IO.Directory.EnumerateFileSystemEntries(folder.Directory).Any())
                throw new COMException("The directory is not empty.", unchecked((int)0x80070091));
            System.IO.Directory.Delete(folder.Directory);
        }

        public IRegisteredTask GetTask(string path)
        {
            string file = System.IO.Path.Combine(Directory, path.Trim('\\') + TaskExtension);
            if (!File.Exists(file)) throw new FileNotFoundException("The system cannot find the file specified.", path);
            return new RegisteredTask(this, path.Trim('\\'));
        }

        /// <summary>
        /// The flags are ignored here, so hidden tasks are listed too, whereas Task Scheduler lists
        /// them only when TASK_ENUM_HIDDEN is passed.
        /// </summary>
        public IRegisteredTaskCollection GetTasks(int flags) =>
            new Items(System.IO.Directory.GetFiles(Directory, "*" + TaskExtension).OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                .Select(f => (object)new RegisteredTask(this, System.IO.Path.GetFileName(f).Substring(0, System.IO.Path.GetFileName(f).Length - TaskExtension.Length)))
                .ToArray());

        public void DeleteTask(string name, int flags)
        {
            string file = System.IO.Path.Combine(Directory, name.Trim('\\') + TaskExtension);
            if (!File.Exists(file)) throw new FileNotFoundException("The system cannot find the file specified.", name);
            File.Delete(file);
            File.Delete(file + ".run");
        }

        /// <summary>
        /// The password and sddl are ignored in this stub, unlike Task Scheduler, which checks the
        /// credentials for the logon type and applies the descriptor.
        /// </summary>
        public IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition pDefinition, int flags, object userId, object password, _TASK_LOGON_TYPE logonType, object sddl)
        {
            string name = string.IsNullOrEmpty(path) ? Guid.NewGuid().ToString("B") : path.Trim('\\');
            string file = System.IO.Path.Combine(Directory, name + TaskExtension);
            if (File.Exists(file) && (flags & (int)_TASK_CREATION.TASK_UPDATE) == 0)
                throw new COMException("Cannot create a file when that file already exists.", unchecked((int)0x800700B7));
            pDefinition.Principal.UserId = userId as string ?? pDefinition.Principal.UserId;
            pDefinition.Principal.LogonType = logonType;
            File.WriteAllText(file, pDefinition.XmlText);
            return new RegisteredTask(this, name);
        }

        /// <summary>
        /// One fixed descriptor comes back for every folder, whatever securityInformation asks for,
        /// unlike Task Scheduler, which returns the folder's own.
        /// </summary>
        public string GetSecurityDescriptor(int securityInformation) => DefaultSddl;

        internal string TaskFile(string name) => System.IO.Path.Combine(Directory, name + TaskExtension);
    }

    public class RegisteredTask : IRegisteredTask
    {
        private readonly TaskFolder _folder;
        private TaskDefinition _definition;

        internal RegisteredTask(TaskFolder folder, string name)
        {
            _folder = folder;
            Name = name;
        }

        public string Name { get; }

        public string Path => (_folder.Path == "\\" ? "" : _folder.Path) + "\\" + Name;

        private string RunFile => _folder.TaskFile(Name) + ".run";

        public ITaskDefinition Definition
        {
            get
            {
                if (_definition == null)
                {
                    _definition = new TaskDefinition();
                    _definition.XmlText = File.ReadAllText(_folder.TaskFile(Name));
                }
                return _definition;
            }
        }

        public bool Enabled
        {
            get => ((TaskDefinition)Definition).SettingsData.Enabled;
            set
            {
                ((TaskDefinition)Definition).SettingsData.Enabled = value;
                File.WriteAllText(_folder.TaskFile(Name), Definition.XmlText);
            }
        }

        public _TASK_STATE State => Enabled ? _TASK_STATE.TASK_STATE_READY : _TASK_STATE.TASK_STATE_DISABLED;

        /// <summary>The last run's time and exit code, kept beside the task; 0x41303 (has not yet run) before.</summary>
        private string[] LastRun => File.Exists(RunFile) ? File.ReadAllText(RunFile).Split('|') : null;

        public int LastTaskResult => LastRun == null ? 0x41303 : int.Parse(LastRun[1], CultureInfo.InvariantCulture);

        public DateTime LastRunTime => LastRun == null ? DateTime.FromOADate(0) : DateTime.Parse(LastRun[0], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

        public DateTime NextRunTime
        {
            get
            {
                DateTime now = DateTime.Now;
                // Only trigger start boundaries count in this stub, so weekly and monthly
                // schedules and repetitions never give a later run, unlike Task Scheduler, which
                // works them out.
                DateTime? next = RunTimes(now, DateTime.MaxValue).Cast<DateTime?>().FirstOrDefault();
                return Enabled && next.HasValue ? next.Value : DateTime.FromOADate(0);
            }
        }

        /// <summary>Start boundaries of the enabled triggers that fall between start and end, in local time.</summary>
        private DateTime[] RunTimes(DateTime start, DateTime end) =>
            ((TaskDefinition)Definition).TriggerItems
                .Where(t => t.Enabled && !string.IsNullOrEmpty(t.StartBoundary))
                .Select(t => DateTime.Parse(t.StartBoundary, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind))
                .Select(d => d.Kind == DateTimeKind.Utc ? d.ToLocalTime() : d)
                .Where(d => d >= start && d <= end)
                .OrderBy(d => d)
                .ToArray();

        /// <summary>Runs the task's program actions now and records the result.</summary>
        public IRunningTask Run(object parameters)
        {
            // Unlike Task Scheduler, which starts the task in its service and returns at once,
            // this stub runs each program action in turn in the calling process, waits for each,
            // ignores parameters and COM handler actions, and records only the last exit code.
            int result = 0;
            foreach (ExecAction action in ((TaskDefinition)Definition).ActionItems.OfType<ExecAction>())
            {
                using (Process process = Process.Start(new ProcessStartInfo(action.Path.Trim('"'), action.Arguments ?? string.Empty)
                {
                    UseShellExecute = false,
                    WorkingDirectory = action.WorkingDirectory ?? string.Empty
                }))
                {
                    process.WaitForExit();
                    result = process.ExitCode;
                }
            }
            File.WriteAllText(RunFile, DateTime.Now.ToString("o", CultureInfo.InvariantCulture) + "|" + result.ToString(CultureInfo.InvariantCulture));
            return new RunningTask(Path);
        }

        /// <summary>
        /// Stop does nothing in this stub; Task Scheduler stops the task's running instances.
        /// </summary>
        public void Stop(int flags) { }

        public void GetRunTimes(ref _SYSTEMTIME pstStart, ref _SYSTEMTIME pstEnd, ref uint pCount, IntPtr pRunTimes)
        {
            DateTime[] times = RunTimes(ToDateTime(pstStart), ToDateTime(pstEnd)).Take((int)pCount).ToArray();
            int size = Marshal.SizeOf<_SYSTEMTIME>();
            IntPtr buffer = Marshal.AllocCoTaskMem(Math.Max(1, times.Length) * size);
            for (int i = 0; i < times.Length; i++)
            {
                DateTime t = times[i];
                Marshal.StructureToPtr(new _SYSTEMTIME
                {
                    wYear = (ushort)t.Year, wMonth = (ushort)t.Month, wDayOfWeek = (ushort)t.DayOfWeek, wDay = (ushort)t.Day,
                    wHour = (ushort)t.Hour, wMinute = (ushort)t.Minute, wSecond = (ushort)t.Second, wMilliseconds = (ushort)t.Millisecond
                }, buffer + i * size, false);
            }
            Marshal.WriteIntPtr(pRunTimes, buffer);
            pCount = (uint)times.Length;
        }

        private static DateTime ToDateTime(_SYSTEMTIME time) =>
            time.wYear == 0 ? DateTime.MaxValue : new DateTime(time.wYear, time.wMonth, time.wDay, time.wHour, time.wMinute, time.wSecond, time.wMilliseconds, DateTimeKind.Local);
    }

    public class RunningTask : IRunningTask
    {
        internal RunningTask(string path) { Path = path; }
        public string Path { get; }
    }

    /// <summary>The folder and task collections: a snapshot taken when they are asked for.</summary>
    internal sealed class Items : ITaskFolderCollection, IRegisteredTaskCollection
    {
        private readonly object[] _items;
        internal Items(object[] items) { _items = items; }
        public int Count => _items.Length;
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
