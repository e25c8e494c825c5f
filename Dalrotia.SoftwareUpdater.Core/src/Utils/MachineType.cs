namespace Dalrotia.SoftwareUpdater.Core.Utils
{
    /// <summary>
    ///     The machine field of a PE file header
    /// </summary>
    public enum MachineType : ushort
    {
        Error = 0xFFFF,
        IMAGE_FILE_MACHINE_UNKNOWN = 0x0,
        IMAGE_FILE_MACHINE_I386 = 0x14c,
        IMAGE_FILE_MACHINE_IA64 = 0x200,
        IMAGE_FILE_MACHINE_AMD64 = 0x8664
    }
}
