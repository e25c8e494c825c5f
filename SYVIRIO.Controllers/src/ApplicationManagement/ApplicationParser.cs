using MELRERO.Core;
using SYVIRIO.Branding;
using SYVIRIO.Controllers.DatabaseSchema.Repositories;
using SYVIRIO.Controllers.Properties;
using SYVIRIO.Controllers.Settings;
using MELRERO.Wsus.Publisher;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using MELRERO.Core.Xml;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;

namespace SYVIRIO.Controllers.ApplicationManagement;

/// <summary>   An application parser. </summary>
public static class ApplicationParser
{
   /// <summary>   Gets the applications. </summary>
   /// <value> The applications. </value>
   public static IReadOnlyCollection<ApplicationData> Applications => _applications;

   /// <summary>   Calculates the filtered languages.</summary>
   /// <param name="settingsData"> Information describing the settings.</param>
   /// <returns>   A list of the applications in the selected languages.</returns>
   public static async Task<IReadOnlyList<ApplicationData>> CalculateFilteredLanguagesAsync( SettingsData settingsData )
   {
      // A null or empty language collection is logged as "all". It is still passed unchanged to
      // IsLanguageSelected.
      Argument.NotNull( settingsData, nameof( settingsData ) );
      var languageCollection = await settingsData.LanguagesToDisplayAsync().ConfigureAwait( false );
      var languageFilter = languageCollection is null || languageCollection.Count == 0 ? "all" : string.Join( ",", languageCollection.Cast<string>() );
      Logging.WriteLog( Resources.LanguageFilter_1, languageFilter );
      // ToArray takes a snapshot, so a later replacement of _applications does not change the
      // returned list.
      var filteredApplications = Applications.Where( application => application.IsLanguageSelected( languageCollection ) ).ToArray();
      return filteredApplications;
   }

   /// <summary>
   /// The field starts as an empty list, so Applications is never null. It is replaced as a whole
   /// and never mutated in place.
   /// </summary>
   private static IReadOnlyCollection<ApplicationData> _applications = new List<ApplicationData>();

   /// <summary>   cleanup any database statuses that have been running for over an hour. </summary>
   /// <returns>   An asynchronous result. </returns>
   public static async Task CleanupImportStatusesAsync( CancellationToken cancellationToken )
   {
      using var repository = new ApplicationsRepository();
      var importedApplications = await repository.LoadAllAsync( cancellationToken ).ConfigureAwait( false );
      // any status that hasn't been updated in an hour retry it.
      var oneHourAgo = DateTime.UtcNow - TimeSpan.FromHours( 1 );
      // Every record untouched for over an hour is reset, whatever its status. LastModifiedAt is
      // compared against UTC, and only the reset records are saved.
      var sqlApplications = importedApplications.Where( item => oneHourAgo > item.LastModifiedAt ).ToArray();
      foreach ( var application in sqlApplications )
      {
         application.Status = null;
      }

      await repository.SaveApplicationsAsync( sqlApplications, cancellationToken ).ConfigureAwait( false );
   }

   /// <summary> Parse applications from the applications catalog file path. </summary>
   /// <param name="filePath"> Full pathname of the file. </param>
   /// <returns> Asynchronous result. </returns>
   public static async Task<bool> ParseApplicationsAsync( string filePath, CancellationToken cancellationToken )
   {
      Argument.NotNull( filePath, nameof( filePath ) );
      try
      {
         using var file = File.OpenRead( filePath );
         using var extract = file.CreateContentOnly();

         var applications = await ParseApplicationsAsync( extract, cancellationToken ).ConfigureAwait( false );
         if ( !applications.IsEmpty() )
         {
            // An empty parse keeps the previous list. This overload does not sort by name, unlike
            // the settings overload.
            _applications = applications;
         }
      }
      catch ( Exception e ) when ( e is UnauthorizedAccessException or IOException )
      {
         Logging.WriteLog( Resources.CouldNotOpenApplicationsCatalog );
         Logging.WriteLog( e );
      }

      // True is returned even when the catalog could not be opened.
      return true;
   }

