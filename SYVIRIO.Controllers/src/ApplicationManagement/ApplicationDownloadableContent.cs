using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Core.Diagnostics;
using MELRERO.Core.Xml;
using SYVIRIO.Controllers.Properties;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Controllers.ApplicationManagement;

/// <summary>   Defines an downloadable content. </summary>
[DebuggerDisplay( "{Name} DownloadUrl={DownloadUrl} Digest={Digest}" )]
internal sealed class ApplicationDownloadableContent
{
   #region Internal Methods and Operators

   /// <summary>   Gets a value indicating whether the download URL is not null. </summary>
   /// <value>
   /// True if we can download, false if not.
   /// </value>
   internal bool AvailableForDownload => DownloadUrl is not null;

   /// <summary>   Gets or sets the content location. </summary>
   /// <value> The content location. </value>
   internal string ContentLocation { get;set; }

   /// <summary>   Gets or sets the digest. </summary>
   /// <value> The digest. </value>
   internal string Digest { get; set; }

   /// <summary>   Gets or sets the URL of the download. </summary>
   /// <value> The URL of the download. </value>
   internal Uri DownloadUrl { get; set; }

   /// <summary>   Gets or sets the name of the file. </summary>
   /// <value> The name of the file. </value>
   internal string Filename { get; set; }

   /// <summary>   Gets or sets the identifier. </summary>
   /// <value> The identifier. </value>
   internal int Id { get; set; }

   /// <summary>   Gets or sets the Intune content location. </summary>
   /// <value> The Intune content location. </value>
   internal string IntuneContentLocation { get; set; }

   /// <summary>   Gets or sets the name of the Intune file. </summary>
   /// <value> The name of the Intune file. </value>
   internal string IntuneFilename { get; set; }

   /// <summary>   Gets or sets the name of the archive. </summary>
   /// <value> The name of the archive. </value>
   internal string Name { get; set; }

   /// <summary>   Gets or sets the target architecture. </summary>
   /// <value> The target architecture. </value>
   internal IList<string> TargetArchitecture { get; set; }

   /// <summary> Check any matching file in the directory for a match and copies the file if there is. </summary>
   /// <param name="potentialFiles"> The potential files. </param>
   /// <returns> True if file has been copied, false otherwise. </returns>
   internal async Task<bool> CheckApplicationSourceDirectoryAsync( IReadOnlyCollection<string> potentialFiles, CancellationToken cancellationToken )
   {
      // Returns true on the first candidate whose Base64 SHA-1 equals Digest, after copying it to
      // ContentLocation/Filename and deleting the source. An empty collection returns false.
      Logging.WriteLog( Resources.CheckingApplicationSourceDirectory );
      foreach ( var file in potentialFiles )
      {
         cancellationToken.ThrowIfCancellationRequested();
         // Each candidate is opened before the try, so a failure to open it reaches the caller
         // instead of being logged here.
         using ( var cryptoProvider = new SHA1Cng() )
         using ( var fileStream = File.OpenRead( file ) )
         {
            try
            {
               // The comparison is ordinal, so Digest must be the exact case-sensitive Base64 text
               // of the SHA-1 bytes.
               if ( !string.Equals( Convert.ToBase64String( cryptoProvider.ComputeHash( fileStream ) ), Digest, StringComparison.Ordinal ) )
               {
                  continue;
               }

               var directory = Directory.CreateDirectory( ContentLocation );
               // Hashing left the stream at its end, so without this rewind the copy would write
               // an empty file.
               fileStream.Seek( 0, SeekOrigin.Begin );
               var destinationPath = Path.Combine( ContentLocation, Filename );
               // File.Create overwrites any existing file at the destination.
               using ( var destinationStream = File.Create( destinationPath ) )
               {
                  await fileStream.CopyToAsync( destinationStream ).ConfigureAwait( false );
               }

               Logging.WriteLog( Resources.FoundInstaller );
            }
            catch ( Exception e ) when ( e is IOException or UnauthorizedAccessException )
            {
               // An IO or access failure ends the whole search, and the remaining candidates are
               // not tried.
               Logging.WriteLog( e );
               return false;
            }
            catch ( ArgumentException e )
            {
               // An argument failure only skips this candidate.
               Logging.WriteLog( e );
               continue;
            }
         }

         // The streams were closed at the end of the using block, so the source can be deleted
         // here.
         File.Delete( file );
         return true;
      }

      return false;
   }

