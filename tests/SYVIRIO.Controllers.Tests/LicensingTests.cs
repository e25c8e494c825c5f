using System;
using System.Threading;
using RefusingLicenseServer;
using SYVIRIO.Controllers.Licensing;
using Xunit;

namespace SYVIRIO.Controllers.Tests
{
    [Collection(ConfiguredDomain.Collection)]
    public class LicensingTests
    {
        /// <summary>
        /// With no licence kept the product reads as unlicensed; a trial activation goes to the activation server at the
        /// setting ValidationUrl, here a local server that refuses it, and no licence is kept.
        /// </summary>
        [Fact]
        public void UnlicensedStateIsReadAndTheRefusedActivationKeepsNoLicence()
        {
            using (var server = new RefusingServer(401))
            {
                string result = ConfiguredDomain.Run("http://localhost:3896/validation/", $"http://localhost:{server.Port}/validation/", ActivateTrial);

                Assert.Equal("Unlicensed|True||0|refused|no container|Unlicensed|True", result);
                Assert.True(server.Requests > 0);
            }
        }

        private static void ActivateTrial()
        {
            string before = string.Join("|", Licensing.Licensing.DeduceLicenseMethod(), Licensing.Licensing.IsUnlicensed, Licensing.Licensing.ActivationKey, Licensing.Licensing.SeatCount);
            string activation;
            try
            {
                ActivationManager.ActivateTrialAsync(CancellationToken.None).GetAwaiter().GetResult();
                activation = "activated";
            }
            catch (Exception)
            {
                activation = "refused";
            }

            Licensing.Licensing.Refresh();
            AppDomain.CurrentDomain.SetData("result", string.Join("|", before, activation, ActivationManager.LoadLicenseContainer() == null ? "no container" : "container",
                Licensing.Licensing.DeduceLicenseMethod(), Licensing.Licensing.IsUnlicensed));
        }
    }
}
