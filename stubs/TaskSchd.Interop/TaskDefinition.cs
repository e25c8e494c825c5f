// Stand-in for the Task Scheduler 2.0 COM interop (TaskSchd.Interop): a task definition and its
// parts as plain objects. XmlText writes and reads the whole definition, which is how the store
// keeps registered tasks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace TaskSchd.Interop
{
    [XmlInclude(typeof(ExecAction)), XmlInclude(typeof(ComHandlerAction))]
    public abstract class ActionBase : IAction
    {
        public abstract _TASK_ACTION_TYPE Type { get; }
    }

    public class ExecAction : ActionBase, IExecAction
    {
        public override _TASK_ACTION_TYPE Type => _TASK_ACTION_TYPE.TASK_ACTION_EXEC;
        public string Path { get; set; }
        public string Arguments { get; set; }
        public string WorkingDirectory { get; set; }
    }

    public class ComHandlerAction : ActionBase, IComHandlerAction
    {
        public override _TASK_ACTION_TYPE Type => _TASK_ACTION_TYPE.TASK_ACTION_COM_HANDLER;
        public string ClassId { get; set; }
        public string Data { get; set; }
    }

    public class RepetitionPattern : IRepetitionPattern
    {
        public string Interval { get; set; }
    }

    [XmlInclude(typeof(TimeTrigger)), XmlInclude(typeof(BootTrigger)), XmlInclude(typeof(RegistrationTrigger)),
     XmlInclude(typeof(WeeklyTrigger)), XmlInclude(typeof(MonthlyTrigger)), XmlInclude(typeof(MonthlyDOWTrigger))]
    public abstract class TriggerBase : ITrigger
    {
        public abstract _TASK_TRIGGER_TYPE2 Type { get; }
        public bool Enabled { get; set; } = true;
        public string StartBoundary { get; set; }
        public string EndBoundary { get; set; }
        public string ExecutionTimeLimit { get; set; }
        public RepetitionPattern RepetitionData { get; set; } = new RepetitionPattern();
        IRepetitionPattern ITrigger.Repetition => RepetitionData;
    }

    public class TimeTrigger : TriggerBase, ITimeTrigger
    {
        public override _TASK_TRIGGER_TYPE2 Type => _TASK_TRIGGER_TYPE2.TASK_TRIGGER_TIME;
        public string RandomDelay { get; set; }
    }

    public class BootTrigger : TriggerBase, IBootTrigger
    {
        public override _TASK_TRIGGER_TYPE2 Type => _TASK_TRIGGER_TYPE2.TASK_TRIGGER_BOOT;
        public string Delay { get; set; }
    }

    public class RegistrationTrigger : TriggerBase, IRegistrationTrigger
    {
        public override _TASK_TRIGGER_TYPE2 Type => _TASK_TRIGGER_TYPE2.TASK_TRIGGER_REGISTRATION;
        public string Delay { get; set; }
    }

    public class WeeklyTrigger : TriggerBase, IWeeklyTrigger
    {
        public override _TASK_TRIGGER_TYPE2 Type => _TASK_TRIGGER_TYPE2.TASK_TRIGGER_WEEKLY;
        public short DaysOfWeek { get; set; }
        public short WeeksInterval { get; set; } = 1;
    }

    public class MonthlyTrigger : TriggerBase, IMonthlyTrigger
    {
        public override _TASK_TRIGGER_TYPE2 Type => _TASK_TRIGGER_TYPE2.TASK_TRIGGER_MONTHLY;
        public int DaysOfMonth { get; set; }
    }

    public class MonthlyDOWTrigger : TriggerBase, IMonthlyDOWTrigger
    {
        public override _TASK_TRIGGER_TYPE2 Type => _TASK_TRIGGER_TYPE2.TASK_TRIGGER_MONTHLYDOW;
        public short DaysOfWeek { get; set; }
        public short MonthsOfYear { get; set; }
        public short WeeksOfMonth { get; set; }
        public bool RunOnLastWeekOfMonth { get; set; }
    }

    public class Principal : IPrincipal
    {
        public string UserId { get; set; }
        public _TASK_LOGON_TYPE LogonType { get; set; }
    }

    public class RegistrationInfo : IRegistrationInfo
    {
        public string Author { get; set; }
        public string Date { get; set; }
        public string Description { get; set; }
    }

    public class TaskSettings : ITaskSettings
    {
        public bool Enabled { get; set; } = true;
        public bool Hidden { get; set; }
        public string DeleteExpiredTaskAfter { get; set; }
        public string ExecutionTimeLimit { get; set; } = "PT72H";
    }

    /// <summary>A live view over a definition's list, as the COM collections are.</summary>
    internal sealed class ListCollection<TItem> : IActionCollection, ITriggerCollection
    {
        private readonly List<TItem> _items;
        internal ListCollection(List<TItem> items) { _items = items; }
        public int Count => _items.Count;
        public void Clear() => _items.Clear();
        public IEnumerator GetEnumerator() => _items.ToList().GetEnumerator();

        IAction IActionCollection.Create(_TASK_ACTION_TYPE type)
        {
            // Only program and COM handler actions can be made in this stub; any other action type
            // throws NotSupportedException.
            ActionBase action = type == _TASK_ACTION_TYPE.TASK_ACTION_EXEC ? new ExecAction()
                : type == _TASK_ACTION_TYPE.TASK_ACTION_COM_HANDLER ? (ActionBase)new ComHandlerAction()
                : throw new NotSupportedException(type.ToString());
            _items.Add((TItem)(object)action);
            return action;
        }

        ITrigger ITriggerCollection.Create(_TASK_TRIGGER_TYPE2 type)
        {
            TriggerBase trigger;
            switch (type)
            {
                case _TASK_TRIGGER_TYPE2.TASK_TRIGGER_TIME: trigger = new TimeTrigger(); break;
                case _TASK_TRIGGER_TYPE2.TASK_TRIGGER_BOOT: trigger = new BootTrigger(); break;
                case _TASK_TRIGGER_TYPE2.TASK_TRIGGER_REGISTRATION: trigger = new RegistrationTrigger(); break;
                case _TASK_TRIGGER_TYPE2.TASK_TRIGGER_WEEKLY: trigger = new WeeklyTrigger(); break;
                case _TASK_TRIGGER_TYPE2.TASK_TRIGGER_MONTHLY: trigger = new MonthlyTrigger(); break;
                case _TASK_TRIGGER_TYPE2.TASK_TRIGGER_MONTHLYDOW: trigger = new MonthlyDOWTrigger(); break;
                // Only six trigger types can be made in this stub, so a daily or logon trigger
                // throws NotSupportedException, unlike Task Scheduler, which creates those too.
                default: throw new NotSupportedException(type.ToString());
            }
            _items.Add((TItem)(object)trigger);
            return trigger;
        }
    }

    [XmlRoot("Task")]
    public class TaskDefinition : ITaskDefinition
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(TaskDefinition));

        public List<ActionBase> ActionItems { get; set; } = new List<ActionBase>();
        public List<TriggerBase> TriggerItems { get; set; } = new List<TriggerBase>();
        public Principal PrincipalData { get; set; } = new Principal();
        public RegistrationInfo RegistrationInfoData { get; set; } = new RegistrationInfo();
        public TaskSettings SettingsData { get; set; } = new TaskSettings();
        public string Data { get; set; }

        IActionCollection ITaskDefinition.Actions => new ListCollection<ActionBase>(ActionItems);
        ITriggerCollection ITaskDefinition.Triggers => new ListCollection<TriggerBase>(TriggerItems);
        IPrincipal ITaskDefinition.Principal => PrincipalData;
        IRegistrationInfo ITaskDefinition.RegistrationInfo => RegistrationInfoData;
        ITaskSettings ITaskDefinition.Settings => SettingsData;

        /// <summary>
        /// XmlText here is XmlSerializer's form of these classes under a Task root, not the Task
        /// Scheduler task schema that the real XmlText reads and writes, so task XML exported from
        /// Windows can't be set into it.
        /// </summary>
        [XmlIgnore]
        public string XmlText
        {
            get
            {
                using (var writer = new StringWriter())
                {
                    Serializer.Serialize(writer, this);
                    return writer.ToString();
                }
            }
            set
            {
                TaskDefinition read;
                using (var reader = new StringReader(value))
                    read = (TaskDefinition)Serializer.Deserialize(reader);
                ActionItems = read.ActionItems;
                TriggerItems = read.TriggerItems;
                PrincipalData = read.PrincipalData;
                RegistrationInfoData = read.RegistrationInfoData;
                SettingsData = read.SettingsData;
                Data = read.Data;
            }
        }
    }
}
