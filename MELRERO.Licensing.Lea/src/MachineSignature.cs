/*
 * Holds one fixed machine signature and compares candidates against it ordinally, ignoring case; a
 * null candidate never matches.
 */
using System;
using MILATEC.Client.Api.NodeLock;

namespace MELRERO.Licensing.Lea
{
	internal sealed class MachineSignature : IMachineSignature
	{
		readonly string _signature;

		internal MachineSignature(string signature)
		{
			_signature = signature;
		}

		public bool Equals(string signature)
		{
			if (signature == null)
			{
				return false;
			}

			return string.Equals(_signature, signature, StringComparison.OrdinalIgnoreCase);
		}

		public string Signature => _signature;
	}
}
