/*
 * Registers process-wide AppDomain handlers for assembly resolution and unhandled exceptions. The
 * first resolver sends two UI assembly names to copies already loaded in the domain and loads two
 * identity and Graph libraries from the product folder; a second resolver from
 * ConflictingAssemblyHandler is subscribed after it. Unhandled exceptions are logged and published
 * as a telemetry failure message. HookHandlers subscribes only on its first call.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls;

namespace SYVIRIO.Forms
{
	public static class AppDomainEventHandlers
	{
		/// <summary>
		/// Set by the first HookHandlers call and never cleared here, so later calls add no
		/// duplicate subscriptions.
		/// </summary>
		private static bool _areEventsHooked;

		public static Assembly AssemblyResolve(object sender, ResolveEventArgs args)
		{
			Argument.NotNull(args, "args");
			AssemblyName requestedName = new AssemblyName(args.Name);
			// For these two names only an assembly already loaded in the domain is returned; null
			// leaves the request to the next handler in the event's list.
			if (string.Equals(requestedName.Name, "Microsoft.EnterpriseManagement.UI.WpfViews", StringComparison.Ordinal) || string.Equals(requestedName.Name, "Microsoft.EnterpriseManagement.UI.RibbonLayout", StringComparison.Ordinal))
			{
				// Matching is by simple name only, so version, culture and key of the request are
				// ignored; SingleOrDefault throws if two loaded assemblies share the name.
				return AppDomain.CurrentDomain.GetAssemblies().SingleOrDefault((Assembly assembly) => string.Equals(assembly.GetName().Name, requestedName.Name, StringComparison.Ordinal));
			}
			try
			{
				if (string.Equals("Microsoft.Graph.Core", requestedName.Name, StringComparison.Ordinal))
				{
					// Only IOException is caught and logged; other load failures propagate out of
					// the handler.
					return Assembly.LoadFrom(Path.Combine(PluginInfo.ProductLocation, "Microsoft.Graph.Core.dll"));
				}
				if (string.Equals("Microsoft.Identity.Client", requestedName.Name, StringComparison.Ordinal))
				{
					return Assembly.LoadFrom(Path.Combine(PluginInfo.ProductLocation, "Microsoft.Identity.Client.dll"));
				}
			}
			catch (IOException ex)
			{
				Logging.WriteLog(ex);
			}
			return null;
		}

		public static void HookHandlers()
		{
			if (!_areEventsHooked)
			{
				AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolve;
				// Subscribed second, so it runs only for requests the handler above returns null
				// for.
				AppDomain.CurrentDomain.AssemblyResolve += ConflictingAssemblyHandler.HandleConflictingAssembly;
				AppDomain.CurrentDomain.UnhandledException += UnhandledException;
				_areEventsHooked = true;
			}
		}

		internal static void UnhandledException(object sender, UnhandledExceptionEventArgs args)
		{
			Argument.NotNull(args, "args");
			// The cast requires the thrown object to derive from Exception.
			Exception exception = (Exception)args.ExceptionObject;
			Logging.WriteLog(Resources.TopLevelExceptionCaught);
			Logging.WriteLog(exception);
			StateEventAggregator.Publish(new TelemetryFailureMessage(exception));
		}
	}
}
