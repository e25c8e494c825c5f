/*
 * Applies stored update templates to the packages queued for publication, replacing each templated
 * package's content before it is published. ApplyTemplatesAsync loads the templates and their
 * package associations and logs the ids the lookup reports. It then walks the shared publishing
 * dictionary and decides, for each package, whether to skip it, leave it unchanged or replace its
 * content. ApplyTemplate builds the replacement content: it appends an indicator to the package
 * XML's title and builds a new manifest that carries the template's scripts and file list. Skips
 * and replacements are collected during the loop and applied only after it, so the dictionary is
 * not changed while its keys are being enumerated.
 */
using Microsoft.UpdateServices.Administration;
using MELRERO.Core;
using SYVIRIO.Controllers;
using ReturnCode = SYVIRIO.Controllers.ReturnCode;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.UpdateTemplate;
using MELRERO.Wsus.Publisher;
using MELRERO.Wsus.Publisher.Packaging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace SYVIRIO.AutoPublish
{
	internal sealed class UpdateTemplates
	{

		/// <summary>
		/// The constructor stores the caller's dictionary reference, so the removals and
		/// replacements made by ApplyTemplatesAsync show up in the caller's dictionary.
		/// </summary>
		private readonly IDictionary<Guid, PublicationContent> _publishingContent;

		private readonly TemplateLookup _templateLookup = new TemplateLookup();

		#region Constructors

		internal UpdateTemplates(IDictionary<Guid, PublicationContent> publishingContent)
		{
			_ = Argument.NotNull(publishingContent, nameof(publishingContent));
			_publishingContent = publishingContent;
		}

		#endregion

		#region Internal

		/// <summary>
		/// There are three outcomes. (true, null) means the package has no template and keeps its
		/// content, (false, null) means the package must be skipped, and (true, content) carries
		/// the replacement.
		/// </summary>
		internal (bool SuccessfulCreation, PublicationContent PublicationContent) ApplyTemplate(Guid packageId, string sdpXml)
		{
			UpdateTemplate template = _templateLookup.GetAssociatedTemplate(packageId);
			if (template == null)
			{
				// The update doesn't have an associated template, but this isn't an error.
				return (true, null);
			}
			if (_publishingContent[packageId] == null)
			{
				return (false, null);
			}
			PublicationContent content = CreatePublicationContent(template, packageId, sdpXml);
			return (content != null, content);
		}

		internal async Task<ReturnCode> ApplyTemplatesAsync()
		{
			ISet<Guid> errorIds;
			try
			{
				// Any package whose id, or the top of its supersedence chain, is in the returned
				// set is skipped later by SkipApplyTemplate.
				errorIds = await _templateLookup.LoadTemplatesAndAssociationsAsync(true, CancellationToken.None).ConfigureAwait(false);
			}
			catch (Exception ex) when (ex is DatabaseFrameworkException || ex is DataException || ex is VersionException)
			{
				Logging.WriteExceptionAndInnerExceptions(ex);
				return ReturnCode.DatabaseTransactionFailed;
			}

			LogMultipleAssociations(errorIds);
			List<Guid> packagesToSkip = new List<Guid>();
			Dictionary<Guid, PublicationContent> packagesToUpdate = new Dictionary<Guid, PublicationContent>();
			// Each package is checked against the error set first, so a package that is skipped
			// never has a template applied.
			foreach (Guid packageId in _publishingContent.Keys)
			{
				if (!SkipApplyTemplate(packageId, packagesToSkip, errorIds))
				{
					PerformApplyTemplate(packageId, packagesToSkip, packagesToUpdate);
				}
			}
			foreach (Guid packageId in packagesToSkip)
			{
				Logging.WriteLog(Properties.Resources.TemplateFailed_1, packageId);
				_ = _publishingContent.Remove(packageId);
			}
			foreach (Guid packageId in packagesToUpdate.Keys)
			{
				_publishingContent[packageId] = packagesToUpdate[packageId];
			}
			// If every queued package was removed, for example three packages that were all
			// skipped, the result is NoNeededUpdates.
			return _publishingContent.IsEmpty() ? ReturnCode.NoNeededUpdates : ReturnCode.Successful;
		}

		#endregion

		#region Private

		private static CustomScriptData BuildCustomScriptData(UpdateTemplate template)
		{
			bool shouldRunPreScripts = false;
			bool shouldRunPostScripts = false;
			bool shouldCopyFiles = false;
			List<string> filesToCopy = new List<string>();

			// Remove deletes one occurrence per call, so the loop repeats until no empty lines
			// remain. This mutates the template's own script lists.
			while (template.PreInstallScript.Contains(string.Empty))
			{
				_ = template.PreInstallScript.Remove(string.Empty);
			}
			while (template.PostInstallScript.Contains(string.Empty))
			{
				_ = template.PostInstallScript.Remove(string.Empty);
			}

			if (template.PreInstallScript.Count > 0)
			{
				shouldRunPreScripts = true;
			}
			if (template.PostInstallScript.Count > 0)
			{
				shouldRunPostScripts = true;
			}
			if (template.FileNames.Count > 0)
			{
				shouldCopyFiles = true;
				foreach (string fileName in template.FileNames)
				{
					// With PathToFiles "C:\files" and fileName "a.ps1" on Windows, the result is
					// "C:\files\a.ps1". A PathToFiles that already ends in a separator gives a
					// doubled separator.
					filesToCopy.Add(string.Format(CultureInfo.CurrentCulture, @"{0}{1}{2}", template.PathToFiles, Path.DirectorySeparatorChar, fileName));
				}
			}
			return new CustomScriptData(template.PreInstallScript, shouldRunPreScripts, template.PostInstallScript, shouldRunPostScripts, filesToCopy, shouldCopyFiles);
		}

		private static PublicationContent CreatePublicationContent(UpdateTemplate template, Guid packageId, string sdpXml)
		{
			string sdpTitle = UpdateCustomSdpTitle(sdpXml);
			SoftwareDistributionPackage sdp = PackageParser.CreateSoftwareDistributionPackage(sdpTitle);
			// The manifest is rebuilt from the catalog's package record, not from the queued
			// manifest. Its script data is checked for edits below.
			PackageInfo package = CatalogManager.GetPackageInfoById(packageId);
			DeployManifest newManifest = new DeployManifest(sdp, package);
			Logging.WriteLog(Properties.Resources.ApplyingTemplate_2, template.TemplateName, package.Title);
			CustomScriptData customScriptData = newManifest.CustomScriptData;
			// Script data marked dirty is kept, not overwritten. Returning null makes
			// ApplyTemplate report failure, so the caller skips the package.
			if (customScriptData != null && customScriptData.IsDirty)
			{
				Logging.WriteLog(Properties.Resources.CannotApplyTemplateToEditedUpdate);
				return null;
			}
			else
			{
				newManifest.CustomScriptData = BuildCustomScriptData(template);
				return new PublicationContent(sdpTitle, newManifest);
			}
		}

		private static void LogMultipleAssociations(ISet<Guid> errorIds)
		{
			if (!errorIds.IsEmpty())
			{
				foreach (Guid errorId in errorIds)
				{
					Logging.WriteLog(Properties.Resources.MultipleTemplatesWarning_1, errorId);
				}
			}
		}

		private static string UpdateCustomSdpTitle(string sdpXml)
		{
			// Update the publish title.
			XmlDocument document = new XmlDocument
			{
				XmlResolver = null // suppresses Sonarqube Vulnerability S2755 on LoadXml.
			};
			using (StringReader stringReader = new StringReader(sdpXml))
			{
				using (XmlReader reader = XmlReader.Create(stringReader, new XmlReaderSettings() { XmlResolver = null })) // suppresses Vulnerability S2755 on XmlReader, too
				{
					document.Load(reader);
				}
			}
			// The match is on the literal qualified name, prefix included, and only the first
			// match is changed. With no match, the XML is re-serialized without a title change.
			XmlNodeList titleList = document.GetElementsByTagName("sdp:Title");
			if (titleList.Count > 0)
			{
				XmlNode titleNode = titleList.Item(0);
				if (titleNode != null)
				{
					titleNode.InnerText += Properties.Resources.CustomIndicator;
				}
			}
			string newXml;
			using (StringWriter stringWriter = new StringWriter(CultureInfo.InvariantCulture))
			{
				using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter))
				{
					document.WriteTo(xmlWriter);
					// The writer is flushed before the StringBuilder is read, so any buffered
					// output is included in the returned string.
					xmlWriter.Flush();
					newXml = stringWriter.GetStringBuilder().ToString();
				}
			}
			return newXml;
		}

		/// <summary>
		/// A null entry is left as it is. A failed template application adds the package to
		/// packagesToSkip. A successful one records the new content in packagesToUpdate.
		/// </summary>
		private void PerformApplyTemplate(Guid packageId, ICollection<Guid> packagesToSkip, IDictionary<Guid, PublicationContent> packagesToUpdate)
		{
			PublicationContent publicationContent = _publishingContent[packageId];
			if (publicationContent == null)
			{
				return;
			}

			(bool successfulCreation, PublicationContent publicationContent) updatedPublicationContent = ApplyTemplate(packageId, publicationContent.SdpXml);
			bool isSuccessful = updatedPublicationContent.successfulCreation;
			PublicationContent newPublicationContent = updatedPublicationContent.publicationContent;

			if (!isSuccessful)
			{
				packagesToSkip.Add(packageId);
				return;
			}

			if (newPublicationContent != null)
			{
				// This repeats the edited-scripts check on the queued manifest, because
				// CreatePublicationContent only checked the manifest it rebuilt from the catalog.
				if ((publicationContent.Manifest?.CustomScriptData?.IsDirty ?? false) && _templateLookup.GetAssociatedTemplate(packageId) != null)
				{
					Logging.WriteLog(Properties.Resources.CannotApplyTemplateToEditedUpdate);
					packagesToSkip.Add(packageId);
					return;
				}
				packagesToUpdate.Add(packageId, newPublicationContent);
			}
		}

		private static bool SkipApplyTemplate(Guid packageId, ICollection<Guid> packagesToSkip, ICollection<Guid> errorIds)
		{
			// A package that is not found in the catalog is never skipped here.
			PackageInfo packageInfo = CatalogManager.GetPackageInfoById(packageId);
			// A superseded package is checked under the id at the top of its chain, falling back
			// to its own id when that is null. A package superseded by an error id is therefore
			// skipped too.
			if (packageInfo != null && errorIds.Contains(packageInfo.IsSuperseded ? packageInfo.TopOfSupersededChain ?? packageId : packageId))
			{
				Logging.WriteLog(Properties.Resources.MultipleTemplatesError_1, packageInfo.Title);
				packagesToSkip.Add(packageId);
				return true;
			}
			return false;
		}
		#endregion
	}
}
