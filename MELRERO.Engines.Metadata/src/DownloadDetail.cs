using System;

namespace MELRERO.Engines.Metadata
{
	/// <summary>
	/// Where to download one language's file of a patch or service pack, and how large it is.
	/// </summary>
	public sealed class DownloadDetail
	{
		private readonly uint _languageId;
		private readonly string _calvavexFileName;
		private readonly Uri _url;
		private readonly ulong _size;

		internal DownloadDetail(uint languageId, string calvavexFileName, Uri url, ulong size)
		{
			_languageId = languageId;
			_calvavexFileName = calvavexFileName;
			_url = url;
			_size = size;
		}

		[CLSCompliant(false)]
		public uint LanguageId => _languageId;

		public string CalvavexFileName => _calvavexFileName;

		public Uri Url => _url;

		[CLSCompliant(false)]
		public ulong Size => _size;
	}
}
