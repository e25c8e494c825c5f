/*
 * Carries what a policy assignment delivers to one agent: the policy identity and blob,
 * certificate and license blobs with their serial numbers, encrypted credentials and attachments,
 * plus an uninstall flag. Three constructors fill different subsets. One takes a policy identity
 * directly and leaves the policy blob null, one reads the identity and blob from a
 * PolicyPerConsole, and one builds an uninstall assignment carrying only the agent, serial number
 * and certificate. Credentials and attachments are copied into arrays at construction, and every
 * getter hands back the stored value without copying.
 */
using System.Collections.Generic;
using System.Linq;
using MELRERO.Agent.Common.Properties;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    public sealed class AssignedAgentPolicy
    {
        private readonly AgentIdentity _agentId;
        private readonly Attachment[] _attachments;
        private readonly byte[] _certificateBlob;
        private readonly long _credentialSerialNumber;
        private readonly SecureCredentials[] _credentials;
        private readonly byte[] _licenseBlob;
        private readonly long _licenseSerialNumber;
        private readonly long _policyAssignmentSerialNumber;
        private readonly byte[] _policyBlob;
        private readonly PolicyIdentification _policyVerboseId;
        /// <summary>
        /// True only when built by the three-argument constructor; the other two constructors set
        /// it false explicitly.
        /// </summary>
        private readonly bool _uninstall;

        public AssignedAgentPolicy(AgentIdentity agentId,
                                   PolicyIdentification policyVerboseId,
                                   long policyAssignmentSerialNumber,
                                   byte[] certificateBlob,
                                   byte[] licenseBlob,
                                   long licenseSerialNumber,
                                   long credentialSerialNumber,
                                   IEnumerable<SecureCredentials> credentials,
                                   IEnumerable<Attachment> attachments)
        {
            // Only the two sequences are checked; blobs, identities and serial numbers are stored
            // as given, null or not.
            Argument.NotNull(credentials, "credentials");
            Argument.NotNull(attachments, "attachments");

            _agentId = agentId;
            _policyVerboseId = policyVerboseId;
            _policyAssignmentSerialNumber = policyAssignmentSerialNumber;
            _licenseBlob = licenseBlob;
            _licenseSerialNumber = licenseSerialNumber;
            _certificateBlob = certificateBlob;
            _credentialSerialNumber = credentialSerialNumber;
            // ToArray copies the elements out of the caller's sequences, so later changes to those
            // sequences do not alter this assignment.
            _credentials = credentials.ToArray();
            _attachments = attachments.ToArray();
            _uninstall = false;
        }

        public AssignedAgentPolicy(AgentIdentity agentId,
                                   PolicyPerConsole assignedPolicy,
                                   long policyAssignmentSerialNumber,
                                   byte[] certificateBlob,
                                   byte[] licenseBlob,
                                   long licenseSerialNumber,
                                   long credentialSerialNumber,
                                   IEnumerable<SecureCredentials> credentials,
                                   IEnumerable<Attachment> attachments)
        {
            Argument.NotNull(credentials, "credentials");
            Argument.NotNull(attachments, "attachments");

            _agentId = agentId;
            // With a null assignedPolicy, both the policy blob and PolicyVerboseId stay null,
            // while the rest of the assignment is still filled.
            if (assignedPolicy != null)
            {
                _policyBlob = assignedPolicy.GetPolicyBlob();
                _policyVerboseId = assignedPolicy.PolicyVerboseId;
            }
            _policyAssignmentSerialNumber = policyAssignmentSerialNumber;
            _licenseBlob = licenseBlob;
            _licenseSerialNumber = licenseSerialNumber;
            _certificateBlob = certificateBlob;
            _credentialSerialNumber = credentialSerialNumber;
            _credentials = credentials.ToArray();
            _attachments = attachments.ToArray();
            _uninstall = false;
        }

        /// <summary>
        /// Builds an uninstall assignment with no policy, license or credential data, so the
        /// license and credential serial numbers stay 0 and every blob other than the certificate
        /// stays null.
        /// </summary>
        public AssignedAgentPolicy(AgentIdentity agentId, long policyAssignmentSerialNumber, byte[] certificateBlob)
        {
            _agentId = agentId;
            _policyAssignmentSerialNumber = policyAssignmentSerialNumber;
            _certificateBlob = certificateBlob;
            _uninstall = true;
            // Empty arrays rather than null, so Credentials and Attachments can be enumerated
            // without a null check and simply yield nothing.
            _credentials = new SecureCredentials[0];
            _attachments = new Attachment[0];
        }

        public AgentIdentity AgentId
        {
            get { return _agentId; }
        }

        public IEnumerable<Attachment> Attachments
        {
            get { return _attachments; }
        }

        public IEnumerable<SecureCredentials> Credentials
        {
            get { return _credentials; }
        }

        public long CredentialSerialNumber
        {
            get { return _credentialSerialNumber; }
        }

        public long LicenseSerialNumber
        {
            get { return _licenseSerialNumber; }
        }

        public long PolicyAssignmentSerialNumber
        {
            get { return _policyAssignmentSerialNumber; }
        }

        public PolicyIdentification PolicyVerboseId
        {
            get { return _policyVerboseId; }
        }

        public bool Uninstall
        {
            get { return _uninstall; }
        }

        public byte[] GetCertificateBlob()
        {
            return _certificateBlob;
        }

        public byte[] GetLicenseBlob()
        {
            return _licenseBlob;
        }

        public byte[] GetPolicyBlob()
        {
            return _policyBlob;
        }
    }
}
