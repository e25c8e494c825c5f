namespace MELRERO.Core.Net
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using MELRERO.Core.Win32;

	/// <summary>
	/// Exposes static methods from the windows WNet API.
	/// </summary>
	public static class WNet
	{
		private const uint WNNC_NET_LANMAN = 0x00020000;
		private const uint ERROR_NO_MORE_ITEMS = 259;

		/// <summary>
		/// Invokes the WNetEnumResource function to step forward the entry counter in a network resource enumeration and to return the next set of network resource entries.
		/// </summary>
		public static IList<string> EnumerateResources(string parent)
		{
			// Initialize variables.
			uint capacity = (uint)512 / sizeof(char);
			var sb = new char[capacity];

			// Lookup the network provider.
			uint ret = NativeMethods.WNet.WNetGetProviderName(
				WNNC_NET_LANMAN,
				sb,
				ref capacity);

			if (ret != NativeMethods.WNet.NO_ERROR)
			{
				throw NativeMethods.WNet.GetExceptionForError(ret);
			}

			var container = new NativeMethods.WNet.NETRESOURCE
			{
				lpRemoteName = parent,
				lpProvider = new string(sb, 0, Array.IndexOf(sb, '\0')),
			};

			// Open an enumeration handle.
			ret = NativeMethods.WNet.WNetOpenEnum(
				NativeMethods.WNet.ResourceScope.RESOURCE_GLOBALNET,
				NativeMethods.WNet.ResourceType.RESOURCETYPE_ANY,
				NativeMethods.WNet.ResourceUsages.RESOURCEUSAGE_CONTAINER,
				ref container,
				out SafeWNetHandle handle);

			if (ret != NativeMethods.WNet.NO_ERROR)
			{
				throw NativeMethods.WNet.GetExceptionForError(ret);
			}

			using (handle)
			{
				var resources = new List<string>();

				// uint.MaxValue asks WNetEnumResource for as many entries as will fit in the
				// buffer.
				uint entriesCount = uint.MaxValue;
				uint bufferSize = 16384;

				// entriesCount is updated by each call; the loop ends when a call returns zero
				// entries or ERROR_NO_MORE_ITEMS.
				while (entriesCount != 0)
				{
					// A new buffer is allocated each pass using bufferSize, which the API may have
					// changed on the previous call.
					using (var buffer = SafeHGlobalHandle.Allocate(bufferSize))
					{
						ret = NativeMethods.WNet.WNetEnumResource(
							handle,
							ref entriesCount,
							buffer,
							ref bufferSize);

						if (ret == ERROR_NO_MORE_ITEMS)
						{
							break;
						}
						else if (ret != NativeMethods.WNet.NO_ERROR)
						{
							throw NativeMethods.WNet.GetExceptionForError(ret);
						}

						IntPtr pointer = buffer.DangerousGetHandle();
						long nextResource = pointer.ToInt64();

						for (int i = 0; i < entriesCount; i++)
						{
							// The structure's string fields point into this buffer, so they have
							// to be read before it is freed.
							container = (NativeMethods.WNet.NETRESOURCE)Marshal.PtrToStructure(
								(IntPtr)nextResource,
								typeof(NativeMethods.WNet.NETRESOURCE));

							// Get share name
							resources.Add(container.lpRemoteName);

							nextResource += Marshal.SizeOf(typeof(NativeMethods.WNet.NETRESOURCE));
						}
					}
				}

				return resources;
			}
		}
	}
}
