using System;
using MELRERO.Core;

namespace SYVIRIO.Controllers.Scheduler
{
    /// <summary>
    /// Represents details for a scheduled software update task.
    /// </summary>
    [Serializable()]
    public sealed class ScheduledTaskDetails
    {
        #region Constructors

        /// <summary>
        /// Constructs an instance.
        /// </summary>
        public ScheduledTaskDetails()
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="details">object to copy data from</param>
        public ScheduledTaskDetails(ScheduledTaskDetails details)
        {
            // Every member is a string, bool, int or nullable DateTime, so copying by assignment
            // already gives an independent copy.
            Argument.NotNull(details, "details");

            Description = details.Description;
            Enabled = details.Enabled;
            ExecArguments = details.ExecArguments;
            ExecPath = details.ExecPath;
            LastRunResult = details.LastRunResult;
            // A null LastRuntime or NextRuntime is carried over as null, which lets a never-run
            // task or one with no next run be told apart from a real time.
            LastRuntime = details.LastRuntime;
            NextRuntime = details.NextRuntime;
            State = details.State;
            TaskName = details.TaskName;
            UserId = details.UserId;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the task description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets whether this task is enabled.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the program arguments.
        /// </summary>
        public string ExecArguments { get; set; }

        /// <summary>
        /// Gets or sets the path to the executable to run.
        /// </summary>
        public string ExecPath { get; set; }

        /// <summary>
        /// Gets or sets the task exit code of the last run.
        /// </summary>
        public int LastRunResult { get; set; }

        /// <summary>
        /// Gets or sets the last runtime of the task.
        /// </summary>
        public DateTime? LastRuntime { get; set; }

        /// <summary>
        /// Gets or sets the next runtime of the task.
        /// </summary>
        public DateTime? NextRuntime { get; set; }

        /// <summary>
        /// Gets or sets the task state.
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Gets or sets the task name.
        /// </summary>
        public string TaskName { get; set; }

        /// <summary>
        /// Gets or sets the user id to use.
        /// </summary>
        public string UserId { get; set; }

        #endregion
    }
}
