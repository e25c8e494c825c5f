/*
 * Sends messages through a TraceSource2 into a LogWriterTraceListener with a 1000-byte size limit
 * and a cap on the file count, then lists the folder to see which files remain. Each test writes
 * into a fresh temp folder. The second changes the working folder around the write and restores it
 * in finally, so later code sees the old folder even if the write throws.
 */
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
            WriteRolling(Path.Combine(dir, "app.log"), "3");
            // With a cap of 3 files the folder keeps app.log plus two rolled files, app.1 and
            // app.2. The names are sorted because GetFiles returns them in no fixed order.
            Assert.Equal(new[] { "app.1", "app.2", "app.log" }, Array.ConvertAll(Directory.GetFiles(dir), Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void LogFileNamedWithoutAFolderRollsInTheWorkingFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string workingFolder = Environment.CurrentDirectory;
            // A bare file name is resolved against the working folder, so pointing the working
            // folder at the temp folder keeps the rolled files there.
            Environment.CurrentDirectory = dir;
            try
            {
                WriteRolling("app.log", "2");
            }
            finally
            {
                Environment.CurrentDirectory = workingFolder;
            }
            // With a cap of 2, only app.1 is kept beside app.log.
            Assert.Equal(new[] { "app.1", "app.log" }, Array.ConvertAll(Directory.GetFiles(dir), Path.GetFileName).OrderBy(n => n));
        }

        // A hundred messages through a trace source into a log file of at most 1000 bytes that rolls over.
        private static void WriteRolling(string fileName, string maximumNumberOfFiles)
        {
            var listener = new LogWriterTraceListener(fileName);
            // Both attributes are given as strings, the form they take when read from
            // configuration.
            listener.Attributes["maximumFileSize"] = "1000";
            listener.Attributes["maximumNumberOfFiles"] = maximumNumberOfFiles;
            var source = new TraceSource2("RollingLogTest");
            source.Switch.Level = SourceLevels.All;
            source.Listeners.Add(listener);
            // Each message is about 40 characters, so a hundred come to roughly 4000 bytes. That
            // rolls the 1000-byte file more times than the cap allows, and the oldest files have
            // to be dropped.
            for (int i = 0; i < 100; i++)
                source.TraceInformation("M", "message number {0} with some padding text", i);
            // The listener is removed before it is disposed, so the source keeps no disposed
            // listener.
            source.Listeners.Remove(listener);
            listener.Dispose();
        }
    }
}
