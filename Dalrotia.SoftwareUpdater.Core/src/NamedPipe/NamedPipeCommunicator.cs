using System;

namespace Dalrotia.SoftwareUpdater.Core.NamedPipe
{
    /// <summary>
    /// Sends commands to the launcher over its named pipe. The command texts are the names of
    /// ELauncherExecuteCommands, indexed by their values.
    /// </summary>
    public sealed class NamedPipeCommunicator
    {
        public const string LauncherPipeName = "Dalrotia.Launcher.NamedPipe";

        public static readonly string[] LauncherCommands = Enum.GetNames(typeof(ELauncherExecuteCommands));

        public static NamedPipeCommunicator Instance { get; } = new NamedPipeCommunicator();

        public NamedPipeClient GetNamedPipeClient() => new NamedPipeClient(LauncherPipeName);
    }
}
