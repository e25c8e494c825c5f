using System.IO;
using System.Reflection;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using Xunit;

namespace SYVIRIO.AutoPublish.Tests
{
    public class ProgramTests
    {
        private static readonly string LogFile = Path.Combine(PropertiesController.UserDataFolder, Branded.ProductFolderName + ".log");

        // Runs the program's start and answers its exit code and the lines it added to the log.
        private static (int, string) Start(params string[] args)
        {
            long length = File.Exists(LogFile) ? new FileInfo(LogFile).Length : 0;
            int exitCode = (int)Assembly.Load("SYVIRIO.AutoPublish").EntryPoint.Invoke(null, new object[] { args });
            using (var log = File.OpenRead(LogFile))
            using (var reader = new StreamReader(log))
            {
                log.Position = length;
                return (exitCode, reader.ReadToEnd());
            }
        }

        [Fact]
        public void BadArgumentsEndWithInvalidArgumentsAndTheirReasonInTheLog()
        {
            var (exitCode, log) = Start("-nosuchswitch");
            Assert.Equal((int)ReturnCode.InvalidArguments, exitCode);
            Assert.Contains("Unrecognized argument: -NOSUCHSWITCH", log);

            // A usage conflict (-sync names no site server) logs the usage.
            (exitCode, log) = Start("-sync");
            Assert.Equal((int)ReturnCode.InvalidArguments, exitCode);
            Assert.Contains("Usage: SYVIRIO.AutoPublish.exe -sccmserver <server>", log);
        }
    }
}
