using System;
using System.Collections.Generic;
using MELRERO.Core;

namespace MELRERO.Engines.Catalog
{
   /// <summary>
   /// Represents the set of download URLs needed to bring data up to date.
   /// </summary>
   public sealed class DeltaDownload
   {
      private readonly IReadOnlyList<Uri> _deltaDownloadUris;
      private readonly bool _fullVersionUpdate;

      /// <summary>
      /// Initializes a new instance of this type.
      /// </summary>
      /// <param name="fullVersionUpdate">Value indicating if the
      /// <see cref="DeltaDownloadUris"/> refer to full updates or incremental deltas.</param>
      /// <param name="deltaDownloadUris">The download URLs for each delta.</param>
      public DeltaDownload(bool fullVersionUpdate, IReadOnlyList<Uri> deltaDownloadUris)
      {
         // Rejecting null keeps DeltaDownloadUris non-null. An empty list is accepted.
         Argument.NotNull(deltaDownloadUris, nameof(deltaDownloadUris));

         // The list reference is kept as given. Later changes made through a mutable list the
         // caller holds show through DeltaDownloadUris.
         _deltaDownloadUris = deltaDownloadUris;
         _fullVersionUpdate = fullVersionUpdate;
      }

      /// <summary>
      /// Gets the data download URLs. will never be <see langword="null"/>
      /// </summary>
      public IReadOnlyList<Uri> DeltaDownloadUris
      {
         get { return _deltaDownloadUris; }
      }

      /// <summary>
      /// Gets a value indicating if the <see cref="DeltaDownloadUris"/>
      /// refer to full updates or incremental deltas.
      /// </summary>
      public bool FullVersionUpdate
      {
         get { return _fullVersionUpdate; }
      }
   }
}
