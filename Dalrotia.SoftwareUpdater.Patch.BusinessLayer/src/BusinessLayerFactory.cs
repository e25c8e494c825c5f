/*
 * Picks which engine implementation, Calvavex or Quamenia, to build behind the manifest, metadata,
 * assessment and packaging interfaces. The engine is read once from application settings when the
 * class is first touched and kept in LayerType, which every factory method switches on. The plain
 * methods take paths and the licensing password from ProductInfo, while the ForTests variants take
 * them from the caller. Each call constructs a new object, so callers own what they get back.
 * Changing LayerType at run time affects only objects created afterwards.
 */
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.QuameniaNetWrapper.BusinessLayer;
using Dalrotia.SoftwareUpdater.Patch.Entities.Enums;
using Dalrotia.SoftwareUpdater.Patch.Entities.Interfaces;
using NLog;
using Dalrotia.SoftwareUpdater.CalvavexNetWrapper.BusinessLayer;
using System;

namespace Dalrotia.SoftwareUpdater.Patch.BusinessLayer
{
	/// <summary>Class that implements a factory pattern to instantiate the corresponding Business layer type 
	/// e.g.: Calvavex Managed vs Quamenia Managed</summary>
	public static class BusinessLayerFactory
	{
		/// <summary>
		/// Used only by the static constructor to record which engine was chosen.
		/// </summary>
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// The setter is public and static, so assigning it switches the engine for every later
		/// factory call in the process. The static constructor sets its first value.
		/// </summary>
		public static BusinessLayerType LayerType { get; set; }

		/// <summary>
		/// Runs once, before the first use of any member. Enum.Parse with this overload is
		/// case-sensitive. A setting that names no member throws, and that surfaces as
		/// TypeInitializationException, leaving the class unusable for the rest of the process. A
		/// numeric string such as "7" parses without error to an undefined value, which then takes
		/// the default branches.
		/// </summary>
		static BusinessLayerFactory()
		{
			LayerType = (BusinessLayerType) Enum.Parse(typeof (BusinessLayerType), Settings.Default.BusinessLayerType);
			Logger.Info("Business LayerType = " + LayerType);
		}

		/// <summary>
		/// The switch has only the Calvavex case and default, so the result is the same whatever
		/// LayerType holds.
		/// </summary>
		public static string GetCatalogPath()
		{
			switch (LayerType)
			{
				case BusinessLayerType.CalvavexManaged:
				// Every engine, Quamenia included, shares the Calvavex catalog location.
				default:
					return ProductInfo.CalvavexCatalogPath;
			}
		}

		/// <summary>
		/// Returns the same path for any LayerType. GetAssessment does not call this; its trace
		/// path comes from its caller.
		/// </summary>
		public static string GetTraceFilePath()
		{
			switch (LayerType)
			{
				case BusinessLayerType.CalvavexManaged:
				// Every engine shares the Calvavex assessment trace file location.
				default:
					return ProductInfo.CalvavexAssTraceFilePath;
			}
		}

		/// <summary>
		/// The second constructor argument is passed as null for both engines.
		/// </summary>
		public static IManifest GetManifest()
		{
			switch (LayerType)
			{
				case BusinessLayerType.CalvavexManaged:
					return new CalvavexManifest(ProductInfo.CalvavexManifestPath, null);
				case BusinessLayerType.QuameniaManaged:
					// The Quamenia manifest is built from the Calvavex manifest path, as are the
					// Quamenia metadata, assessment and packaging below; only the object type
					// changes with the engine.
					return new QuameniaManifest(ProductInfo.CalvavexManifestPath, null);
				// Any unlisted value falls back to the Calvavex engine, as in every method here.
				default:
					return new CalvavexManifest(ProductInfo.CalvavexManifestPath, null);
			}
		}

		/// <summary>
		/// Forwards every argument unchanged, so tests can point at their own manifest, download
		/// folder and trace files instead of the ProductInfo paths.
		/// </summary>
		public static IManifest GetManifestForTests(string manifestFilename, string downloadDirectory, PatchTraceLevelEnum traceLevel, string traceFilePath, string logResultXmlFilename)
		{
			switch (LayerType)
			{
				case BusinessLayerType.CalvavexManaged:
					return new CalvavexManifest(manifestFilename, downloadDirectory, traceLevel, traceFilePath, logResultXmlFilename);
				case BusinessLayerType.QuameniaManaged:
					// Unlike GetManifest, the test variant has no Quamenia object; with
					// QuameniaManaged selected this always throws.
					throw new NotImplementedException("QuameniaManaged not implemented yet");
				default:
					return new CalvavexManifest(manifestFilename, downloadDirectory, traceLevel, traceFilePath, logResultXmlFilename);
			}
		}

		/// <summary>
		/// The catalog path comes through GetCatalogPath, which at present always yields
		/// ProductInfo.CalvavexCatalogPath.
		/// </summary>
		public static IMetadata GetMetadata()
		{
			switch (LayerType)
			{
				case BusinessLayerType.CalvavexManaged:
					return new CalvavexMetadata(ProductInfo.CalvavexLicensingPwd, GetCatalogPath());
				case BusinessLayerType.QuameniaManaged:
					return new QuameniaMetadata(ProductInfo.CalvavexLicensingPwd, GetCatalogPath());
				default:
					return new CalvavexMetadata(ProductInfo.CalvavexLicensingPwd, GetCatalogPath());
			}
		}

