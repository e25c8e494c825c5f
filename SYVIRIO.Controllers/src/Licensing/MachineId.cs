/*
 * Holds a machine identifier together with its checksum as two byte arrays, both required to be
 * non-null.
 */
using MELRERO.Core;

namespace SYVIRIO.Controllers.Licensing {
    public sealed class MachineId {
        private readonly byte[] _machineId;
        private readonly byte[] _machineIdChecksum;

        public MachineId(byte[] machineId, byte[] machineIdChecksum) {
            Argument.NotNull(machineId, nameof(machineId));
            Argument.NotNull(machineIdChecksum, nameof(machineIdChecksum));

            // The caller's arrays are stored and returned as references, not copied. Changing them
            // afterwards changes what both getters return.
            _machineId = machineId;
            _machineIdChecksum = machineIdChecksum;
        }

        public byte[] GetMachineId() => _machineId;
        public byte[] GetMachineIdChecksum() => _machineIdChecksum;
    }
}
