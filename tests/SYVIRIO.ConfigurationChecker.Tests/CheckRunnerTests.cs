using System.Collections.Generic;
using System.IO;
using System.Threading;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.UserControls;
using Xunit;

namespace SYVIRIO.ConfigurationChecker.Tests
{
    public sealed class CheckRunnerTests
    {
        [Fact]
        public void Checks_ProfileDirectoryNotWritable_FailAndStopTheRun()
        {
            // As the program's Main does: the aggregator on a foreground STA thread, the checks run on it.
            System.Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    Run();
                }
                catch (System.Exception ex)
                {
                    failure = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            Assert.Null(failure);
        }

        private static void Run()
        {
            StateEventAggregator.InitDefault();
            var data = new CheckData { ProfileDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), PortSelection = new PortChoice(8530, false) };
            var runner = new CheckRunner(data, new SccmConnection());
            var results = new List<ConfigurationCheckEventArgs>();
            runner.RaiseConfigurationCheck += (sender, e) => results.Add(e);

            runner.RunChecksAsync().GetAwaiter().GetResult();

            Assert.Equal(new[] { CheckStatus.Running, CheckStatus.Fail }, results.ConvertAll(e => e.Status).ToArray());
            Assert.Equal("Fail", results[1].StatusString);
            Assert.Equal("The test file could not be written.", results[1].Details);
            Assert.True(data.Canceled && data.CanceledDueToFailure);
        }
    }
}
