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
	}
}