   /// <summary> Clean source directory. </summary>
   internal bool CleanSourceDirectory()
   {
      // This sets IntuneContentLocation as a side effect, and the extract methods build their
      // paths from it. A missing folder counts as success.
      IntuneContentLocation = Path.Combine( ContentLocation, "Intune" );
      try
      {
         if ( Directory.Exists( IntuneContentLocation ) )
         {
            Directory.Delete( IntuneContentLocation, true );
         }
      }
      catch ( Exception e ) when ( e is UnauthorizedAccessException or IOException )
      {
         Logging.WriteLog( e );
         return false;
      }

      return true;
   }

   /// <summary> Downloads the installer. </summary>
   internal async Task<bool> DownloadInstallerAsync( CancellationToken cancellationToken )
   {
      // The linked token fires when the caller cancels or after 120 seconds, whichever comes
      // first.
      using var linkedTimeoutSource = CancellationTokenSource.CreateLinkedTokenSource( cancellationToken );
      var timeoutToken = linkedTimeoutSource.Token;
      linkedTimeoutSource.CancelAfter( TimeSpan.FromSeconds( 120 ) );
      if ( timeoutToken.IsCancellationRequested )
      {
         return false;
      }

      // The request gets no token, so cancellation goes through CancelPendingRequests. That aborts
      // every pending request on the shared client, not only this one.
      using var cancellationRegistration = timeoutToken.Register( () =>
      {
         try
         {
            HttpExtensions.DefaultHttpClient.CancelPendingRequests();
         }
         catch ( ObjectDisposedException )
         {
            // nothing
         }
      } );
      try
      {
         // A cancelled request surfaces as an OperationCanceledException, which the filter below
         // does not catch.
         using var httpStream = await HttpExtensions.DefaultHttpClient.GetStreamAsync( DownloadUrl ).ConfigureAwait( false );
         if ( httpStream is null )
         {
            Logging.WriteLog( Resources.FailedToDownload_3, DownloadUrl );
            return false;
         }

         // The downloaded bytes are not checked against Digest here; VerifyInstaller does that.
         var destinationPath = Path.Combine( ContentLocation, Filename );
         using var destinationStream = File.Create( destinationPath );
         await httpStream.CopyToAsync( destinationStream ).ConfigureAwait( false );
      }
      catch ( Exception e ) when ( e is HttpRequestException or UnauthorizedAccessException or IOException )
      {
         Logging.WriteLog( e );
         return false;
      }

      return true;
   }

   /// <summary> Extract intune metadata. </summary>
   /// <returns> The intune metadata. </returns>
   internal string ExtractIntuneMetadata()
   {
      try
      {
         // This needs IntuneContentLocation and IntuneFilename, which GenerateIntuneFileAsync
         // sets.
         using var newFile = ZipFile.OpenRead( Path.Combine( IntuneContentLocation, IntuneFilename ) );
         // The entry is matched by file name only, in any folder and ignoring case. The first
         // match wins.
         var innerFile = newFile.Entries.FirstOrDefault( item => string.Equals( item.Name, "detection.xml", StringComparison.OrdinalIgnoreCase ) );
         if ( innerFile is null )
         {
            return string.Empty;
         }

         var intuneMetadataPath = Path.Combine( IntuneContentLocation, "detection.xml" );
         // Any existing detection.xml is overwritten.
         innerFile.ExtractToFile( intuneMetadataPath, true );
         return intuneMetadataPath;
      }
      catch ( Exception e ) when ( e is UnauthorizedAccessException or IOException )
      {
         Logging.WriteLog( e );
         return string.Empty;
      }
   }

