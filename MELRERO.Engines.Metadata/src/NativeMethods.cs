/*
 * Holds the interface ids of the exporter interfaces and the factory exported by
 * STMetadataExporter.dll, which hands back an exporter for a requested interface id.
 */
using System;
using System.Runtime.InteropServices;

namespace MELRERO.Engines.Metadata
{
	internal static class NativeMethods
	{
		internal static readonly Guid IID_IMetadataExporter93 = new Guid(0x0AB08397, 0x234A, 0x4EC2, 0xB5, 0xE3, 0xEA, 0x3F, 0xDB, 0xDE, 0x26, 0x7E);

		internal static readonly Guid IID_IMetadataExporter2 = new Guid(0xFE3C473A, 0x9B0F, 0x4B7A, 0x92, 0x90, 0xF0, 0x12, 0xEA, 0x3E, 0x62, 0x80);

		internal static readonly Guid IID_IMetadataExporter3 = new Guid(0x11B52FDA, 0xEBE0, 0x489E, 0x99, 0xAA, 0x03, 0xE7, 0xC3, 0xE1, 0x36, 0x7B);

		internal static readonly Guid IID_IMetadataExporter4 = new Guid(0x98E43762, 0x422E, 0x445A, 0x81, 0x51, 0x46, 0x01, 0xAA, 0xD1, 0xA2, 0xF7);

		internal static readonly Guid IID_IMetadataExporter5 = new Guid(0x2F8B9C41, 0x5D7E, 0x4A3B, 0x9f, 0x2C, 0x8E, 0x1D, 0x4A, 0x6b, 0x7C, 0x3E);

		/// <summary>
		/// ExactSpelling makes the runtime look up the entry point by this exact name, with no A or
		/// W suffix. The iid picks the interface being asked for, and the uint return value comes
		/// back to the caller unchanged.
		/// </summary>
		[DllImport("STMetadataExporter.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, ExactSpelling = true)]
		internal static extern uint CreateMetadataExporter(
			[In]ref Guid iid,
			[Out]out IMetadataExporter5 metadataExporter);
	}
}