   /// <summary> Parse applications. </summary>
   /// <param name="settingsData"> Information describing the settings. </param>
   /// <returns> An asynchronous result. </returns>
   public static async Task ParseApplicationsAsync( SettingsData settingsData, CancellationToken cancellationToken )
   {
      Argument.NotNull( settingsData, nameof( settingsData ) );
      try
      {
         var catalog = new CatalogAccessor( settingsData.CatalogFilePath );
         var applications = await catalog.GetApplicationAsync<ApplicationData>( ParseApplicationsAsync, cancellationToken ).ConfigureAwait( false );
         if ( !applications.IsEmpty() )
         {
            // Only a non-empty result replaces the current list, sorted by Name.
            _applications = applications.OrderBy( item => item.Name ).ToArray();
         }
      }
      catch ( Exception e ) when ( e is InvalidOperationException or IOException )
      {
         Logging.WriteLog( Resources.CouldNotOpenApplicationsCatalog );
         Logging.WriteLog( e );
      }
   }

   /// <summary> Retrieve imported information for each application. </summary>
   /// <param name="applications"> The applications. </param>
   /// <returns> Asynchronous result. </returns>
   public static async Task RetrieveImportedInformationAsync( IReadOnlyCollection<ApplicationData> applications, CancellationToken cancellationToken )
   {
      Argument.NotNull( applications, nameof( applications ) );
      using var repository = new ApplicationsRepository();

      var applicationsImportedInformation = await repository.LoadAllAsync( cancellationToken ).ConfigureAwait( false );

      // only scan the new catalog's applications. some applications may have completed when we parsed them earlier but
      // we won't show them in this latest catalog version. Those should be reset back to their original state. 
      foreach ( var application in applications )
      {
         // The whole loaded list is scanned for each application.
         var importedInformation = applicationsImportedInformation.FirstOrDefault( item => item.ApplicationId == application.ApplicationId );
         if ( importedInformation is null )
         {
            // Without a stored record, earlier imported values are cleared so they do not carry
            // over from a previous catalog.
            application.ContentFolder = string.Empty;
            application.SccmImportedVersion = string.Empty;
            application.IntuneImportedVersion = string.Empty;
            application.SccmId = string.Empty;
            application.Status = null;
            continue;
         }

         application.ContentFolder = importedInformation.ContentFolder;
         application.SccmImportedVersion = importedInformation.ImportedVersion;
         application.IntuneImportedVersion = importedInformation.IntuneImportedVersion;
         application.SccmId = importedInformation.InstanceName;
         application.UpdateInPlace = importedInformation.UpdateInPlace;
         // A null stored status stays null; otherwise it is cast to ImportStatus.
         application.Status = importedInformation is { Status: not null } ? (ImportStatus?)importedInformation.Status : null;
         application.Owner = importedInformation.Owner;
      }
   }

   /// <summary> Parses the applications. </summary>
   /// <param name="reader"> The reader. </param>
   /// <param name="cancellationToken"> The cancellation token. </param>
   /// <returns> A list of applications. </returns>
   private static async Task<IReadOnlyCollection<ApplicationData>> ParseApplicationsAsync( XmlReader reader, CancellationToken cancellationToken )
   {
      var applications = new List<ApplicationData>();
      try
      {
         reader.ReadToFollowing( "ApplicationDigests" );
         if ( reader.GetOptionalAttributeAsBoolean( "DeprecatedV2" ) == true )
         {
            // The flag is only ever set to true here, never cleared.
            PropertiesController.IsApplicationContentDeprecatedV2 = true;
            Logging.WriteLog( Resources.DeprecatedApplicationsCatalog_1, Branded.ShortProductName );
         }

         // Disposing the subtree reader leaves the outer reader at the end of that element, so the
         // next search continues after it.
         while ( reader.ReadToFollowing( "AppMgmtDigest" ) )
         {
            cancellationToken.ThrowIfCancellationRequested();
            using ( var applicationXml = reader.ReadSubtree() )
            {
               // Digests that parse to null are skipped.
               var application = await ApplicationData.ParseApplicationAsync( applicationXml ).ConfigureAwait( false );
               if ( application is not null )
               {
                  applications.Add( application );
               }
            }
         }

         // Cleanup runs first so that statuses it resets are read back as null in the next step.
         await CleanupImportStatusesAsync( cancellationToken ).ConfigureAwait( false );
         await RetrieveImportedInformationAsync( applications, cancellationToken ).ConfigureAwait( false );
      }
      catch ( InvalidOperationException e )
      {
         Logging.WriteLog( Resources.CouldNotOpenApplicationsCatalog );
         Logging.WriteLog( e );
      }
      catch ( Exception e ) when ( e.IsRecoverable() && e is not OperationCanceledException )
      {
         Logging.WriteLog( Resources.CouldNotRetrieveImportedInformation );
         Logging.WriteLog( e );
      }

      return applications;
   }
}
