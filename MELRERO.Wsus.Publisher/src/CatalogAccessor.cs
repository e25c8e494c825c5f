/*
 * Wraps one package container opened from a path and forwards catalog queries to it. Synchronous
 * container reads for download methods and the package index are moved onto the thread pool with
 * Task.Run. Application parsing is left to a parser supplied by the caller, which gets the
 * container's XmlReader.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using MELRERO.Engines.Catalog;

namespace MELRERO.Wsus.Publisher
{
	public sealed class CatalogAccessor
	{
		private readonly PackageContainerAccessor _containerAccessor;

		public CatalogAccessor(string containerPath)
		{
			// The container is opened once, here, and every member afterwards reads through this
			// same accessor.
			_containerAccessor = PackageContainerAccessor.Create(containerPath);
		}

		public string ContainerPath => _containerAccessor.ContainerFileName;

		public (Version, DateTime) FindVersionInformation() => _containerAccessor.GetVersionInformation();

		public Task<IReadOnlyCollection<TResult>> GetApplicationAsync<TResult>(Func<XmlReader, CancellationToken, Task<IReadOnlyCollection<TResult>>> parseApplications, CancellationToken cancellationToken)
		{
			// A null parser is rejected here, before the container is touched.
			MELRERO.Core.Argument.NotNull(parseApplications, nameof(parseApplications));

			return _containerAccessor.GetApplicationAsync(parseApplications, cancellationToken);
		}

		/// <summary>
		/// The token passed to Task.Run only stops the read from starting; once the read is
		/// running, it goes on to the end.
		/// </summary>
		public Task<IReadOnlyDictionary<int, DownloadMethod>> GetDownloadMethodsAsync(CancellationToken cancellationToken) => Task.Run(_containerAccessor.GetDownloadMethods, cancellationToken);

		public Task<IReadOnlyCollection<PackageInfo>> GetIndexAsync(CancellationToken cancellationToken) => Task.Run(_containerAccessor.GetIndex, cancellationToken);

		public Dictionary<Guid, PublicationContent> GetPublishingContent(ISet<Guid> wsusIdCollection)
		{
			return _containerAccessor.GetWsusPackageContent(wsusIdCollection);
		}
	}
}
