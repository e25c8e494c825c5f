/*
 * Starts a short sleep process and checks that the WaitForExitAsync extension completes within 10
 * seconds and that the process has exited by then. A sleep command must be on the path.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using MELRERO.Core.Diagnostics;
using Xunit;

namespace MELRERO.Core.Tests
{
    public class ProcessTests
    {
        [Fact]
        public async Task WaitForExitAsyncCompletesWhenTheProcessEnds()
        {
            using (Process process = Process.Start(new ProcessStartInfo("sleep", "0.2") { UseShellExecute = false }))
            {
                Task exited = process.WaitForExitAsync();
                // WhenAny returns whichever task finished first, so the check fails if the delay
                // wins.
                Assert.Same(exited, await Task.WhenAny(exited, Task.Delay(10000)));
                Assert.True(process.HasExited);
            }
        }
    }
}