   /// <summary>   Extracts the intune package. </summary>
   /// <param name="fileName"> Filename of the file. </param>
   /// <returns>   The intune package. </returns>
   internal string ExtractIntunePackage( string fileName )
   {
      try
      {
         var intuneOutputFile = Path.Combine( IntuneContentLocation, IntuneFilename );

         var win32IntunePath = Path.Combine( IntuneContentLocation, "win32" );
         // The win32 folder is created even when the entry is not found.
         var win32IntuneDirectory = Directory.CreateDirectory( win32IntunePath );

         using var newFile = ZipFile.OpenRead( intuneOutputFile );

         var innerFile = newFile.Entries.FirstOrDefault( item => string.Equals( item.Name, fileName, StringComparison.OrdinalIgnoreCase ) );

         if ( innerFile is null )
         {
            return string.Empty;
         }
         
         var intuneInstallerPath = Path.Combine( win32IntunePath, fileName );
         innerFile.ExtractToFile( intuneInstallerPath, true );
         return intuneInstallerPath;

      }
      catch ( Exception e ) when ( e is UnauthorizedAccessException or IOException )
      {
         Logging.WriteLog( e );
         return string.Empty;
      }
   }

   /// <summary> Generate intune file. </summary>
   internal async Task<bool> GenerateIntuneFileAsync()
   {
      IntuneContentLocation = Path.Combine( ContentLocation, "Intune" );
      // For example, setup.msi becomes setup.intunewin.
      IntuneFilename = Path.GetFileNameWithoutExtension( Filename ) + ".intunewin";
      var intunePath = Path.Combine( IntuneContentLocation, IntuneFilename );

      Logging.WriteLog( Resources.StartedPackagingInstaller_1, Name );
      // The paths are quoted so that folders containing spaces are passed as single arguments.
      var arguments = string.Format( CultureInfo.InvariantCulture, "-c \"{0}\" -s \"{1}\" -o \"{2}\" -q", ContentLocation, Filename, IntuneContentLocation );
      var process = Process.Start( new ProcessStartInfo( Path.Combine( PluginInfo.ProductLocation, "IntuneWinAppUtil.exe" ), arguments )
      {
         CreateNoWindow = true,
         UseShellExecute = false
      } );
      Debug.Assert( process != null, nameof( process ) + " != null" );
      await process.WaitForExitAsync().ConfigureAwait( false );

      // Success is judged by whether the expected file exists, not by the tool's exit code.
      if ( !File.Exists( intunePath ) )
      {
         Logging.WriteLog( Resources.FailedToCreateIntuneWin_2, Name, Path.Combine( IntuneContentLocation, IntuneFilename ) );
         return false;
      }

      Logging.WriteLog( Resources.FinishedPackagingInstaller_1, Name );
      return true;
   }

   /// <summary> Verify installer. </summary>
   /// <returns> True if it succeeds, false if it fails. </returns>
   internal bool VerifyInstaller()
   {
      string installerPath;
      string digest;
      try
      {
         installerPath = Path.Combine( ContentLocation, Filename );
         if ( !File.Exists( installerPath ) )
         {
            return false;
         }

         using ( var cryptoProvider = new SHA1Cng() )
         using ( var fileStream = File.OpenRead( installerPath ) )
         {
            digest = Convert.ToBase64String( cryptoProvider.ComputeHash( fileStream ) );
         }

         if ( !string.IsNullOrEmpty( digest ) && !string.Equals( Digest, digest, StringComparison.Ordinal ) )
         {
            // A mismatched file is removed so it is not used later.
            File.Delete( installerPath );
            return false;
         }
      }
      catch ( Exception e ) when ( e is IOException or UnauthorizedAccessException or ArgumentException )
      {
         Logging.WriteLog( e );
         return false;
      }

      return true;
   }

   #endregion
}
