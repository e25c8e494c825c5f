/*
 * Wraps a ManifestManager that the constructor builds once from the manifest file name, a download
 * directory and a trace file path, and passes each manifest request to it. The four request
 * methods each start from an empty result object and return the manager's result when the call
 * succeeds. When an ArgumentNullException escapes, they return the empty object with Error set to
 * the exception message; other exceptions propagate. Signature checks and synchronization also
 * resend the stored file name, directory, trace level and trace path on every call.
 */
using System;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.QuameniaAdapter.Manager;
using Dalrotia.SoftwareUpdater.Patch.Entities.Enums;
using Dalrotia.SoftwareUpdater.Patch.Entities.Interfaces;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Manifest;
using NLog;

namespace Dalrotia.SoftwareUpdater.QuameniaNetWrapper.BusinessLayer
{
    public class QuameniaManifest : IManifest
    {
        private static readonly Logger        Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Used unchanged when the constructor receives a null or empty directory; only a
        /// caller-supplied directory gets a trailing separator added.
        /// </summary>
        private                 string        _downloadDirectory  = ProductInfo.CalvavexFolderPath;
        private                 string        _manifesFileName;
        private                 ManifestManager        _manifestManager;
        private                 string        _traceFilePath      = ProductInfo.CalvavexSynTraceFilePath;
        /// <summary>
        /// Nothing here changes this value, so the manager is always sent All, cast to int.
        /// </summary>
        private                 PatchTraceLevelEnum         _traceLevel         = PatchTraceLevelEnum.All;

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="manifestFileName"></param>
        /// <param name="downloadDirectory"></param>
        public QuameniaManifest(string manifestFileName, string downloadDirectory = null)
        {
            _manifesFileName = manifestFileName;

            // Null or empty keeps the default from the field initializer.
            if (!string.IsNullOrEmpty(downloadDirectory))
            {
                _downloadDirectory = downloadDirectory;

                // Either separator counts as a trailing one, so "C:\dl\" stays as it is while
                // "C:/dl" becomes "C:/dl/".
                if (!_downloadDirectory.EndsWith("/") && !_downloadDirectory.EndsWith("\\"))
                {
                    _downloadDirectory += "/";
                }
            }

            // The manager is built after the directory is adjusted, so it gets the same directory
            // value that later calls resend.
            _manifestManager = new ManifestManager(_manifesFileName, _downloadDirectory, _traceFilePath);
        }

        /// <summary>
        ///     This method checks the signature of the local manifest-control cab file for the selected component.
        /// </summary>
        /// <param name="componentId"></param>
        /// <param name="pathToLocalFile"></param>
        /// <returns></returns>
        public ManifestSyncResults CheckComponentSignature(string componentId, string pathToLocalFile)
        {
            var result = new ManifestSyncResults();

            try
            {
                result = _manifestManager.CheckComponentSignature(componentId, pathToLocalFile, _manifesFileName,
                                                                  _downloadDirectory, (int) _traceLevel,
                                                                  _traceFilePath);
            }
            catch (ArgumentNullException e)
            {
                // Because the throwing call never assigned result, the caller gets the fresh empty
                // object with only Error filled in.
                result.Error = e.Message;
            }

            return result;
        }

        /// <summary>
        ///     Method that synchronizes a selected sync component
        /// </summary>
        /// <param name="componentId"></param>
        /// <param name="pathToLocalFile"></param>
        /// <returns></returns>
        public ManifestSyncResults SynchronizeComponent(string componentId, string pathToLocalFile)
        {
            var result = new ManifestSyncResults();

            try
            {
                result = _manifestManager.SynchronizeComponent(componentId, pathToLocalFile, _manifesFileName,
                                                               _downloadDirectory, (int) _traceLevel, _traceFilePath);
            }
            catch (ArgumentNullException e)
            {
                result.Error = e.Message;
            }

            return result;
        }

        /// <summary>
        ///     This method gets the component sync information.
        /// </summary>
        /// <param name="componentId"></param>
        /// <param name="pathToLocalFile"></param>
        /// <returns></returns>
        public ManifestSyncResults GetComponentSyncInfo(string componentId, string pathToLocalFile)
        {
            var result = new ManifestSyncResults();

            try
            {
                // Unlike the signature and sync calls, this one passes only the component id and
                // local path; the stored settings are not resent.
                result = _manifestManager.GetComponentSyncInfo(componentId, pathToLocalFile);
            }
            catch (ArgumentNullException e)
            {
                result.Error = e.Message;
            }

            return result;
        }

        /// <summary>
        ///     This method gets a list of all the manifest files on the current computer
        /// </summary>
        /// <returns></returns>
        public ManifestReadResults ReadManifests()
        {
            var result = new ManifestReadResults();

            try
            {
                // The call takes no arguments, so what it reads depends only on what the
                // constructor gave the manager.
                result = _manifestManager.ReadManifestFiles();
            }
            catch (ArgumentNullException e)
            {
                result.Error = e.Message;
            }

            return result;
        }
    }
}
