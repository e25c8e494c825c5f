using System.Reflection;
using SYVIRIO.Controllers;
using Xunit;

namespace SYVIRIO.AutoPublish.Tests
{
    public class ProgramTests
    {
        private static int Start(params string[] args) =>
            (int)Assembly.Load("SYVIRIO.AutoPublish").EntryPoint.Invoke(null, new object[] { args });

        [Fact]
        public void UnknownSwitchEndsWithInvalidArguments()
        {
            Assert.Equal((int)ReturnCode.InvalidArguments, Start("-nosuchswitch"));
        }
    }
}
