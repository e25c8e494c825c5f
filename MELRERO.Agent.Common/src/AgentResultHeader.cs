using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using MELRERO.Core;
using MELRERO.Engines;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents result headers that are unique to agents.</summary>
    public sealed class AgentResultHeader
    {
        /// <summary>
        /// Tag numbers key each field inside the BinaryHeader and must match the tags the agent
        /// wrote; changing one makes that lookup miss or read a different field.
        /// </summary>
        private const short AgentArchitectureTag = 2017;
        private const short AgentDistributionNameTag = 2018;
        private const short AgentDnsNameTag = 2012;
        private const short AgentDomainTag = 2013;
        private const short AgentIdTag = 2009;
        private const short AgentIPAddressList = 2015;
        private const short AgentListeningPortTag = 2010;
        private const short AgentMachineNameTag = 2011;
        private const short AgentNetBiosDomainTag = 2014;
        private const short AgentOSTypeTag = 2016;
        private const short AgentOSVersionTag = 2019;
        private const short ConsoleIdTag = 2003;
        private const short EngineIdTag = 2004;
        private const short LaunchignUserAuthorityNameTag = 2008;
        private const short LaunchingUserAuthorityTypeTag = 2007;
        private const short LaunchingUserNameTag = 2005;
        private const short LaunchingUserSidTag = 2006;
        private const short PayloadTypeTag = -10;
        private const short SubmissionIdTag = 2001;
        private const short SubmissionTimeTag = 2000;
        private readonly IReadOnlyList<IPAddress> _addresses;
        private readonly Architecture _agentArchitecture;
        private readonly string _agentDistributionName;
        private readonly string _agentDnsName;
        private readonly string _agentDomain;
        private readonly AgentIdentity _agentId;
        private readonly short _agentListeningPort;
        private readonly string _agentMachineName;
        private readonly string _agentNetBiosDomain;
        private readonly OSType _agentOSType;
        private readonly string _agentOSVersion;
        private readonly Guid _consoleId;
        private readonly Guid _engineId;
        private readonly string _launchingUserAuthorityName;
        private readonly string _launchingUserAuthorityType;
        private readonly string _launchingUserName;
        private readonly string _launchingUserSid;
        private readonly Guid _payloadType;
        private readonly Guid _submissionId;
        private readonly DateTime _submissionTime;

        /// <summary>
        /// Fields read with Get are required, and TryCreateCore turns a KeyNotFoundException thrown
        /// here into a null result. Fields read with TryGet are optional and stay null when absent.
        /// </summary>
        private AgentResultHeader( BinaryHeader header )
        {
            _payloadType = header.Get( PayloadTypeTag ).AsGuid();
            // The stored value is a tick count in 100 ns units and is marked UTC without
            // conversion; a count outside DateTime's range throws ArgumentOutOfRangeException,
            // which TryCreateCore does not catch.
            _submissionTime = new DateTime( header.Get( SubmissionTimeTag ).AsInt64(), DateTimeKind.Utc );
            _submissionId = header.Get( SubmissionIdTag ).AsGuid();
            _consoleId = header.Get( ConsoleIdTag ).AsGuid();
            _engineId = header.Get( EngineIdTag ).AsGuid();
            _launchingUserName = header.Get( LaunchingUserNameTag ).AsString();
            _launchingUserSid = header.Get( LaunchingUserSidTag ).AsString();
            _launchingUserAuthorityType = header.Get( LaunchingUserAuthorityTypeTag ).AsString();
            _launchingUserAuthorityName = header.Get( LaunchignUserAuthorityNameTag ).AsString();
            // The identity must be exactly 20 bytes; any other length throws ArgumentException
            // from AgentIdentity, which also reaches the caller of TryCreate.
            _agentId = new AgentIdentity( header.Get( AgentIdTag ).AsByteArray() );
            // The port is kept as a signed 16-bit value, so ports above 32767 read back negative;
            // for example 49152 reads as -16384.
            _agentListeningPort = header.Get( AgentListeningPortTag ).AsInt16();
            _agentMachineName = header.Get( AgentMachineNameTag ).AsString();
            _agentDnsName = header.Get( AgentDnsNameTag ).AsString();
            _agentDomain = header.Get( AgentDomainTag ).AsString();
            _agentNetBiosDomain = header.Get( AgentNetBiosDomainTag ).AsString();
            var addressesValue = header.TryGet( AgentIPAddressList )?.AsString();

            // Addresses stays null, not empty, when the tag is missing. With the tag present, a
            // value of two comma-separated entries gives a two-element array; entries are not
            // trimmed, and any entry IPAddress.Parse rejects, an empty one included, throws
            // FormatException out of TryCreate.
            if ( addressesValue != null )
                _addresses = addressesValue
                    .Split( new[] { ',' } )
                    .Select( IPAddress.Parse )
                    .ToArray();

            // The enum casts do not validate, so a number with no named OSType or Architecture
            // member is kept as is.
            _agentOSType = (OSType) header.Get( AgentOSTypeTag ).AsInt32();
            _agentArchitecture = (Architecture) header.Get( AgentArchitectureTag ).AsInt32();
            _agentOSVersion = header.Get( AgentOSVersionTag ).AsString();
            // The distribution name is optional and is null when the header does not carry it.
            _agentDistributionName = header.TryGet( AgentDistributionNameTag )?.AsString();
        }

        /// <summary>Gets the agent's IP addresses.</summary>
        /// <value>The agent's IP addresses.</value>
        public IReadOnlyList<IPAddress> Addresses => _addresses;

        /// <summary>Gets the agent's host system architecture.</summary>
        /// <value>The agent's host system architecture.</value>
        public Architecture AgentArchitecture => _agentArchitecture;

        /// <summary>Gets the agent's host Linux distribution name.</summary>
        /// <value>The host system's Linux distribution name.</value>
        public string AgentDistributionName => _agentDistributionName;

        /// <summary>Gets the agent's DNS name.</summary>
        /// <value>The agent's DNS name.</value>
        public string AgentDnsName => _agentDnsName;

        /// <summary>Gets the agent's host system domain.</summary>
        /// <value>The agent's host system domain.</value>
        public string AgentDomain => _agentDomain;

        /// <summary>Gets the agent's identity.</summary>
        /// <value>The agent's identity.</value>
        public AgentIdentity AgentId => _agentId;

        /// <summary>Gets the agent's listening port.</summary>
        /// <value>The agent's listening port.</value>
        public short AgentListeningPort => _agentListeningPort;

        /// <summary>Gets the agent's host system machine name.</summary>
        /// <value>The agent's host system machine name.</value>
        public string AgentMachineName => _agentMachineName;

        /// <summary>Gets the agent's NetBIOS domain.</summary>
        /// <value>The agent's NetBIOS domain.</value>
        public string AgentNetBiosDomain => _agentNetBiosDomain;

        /// <summary>Gets the agent's host system OS type.</summary>
        /// <value>The agent's host system OS type.</value>
        public OSType AgentOSType => _agentOSType;

        /// <summary>Gets the agent's host system OS version.</summary>
        /// <value>The agent's host system OS version.</value>
        public string AgentOSVersion => _agentOSVersion;

        /// <summary>Gets the identity of the console that owns the agent.</summary>
        /// <value>The identity of the console that owns the agent.</value>
        public Guid ConsoleId => _consoleId;

        /// <summary>Gets the identity of the agent's configured engine.</summary>
        /// <value>The identity of the agent's configured engine.</value>
        public Guid EngineId => _engineId;

        /// <summary>Gets the agent's user authority name.</summary>
        /// <value>The agent's user authority name.</value>
        public string LaunchingUserAuthorityName => _launchingUserAuthorityName;

        /// <summary>Gets the agent's user authority type.</summary>
        /// <value>The agent's user authority type.</value>
        public string LaunchingUserAuthorityType => _launchingUserAuthorityType;

        /// <summary>Gets the name of the authenticating user.</summary>
        /// <value>The name of the authenticating user.</value>
        public string LaunchingUserName => _launchingUserName;

        /// <summary>Gets the SID of the authenticating user.</summary>
        /// <value>The SID of the authenticating user.</value>
        public string LaunchingUserSid => _launchingUserSid;

        /// <summary>Gets the result's payload type.</summary>
        /// <value>The result's payload type.</value>
        public Guid PayloadType => _payloadType;

        /// <summary>Gets the identity of the submission.</summary>
        /// <value>The identity of the submission.</value>
        public Guid SubmissionId => _submissionId;

        /// <summary>Gets the time that the result was submitted.</summary>
        /// <value>The time the result was submitted.</value>
        public DateTime SubmissionTime => _submissionTime;

        /// <summary>Tries to create an agent result header from the provided binary header.</summary>
        /// <param name="header">Container for the raw data.</param>
        /// <returns>The new result header object on success, otherwise <c>null</c>.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="header"/> is <c>null</c>.</exception>
        public static AgentResultHeader TryCreate( BinaryHeader header )
        {
            Argument.NotNull( header, nameof( header ) );
            // The submission ID is checked first; without it the method returns null without
            // attempting the full read.
            return header.TryGet( SubmissionIdTag ) == null
                ? null
                : TryCreateCore( header );
        }

        private static AgentResultHeader TryCreateCore( BinaryHeader header )
        {
            try
            {
                // Only KeyNotFoundException is caught; format, length and range errors from the
                // constructor propagate to the caller.
                return new AgentResultHeader( header );
            }
            catch ( KeyNotFoundException )
            {
                return null;
            }
        }
    }
}
