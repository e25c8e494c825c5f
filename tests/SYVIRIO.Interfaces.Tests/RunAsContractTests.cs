/*
 * Round-trips a RunAsSetupData through DataContractSerializer and checks that the contract
 * namespace appears in the XML and that the user name and password bytes come back unchanged. It
 * then checks that the IRunAs service contract is named RunAs and has exactly one operation named
 * Setup.
 */
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel.Description;
using SYVIRIO.Interfaces;
using Xunit;

namespace SYVIRIO.Interfaces.Tests
{
    public class RunAsContractTests
    {
        [Fact]
        public void SetupDataCrossesTheWireUnderTheSharedContractNames()
        {
            var data = new RunAsSetupData { ProxyUserName = @"DOMAIN\user", ProxyPassword = new byte[] { 1, 2, 3 } };
            var serializer = new DataContractSerializer(typeof(RunAsSetupData));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, data);

            var xml = System.Text.Encoding.UTF8.GetString(stream.ToArray());
            Assert.Contains("http://schemas.calvavex.com/Services/Engines/SCCM", xml);
            // Rewound so ReadObject reads from the start of what was written.
            stream.Position = 0;
            var back = (RunAsSetupData)serializer.ReadObject(stream);
            Assert.Equal(@"DOMAIN\user", back.ProxyUserName);
            Assert.Equal(new byte[] { 1, 2, 3 }, back.ProxyPassword);

            var contract = ContractDescription.GetContract(typeof(IRunAs));
            Assert.Equal("RunAs", contract.Name);
            Assert.Single(contract.Operations, o => o.Name == "Setup");
        }
    }
}