		/// <summary>
		/// Same as the parameterless overload, except that the caller chooses the catalog path. The
		/// licensing password still comes from ProductInfo.
		/// </summary>
		public static IMetadata GetMetadata(string catalogPath)
		{
			
			switch (LayerType)
			{
				case BusinessLayerType.CalvavexManaged:
					return new CalvavexMetadata(ProductInfo.CalvavexLicensingPwd, catalogPath);
				case BusinessLayerType.QuameniaManaged:
					return new QuameniaMetadata(ProductInfo.CalvavexLicensingPwd, catalogPath);
				default:
					return new CalvavexMetadata(ProductInfo.CalvavexLicensingPwd, catalogPath);
			}
		}

		/// <summary>
		/// All five arguments, including the password, are forwarded unchanged to whichever engine
		/// is chosen.
		/// </summary>
		public static IMetadata GetMetadataForTests(string licensingPassword, string catalogPath, string logResultXmlFilename, 
			PatchTraceLevelEnum traceLevel, string traceLogPath)
		{
			switch (LayerType)
			{
				case BusinessLayerType.CalvavexManaged:
					return new CalvavexMetadata(licensingPassword, catalogPath, logResultXmlFilename, traceLevel, traceLogPath);
				case BusinessLayerType.QuameniaManaged:
					// Of the test variants, only metadata builds an Quamenia object; the manifest,
					// assessment and packaging test variants throw for QuameniaManaged.
					return new QuameniaMetadata(licensingPassword, catalogPath, logResultXmlFilename, traceLevel, traceLogPath);
				default:
					return new CalvavexMetadata(licensingPassword, catalogPath, logResultXmlFilename, traceLevel, traceLogPath);
			}
		}

		/// <summary>
		/// Tracing here is an on/off flag, whereas the ForTests manifest, metadata and packaging
		/// variants take a PatchTraceLevelEnum.
		/// </summary>
		public static IAssessment GetAssessment(string logFile, bool traceEnabled, string tracefilePath)
		{
			switch (LayerType)
			{
				case BusinessLayerType.CalvavexManaged:
					// Reads ProductInfo.CalvavexCatalogPath directly, not through GetCatalogPath.
					return new CalvavexAssessment(ProductInfo.CalvavexLicensingPwd, ProductInfo.CalvavexCatalogPath, logFile, traceEnabled, tracefilePath);
				case BusinessLayerType.QuameniaManaged:
					return new QuameniaAssessment(ProductInfo.CalvavexLicensingPwd, ProductInfo.CalvavexCatalogPath, logFile, traceEnabled, tracefilePath);
				default:
					return new CalvavexAssessment(ProductInfo.CalvavexLicensingPwd, ProductInfo.CalvavexCatalogPath, logFile, traceEnabled, tracefilePath);
			}
			
		}

		/// <summary>
		/// With QuameniaManaged selected this throws instead of building an object, so tests of
		/// assessment run only against Calvavex.
		/// </summary>
		public static IAssessment GetAssessmentForTests(string licensingPassword, string catalogPath, string logFile, bool traceEnabled, string tracefilePath)
		{
			switch (LayerType)
			{
				case BusinessLayerType.CalvavexManaged:
					return new CalvavexAssessment(licensingPassword, catalogPath, logFile, traceEnabled, tracefilePath);
				case BusinessLayerType.QuameniaManaged:
					throw new NotImplementedException("QuameniaManaged not implemented yet");
				default:
					return new CalvavexAssessment(licensingPassword, catalogPath, logFile, traceEnabled, tracefilePath);
			}

		}

		/// <summary>
		/// Packaging receives only the catalog path; any other settings it needs are not supplied
		/// here.
		/// </summary>
		public static IPackaging GetPackaging()
		{
			switch (LayerType)
			{
				case BusinessLayerType.CalvavexManaged:
					return new CalvavexPackaging(ProductInfo.CalvavexCatalogPath);
				case BusinessLayerType.QuameniaManaged:
					return new QuameniaPackaging(ProductInfo.CalvavexCatalogPath);
				default:
					return new CalvavexPackaging(ProductInfo.CalvavexCatalogPath);
			}

		}

		/// <summary>
		/// traceFilePath is optional and defaults to null, which is forwarded as-is to the Calvavex
		/// constructor.
		/// </summary>
		public static IPackaging GetPackagingForTests(string catalogPath, string onlineTrackingServiceUri, string logResultXmlFilename, 
			string eventHandlerDll, PatchTraceLevelEnum calvavexTraceLevel, string traceFilePath = null)
		{
			switch (LayerType)
			{
				case BusinessLayerType.CalvavexManaged:
					return new CalvavexPackaging(catalogPath, onlineTrackingServiceUri, logResultXmlFilename, eventHandlerDll, calvavexTraceLevel, traceFilePath);
				case BusinessLayerType.QuameniaManaged:
					throw new NotImplementedException("QuameniaManaged not implemented yet");
				default:
					return new CalvavexPackaging(catalogPath, onlineTrackingServiceUri, logResultXmlFilename, eventHandlerDll, calvavexTraceLevel, traceFilePath);
			}
		}

	
	}
}
