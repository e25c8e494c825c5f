/*
 * Pairs one service-pack level with the per-language downloads added after construction, which are
 * kept in insertion order.
 */
using System.Collections.Generic;

namespace MELRERO.Engines.Metadata
{
	public sealed class ServicePackDetail
	{
		private readonly List<DownloadDetail> _languageDownloads = new List<DownloadDetail>();
		private readonly ServicePackLevel93 _servicePackLevel;

		internal ServicePackDetail(ServicePackLevel93 servicePackLevel)
		{
			_servicePackLevel = servicePackLevel;
		}

		public IReadOnlyList<DownloadDetail> LanguageDownloads => _languageDownloads;

		public ServicePackLevel93 ServicePackLevel => _servicePackLevel;

		/// <summary>
		/// Appends without null or duplicate checks.
		/// </summary>
		internal void AddLanguageDownload(DownloadDetail entity)
		{
			_languageDownloads.Add(entity);
		}
	}
}
