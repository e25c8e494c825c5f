namespace SYVIRIO.UserControls.Properties
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;
		private static global::System.Globalization.CultureInfo resourceCulture;

		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resources()
		{
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SYVIRIO.UserControls.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static string Cancel
		{
			get
			{
				return ResourceManager.GetString("Cancel", resourceCulture);
			}
		}

		internal static string Close
		{
			get
			{
				return ResourceManager.GetString("Close", resourceCulture);
			}
		}

		internal static string Continue
		{
			get
			{
				return ResourceManager.GetString("Continue", resourceCulture);
			}
		}

		internal static string ContinueEditing
		{
			get
			{
				return ResourceManager.GetString("ContinueEditing", resourceCulture);
			}
		}

		internal static string ContinueWithoutSaving
		{
			get
			{
				return ResourceManager.GetString("ContinueWithoutSaving", resourceCulture);
			}
		}

		internal static string ContinueWorking
		{
			get
			{
				return ResourceManager.GetString("ContinueWorking", resourceCulture);
			}
		}

		internal static string Copy
		{
			get
			{
				return ResourceManager.GetString("Copy", resourceCulture);
			}
		}

		internal static string CsvFiles
		{
			get
			{
				return ResourceManager.GetString("CsvFiles", resourceCulture);
			}
		}

		internal static string DefaultGroupFormat
		{
			get
			{
				return ResourceManager.GetString("DefaultGroupFormat", resourceCulture);
			}
		}

		internal static string Delete
		{
			get
			{
				return ResourceManager.GetString("Delete", resourceCulture);
			}
		}

		internal static string ErrorTitle
		{
			get
			{
				return ResourceManager.GetString("ErrorTitle", resourceCulture);
			}
		}

		internal static string Exit
		{
			get
			{
				return ResourceManager.GetString("Exit", resourceCulture);
			}
		}

		internal static string ExportErrorCaption
		{
			get
			{
				return ResourceManager.GetString("ExportErrorCaption", resourceCulture);
			}
		}

		internal static string ExportErrorCreatingFile
		{
			get
			{
				return ResourceManager.GetString("ExportErrorCreatingFile", resourceCulture);
			}
		}

		internal static string ExportErrorWritingFile
		{
			get
			{
				return ResourceManager.GetString("ExportErrorWritingFile", resourceCulture);
			}
		}

		internal static string Install
		{
			get
			{
				return ResourceManager.GetString("Install", resourceCulture);
			}
		}

		internal static string LoadingDots
		{
			get
			{
				return ResourceManager.GetString("LoadingDots", resourceCulture);
			}
		}

		internal static string No
		{
			get
			{
				return ResourceManager.GetString("No", resourceCulture);
			}
		}

		internal static string OK
		{
			get
			{
				return ResourceManager.GetString("OK", resourceCulture);
			}
		}

		internal static string Overwrite
		{
			get
			{
				return ResourceManager.GetString("Overwrite", resourceCulture);
			}
		}

		internal static string PleaseWait
		{
			get
			{
				return ResourceManager.GetString("PleaseWait", resourceCulture);
			}
		}

		internal static string Rename
		{
			get
			{
				return ResourceManager.GetString("Rename", resourceCulture);
			}
		}

		internal static string Retry
		{
			get
			{
				return ResourceManager.GetString("Retry", resourceCulture);
			}
		}

		internal static string Save
		{
			get
			{
				return ResourceManager.GetString("Save", resourceCulture);
			}
		}

		internal static string Update
		{
			get
			{
				return ResourceManager.GetString("Update", resourceCulture);
			}
		}

		internal static string WindowMayNotBeMaximized
		{
			get
			{
				return ResourceManager.GetString("WindowMayNotBeMaximized", resourceCulture);
			}
		}

		internal static string Yes
		{
			get
			{
				return ResourceManager.GetString("Yes", resourceCulture);
			}
		}

		internal static string ActivateOnlineNow
		{
			get
			{
				return ResourceManager.GetString("ActivateOnlineNow", resourceCulture);
			}
		}

		internal static string Activating
		{
			get
			{
				return ResourceManager.GetString("Activating", resourceCulture);
			}
		}

		internal static string ActivatingTrial
		{
			get
			{
				return ResourceManager.GetString("ActivatingTrial", resourceCulture);
			}
		}

		internal static string ActivationComplete_1
		{
			get
			{
				return ResourceManager.GetString("ActivationComplete_1", resourceCulture);
			}
		}

		internal static string ActivationError
		{
			get
			{
				return ResourceManager.GetString("ActivationError", resourceCulture);
			}
		}

		internal static string ActivationLicenseInfo_1
		{
			get
			{
				return ResourceManager.GetString("ActivationLicenseInfo_1", resourceCulture);
			}
		}

		internal static string CanConnectToInternet
		{
			get
			{
				return ResourceManager.GetString("CanConnectToInternet", resourceCulture);
			}
		}

		internal static string CannotConnectToInternet
		{
			get
			{
				return ResourceManager.GetString("CannotConnectToInternet", resourceCulture);
			}
		}

		internal static string ConfirmDeleteCatalogData
		{
			get
			{
				return ResourceManager.GetString("ConfirmDeleteCatalogData", resourceCulture);
			}
		}

		internal static string ConfirmRemoveUserCatalog
		{
			get
			{
				return ResourceManager.GetString("ConfirmRemoveUserCatalog", resourceCulture);
			}
		}

		internal static string CreateManualRequest
		{
			get
			{
				return ResourceManager.GetString("CreateManualRequest", resourceCulture);
			}
		}

		internal static string CreateManualRequestTitle
		{
			get
			{
				return ResourceManager.GetString("CreateManualRequestTitle", resourceCulture);
			}
		}

		internal static string CreateManual_1
		{
			get
			{
				return ResourceManager.GetString("CreateManual_1", resourceCulture);
			}
		}

		internal static string CreateRequest
		{
			get
			{
				return ResourceManager.GetString("CreateRequest", resourceCulture);
			}
		}

		internal static string DownloadAndImportFailed
		{
			get
			{
				return ResourceManager.GetString("DownloadAndImportFailed", resourceCulture);
			}
		}

		internal static string DownloadFailed
		{
			get
			{
				return ResourceManager.GetString("DownloadFailed", resourceCulture);
			}
		}

		internal static string DownloadProgress_2
		{
			get
			{
				return ResourceManager.GetString("DownloadProgress_2", resourceCulture);
			}
		}

		internal static string Error
		{
			get
			{
				return ResourceManager.GetString("Error", resourceCulture);
			}
		}

		internal static string ErrorSavingLicense
		{
			get
			{
				return ResourceManager.GetString("ErrorSavingLicense", resourceCulture);
			}
		}

		internal static string ExceptionMessage
		{
			get
			{
				return ResourceManager.GetString("ExceptionMessage", resourceCulture);
			}
		}

		internal static string First
		{
			get
			{
				return ResourceManager.GetString("First", resourceCulture);
			}
		}

		internal static string Fourth
		{
			get
			{
				return ResourceManager.GetString("Fourth", resourceCulture);
			}
		}

		internal static string Friday
		{
			get
			{
				return ResourceManager.GetString("Friday", resourceCulture);
			}
		}

		internal static string ImportCatalogBeforeActivating
		{
			get
			{
				return ResourceManager.GetString("ImportCatalogBeforeActivating", resourceCulture);
			}
		}

		internal static string ImportManualLicense
		{
			get
			{
				return ResourceManager.GetString("ImportManualLicense", resourceCulture);
			}
		}

		internal static string Importing
		{
			get
			{
				return ResourceManager.GetString("Importing", resourceCulture);
			}
		}

		internal static string InvalidCatalog
		{
			get
			{
				return ResourceManager.GetString("InvalidCatalog", resourceCulture);
			}
		}

		internal static string InvalidManualActivationFile
		{
			get
			{
				return ResourceManager.GetString("InvalidManualActivationFile", resourceCulture);
			}
		}

		internal static string KeyError_2
		{
			get
			{
				return ResourceManager.GetString("KeyError_2", resourceCulture);
			}
		}

		internal static string KeySeatCountExpires_3
		{
			get
			{
				return ResourceManager.GetString("KeySeatCountExpires_3", resourceCulture);
			}
		}

		internal static string KeyValid
		{
			get
			{
				return ResourceManager.GetString("KeyValid", resourceCulture);
			}
		}

		internal static string KeysDidActivateMessage_1
		{
			get
			{
				return ResourceManager.GetString("KeysDidActivateMessage_1", resourceCulture);
			}
		}

		internal static string Last
		{
			get
			{
				return ResourceManager.GetString("Last", resourceCulture);
			}
		}

		internal static string LastChecked
		{
			get
			{
				return ResourceManager.GetString("LastChecked", resourceCulture);
			}
		}

		internal static string LastImportedDateAndCount
		{
			get
			{
				return ResourceManager.GetString("LastImportedDateAndCount", resourceCulture);
			}
		}

		internal static string MessageBoxTitle
		{
			get
			{
				return ResourceManager.GetString("MessageBoxTitle", resourceCulture);
			}
		}

		internal static string Monday
		{
			get
			{
				return ResourceManager.GetString("Monday", resourceCulture);
			}
		}

		internal static string OneCatalogMustBeSelected
		{
			get
			{
				return ResourceManager.GetString("OneCatalogMustBeSelected", resourceCulture);
			}
		}

		internal static string OpenLicenseInfo
		{
			get
			{
				return ResourceManager.GetString("OpenLicenseInfo", resourceCulture);
			}
		}

		internal static string OptionalCatalogsNotLicensed
		{
			get
			{
				return ResourceManager.GetString("OptionalCatalogsNotLicensed", resourceCulture);
			}
		}

		internal static string Proxy
		{
			get
			{
				return ResourceManager.GetString("Proxy", resourceCulture);
			}
		}

		internal static string ProxyNotRequired
		{
			get
			{
				return ResourceManager.GetString("ProxyNotRequired", resourceCulture);
			}
		}

		internal static string ProxyPasswordMismatch
		{
			get
			{
				return ResourceManager.GetString("ProxyPasswordMismatch", resourceCulture);
			}
		}

		internal static string ProxyRequired
		{
			get
			{
				return ResourceManager.GetString("ProxyRequired", resourceCulture);
			}
		}

		internal static string ProxyUserNameAndPasswordRequired
		{
			get
			{
				return ResourceManager.GetString("ProxyUserNameAndPasswordRequired", resourceCulture);
			}
		}

		internal static string Saturday
		{
			get
			{
				return ResourceManager.GetString("Saturday", resourceCulture);
			}
		}

		internal static string Second
		{
			get
			{
				return ResourceManager.GetString("Second", resourceCulture);
			}
		}

		internal static string SelectSingleCatalog
		{
			get
			{
				return ResourceManager.GetString("SelectSingleCatalog", resourceCulture);
			}
		}

		internal static string SignatureVerificationFailed
		{
			get
			{
				return ResourceManager.GetString("SignatureVerificationFailed", resourceCulture);
			}
		}

		internal static string Sunday
		{
			get
			{
				return ResourceManager.GetString("Sunday", resourceCulture);
			}
		}

		internal static string Third
		{
			get
			{
				return ResourceManager.GetString("Third", resourceCulture);
			}
		}

		internal static string ThisIsTheLatestKnownUpdate
		{
			get
			{
				return ResourceManager.GetString("ThisIsTheLatestKnownUpdate", resourceCulture);
			}
		}

		internal static string Thursday
		{
			get
			{
				return ResourceManager.GetString("Thursday", resourceCulture);
			}
		}

		internal static string Tuesday
		{
			get
			{
				return ResourceManager.GetString("Tuesday", resourceCulture);
			}
		}

		internal static string URL
		{
			get
			{
				return ResourceManager.GetString("URL", resourceCulture);
			}
		}

		internal static string UpdatedCatalogAvailable
		{
			get
			{
				return ResourceManager.GetString("UpdatedCatalogAvailable", resourceCulture);
			}
		}

		internal static string UserCatalogsNotLicensed
		{
			get
			{
				return ResourceManager.GetString("UserCatalogsNotLicensed", resourceCulture);
			}
		}

		internal static string UserNameAndPasswordRequired
		{
			get
			{
				return ResourceManager.GetString("UserNameAndPasswordRequired", resourceCulture);
			}
		}

		internal static string WarningKeyExpired
		{
			get
			{
				return ResourceManager.GetString("WarningKeyExpired", resourceCulture);
			}
		}

		internal static string Wednesday
		{
			get
			{
				return ResourceManager.GetString("Wednesday", resourceCulture);
			}
		}
	}
}
