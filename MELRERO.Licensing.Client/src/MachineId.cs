/*
 * Builds a machine fingerprint by asking the native library for an identity and a checksum in
 * unmanaged buffers, then copying both into managed arrays. The identity is wrapped in
 * MachineIdentity, and its digest is what GetMachineId and ToDto expose; the checksum is kept as
 * returned.
 */
using System;
using System.ComponentModel;
using MELRERO.Core;
using MELRERO.Core.Win32;
using MELRERO.Licensing.Common;
using MELRERO.Licensing.Serialization.V8;

namespace MELRERO.Licensing.Client
{
    /// <summary>
    /// Provides methods that allow to build machine fingerprint.
    /// </summary>
    public sealed class MachineId
    {
        /// <summary>
        /// Wraps the raw identity bytes; only its digest leaves this class.
        /// </summary>
        private readonly MachineIdentity _machineId;
        private readonly byte[] _machineIdChecksum;

        private MachineId(byte[] machineId, byte[] machineIdChecksum)
        {
            Argument.NotNull(machineId, "machineId");
            Argument.NotNull(machineIdChecksum, "machineIdChecksum");

            _machineId = new MachineIdentity(machineId);
            _machineIdChecksum = machineIdChecksum;
        }

        /// <summary>
        /// Calculates machine identifier.
        /// </summary>
        /// <returns>The machine identifier.</returns>
        public static MachineId Calculate()
        {
            SafeHGlobalBuffer machineIdBuffer;
            UIntPtr machineIdSize;
            SafeHGlobalBuffer machineIdChecksumBuffer;
            UIntPtr machineIdChecksumSize;

            // A non-zero status is turned into a Win32Exception carrying that code.
            uint result = NativeMethods.STLicenseCalculateMachineId(out machineIdBuffer, out machineIdSize, out machineIdChecksumBuffer, out machineIdChecksumSize);

            if (result != NativeMethods.ERROR_SUCCESS)
            {
                throw new Win32Exception((int)result);
            }

            // The using blocks free both unmanaged buffers even if copying throws.
            using (machineIdBuffer)
            {
                using (machineIdChecksumBuffer)
                {
                    // Initialize is given the sizes the native call reported, and the copies below
                    // then take ByteLength bytes from each buffer.
                    machineIdBuffer.Initialize(machineIdSize.ToUInt64());
                    machineIdChecksumBuffer.Initialize(machineIdChecksumSize.ToUInt64());

                    return new MachineId(machineIdBuffer.ToArray<byte>((int)machineIdBuffer.ByteLength), machineIdChecksumBuffer.ToArray<byte>((int)machineIdChecksumBuffer.ByteLength));
                }
            }
        }

        /// <summary>
        /// The machine identity digest.
        /// </summary>
        public byte[] GetMachineId()
        {
            // Returns the digest, which is the same value sent as Identity in ToDto.
            return _machineId.GetDigest();
        }

        internal MachineIdentificationDto ToDto()
        {
            return new MachineIdentificationDto
            {
                Identity = _machineId.GetDigest(),
                Checksum = _machineIdChecksum
            };
        }

        /// <summary>
        /// Gets the checksum of a machine identifier.
        /// </summary>
        /// <returns>The checksum bytes.</returns>
        public byte[] GetMachineIdChecksum()
        {
            // Returns the stored array itself, so changes by a caller alter this instance's
            // checksum.
            return _machineIdChecksum;
        }
    }
}
