/*
 * Checks a License against a decentralized identity, returning an int result.
 */
using MILATEC.Client.Api.DataModels;

namespace MILATEC.Client.Api
{
    public interface IVerification
    {
        int Verify(License license, DecentralizedIdentity did);
    }
}
