using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MELRERO.Core.Diagnostics;
using Xunit;

namespace MELRERO.Core.Tests
{
    public class DiagnosticsTests
    {
        [Fact]
        public void TraceSourceWritesThroughTheRollingLogFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var listener = new LogWriterTraceListener(Path.Combine(dir, "app.log"));
            listener.Attributes["maximumFileSize"] = "1000";
            listener.Attributes["maximumNumberOfFiles"] = "3";
            var source = new TraceSource2("RollingLogTest");
            source.Switch.Level = SourceLevels.All;
            source.Listeners.Add(listener);
            for (int i = 0; i < 100; i++)
                source.TraceInformation("M", "message number {0} with some padding text", i);
            source.Listeners.Remove(listener);
            listener.Dispose();
            Assert.Equal(new[] { "app.1", "app.2", "app.log" }, Array.ConvertAll(Directory.GetFiles(dir), Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void LogFileNamedWithoutAFolderRollsInTheWorkingFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string workingFolder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                var listener = new LogWriterTraceListener("app.log");
                listener.Attributes["maximumFileSize"] = "1000";
                listener.Attributes["maximumNumberOfFiles"] = "2";
                var source = new TraceSource2("RelativeLogTest");
                source.Switch.Level = SourceLevels.All;
                source.Listeners.Add(listener);
                for (int i = 0; i < 100; i++)
                    source.TraceInformation("M", "message number {0} with some padding text", i);
                source.Listeners.Remove(listener);
                listener.Dispose();
            }
            finally
            {
                Environment.CurrentDirectory = workingFolder;
            }
            Assert.Equal(new[] { "app.1", "app.log" }, Array.ConvertAll(Directory.GetFiles(dir), Path.GetFileName).OrderBy(n => n));
        }
    }
}
