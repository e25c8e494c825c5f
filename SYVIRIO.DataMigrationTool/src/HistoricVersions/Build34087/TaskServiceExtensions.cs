using System;
using System.ComponentModel;
using System.Linq;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.TaskSchedulerWrapper;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087
{
	/// <summary>
	/// Task Scheduler helpers that release each COM-backed folder and task object they do not
	/// return.
	/// </summary>
	public static class TaskServiceExtensions
	{
		/// <summary>
		/// Returns null when the folder or task is not found, or when the scheduler raises a
		/// Win32Exception. Other exceptions propagate. The task name match ignores case.
		/// </summary>
		internal static ScheduledTaskDetails GetScheduledTaskDetails(string folderPath, string taskName)
		{
			using var taskService = new TaskService();

			TaskFolder folder = null;
			try
			{
				if (!taskService.TryGetFolder(folderPath, out folder))
				{
					return null;
				}

				try
				{
					using (var allTasks = folder.GetTasks(true))
					{
						foreach (var task in allTasks)
						{
							if (string.Equals(task.Name, taskName, StringComparison.OrdinalIgnoreCase))
							{
								var scheduledTask = new ScheduledTaskDetails
								{
									TaskName = task.Name,
									LastRunResult = task.LastRunResult,
									State = task.State,
									LastRuntime = task.LastRunTime,
									NextRuntime = task.NextRunTime,
									Description = task.Definition.RegistrationInfo.Description,
									Enabled = task.Definition.Settings.Enabled,
									UserId = task.Definition.Principal.UserId
								};

								// Only the first action is read, and it is cast to ExecAction. An
								// action of any other type throws an InvalidCastException.
								var action = (ExecAction)task.Definition.Actions.FirstOrDefault();

								if (action != null)
								{
									scheduledTask.ExecPath = action.Path;
									scheduledTask.ExecArguments = action.Arguments;
								}

								return scheduledTask;
							}
							// Each task that does not match is disposed here. The matching task is
							// not disposed on this path.
							task.Dispose();
						}
					}

					return null;
				}
				catch (Win32Exception winEx)
				{
					Logging.WriteLog(winEx.Message);
					return null;
				}
			}
			finally
			{
				// TryGetFolder hands over ownership of the folder, so it is disposed here on every
				// exit.
				folder?.Dispose();
			}
		}

		/// <summary>
		/// Try gets folder path.
		/// </summary>
		/// <param name="taskService">
		/// The task service.
		/// </param>
		/// <param name="path">
		/// The folder path.
		/// </param>
		/// <param name="folder">
		/// The folder.
		/// </param>
		/// <returns>
		/// True if the folder was found; otherwise false.
		/// </returns>
		public static bool TryGetFolder(this TaskService taskService, string path, out TaskFolder folder)
		{
			Argument.NotNull(taskService, nameof(taskService));
			Argument.NotNullOrEmpty(path, nameof(path));

			TaskFolder currentFolder = null;
			try
			{
				currentFolder = taskService.RootFolder;

				foreach (var subFolderName in ToFolderNames(path))
				{
					if (!TryGetSubFolder(currentFolder, subFolderName, out var subFolder))
					{
						// currentFolder is not disposed on this return.
						folder = null;
						return false;
					}

					currentFolder.Dispose();
					currentFolder = subFolder;
				}

				folder = currentFolder;
				return true;
			}
			catch
			{
				currentFolder?.Dispose();
				throw;
			}
		}

		/// <summary>
		/// To folder names.
		/// </summary>
		/// <param name="path">
		/// The folder path.
		/// </param>
		/// <returns>
		/// The folder names in the path.
		/// </returns>
		private static string[] ToFolderNames(string path)
		{
			// Empty segments are dropped, so "\A\\B\" gives ["A", "B"].
			return path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// Try gets sub folder path.
		/// </summary>
		/// <param name="currentFolder">
		/// The current folder.
		/// </param>
		/// <param name="subFolderName">
		/// The sub folder name.
		/// </param>
		/// <param name="subFolder">
		/// The sub folder.
		/// </param>
		/// <returns>
		/// True if the sub folder was found; otherwise false.
		/// </returns>
		private static bool TryGetSubFolder(TaskFolder currentFolder, string subFolderName, out TaskFolder subFolder)
		{
			subFolder = null;

			try
			{
				foreach (var folder in currentFolder.GetFolders())
				{
					subFolder = string.Equals(folder.Name, subFolderName, StringComparison.OrdinalIgnoreCase)
						? folder
						: null;

					// If a matching folder is found, break out of this loop.
					if (subFolder != null)
						break;

					// Dispose of this folder object because we are not keeping a reference to it.
					folder.Dispose();
				}

				return subFolder != null;
			}
			catch (Exception)
			{
				subFolder?.Dispose();
				throw;
			}
		}
	}
}
