using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace MELRERO.PackagerSDK.Config
{
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class DeploymentFileType
	{
		[XmlAttribute(DataType="token")]
		public string Source;

		[XmlAttribute(DataType="integer")]
		public string Type;

		[XmlAttribute(DataType="token")]
		public string ID;

		[XmlAttribute(DataType="token")]
		public string Destination;
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class DeploymentFilesType
	{
		[XmlElement("DeploymentFile")]
		public DeploymentFileType[] Items;
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	[DesignerCategory("code")]
	public class CommandsType
	{
		[XmlElement("Command", DataType="token")]
		public string[] Items;
	}

	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class CustomSourceType
	{
		[XmlElement("Custom", DataType="token")]
		public string[] Custom;

		[XmlAttribute]
		public PDCfgBoolType WarningsAsErrors;

		[XmlIgnore]
		public bool WarningsAsErrorsSpecified;
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class RebootQualification
	{
		public PDCfgBoolType OnlyWhenNeeded;
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class SafeRebootType : RebootQualification
	{
		[XmlElement(DataType="token")]
		public string SafeRebootProgramName;

		[XmlElement(DataType="integer")]
		public string OptionMask;

		[XmlElement(DataType="positiveInteger")]
		public string InitialTimeMin;

		[XmlElement(DataType="positiveInteger")]
		public string TimeIncrementMin;

		[XmlElement(DataType="positiveInteger")]
		public string MaxTimeMin;

		[XmlElement(DataType="token")]
		public string LatestTime;

		[XmlElement(DataType="token")]
		public string LatestDate;

		[XmlElement(DataType="positiveInteger")]
		public string MSWarningSec;

		[XmlElement(DataType="token")]
		public string User;

		public PDCfgBoolType NoRestart;

		[XmlIgnore]
		public bool NoRestartSpecified;
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class PatchType
	{
		[XmlElement(DataType="token")]
		public string GUID;

		[XmlElement(DataType="unsignedInt")]
		public uint ID;

		[XmlElement(DataType="token")]
		public string SP;

		[XmlElement(DataType="token")]
		public string Product;

		[XmlElement(DataType="token")]
		public string LanguageID;

		[XmlElement(DataType="token")]
		public string FileName;

		[XmlElement(DataType="token")]
		public string BulletinID;

		[XmlElement(DataType="token")]
		public string PatchKey;
	}

	[Serializable]
	[DebuggerStepThrough]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class PatchesType
	{
		[XmlElement("Patch")]
		public PatchType[] Items;
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class OutputPatchType : PatchType
	{
		[XmlElement(DataType = "anyURI")]
		public string BulletinURL;

		[XmlElement(DataType = "anyURI")]
		public string PatchURL;

		[XmlElement(DataType = "string")]
		public string CalvavexFileName;

		[XmlElement(DataType = "long")]
		public long FileSize;

		[XmlElement(DataType = "boolean")]
		public bool UninstallAvailable;
	}

	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class OutputPatchesType
	{
		[XmlElement("Patch")]
		public OutputPatchType[] Items;
	}

	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	[XmlInclude(typeof(OfficeProductPathType))]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class OfficeProductPathNoAttrsType
	{
		[XmlElement(DataType="token")]
		public string Path;

		[XmlElement(DataType="token")]
		public string Username;

		[XmlElement(DataType="token")]
		public string Password;
	}

	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class OfficeProductPathType : OfficeProductPathNoAttrsType
	{
		[XmlAttribute(DataType="token")]
		public string GUID;

		[XmlAttribute(DataType="token")]
		public string Product;

		[XmlAttribute(DataType="token")]
		public string LanguageID;
	}

	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	[DebuggerStepThrough]
	public class OfficeProductPathsType
	{
		[XmlElement("OfficeProductPath")]
		public OfficeProductPathType[] Items;
	}

	[Serializable]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	[DebuggerStepThrough]
	public class MachinePatchType
	{
		[XmlElement(DataType="unsignedInt")]
		public uint PatchID;

		[XmlElement(DataType="unsignedInt")]
		public uint ScanItemID;

		[XmlElement(DataType="token")]
		public string InstallSP;

		[XmlElement(DataType="token")]
		public string SQLInstance;

		public CommandsType PreCommandsPatch;

		public CommandsType PostCommandsPatch;
	}

	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class MachinePatchesType
	{
		[XmlElement("MachinePatch")]
		public MachinePatchType[] Items;
	}

	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class MachineFileType
	{
		[XmlAttribute(DataType="token")]
		public string ID;
	}

	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class MachineFilesType
	{
		[XmlElement("MachineFile")]
		public MachineFileType[] Items;
	}

	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class OnlineStatusType
	{
		[XmlAttribute(DataType="token")]
		public string StatusHandlerDLL;

		[XmlAttribute(DataType="anyURI")]
		public string TrackingService;
	}

	[Serializable]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class OfflineStatusType
	{
		[XmlAttribute(DataType="token")]
		public string StatusHandlerDLL;
	}

	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class MachineType
	{
		[XmlElement(DataType = "int")]
		public int MachineId;

		[XmlElement(DataType="token")]
		public string TargetPath;

		[XmlElement(DataType="token")]
		public string BatchFileName;

		[XmlElement(DataType="token")]
		public string Name;

		[XmlElement(DataType="token")]
		public string DeploymentID;

		public OnlineStatusType OnlineStatus;

		public OfflineStatusType OfflineStatus;

		[XmlElement(DataType="unsignedShort")]
		public ushort SchedulerPort;

		public MachinePatchesType MachinePatches;

		public MachineFilesType MachineFiles;

		[XmlElement(DataType="token")]
		public string BatchFileCodePage;
	}

	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	public class OutputMachineType : MachineType
	{
		public string BatchFileContents;
	}

	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	[DebuggerStepThrough]
	public class MachinesType
	{
		[XmlElement("Machine")]
		public MachineType[] Items;
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class OutputMachinesType
	{
		[XmlElement("Machine")]
		public OutputMachineType[] Items;
	}

	[GeneratedCode("xsd", "2.0.50727.3038")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	[Serializable]
	public class PatchDetailsConfigType
	{
		public CommandsType PreCommandsDeployment;

		public CommandsType PostCommandsDeployment;

		public DeploymentFilesType DeploymentFiles;

		public OfficeProductPathsType OfficeProductPaths;

		public SafeRebootType PreDeploymentSafeReboot;

		public SafeRebootType PostDeploymentSafeReboot;

		public RebootQualification PostDeploymentExternalReboot;

		[XmlElement(DataType="token")]
		public string OutputDirectory;

		public PDCfgBoolType UninstallMode;

		[XmlIgnore]
		public bool UninstallModeSpecified;

		[XmlElement(DataType="token")]
		public string CalvavexBinaryComponents;

		[XmlElement(DataType="token")]
		public string OfficeInstallPointPath;

		[XmlElement(DataType="integer")]
		public string OfficeInstallType;

		public PDCfgBoolType ShutdownSQL;

		[XmlIgnore]
		public bool ShutdownSQLSpecified;

		public PDCfgBoolType ShutdownIIS;

		[XmlIgnore]
		public bool ShutdownIISSpecified;

		public PDCfgBoolType ShutdownExchange;

		[XmlIgnore]
		public bool ShutdownExchangeSpecified;

		public PDCfgBoolType BackupFiles;

		[XmlIgnore]
		public bool BackupFilesSpecified;

		public PDCfgBoolType QuietMode;

		[XmlIgnore]
		public bool QuietModeSpecified;

		public PDCfgBoolType RemoveTempFiles;

		[XmlIgnore]
		public bool RemoveTempFilesSpecified;

		[XmlElement(DataType="token")]
		public string ResultXMLPathname;

		public CustomSourceType Customsource;

		public PDCfgBoolType OEMProvidedOHotfix;

		public PDCfgBoolType SeparateBatchFiles;
	}

	[GeneratedCode("xsd", "2.0.50727.3038")]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	[Serializable]
	public class InputPatchDetailsConfigType : PatchDetailsConfigType
	{
		public PatchesType Patches;

		public MachinesType Machines;
	}

	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	[DebuggerStepThrough]
	public class OutputPatchDetailsConfigType : PatchDetailsConfigType
	{
		public OutputPatchesType Patches;

		public OutputMachinesType Machines;
	}

	[Serializable]
	[XmlRoot("SchemaPatchDetailsConfig", Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd", IsNullable=false)]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	public class InputSchemaPatchDetailsConfigType
	{
		public InputPatchDetailsConfigType PatchDetailsConfig;
	}

	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	[XmlType(Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlRoot("SchemaPatchDetailsConfig", Namespace="http://www.calvavex.com/SchemaPatchDetailsConfig.xsd", IsNullable=false)]
	public class OutputSchemaPatchDetailsConfigType
	{
		public OutputPatchDetailsConfigType PatchDetailsConfig;
	}
}
