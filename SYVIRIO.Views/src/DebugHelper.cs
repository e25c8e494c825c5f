/*
 * Collects debug material for one published WSUS update into a new timestamped folder under the
 * configured debug files folder. GatherPublishedData creates the folder, then runs the helpers in
 * a fixed order: the details text file, the exported SDP, package files pulled from the published
 * CAB, log files copied from configured target machines, decoding of .obf files, and XML
 * formatting of every .xml file in the tree. Each helper returns how many files it added, and the
 * running total is reported through onProgress. Metadata-only updates stop after the SDP, and
 * non-critical errors are logged and reported as the progress message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using SYVIRIO.Branding;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Wsus;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Views
{
    internal static class DebugHelper
    {
        /// <summary>
        /// onProgress is invoked directly at each stage and in the error handler, so it must not be
        /// null.
        /// </summary>
        internal static void GatherPublishedData( WsusUpdate wsusUpdate, IEnumerable<DetailsItem> detailItems,
            Action<string> onProgress, string wsusServerName )
        {
            Argument.NotNull( wsusUpdate, nameof( wsusUpdate ) );

            try
            {
                // PROBLEM: Have to strip the invalid characters from the update name, otherwise we can't create a directory.
                var subfolderPath = wsusUpdate.Title;
                // Each invalid file name character in the title becomes an underscore so the title can
                // be used as a folder name.
                subfolderPath = Path.GetInvalidFileNameChars()
                                    .Aggregate( subfolderPath,
                                        ( current, c ) =>
                                            current.Replace(
                                                c.ToString( CultureInfo.CurrentCulture ),
                                                "_" ) );
                // The folder name is the sanitized title followed by a space and a local timestamp
                // that uses dots in the time part, since colons are invalid in file names; for
                // example, a title "A/B" becomes "A_B" plus that suffix.
                subfolderPath = Path.Combine( PropertiesController.DebugFilesFolder,
                    subfolderPath + DateTime.Now.ToString( " MM-dd-yyyy HH.mm.ss",
                        CultureInfo.InvariantCulture ) );
                // CreateDirectory also creates missing parent folders, so DebugFilesFolder need
                // not exist beforehand.
                Directory.CreateDirectory( subfolderPath );

                // Create details file
                var filesGenerated = CreateDetailsFile( wsusUpdate, detailItems, subfolderPath );

                // Export SDP
                onProgress.Invoke( "Retrieving published SDP" );
                // The export writes to a temporary file whose path is returned, and the move
                // renames it to published_sdp.xml inside the debug folder.
                var tempPath1 = wsusUpdate.ExportPackageMetadata();
                var resultFile1 = Path.Combine( subfolderPath, "published_sdp.xml" );
                File.Move( tempPath1, resultFile1 );

                filesGenerated++;

                // A metadata-only update skips the CAB, log, decoding and formatting steps, so the
                // reported count is 2: Details.txt and the SDP.
                if( wsusUpdate.IsMetadataOnly )
                {
                    onProgress.Invoke( string.Format( CultureInfo.CurrentCulture, "Done. {0} [{1} files] - MetadataOnly", subfolderPath,
                        filesGenerated ) );

                    return;
                }

                // Get files from cab
                filesGenerated += GetFilesFromCab( wsusUpdate, onProgress, subfolderPath, wsusServerName );

                // Get machine log files
                filesGenerated += FetchTargetMachineLogFiles( subfolderPath );

                // Decode files
                DecodeObfFiles( onProgress, subfolderPath );

                // Format XML files
                var floder = Directory.GetFiles( subfolderPath, "*.xml", SearchOption.AllDirectories );
                // The search includes subfolders such as deployment and the per-machine log
                // folders.
                foreach( var file in floder )
                    XmlExtensions.FormatXml( Path.Combine( file ) );

                onProgress.Invoke( string.Format( CultureInfo.CurrentCulture, "Done. {0} [{1} files]", subfolderPath,
                    filesGenerated ) );
            }
            catch( Exception exc )
            {
                // Critical exceptions propagate. Any other failure ends the run at that step and
                // leaves the files already written.
                if( exc.IsCritical() )
                    throw;

                Logging.WriteLog( exc );
                // The error text replaces the usual "Done." message, so the caller sees what
                // stopped the run.
                onProgress.Invoke( exc.Message );
            }
        }

        private static int CreateDetailsFile( WsusUpdate wsusUpdate, IEnumerable<DetailsItem> detailItems,
            string subfolderPath )
        {
            using( var file = File.CreateText( Path.Combine( subfolderPath, "Details.txt" ) ) )
            {
                file.WriteLine( wsusUpdate.Title );

                // Labels are padded to 28 characters so that values line up. A longer label is
                // written in full and pushes its value to the right.
                foreach( var detailItem in detailItems )
                    file.WriteLine( "{0}{1}", detailItem.Label.PadRight( 28 ), detailItem.VisibleContent );
            }

            // Always one file, Details.txt.
            return 1;
        }

        /// <summary>
        /// Does nothing unless a decoder executable is configured and present and the CAB steps
        /// produced a deployment folder.
        /// </summary>
        private static void DecodeObfFiles( Action<string> onProgress, string subfolderPath )
        {
            // Return if either we dont' have the decoder, or there is no /deployment folder
            if( string.IsNullOrEmpty( PropertiesController.DecoderExecutablePath ) ||
                !File.Exists( PropertiesController.DecoderExecutablePath ) ) return;

            var deploymentFolder = Path.Combine( subfolderPath, "deployment" );

            if( !Directory.Exists( deploymentFolder ) ) return;

            onProgress.Invoke( "Decoding obfuscated files" );

            var files = Directory.GetFiles( deploymentFolder, "*.obf", SearchOption.TopDirectoryOnly );
            foreach( var file in files )
            {
                var fileInfo = new FileInfo( file );

                // Create new path to decode
                var outputName = fileInfo.Name.Substring( 0, fileInfo.Name.Length - fileInfo.Extension.Length + 1 ) +
                                 "xml";
                var outputPath = Path.Combine( deploymentFolder, outputName );

                // Setup args
                var arguments =
                    $"decode -i \"{fileInfo.FullName}\" -o \"{outputPath}\" -c zip";

                // Setup process
                var processStartInfo = new ProcessStartInfo
                {
                    FileName = PropertiesController.DecoderExecutablePath,
                    Arguments = arguments,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    UseShellExecute = true
                };

                try
                {
                    // If no process is returned, or starting it throws Win32Exception, the .obf
                    // file stays in place and the loop moves on to the next file.
                    var process = Process.Start( processStartInfo );
                    if( process == null )
                        continue;

                    // The source is deleted and the output formatted only after the decoder exits,
                    // because that process writes the output file.
                    process.WaitForExit();

                    File.Delete( fileInfo.FullName );

                    XmlExtensions.FormatXml( outputPath );
                }

                catch( Win32Exception )
                {
                }
            }
        }

        private static int FetchTargetMachineLogFiles( string subfolderPath )
        {
            var filesGenerated = 0;
            // Return if there are no desired machine names to look for
            if( string.IsNullOrWhiteSpace( PropertiesController.TargetMachines ) )
                return filesGenerated;

            try
            {
                // Names are split on commas and spaces, so "pc1, pc2" yields pc1 and pc2. Each
                // machine is read through its C$ share under the branded company and product
                // folders.
                foreach( var machine in PropertiesController.TargetMachines.Split( ", ".ToCharArray(),
                    StringSplitOptions.RemoveEmptyEntries ) )
                {
                    var dirInfo = new DirectoryInfo( string.Format( CultureInfo.InvariantCulture,
                        @"\\{0}\C$\ProgramData\{1}\{2}\Logs", machine,
                        Branded.CompanyFolderName, Branded.ProductFolderName ) );

                    if( !dirInfo.Exists )
                        continue;

                    var files = dirInfo.GetFiles( "*.log" );
                    if( files.Length == 0 )
                        continue;

                    // Each machine gets a subfolder named after it, so log files with the same
                    // name from different machines do not collide.
                    var directoryPath = Path.Combine( subfolderPath, machine );

                    if( !Directory.Exists( directoryPath ) )
                        Directory.CreateDirectory( directoryPath );

                    foreach( var file in files )
                    {
                        File.Copy( file.FullName, Path.Combine( directoryPath, file.Name ) );
                        filesGenerated++;
                    }
                }
            }
            catch( Exception exc )
            {
                // Any non-critical failure ends the loop at that point. Logs already copied are
                // still counted.
                if( exc.IsCritical() )
                    throw;

                //Action taken here for Exception is to continue, because if a user does not have permissions to 
                //    these machines, it should not prevent the rest of the debug from being written to AU_DEBUG_FILES_FOLDER.
            }

            return filesGenerated;
        }

        private static int GetFilesFromCab( WsusUpdate wsusUpdate, Action<string> onProgress, string subfolderPath,
            string wsusServerName )
        {
            // Content locations are fetched from the named server before the content file path is
            // checked.
            wsusUpdate.FetchContentLocations( wsusServerName );

            var contentInfo = new FileInfo( wsusUpdate.ContentFilePath );
            if( !contentInfo.Exists )
            {
                onProgress.Invoke( string.Format( CultureInfo.CurrentCulture, "Done. {0} [0 files] - Content file missing",
                    subfolderPath ) );

                return 0;
            }

            // Size is shown in whole megabytes, rounded down but never below 1. A 500 KB file
            // shows as 1 and a 2.9 MB file as 2.
            onProgress.Invoke( string.Format( CultureInfo.CurrentCulture, "Retrieving files from the published package [{0} MB]",
                Math.Max( contentInfo.Length / 1024 / 1024, 1 ) ) );

            var cabContents = new[] { "deployPackage.zip", "customPatch.xml", "DeployManifest.xml" };

            // The downloaded CAB gets a unique path in the temp folder: a GUID plus .cab.
            var destination = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString( "D", CultureInfo.InvariantCulture ) ) + ".cab";

            var results = WsusManager.GetPublishedFiles( wsusUpdate, wsusServerName, cabContents, destination );

            // Each result maps a requested CAB entry name to the temp path it was extracted to.
            // Moving the file keeps the entry name in the debug folder.
            foreach( var result in results )
                File.Move( result.Value, Path.Combine( subfolderPath, result.Key ) );

            var filesGenerated = results.Count;
            // With nothing extracted, the count of 0 is reported and the listing and cleanup steps
            // are skipped.
            if( results.Count == 0 )
            {
                onProgress.Invoke( string.Format( CultureInfo.CurrentCulture, "{0} [{1} files]", subfolderPath,
                    filesGenerated ) );

                return filesGenerated;
            }

            // Extract list of all files from downloaded CAB
            if( File.Exists( destination ) )
            {
                // The CAB listing is saved as CabContents.txt and counted, and then the downloaded
                // CAB is removed.
                ListArchiveContents(destination, subfolderPath, "CabContents.txt");
                filesGenerated++;
                File.Delete( destination );
            }

            // The dictionary still holds the paths from before the move, so this removes the
            // temporary extraction folder and anything left in it.
            var directoryInfo = new FileInfo( results.First().Value ).Directory;
            directoryInfo?.Delete( true );

            if( results.Keys.Contains( "deployPackage.zip" ) )
            {
                onProgress.Invoke( "Extracting files generated by the packager SDK" );

                var path = Path.Combine( subfolderPath, "deployPackage.zip" );

                // Pull files from our 7-zip archive which were included with the SDP

                var deployPackagePatterns = new[] { "*.xml", "deployment\\*.obf", "deployment\\*.xml" };

                // Each pattern is extracted from deployPackage.zip into the debug folder. Its file
                // count is added only when the call returns 0.
                foreach( var deployPackagePattern in deployPackagePatterns )
                {
                    if( NativeMethods.ExtractFilesWithType(
                            path,
                            deployPackagePattern,
                            subfolderPath,
                            "zip",
                            out var nextBatchOfFilesGenerated ) == 0 )
                        filesGenerated += (int) nextBatchOfFilesGenerated;
                }

                // List the files we just extracted (even though we just extracted all files from deployPackage.zip, we should still list that archive as well)
                ListArchiveContents(path, subfolderPath, "DeployPackageContents.txt");
                // Counts DeployPackageContents.txt.
                filesGenerated++;

                File.Delete(path);

                // Example: three moved entries, CabContents.txt and four extracted files give 3 +
                // 1 + 4 + 1 - 1 = 8.
                filesGenerated--; // Remove count of deployPackage.zip itself to get a more accurate file count
            }

            return filesGenerated;
        }

        private static void ListArchiveContents(string archivePath, string subFolderPath, string outputFileName)
        {
            // Setup arguments
            var arguments = $"l \"{archivePath}\"";

            // Setup process
            var processStartInfo = new ProcessStartInfo
            {
                FileName = PropertiesController.SevenZipExecutablePath,
                Arguments = arguments,
                WindowStyle = ProcessWindowStyle.Hidden,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };

            // Standard output is read to the end before WaitForExit so that the listing process
            // cannot block on a full output buffer, and redirection requires UseShellExecute
            // false. If 7-Zip cannot be started, no listing is written.
            try
            {
                var process = Process.Start(processStartInfo);
                if (process == null)
                    return;

                // Read output and save it to a file
                var fileContents = process.StandardOutput.ReadToEnd();

                process.WaitForExit();

                File.WriteAllText(Path.Combine(subFolderPath, outputFileName), fileContents);
            }
            catch (Win32Exception)
            {
            }
        }
    }
}
