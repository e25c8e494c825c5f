namespace SYVIRIO.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using global::MELRERO.Engines.Catalog;
    using Controllers;
    using global::MELRERO.Core;
    using Microsoft.UpdateServices.Administration;
    using global::MELRERO.Wsus.Publisher;
    using global::MELRERO.Wsus.Publisher.Packaging;
    using ReturnCode = Microsoft.UpdateServices.Administration.ReturnCode;

    /// <summary>
    /// The serializable properties of an update catalog package, as
    /// presented to a user in the SYVIRIO.Updates.Forms.NewPackageForm for
    /// purpose of validation and modification. Once all validation is done, the
    /// controller layer will use this to export the modified SDP XML.
    /// </summary>
    internal sealed class EditablePackage
    {
        private readonly DownloadMethod _downloadMethod;
        private readonly BytesToUnitSymbol _downloadSize;
        private readonly bool _hasDependentAction;
        private readonly bool _hasPackagerZip;
        private readonly UpdateEditorData _updateEditorData;
        private string _errorMessage = null;
        private bool _localizedItemsChanged;
        private SoftwareDistributionPackage _sdp;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditablePackage"/> class.
        /// </summary>
        /// <param name="updateEditorData">The UpdateEditorData instance from which the
        /// editable package can be created.
        /// </param>
        public EditablePackage(UpdateEditorData updateEditorData)
        {
            Argument.NotNull(updateEditorData, "updateEditorData");

            this._updateEditorData = updateEditorData;
            this._sdp = PackageParser.CreateSoftwareDistributionPackage(updateEditorData.SdpXml);
            // Bare line feeds become CRLF so the description edits and displays with Windows line
            // breaks. The lookbehind skips a \n that already follows \r, so "a\nb\r\nc" becomes
            // "a\r\nb\r\nc" and not "a\r\nb\r\r\nc". A null description stays null.
            this._sdp.Description = this._sdp.Description == null ? null : Regex.Replace(
                input: this._sdp.Description,
                pattern: @"(?<!\r)\n",
                replacement: "\r\n");
            // This is read from the command line as parsed from the SDP XML, before the deployment
            // manifest can overwrite it below. Moving this after the manifest block would base the
            // flag on the manifest's options instead.
            this._hasPackagerZip = this.CommandLine != null
                ? this.CommandLine.Contains("deployPackage.zip")
                : false;

            // DeployManifest may be null, so dd is null both when there is no manifest and when
            // the manifest has no DeploymentData.
            DeploymentData dd = this._updateEditorData.DeployManifest?.DeploymentData;

            if (dd != null)
            {
                // Any non-zero DependentActionId counts as a dependent action. Without a manifest
                // the flag stays false.
                this._hasDependentAction = dd.DependentActionId != 0;
                // When a manifest is present, its command-line options replace the command line
                // taken from the SDP, on whichever first installable item type the setter
                // recognizes.
                this.CommandLine = dd.CommandLineOptions;
            }

            this._downloadMethod = updateEditorData.DownloadMethod;
            this._downloadSize = updateEditorData.DownloadSize;
        }

        /// <summary>
        /// Gets an SYVIRIO.Forms.UpdateEditorData instance that represents extra
        /// data elements for the present update.
        /// </summary>
        public Object BaseUpdateEditorData
        {
            get
            {
                return this._updateEditorData;
            }
        }

        /// <summary>
        /// Gets or sets the Microsoft Security Bulletin ID which, if populated,
        /// should be searchable in the public-facing update catalog.
        /// </summary>
        public String Bulletin
        {
            get
            {
                return this._sdp.SecurityBulletinId;
            }

            set
            {
                this._sdp.SecurityBulletinId = value;
            }
        }

        /// <summary>
        /// Gets or sets the command-line parameters for the present update installation.
        /// </summary>
        public String CommandLine
        {
            get
            {
                if (!this._sdp.InstallableItems.Any())
                {
                    return null;
                }

                InstallableItem installableItem = this._sdp.InstallableItems[0];

                // Only the first installable item is consulted. Command-line items expose
                // Arguments and Windows Installer items and patches expose InstallCommandLine. Any
                // other item type yields null.
                return installableItem is CommandLineItem
                    ? ((CommandLineItem)installableItem).Arguments
                    : installableItem is WindowsInstallerItem
                        ? ((WindowsInstallerItem)installableItem).InstallCommandLine
                        : (installableItem as WindowsInstallerPatchItem)?.InstallCommandLine;
            }

            set
            {
                InstallableItem installableItem = this._sdp.InstallableItems[0];
                // Item types other than the three handled here are left unchanged, so the value is
                // silently dropped.
                if (installableItem is CommandLineItem)
                {
                    ((CommandLineItem)installableItem).Arguments = value;
                }
                else if (installableItem is WindowsInstallerItem)
                {
                    ((WindowsInstallerItem)installableItem).InstallCommandLine = value;
                }
                else if (installableItem is WindowsInstallerPatchItem)
                {
                    ((WindowsInstallerPatchItem)installableItem).InstallCommandLine = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the current language of the Catalog package.
        /// </summary>
        public String CurrentLanguage
        {
            get
            {
                return this._sdp.CurrentLanguage;
            }

            set
            {
                // Assigning null falls back to the package's default language rather than clearing
                // the current language.
                this._sdp.CurrentLanguage = value ?? this._sdp.DefaultLanguage;
            }
        }

        /// <summary>
        /// Gets the comma separated list of Common Vulnerabilities Exposure IDs.
        /// </summary>
        public String CveIds
        {
            get
            {
                // The IDs are joined with a comma and a space, so two IDs come out as "A, B". An
                // empty collection gives an empty string, while a null collection gives null.
                return this._sdp.CommonVulnerabilitiesIds == null
                    ? null
                    : string.Join(", ", this._sdp.CommonVulnerabilitiesIds
                        .Cast<string>());
            }
        }

        /// <summary>
        /// Gets or sets the Catalog package's default language.
        /// </summary>
        public String DefaultLanguage
        {
            get
            {
                return this._sdp.DefaultLanguage;
            }

            set
            {
                this._sdp.DefaultLanguage = value;
            }
        }

        /// <summary>
        /// Gets a value indicating how the editable package is downloaded by the publisher.
        /// </summary>
        public DownloadMethod DownloadMethod => this._downloadMethod;

        /// <summary>
        /// Gets information about the size of the downloaded item in the most
        /// human-friendly units possible.
        /// </summary>
        public BytesToUnitSymbol DownloadSize => this._downloadSize;

        /// <summary>
        /// Gets or sets the description of the catalog package.
        /// </summary>
        public String Description
        {
            get
            {
                return this._sdp.Description;
            }

            set
            {
                this._sdp.Description = value;
            }
        }

        /// <summary>
        /// Gets an error message that may have been encountered while
        /// deserializing the present SDP XML, or else used to indicate that the
        /// SDP XML can't be exported.
        /// </summary>
        public String ErrorMessage
        {
            get
            {
                return this._errorMessage;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the update installation has a dependent action.
        /// </summary>
        public bool HasDependentAction
        {
            get
            {
                return this._hasDependentAction;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the update uses the ST Catalog Installer command-line.
        /// </summary>
        public bool HasPackagerZip
        {
            get
            {
                return this._hasPackagerZip;
            }
        }

        /// <summary>
        /// Gets or sets the impact of the update installation; e.g., Normal or Minor.
        /// </summary>
        public InstallationImpact Impact
        {
            get
            {
                // With no installable items the getter reports Normal, and the setter below
                // ignores the assignment.
                return !this._sdp.InstallableItems.Any()
                    ? InstallationImpact.Normal
                    : this._sdp.InstallableItems[0].InstallBehavior.Impact;
            }

            set
            {
                if (this._sdp.InstallableItems.Any())
                {
                    this._sdp.InstallableItems[0].InstallBehavior.Impact = value;
                }
            }
        }

        /// <summary>
        /// Gets the language of the installable item. If no specific language is covered,
        /// we return "Language Neutral".
        /// </summary>
        public String InstallableItemLanguage
        {
            get
            {
                // Falls back to the localized "Language Neutral" text when there is no item, no
                // language list, or an empty list. Otherwise only the first language is reported.
                return this._sdp.InstallableItems.Count == 0
                    || this._sdp.InstallableItems[0].Languages == null
                    || this._sdp.InstallableItems[0].Languages.Count == 0
                    ? Properties.Resources.LanguageNeutral
                    : this._sdp.InstallableItems[0].Languages[0];
            }
        }

        /// <summary>
        /// Gets the unique ID of the installable item.
        /// </summary>
        public String InstallableItemUniqueId
        {
            get
            {
                InstallableItem installableItem = this._sdp.InstallableItems.FirstOrDefault();
                // The "D" format gives the 36-character hyphenated form without braces,
                // independent of culture.
                return installableItem == null
                    ? null
                    : installableItem.Id.ToString("D", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets or sets the rule used to determine if an installable item is appropriate for
        /// installation on a computer.
        /// </summary>
        public String IsInstallableRule
        {
            get
            {
                // The applicability rules are stored on the first installable item. With none, the
                // getter returns null and the setter does nothing.
                return !this._sdp.InstallableItems.Any()
                    ? null
                    : this._sdp.InstallableItems[0].IsInstallableApplicabilityRule;
            }

            set
            {
                if (this._sdp.InstallableItems.Any())
                {
                    this._sdp.InstallableItems[0].IsInstallableApplicabilityRule = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the rule used to determine if an installable item has already been
        /// installed on a computer.
        /// </summary>
        public String IsInstalledRule
        {
            get
            {
                return !this._sdp.InstallableItems.Any()
                    ? null
                    : this._sdp.InstallableItems[0].IsInstalledApplicabilityRule;
            }

            set
            {
                if (this._sdp.InstallableItems.Any())
                {
                    this._sdp.InstallableItems[0].IsInstalledApplicabilityRule = value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the update was published to WSUS as metadata only.
        /// </summary>
        public bool IsPublishedMetadataOnly => this._updateEditorData.UpdateOrigin
            == UpdateOrigin.WsusPublishedAsMetadataOnly;

        /// <summary>
        /// Gets the Knowledgebase article number, which is typically populated
        /// on view-only.
        /// </summary>
        public String KnowledgebaseArticle
        {
            get
            {
                return this._sdp.KnowledgebaseArticleId;
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating whether or not the Package's
        /// LocalizedItems collection has been changed while using this
        /// editable object.
        /// </summary>
        public bool LocalizedItemsChanged
        {
            get
            {
                return this._localizedItemsChanged;
            }

            set
            {
                this._localizedItemsChanged = value;
            }
        }

        /// <summary>
        /// Gets or sets the "More Information" site URL for the catalog package,
        /// which is typically used to hyperlink the update title on the public-facing
        /// update catalog.
        /// </summary>
        public String MoreInformationSite
        {
            get
            {
                // Only the first additional-information URL is exposed, as the string it was
                // created from.
                return this._sdp.AdditionalInformationUrls.Count == 0
                    ? null
                    : this._sdp.AdditionalInformationUrls[0].OriginalString;
            }

            set
            {
                // Blank or whitespace input removes every additional-information URL.
                if (string.IsNullOrWhiteSpace(value))
                {
                    this._sdp.AdditionalInformationUrls.Clear();
                    return;
                }

                // Input that does not parse as an absolute URI is ignored, and the existing URLs
                // are kept as they were.
                Uri moreInfoUri = TryMakeUri(value);
                if (moreInfoUri != null)
                {
                    // Clearing before adding leaves exactly one URL in the list after a valid
                    // assignment.
                    this._sdp.AdditionalInformationUrls.Clear();
                    this._sdp.AdditionalInformationUrls.Add(moreInfoUri);
                }
            }
        }

        /// <summary>
        /// Gets the ST.Wsus.Publisher.Packaging.CustomScriptData instance from the
        /// deploymentdata_v2.xml file that relates to the present update.
        /// </summary>
        public CustomScriptData OriginalCustomScriptData
            => this._updateEditorData.DeployManifest?.CustomScriptData;

        /// <summary>
        /// Gets the original state of the Catalog package, e.g., existing/imported/new.
        /// </summary>
        public OriginalState OriginalState
        {
            get
            {
                return this._updateEditorData.OriginalState;
            }
        }

        /// <summary>
        /// Gets the UpdateId of the item to which the present update supersedes, by
        /// investigating the ST.Wsus.Publisher.Packaging.DeploymentData instance in
        /// the .NET deployment XML from the installable item's payload.
        /// </summary>
        public Guid OriginalUpdateId
        {
            get
            {
                // Yields Guid.Empty when there is no deployment manifest.
                return this._updateEditorData.DeployManifest?.DeploymentData?.OriginalUpdateId ??
                    Guid.Empty;
            }
        }

        /// <summary>
        /// Gets the original XML of the Catalog package.
        /// </summary>
        public String OriginalXml => this._updateEditorData.SdpXml;

        /// <summary>
        /// Gets the file digest of the most primary installable item in the Catalog package.
        /// </summary>
        public string OriginFileDigest
        {
            get
            {
                return !this._sdp.InstallableItems.Any()
                    ? null
                    : this._sdp.InstallableItems[0].OriginalSourceFile.Digest;
            }
        }

        /// <summary>
        /// Gets the file modified date of the most primary installable item
        /// in the Catalog package.
        /// </summary>
        public string OriginFileModified
        {
            get
            {
                // ToShortDateString formats with the current thread culture, so the text differs
                // between machines.
                return !this._sdp.InstallableItems.Any()
                    ? null
                    : this._sdp.InstallableItems[0].OriginalSourceFile.Modified
                        .ToShortDateString();
            }
        }

        /// <summary>
        /// Gets or sets the file name of the most primary installable item in the
        /// catalog package.
        /// </summary>
        public String OriginFileName
        {
            get
            {
                return !this._sdp.InstallableItems.Any()
                    ? null
                    : this._sdp.InstallableItems[0].OriginalSourceFile.FileName;
            }

            set
            {
                this._sdp.InstallableItems[0].OriginalSourceFile.FileName = value;
            }
        }

        /// <summary>
        /// Gets or sets the file site, which represets where the published file resides.
        /// </summary>
        public String OriginFileSite
        {
            get
            {
                // A null OriginUri on the first item yields null rather than throwing.
                return !this._sdp.InstallableItems.Any()
                    || this._sdp.InstallableItems[0].OriginalSourceFile.OriginUri == null
                    ? null
                    : this._sdp.InstallableItems[0].OriginalSourceFile.OriginUri.OriginalString;
            }

            set
            {
                this._sdp.InstallableItems[0].OriginalSourceFile.OriginUri = new Uri(value);
            }
        }

        /// <summary>
        /// Gets the file size of the most primary installable item in the Catalog package.
        /// </summary>
        public BytesToUnitSymbol OriginFileSize
        {
            get
            {
                return !this._sdp.InstallableItems.Any()
                    ? null
                    : new BytesToUnitSymbol(this._sdp.InstallableItems[0]
                        .OriginalSourceFile.Size);
            }
        }

        /// <summary>
        /// Gets or sets the Package Id of the Catalog package.
        /// </summary>
        public Guid PackageId
        {
            get
            {
                return this._sdp.PackageId;
            }

            set
            {
                this._sdp.PackageId = value;
            }
        }

        /// <summary>
        /// Gets the list of prerequisite groups to which the catalog package belongs.
        /// </summary>
        public IList<PrerequisiteGroup> PrerequisiteGroups
        {
            get
            {
                return this._sdp.Prerequisites;
            }
        }

        /// <summary>
        /// Gets the product to which the Catalog package adheres.
        /// </summary>
        public String Product
        {
            get
            {
                return this._sdp.ProductNames[0];
            }
        }

        /// <summary>
        /// Gets or sets the reboot behavior, i.e., if and when an item known to
        /// need a reboot will commence the restart process.
        /// </summary>
        public RebootBehavior RebootBehavior
        {
            get
            {
                // With no installable items, the getter reports NeverReboots and the setter
                // ignores the assignment.
                return !this._sdp.InstallableItems.Any()
                    ? RebootBehavior.NeverReboots
                    : this._sdp.InstallableItems[0].InstallBehavior.RebootBehavior;
            }

            set
            {
                if (this._sdp.InstallableItems.Any())
                {
                    this._sdp.InstallableItems[0].InstallBehavior.RebootBehavior = value;
                }
            }
        }

        /// <summary>
        /// Gets the return codes associated with Catalog package auto-installation.
        /// </summary>
        public IList<ReturnCode> ReturnCodes
        {
            get
            {
                // Return codes exist only when the first item is a command-line item. Otherwise
                // this is null, not an empty list.
                return this.ReturnCodesApply
                    ? ((CommandLineItem)this._sdp.InstallableItems[0]).ReturnCodes
                    : null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the editable package has ReturnCodes.
        /// </summary>
        public bool ReturnCodesApply
        {
            get
            {
                // This is the guard that makes the cast in ReturnCodes valid.
                return this._sdp.InstallableItems.Any()
                    && this._sdp.InstallableItems[0] is CommandLineItem;
            }
        }

        /// <summary>
        /// Gets or sets the SoftwareDistributionPackage that this Editable
        /// Package was constructed with.
        /// </summary>
        public SoftwareDistributionPackage Sdp
        {
            get
            {
                return this._sdp;
            }

            set
            {
                this._sdp = value;
            }
        }

        /// <summary>
        /// Gets or sets the security rating, i.e., Critical/Important/Low.
        /// </summary>
        public SecurityRating Severity
        {
            get
            {
                return this._sdp.SecurityRating;
            }

            set
            {
                this._sdp.SecurityRating = value;
            }
        }

        /// <summary>
        /// Gets the superseded packages to which the present updates claims to
        /// supersede.
        /// </summary>
        public IList<Guid> SupersededPackages
        {
            get
            {
                return this._sdp.SupersededPackages;
            }
        }

        /// <summary>
        /// Gets or sets the support site, which is typically a hyperlink bound to the
        /// update title on the public-facing update catalog.
        /// </summary>
        public String SupportSite
        {
            get
            {
                // The URI is returned in the form it was created from, not normalized.
                return this._sdp.SupportUrl == null
                    ? null
                    : this._sdp.SupportUrl.OriginalString;
            }

            set
            {
                // Blank or whitespace input clears the support URL. Input that is not an absolute
                // URI is ignored, and the existing value is kept.
                if (string.IsNullOrWhiteSpace(value))
                {
                    this._sdp.SupportUrl = null;
                    return;
                }

                Uri supportUri = TryMakeUri(value);
                if (supportUri != null)
                {
                    this._sdp.SupportUrl = supportUri;
                }
            }
        }

        /// <summary>
        /// Gets or sets the title of the update.
        /// </summary>
        public String Title
        {
            get
            {
                return this._sdp.Title;
            }

            set
            {
                this._sdp.Title = value;
            }
        }

        /// <summary>
        /// Gets the unique ID of the catalog package.
        /// </summary>
        public String UniqueId
        {
            get
            {
                return this._sdp.PackageId.ToString("D", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the update vendor, e.g., "Microsoft Corporation".
        /// </summary>
        public String Vendor
        {
            get
            {
                return this._sdp.VendorName;
            }
        }

        /// <summary>
        /// Adds a prerequisite with the given Guid to the specified prerequisite group.
        /// </summary>
        /// <param name="prerequisiteId">The Guid of the update that needs to appear before.</param>
        /// <param name="group">The group that the update belongs to. If unspecified, a new
        /// ST.Wsus.Publisher.PrerequisiteGroup instance will be returned from the method,
        /// so the caller can decide what to do with it.
        /// </param>
        /// <returns>The specified prerequisite group or a new group if unspecified, representing
        /// the post-edit state of the prereq list.
        /// </returns>
        public PrerequisiteGroup AddPrerequisite(Guid prerequisiteId, PrerequisiteGroup group)
        {
            if (group == null)
            {
                // A new group is attached to the package before the ID is added, so the returned
                // group is already part of the prerequisite list.
                group = new PrerequisiteGroup();
                this._sdp.Prerequisites.Add(group);
            }

            // Adding an ID that is already in the group leaves it unchanged, so no duplicates
            // appear.
            if (!group.Ids.Contains(prerequisiteId))
            {
                group.Ids.Add(prerequisiteId);
            }

            return group;
        }

        /// <summary>
        /// Attempts to add the specified Guid to the superseded packages
        /// list of the underlying SDP.
        /// </summary>
        /// <param name="supersededId">The Guid of the update claimed to be superseded by this update.</param>
        /// <returns>A value indicating whether or not the specified Guid was added to the superseded list.</returns>
        public bool AddSupersededUpdate(Guid supersededId)
        {
            if (!(this._sdp.SupersededPackages.Contains(supersededId)))
            {
                this._sdp.SupersededPackages.Add(supersededId);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes a prerequisite item from one of the prereq groups.
        /// </summary>
        /// <param name="prerequisiteId">The Guid that of the prereq update to remove.</param>
        /// <param name="group">The group from which to remove the prereq update.</param>
        public void RemovePrerequisite(Guid prerequisiteId, PrerequisiteGroup group)
        {
            Argument.NotNull(group, "group");

            if (group.Ids.Contains(prerequisiteId))
            {
                group.Ids.Remove(prerequisiteId);
            }

            // A group that ends up empty is dropped from the package, even when the ID was not in
            // it to begin with.
            if (group.Ids.Count == 0)
            {
                this._sdp.Prerequisites.Remove(group);
            }
        }

        /// <summary>
        /// Removes the specified prerequisite group from the underlying SDP.
        /// </summary>
        /// <param name="group">The ST.Wsus.Publisher.PrerequisiteGroup to remove.</param>
        public void RemovePrerequisiteGroup(PrerequisiteGroup group)
        {
            Argument.NotNull(group, "group");
            // The IDs are cleared before removal, so any other reference to this group object also
            // sees it as empty.
            group.Ids.Clear();
            this._sdp.Prerequisites.Remove(group);
        }

        /// <summary>
        /// Attempts to remove the specified Guid from the superseded packages
        /// list of the underlying SDP.
        /// </summary>
        /// <param name="supersededId">The Guid that of the update to remove.</param>
        /// <returns>A value indicatng whether or not the specified Guid was removed from
        /// the superseded list.
        /// </returns>
        public bool RemoveSupersededUpdate(Guid supersededId)
        {
            // Returns false, and changes nothing, when the ID is not listed.
            if (this._sdp.SupersededPackages.Contains(supersededId))
            {
                this._sdp.SupersededPackages.Remove(supersededId);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a serialized XML version of the present SDP so that the SDP
        /// can be exported to file by the controller layer. If something goes
        /// wrong, this method returns NULL and sets the Message property,
        /// accessible via the ErrorMessage property.
        /// </summary>
        /// <returns>Returns the editable package represented by this instance, represented
        /// as a UTF8 XML string.
        /// </returns>
        public string SdpXml()
        {
            // The package is serialized through a temporary file because Save writes to a path,
            // and the text is then read back.
            string tempFile = Path.GetTempFileName();

            try
            {
                this._sdp.Save(tempFile);
                string xml = File.ReadAllText(tempFile);
                File.Delete(tempFile);
                return xml;
            }
            catch (Exception x)
            {
                // Critical exceptions propagate. Any other failure is recorded in ErrorMessage and
                // the method returns null.
                if (x.IsCritical())
                {
                    throw;
                }

                this._errorMessage = x.Message;
            }

            return null;
        }

        /// <summary>
        /// Sets the return codes such that existing code is wiped away and
        /// replaced by the specified new collection.
        /// </summary>
        /// <param name="rebootRequired">
        /// A value indicating whether or not rebooting is to be required for the specified
        /// return codes.
        /// </param>
        /// <param name="newCodes">The collection of new return codes.</param>
        public void SetReturnCodes(bool rebootRequired, IEnumerable<int> newCodes)
        {
            Argument.NotNull(newCodes, "newCodes");

            // With no installable items, there is nothing to hold return codes, so the call does
            // nothing after the null check.
            if (this._sdp.InstallableItems.IsEmpty())
            {
                return;
            }

            IList<ReturnCode> rcList = ((CommandLineItem)this._sdp.InstallableItems[0])
                .ReturnCodes;

            // Only codes whose reboot flag matches rebootRequired are replaced. Codes with the
            // other flag are kept. ToArray takes a snapshot so removing from rcList does not
            // disturb the enumeration.
            foreach (ReturnCode code in rcList
                .Where(code => code.IsRebootRequired == rebootRequired).ToArray())
            {
                rcList.Remove(code);
            }

            // New codes are appended in the order given, and each one is recorded as a successful
            // installation result. Passing an empty sequence just removes the matching codes.
            foreach (int code in newCodes)
            {
                rcList.Add(new ReturnCode
                {
                    InstallationResult = InstallationResult.Succeeded,
                    IsRebootRequired = rebootRequired,
                    ReturnCodeValue = code
                });
            }
        }

        /// <summary>
        /// Conducts a Microsoft SoftwareDistributionPackage (SDP) verification.
        /// </summary>
        /// <returns>A value indicating whether or not the XDocument behind the SDP is
        /// valid as per the XSD documents to which Microsoft Win32 packages adhere.
        /// </returns>
        public bool Verify()
        {
            try
            {
                // Verify signals an invalid package by throwing. Non-critical failures become a
                // false result with the message kept in ErrorMessage.
                this._sdp.Verify();
                return true;
            }
            catch (Exception x)
            {
                if (x.IsCritical())
                {
                    throw;
                }

                this._errorMessage = x.Message;
                return false;
            }
        }

        /// <summary>
        /// Creates a URI instance from a string.
        /// </summary>
        /// <param name="url">The string URL to convert.</param>
        /// <returns>The URI instance.</returns>
        private static Uri TryMakeUri(string url)
        {
            // Only absolute URIs are accepted. A relative string such as "docs/page" or a
            // malformed one gives null, which the setters treat as "leave unchanged".
            return !Uri.TryCreate(url, UriKind.Absolute, out Uri result)
                ? null
                : result;
        }
    }
}
