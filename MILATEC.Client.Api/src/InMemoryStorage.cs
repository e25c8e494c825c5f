/*
 * Keeps stored entries in two dictionaries keyed by id, one for live data and one for trash.
 * Delete moves an entry into trash, RecoverAsync copies it back while leaving the trash copy in
 * place, and HardDelete drops it from both. Async members finish synchronously, and the
 * certificate is held only as raw bytes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace MILATEC.Client.Api
{
	public sealed class InMemoryStorage : IStorageStrategy
	{
		private readonly Dictionary<string, byte[]> _data = new Dictionary<string, byte[]>();
		private readonly Dictionary<string, byte[]> _trash = new Dictionary<string, byte[]>();
		private byte[] _cert;
		/// <summary>
		/// Ids not in live data are ignored; deleting an id again replaces its earlier trashed
		/// bytes.
		/// </summary>
		public void Delete(string id)
		{
			if(_data.ContainsKey(id))
			{
				byte[] bytes = _data[id];
				_data.Remove(id);
				if(!_trash.ContainsKey(id))
				{
					_trash.Add(id, bytes);
				}
				else
				{
					_trash[id] = bytes;
				}
			}
		}

		public void HardDelete(string id)
		{
			if(_data.ContainsKey(id))
				_data.Remove(id);
			if(_trash.ContainsKey(id))
				_trash.Remove(id);
		}

		public bool Exists(string id)
		{
			return _data.ContainsKey(id);
		}

		public IReadOnlyCollection<string> FindIds(string filter)
		{
			return _data.Keys.ToArray();
		}

		public Task<byte[]> ReadAllAsync(string id, CancellationToken cancellationToken)
		{
			if(_data.TryGetValue(id, out byte[] bytes))
				return Task.FromResult(bytes);
			else
				return Task.FromResult<byte[]>(null);
		}

		/// <summary>
		/// Builds a new certificate from the stored bytes on each call.
		/// </summary>
		public X509Certificate2 ReadCertificate()
		{
			return _cert == null ? null : new X509Certificate2(_cert);
		}

		public void SaveCertificate(X509Certificate2 certificate)
		{
			_cert = certificate?.RawData;
		}

		public Task WriteAllAsync(string id, byte[] bytes, CancellationToken cancellationToken)
		{
			_data[id] = bytes;
			return Task.CompletedTask;
		}

		/// <summary>
		/// A missing id yields an empty array rather than the null ReadAllAsync returns; recovery
		/// overwrites any live entry.
		/// </summary>
		public Task<byte[]> RecoverAsync(string id, CancellationToken cancellationToken)
		{
			if(_trash.ContainsKey(id))
			{
				byte[] bytes = _trash[id];
				if(!_data.ContainsKey(id))
				{
					_data.Add(id, bytes);
				}
				else
				{
					_data[id] = bytes;
				}

				return Task.FromResult(bytes);
			}
			else
			{
				return Task.FromResult<byte[]>(new byte[0]);
			}
		}
	}
}
