/*
 * WCF service contract named RunAs with a single operation, Setup, which takes a SID string and
 * setup data and returns an int.
 */
using System.ServiceModel;

namespace SYVIRIO.Controllers
{  
    [ServiceContract(Name = "RunAs", Namespace = @"http://schemas.calvavex.com/Services/Engines/SCCM")]
    public interface IRunAs
    {
        [OperationContract]
        int Setup(string runAsSid, RunAsSetupData setupData);
    }
}
